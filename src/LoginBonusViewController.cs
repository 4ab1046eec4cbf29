/*
 * Shows the login bonus screen: it fills a text label and an icon with today's rewards and a
 * second icon with tomorrow's, all read from the root manager's data, and loads a banner texture
 * from an asset bundle. viewDidLoad finds the root manager and fills both bonus displays. It then
 * calls base.viewDidLoad either at once or only after the texture has arrived. The close button
 * stays disabled until viewDidAppear and is disabled again in viewWillDisappear, so both a tap and
 * the Escape key raise onClose only while the screen is fully shown.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;

public class LoginBonusViewController : ViewController
{
	public UIPanel panel;
	public UIImageButton closeButton;
	public UISprite todayIcon;
	public UILabel bonusOutput;
	public UISprite tomorrowIcon;
	public UITexture bonusImage;
	public UIAtlas naviAtlas;

	public LoginBonusViewController()
	{
	}

	public event onCompleteDelegate onClose;

	// Use this for initialization
	void Start ()
	{
		// Hidden until the bundle callback sets alpha to 1, so no empty texture shows while the
		// bundle loads.
		this.closeButton.isEnabled = false;
		this.bonusImage.alpha = 0f;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Unity also reports the Android back key as Escape. The press is ignored while the root
		// navigation has back handling turned off or an alert is open.
		if (this.closeButton.isEnabled && this.root != null && this.root.navigation.backButtonEnabled && Input.GetKeyUp (KeyCode.Escape) && this.root.alert.isOpened == false) {
			this.onClickCloseButton ();
		}
	}

	private static Dictionary<string, int> rk;
	private static Dictionary<string, int> rl;

	public override void viewDidLoad ()
	{
		this.root = GameObject.Find ("RootManager").GetComponent<RootManager> ();
		this.gameObject.SetActive (true);

		this.closeButton.isEnabled = false;
		this.initTodayBonus ();

		// The object name serves as a loaded flag: the callback renames the texture object to
		// "login_bonus", so a later load of this view skips the bundle and finishes at once.
		if (this.bonusImage.name == "login_bonus") {
			base.viewDidLoad ();
			return;
		}

		// On this path base.viewDidLoad runs only inside the callback, so whatever the base class
		// does on load waits until the texture is set.
		StartCoroutine (this.root.api.LoadAssetBundle ("/etc/login_bonus.bin", delegate (AssetBundle bundle) {
			Texture2D img = bundle.Load ("login_bonus") as Texture2D;
			this.bonusImage.mainTexture = img;
			this.bonusImage.name = "login_bonus";
			this.bonusImage.alpha = 1f;
			base.viewDidLoad ();
			// Unload(false) frees the bundle but keeps the texture already loaded from it, which
			// bonusImage still uses.
			bundle.Unload (false);
			bundle = null;
			Resources.UnloadUnusedAssets ();
			GC.Collect ();
		}));
	}

	private void initTodayBonus ()
	{
		Debug.Log ("LoginBonusViewController.initTodayBonus");

		string output = string.Empty;

		// Builds one line of text per bonus entry, joined by newlines. The first entry sets the
		// icon, and every recognized entry after it switches the icon to "icon_box". For example,
		// a CREDIT entry followed by an ONIGIRI entry gives two text lines and the box icon. Types
		// not listed add no text, but when i > 0 a newline is still added for them.
		for (int i = 0; i < this.root.data.bonus.Count; i++) {
			PresentAttachData data = this.root.data.bonus [i];
			Debug.Log ("LoginBonusViewController.initTodayBonus : " + data.type);
			if (i > 0) {
				output += "\n";
			}
			switch (data.type) {
			case "CREDIT":
				output += "小判 x" + data.value;
				this.todayIcon.atlas = this.naviAtlas;
				this.todayIcon.spriteName = (i > 0) ? "icon_box" : "icon_credit";
				break;
			case "GACHAPOINT":
				output += "ガチャポイント x" + data.value;
				this.todayIcon.atlas = this.naviAtlas;
				this.todayIcon.spriteName = (i > 0) ? "icon_box" : "icon_gacha_point";
				break;
			case "GACHATICKET":
				output += "ガチャチケット x" + data.value;
				this.todayIcon.atlas = this.naviAtlas;
				this.todayIcon.spriteName = (i > 0) ? "icon_box" : "icon_gacha_ticket";
				break;
			case "ONIGIRI":
				output += "おにぎり x" + data.value;
				this.todayIcon.atlas = this.naviAtlas;
				this.todayIcon.spriteName = (i > 0) ? "icon_box" : "icon_onigiri";
				break;
			case "CONTINUETICKET":
				output += "復活の水筒 x" + data.value;
				this.todayIcon.atlas = this.naviAtlas;
				this.todayIcon.spriteName = (i > 0) ? "icon_box" : "icon_continue_ticket";
				break;
			case "WEAPON":
				// A WEAPON entry must hold at least one weapon. Each weapon's name becomes its own
				// line, and only the first weapon's id chooses the icon.
				int bonusWeapoinId = data.weapons [0].weaponId;
				for (int j = 0; j < data.weapons.Count; j++) {
					if (j > 0) {
						output += "\n";
					}
					output += this.root.masterData.weapon.GetWeaponDataById (data.weapons [j].weaponId).name;
				}
				if (i > 0) {
					this.todayIcon.atlas = this.naviAtlas;
					this.todayIcon.spriteName = "icon_box";
				} else {
					IconManager.SetIconAt (this.todayIcon, bonusWeapoinId, false);
				}
				break;
			}
			Debug.Log ("LoginBonusViewController.initTodayBonus : " + output);
		}

		this.bonusOutput.text = output;

		this.initTomorrowBonus ();
	}

	private void initTomorrowBonus ()
	{
		Debug.Log ("LoginBonusViewController.initTomorrowBonus");

		// Chooses the icon the same way as for today: the first entry's own icon, or "icon_box"
		// when a later recognized entry exists. No text is built here.
		for (int i = 0; i < this.root.data.nextBonus.Count; i++) {
			PresentAttachData data = this.root.data.nextBonus [i];
			Debug.Log ("LoginBonusViewController.initTomorrowBonus : " + data.type);
			switch (data.type) {
			case "CREDIT":
				this.tomorrowIcon.atlas = this.naviAtlas;
				this.tomorrowIcon.spriteName = (i > 0) ? "icon_box" : "icon_credit";
				break;
			case "GACHAPOINT":
				this.tomorrowIcon.atlas = this.naviAtlas;
				this.tomorrowIcon.spriteName = (i > 0) ? "icon_box" : "icon_gacha_point";
				break;
			case "GACHATICKET":
				this.tomorrowIcon.atlas = this.naviAtlas;
				this.tomorrowIcon.spriteName = (i > 0) ? "icon_box" : "icon_gacha_ticket";
				break;
			case "ONIGIRI":
				this.tomorrowIcon.atlas = this.naviAtlas;
				this.tomorrowIcon.spriteName = (i > 0) ? "icon_box" : "icon_onigiri";
				break;
			case "CONTINUETICKET":
				this.tomorrowIcon.atlas = this.naviAtlas;
				this.tomorrowIcon.spriteName = (i > 0) ? "icon_box" : "icon_continue_ticket";
				break;
			case "WEAPON":
				int tmrWeaponId = data.weapons [0].weaponId;
				if (i > 0) {
					this.tomorrowIcon.atlas = this.naviAtlas;
					this.tomorrowIcon.spriteName = "icon_box";
				} else {
					IconManager.SetIconAt (this.tomorrowIcon, tmrWeaponId, false);
				}
				break;
			}
		}
	}
	
	public override void viewWillAppear ()
	{
		base.viewWillAppear ();
	}
	
	public override void viewDidAppear ()
	{
		this.closeButton.isEnabled = true;
		base.viewDidAppear ();
	}
	
	public override void viewWillDisappear ()
	{
		this.closeButton.isEnabled = false;
		base.viewWillDisappear ();
	}
	
	public override void viewDidDisappear ()
	{
		base.viewDidDisappear ();
	}
	
	public override void viewDidUnload ()
	{
		base.viewDidUnload ();
	}

	public void onClickCloseButton ()
	{
		Debug.Log ("LoginBonusViewController.onClickCloseButton");
	
		this.root.sound.PlaySE ("se_button_tap_2");
	
		if (this.onClose != null) {
			this.onClose ();
		}	
	}
}

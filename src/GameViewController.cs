/*
 * Drives the in-game battle screen. Awake subscribes to the game manager's init event and starts
 * its initialization; when that completes, this controller raises its own init event and continues
 * the view lifecycle. It allows the pause menu and leader-tap popup to open only in certain
 * game-manager and battle-manager states, fills the menu from root data and master data, and
 * routes a confirmed retire through the root alert to game end and a tips alert. floatingnum
 * tracks the open popup layer, and viewWillDisappear tears down battle objects before destroying
 * this controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameViewController : ViewController
{
	/// <summary>
	/// Signature shared by the parameterless completion events below.
	/// </summary>
	public delegate void OnCompleteDelegate();

	/// <summary>
	/// Raised from OnInitComplete, after the game manager reports it has initialized.
	/// </summary>
	public event OnCompleteDelegate onInitCompleteEvent;
	public event OnCompleteDelegate onShowCompleteEvent;
	public event OnCompleteDelegate onHideCompleteEvent;

	/// <summary>
	/// Set true in viewWillAppear and false in viewWillDisappear.
	/// </summary>
	public bool visible = true;

	public new Light light = null;
	public GameManager gameManager = null;
	public GetSkill getSkill = null;
	public TsuigekiManager tsuigekiManager = null;
	public BattleStateManager battleManager = null;
	public UIImageButton btn_menu = null;
	public UISprite btn_menu_back = null;

	public UILabel label_info;
	
	public GameObject float_menu = null;
	public FadeController fade = null;
	public GameFloatLeaderTapVIewController float_leadertap = null;
	
	/// <summary>
	/// Popup layer marker: 0 with nothing open, 1 while the menu, leader-tap or tips popup is up,
	/// and 10 during the retire confirmation. OnClickRetireNo ignores taps while it is above 1.
	/// </summary>
	public int floatingnum = 0;
	private UILabel label_float_menu_skill_0;
	private UILabel label_float_menu_skill_1;
	private UILabel label_float_menu_skill_2;
	
	public DeckLeaderSkillScrollController lsScrollController = null;
	/// <summary>
	/// Set once the game manager's init event has fired.
	/// </summary>
	private bool initialized;
	void Awake ()
	{
		TimeStampLog.trace("GameViewController.Awake");
      	
		// Needs a scene object named "RootManager". Otherwise GameObject.Find returns null and
		// GetComponent throws.
		this.root = GameObject.Find("RootManager").GetComponent<RootManager>();

		this.hierarchy = 0;
		
		// Subscribing before Initialize means a synchronous completion still reaches
		// OnInitComplete, which then unsubscribes itself.
		this.gameManager.onInitCompleteEvent += OnInitComplete;
		this.gameManager.Initialize();
	}
	
	// Use this for initialization
	void Start ()
	{
		TimeStampLog.trace("GameViewController.Start");

		// Both popups start hidden, which needs float_menu and float_leadertap assigned in the
		// scene.
		this.HideMenu ();
		this.HideFloatLeaderTap ();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Opens the leader-tap popup only if none of these hold: a unit art action is playing, a
	/// tutorial is running, or a next-turn call is pending. A battle must also be active, no touch
	/// in progress and the menu button enabled. Any failed check returns without sound or state
	/// change.
	/// </summary>
	public void ShowFloatLeaderTap ()
	{
		if (this.gameManager.isPlayingUnitArtAction)
			return;
		
		if (this.gameManager.isTutorial())
			return;
		
		if (this.gameManager.isWaitingNextTurnCall)
			return;

		if (this.battleManager.isActiveBattle == false)
			return;
		
		if (this.gameManager.isTouching)
			return;
		
		if (this.btn_menu.isEnabled == false)
			return;
		
		// Sound and the floatingnum change happen only after every check has passed.
		this.root.sound.PlaySE ("se_button_tap_1");
		
		this.floatingnum = 1;	
		this.float_leadertap.Show ();
	}
	
	/// <summary>
	/// Plays the second tap sound, then closes the popup and resets floatingnum to 0.
	/// </summary>
	private void OnClickLeaderTap ()
	{
		this.root.sound.PlaySE ("se_button_tap_2");
		this.HideFloatLeaderTap ();
	}

	public void HideFloatLeaderTap ()
	{
		print ("HideFloatLeaderTap");
		this.floatingnum = 0;	
		this.float_leadertap.Hide ();
	}

	/// <summary>
	/// Shows a TIPS alert with empty title and message. Its yes handler leads to HideFLoatTips,
	/// which ends the game.
	/// </summary>
	public void ShowFloatTips ()
	{			
		this.floatingnum = 1;
		System.Action YES = delegate {
			this.HideFLoatTips ();
		};
		this.root.alert.ShowAlert (AlertType.TIPS, string.Empty, string.Empty, YES, null);
	}
	
	/// <summary>
	/// CallGameEnd runs first; DoGameEnd runs only from the alert's hide callback. The null checks
	/// make the callback do nothing if teardown has already cleared gameManager or root.
	/// </summary>
	public void HideFLoatTips ()
	{
		this.gameManager.CallGameEnd ();
		
		System.Action YES = () => {
			if (this.gameManager != null)
				this.gameManager.DoGameEnd ();
		}; 
		if (this.root != null)
			this.root.alert.HideAlert (YES);
	}
	
	/// <summary>
	/// Setting 10 makes OnClickRetireNo ignore taps on the menu underneath while this yes/no alert
	/// is open.
	/// </summary>
	public void ShowFloatRetire ()
	{
		this.floatingnum = 10;
		
		System.Action YES = delegate {
			this.OnClickRetireYes2 ();
		};
		
		System.Action NO = delegate {
			this.OnClickRetireNo2 ();
		};

		// Title and message of the NORMAL alert; YES leads to OnClickRetireYes2 and NO to
		// OnClickRetireNo2.
		string title = "本当にあきらめますか?";	
		string msg = "獲得した経験値、小判、宝物を\n受け取ることができなくなります。\n\n本当によろしいですか?";
		
		this.root.alert.ShowAlert (AlertType.NORMAL, title, msg, YES, NO);
	}

	/// <summary>
	/// Drops back to 1, the menu's value, without closing the menu.
	/// </summary>
	public void HideFloatRetire ()
	{
		this.floatingnum = 1;
	}
	
	public void ShowMenuButton ()
	{
		this.btn_menu.gameObject.SetActive (true);
		this.btn_menu.isEnabled = true;
	}
	
	/// <summary>
	/// Only disables the button. ShowMenuButton both reactivates its GameObject and re-enables it.
	/// </summary>
	public void HideMenuButton ()
	{
		this.btn_menu.isEnabled = false;
	}

	/// <summary>
	/// Coroutine that fills the pause menu by looking up each widget by its full path under
	/// "float_menu". A missing object makes GetComponent throw on null and stops the coroutine.
	/// </summary>
	public IEnumerator ShowMenu ()
	{
		this.floatingnum = 1;
		// Activated before any lookup because GameObject.Find only returns active objects.
		this.float_menu.SetActive (true);
		
		GameObject o;
		UILabel label;
		
		// The start data's battle count goes to the base label and the status data's count to the
		// bc label.
		int bmc = this.root.data.questStartData.battleCount;
		int bc = this.root.data.questStatusData.battleCount;
		
		o = GameObject.Find ("float_menu/bc_label_bc_bc");
		label = o.GetComponent<UILabel> ();	
		label.text = bc + string.Empty;

		o = GameObject.Find ("float_menu/bc_label_bc_base");
		label = o.GetComponent<UILabel> ();	
		label.text = bmc + string.Empty;

		o = GameObject.Find ("float_menu/Title/label_qname");
		label = o.GetComponent<UILabel> ();		
		label.text = battleManager.paramManager.questData.name;
		
		o = GameObject.Find ("float_menu/Title/label_level");
		label = o.GetComponent<UILabel> ();		
		label.text = "level " + battleManager.paramManager.questData.level + "以上";
		
		o = GameObject.Find ("float_menu/Title/label_stamina");
		label = o.GetComponent<UILabel> ();		
		label.text = "消費コスト : " + battleManager.paramManager.questData.cost;

		// The current deck supplies four weapon slots: the leader at index 0 and the three subs at
		// 1 to 3.
		DeckData deckdata = this.root.data.deckList.GetCurrentDeckData();

		SetWeaponImageAt (0, deckdata.leaderWeaponPocketId);
		SetWeaponImageAt (1, deckdata.subWeaponPocketId0);
		SetWeaponImageAt (2, deckdata.subWeaponPocketId1);
		SetWeaponImageAt (3, deckdata.subWeaponPocketId2);

		o = GameObject.Find ("float_menu/Weapon/label_param_hp");
		label = o.GetComponent<UILabel> ();		
		label.text = string.Empty + deckdata.totalHp;
		
		o = GameObject.Find ("float_menu/Weapon/label_param_zan");
		label = o.GetComponent<UILabel> ();		
		label.text = string.Empty + deckdata.totalZAN;
		
		o = GameObject.Find ("float_menu/Weapon/label_param_totu");
		label = o.GetComponent<UILabel> ();		
		label.text = string.Empty + deckdata.totalTOTSU;
		
		o = GameObject.Find ("float_menu/Weapon/label_param_sai");
		label = o.GetComponent<UILabel> ();		
		label.text = string.Empty + deckdata.totalSAI;
		
		o = GameObject.Find ("float_menu/Weapon/label_param_geki");
		label = o.GetComponent<UILabel> ();		
		label.text = string.Empty + deckdata.totalGEKI;

		o = GameObject.Find ("float_menu/Weapon/label_param_mei");
		label = o.GetComponent<UILabel> ();		
		label.text = string.Empty + deckdata.totalHeal;

		o = GameObject.Find ("float_menu/Weapon/label_param_cost_cost");
		label = o.GetComponent<UILabel> ();		
		label.text = string.Empty + deckdata.totalCost;

		o = GameObject.Find ("float_menu/Weapon/label_param_cost_base");
		label = o.GetComponent<UILabel> ();			
		label.text = string.Empty + this.root.data.userStatus.maxDeckCost;
		
		// The drop view and its update controller are read from the same GameObject.
		o = GameObject.Find ("float_menu/rensa_drop_view");
		GameFloatRensaDropViewController rdv = o.GetComponent<GameFloatRensaDropViewController>();
		GameFloatRensaDropViewUpdateController rdvController = rdv.GetComponent<GameFloatRensaDropViewUpdateController>();

		// The leader pocket's weapon gives three skill ids, resolved through master data. The
		// first drives drop-view slot 1, and each non-null skill is handed to the update
		// controller; a null skill leaves that controller field as it was.
		WeaponPocketData POCK = this.root.data.weaponPocketList.GetWeaponPocketDataById (deckdata.leaderWeaponPocketId);
		      
		WeaponData WEP = this.root.masterData.weapon.GetWeaponDataById (POCK.weaponId);
		SkillData LeaderSkillData0 = this.root.masterData.skill.GetSkillDataById (WEP.skillId0);
		SkillData LeaderSkillData1 = this.root.masterData.skill.GetSkillDataById (WEP.skillId1);
		SkillData LeaderSkillData2 = this.root.masterData.skill.GetSkillDataById (WEP.skillId2);
		this.lsScrollController.SetWeaponPocketData(POCK);

		
		
		// With no first leader skill, drop-view slot 1 is hidden.
		if (LeaderSkillData0 != null) {
			rdv.Show (LeaderSkillData0, 1);	
			rdvController.s0 = LeaderSkillData0;
		} else {
			rdv.Hide (1);
		}

		if (LeaderSkillData1 != null) {
			rdvController.s1 = LeaderSkillData1;
		}
		
		if (LeaderSkillData2 != null) {
			rdvController.s2 = LeaderSkillData2;
		}


		// Treasure icons lit equal the total gold, silver and bronze drops. For example, 2+1+0 = 3
		// lights takara_0 to takara_2; the list size caps the count at 10.
		int num_gold = this.root.data.questStatusData.goldDrop;
		int num_silver = this.root.data.questStatusData.silverDrop;
		int num_bronz = this.root.data.questStatusData.bronzeDrop;
		int num_takaras = num_gold + num_silver + num_bronz;

		List<UISprite> takaras = new List<UISprite>();
		takaras.Add (GameObject.Find ("float_menu/takara_0").GetComponent<UISprite> ());
		takaras.Add (GameObject.Find ("float_menu/takara_1").GetComponent<UISprite> ());
		takaras.Add (GameObject.Find ("float_menu/takara_2").GetComponent<UISprite> ());
		takaras.Add (GameObject.Find ("float_menu/takara_3").GetComponent<UISprite> ());
		takaras.Add (GameObject.Find ("float_menu/takara_4").GetComponent<UISprite> ());
		takaras.Add (GameObject.Find ("float_menu/takara_5").GetComponent<UISprite> ());
		takaras.Add (GameObject.Find ("float_menu/takara_6").GetComponent<UISprite> ());
		takaras.Add (GameObject.Find ("float_menu/takara_7").GetComponent<UISprite> ());
		takaras.Add (GameObject.Find ("float_menu/takara_8").GetComponent<UISprite> ());
		takaras.Add (GameObject.Find ("float_menu/takara_9").GetComponent<UISprite> ());

		// All ten are made transparent first, so icons lit on an earlier opening are cleared.
		for (int i = 0; i < 10; i++) {
			takaras [i].alpha = 0;	
		}
	
		for (int i = 0; i < num_takaras && i < takaras.Count; i++) {
			takaras [i].alpha = 1.0f;	
		}
	
		o = GameObject.Find ("float_menu/takara_label_exp");
		label = o.GetComponent<UILabel> ();		
		label.text = string.Empty + this.root.data.questStatusData.exp;
		o = GameObject.Find ("float_menu/takara_label_coin");
		label = o.GetComponent<UILabel> ();		
		label.text = string.Empty + this.root.data.questStatusData.credit;
		
		// Limit-break badges start hidden. Each appears as "gtp_" plus the count only when the
		// count is above 0; a count of 2 uses "gtp_2".
		UISprite gtp0 = GameObject.Find ("float_menu/Weapon/gtp_0").GetComponent<UISprite> ();
		UISprite gtp1 = GameObject.Find ("float_menu/Weapon/gtp_1").GetComponent<UISprite> ();
		UISprite gtp2 = GameObject.Find ("float_menu/Weapon/gtp_2").GetComponent<UISprite> ();
		UISprite gtp3 = GameObject.Find ("float_menu/Weapon/gtp_3").GetComponent<UISprite> ();
		
		gtp0.alpha = 0;
		gtp1.alpha = 0;
		gtp2.alpha = 0;
		gtp3.alpha = 0;
		
		UILabel label0 = GameObject.Find ("float_menu/Weapon/image_0_label").GetComponent<UILabel> ();
		UILabel label1 = GameObject.Find ("float_menu/Weapon/image_1_label").GetComponent<UILabel> ();
		UILabel label2 = GameObject.Find ("float_menu/Weapon/image_2_label").GetComponent<UILabel> ();
		UILabel label3 = GameObject.Find ("float_menu/Weapon/image_3_label").GetComponent<UILabel> ();
		
		// Cleared first so an empty slot shows no level text.
		label0.text = string.Empty;
		label1.text = string.Empty;
		label2.text = string.Empty;
		label3.text = string.Empty;

		// The leader pocket is looked up again, now null-checked. Each sub slot repeats the same
		// badge-and-level pattern with its own pocket id.
		POCK = this.root.data.weaponPocketList.GetWeaponPocketDataById (deckdata.leaderWeaponPocketId);
		if (POCK != null) {
			if (POCK.limitBreakCount > 0) {
				gtp0.alpha = 1;
				gtp0.spriteName = "gtp_" + POCK.limitBreakCount;
			}
			label0.text = "Lv." + POCK.level;
		}
		
		POCK = this.root.data.weaponPocketList.GetWeaponPocketDataById (deckdata.subWeaponPocketId0);
		if (POCK != null) {
			if (POCK.limitBreakCount > 0) {
				gtp1.alpha = 1;
				gtp1.spriteName = "gtp_" + POCK.limitBreakCount;
			}
           
			label1.text = "Lv." + POCK.level;
		}
		
		POCK = this.root.data.weaponPocketList.GetWeaponPocketDataById (deckdata.subWeaponPocketId1);
		if (POCK != null) {
			if (POCK.limitBreakCount > 0) {
				gtp2.alpha = 1;
				gtp2.spriteName = "gtp_" + POCK.limitBreakCount;
			}
            
			label2.text = "Lv." + POCK.level;
		}
		
		POCK = this.root.data.weaponPocketList.GetWeaponPocketDataById (deckdata.subWeaponPocketId2);
		if (POCK != null) {
			if (POCK.limitBreakCount > 0) {
				gtp3.alpha = 1;
				gtp3.spriteName = "gtp_" + POCK.limitBreakCount;
			}
               
			label3.text = "Lv." + POCK.level;
		}
		
		
		// Yields once after every widget is filled; OnClickMenuButton runs this via
		// StartCoroutine.
		yield return null;
	}
	
	
	/// <summary>
	/// Slot i maps to sprites "image_i" and "image_i_back". Both show the weapon's icon only when
	/// pid resolves to a pocket and its weapon id to master weapon data. Otherwise both are made
	/// transparent.
	/// </summary>
	private void SetWeaponImageAt (int i, string pid)
	{
		UISprite icon = GameObject.Find ("float_menu/Weapon/image_" + i).GetComponent<UISprite> ();		
		UISprite iconBlack = GameObject.Find ("float_menu/Weapon/image_" + i + "_back").GetComponent<UISprite> ();			
		
		WeaponPocketData POCK = this.root.data.weaponPocketList.GetWeaponPocketDataById (pid);
		if (POCK != null) {
			WeaponData weaponData = this.root.masterData.weapon.GetWeaponDataById (POCK.weaponId);
			if (weaponData != null) {
				iconBlack.alpha = 1;
				icon.alpha = 1;
				IconManager.SetIconAt (icon, weaponData.id, false);
				return;
			}
		}     
		icon.alpha = 0;
		iconBlack.alpha = 0;
	
	}
	
	/// <summary>
	/// Resets floatingnum to 0 no matter which popup raised it.
	/// </summary>
	public void HideMenu ()
	{
		this.floatingnum = 0;	
		this.float_menu.SetActive (false);
	}
	
	/// <summary>
	/// Uses the same gates as ShowFloatLeaderTap, plus one more: the game manager's uac panel must
	/// not be showing above alpha 0.1. It does not check the pending next-turn call or whether the
	/// menu button is enabled.
	/// </summary>
	public void OnClickMenuButton ()
	{	
		if (gameManager.uac != null && gameManager.uac.uipanel.alpha > 0.1f)
			return;
		if (this.gameManager.isPlayingUnitArtAction)
			return;
		
		if (this.gameManager.isTutorial())
			return;

		if (this.battleManager.isActiveBattle == false)
			return;
		
		if (this.gameManager.isTouching)
			return;
		
		root.sound.PlaySE ("se_button_tap_1");
		this.StartCoroutine (this.ShowMenu ());
	}
	
	/// <summary>
	/// Opens the retire confirmation from the menu; blocked during a tutorial.
	/// </summary>
	public void OnClickRetireYes ()
	{
		if (this.gameManager.isTutorial() == true)
			return;
		
		root.sound.PlaySE ("se_button_tap_1");	
		this.ShowFloatRetire ();
	}

	/// <summary>
	/// Closes the menu and re-shows the menu button. It returns early while floatingnum is above 1,
	/// that is, while the retire confirmation is open.
	/// </summary>
	public void OnClickRetireNo ()
	{
		if (this.floatingnum > 1)
			return;
		root.sound.PlaySE ("se_button_tap_2");
		this.HideMenu ();
		this.ShowMenuButton ();
	}

	/// <summary>
	/// Confirmed retire: disables the menu button so the menu cannot reopen, then closes the retire
	/// state and the menu. It starts game end, and after the alert hides it shows the tips alert,
	/// whose dismissal calls DoGameEnd.
	/// </summary>
	public void OnClickRetireYes2 ()
	{
		btn_menu.isEnabled = false;
		root.sound.PlaySE ("se_button_tap_1");
		HideFloatRetire ();
		this.HideMenu ();

		this.gameManager.CallGameEnd ();
		
		this.root.alert.HideAlert (delegate() {
			this.ShowFloatTips ();
		});
	}

	/// <summary>
	/// Closes only the alert. The menu stays open with floatingnum back at 1.
	/// </summary>
	public void OnClickRetireNo2 ()
	{
		this.root.sound.PlaySE ("se_button_tap_2");
			
		this.HideFloatRetire ();
		this.root.alert.HideAlert (null);
	}
	
	/// <summary>
	/// Only logs. base.viewDidLoad runs later from OnInitComplete, after the game manager has
	/// initialized.
	/// </summary>
	public override void viewDidLoad ()
	{
		TimeStampLog.trace("GameViewController.viewDidLoad");
	}
	
	private void OnInitComplete ()
	{
	
		TimeStampLog.trace("GameViewController.OnInitComplete");

		// Unsubscribing makes this a one-shot handler.
		this.gameManager.onInitCompleteEvent -= OnInitComplete;
		this.initialized = true;
			
		if (this.onInitCompleteEvent != null)
			this.onInitCompleteEvent ();
				
		// The base load step runs only after this controller's own init event has been raised.
		base.viewDidLoad ();
	}
			
	/// <summary>
	/// Unloads unused assets and forces a garbage collection, then reaches base.viewWillAppear
	/// through onShowComplete.
	/// </summary>
	public override void viewWillAppear ()
	{
		TimeStampLog.trace("GameViewController.viewWillAppear");
		Resources.UnloadUnusedAssets ();
		System.GC.Collect ();
		
		visible = true;
		onShowComplete ();
	}
			
	public void onShowComplete ()
	{
		base.viewWillAppear ();
	}
			
	public override void viewDidAppear ()
	{
		
		TimeStampLog.trace("GameViewController.viewDidAppear");
		base.viewDidAppear ();
		System.Action COMPLETE = () => {
			this.fade.To (0.0f, false);
		};
	}
	
	/// <summary>
	/// Coroutine that waits until the asynchronous UnloadUnusedAssets operation finishes.
	/// </summary>
	IEnumerator Free ()
	{
		AsyncOperation async1 = Resources.UnloadUnusedAssets ();
		yield return async1;
	}

	/// <summary>
	/// The tsuigeki and battle managers release their objects before their fields are nulled. The
	/// game manager's scene references and this controller's own references are then cleared, and
	/// every object tagged "PZ" and "BT" is destroyed.
	/// </summary>
	void Destroy_battle ()
	{
		int n = 0;
		
		if (tsuigekiManager != null)
			tsuigekiManager.ObjectDestroy ();
		battleManager.Destory ();
		
		gameManager.banmen = null;
		gameManager.battleManager = null;
		gameManager.BeePrefab = null;
		gameManager.blocks = null;
		gameManager.boolblocks = null;
		gameManager.Cam2 = null;
		gameManager.droptimerComponentObject = null;
		gameManager.ef_fall_coin = null;
		gameManager.ef_hikaru = null;
		gameManager.ef_number = null;
		gameManager.ef_small = null;
		gameManager.ef_strong = null;
		gameManager.ef_touch_coin_instance = null;
		gameManager.ef_vanish_coin = null;
		gameManager.gameViewController = null;
		gameManager.gsInstance = null;
		gameManager.gsObject = null;
		gameManager.ROOT2D_coin = null;
		gameManager.ROOT2D_ef = null;
		gameManager.ROOT2D_fall = null;
		gameManager.ROOT2D_history = null;
		gameManager.touchingObject = null;
		gameManager.tsuigekiManager = null;
		this.gameManager = null;
		this.battleManager = null;
		this.btn_menu = null;
		this.root = null;
		this.fade = null;
		this.float_menu = null;
		this.getSkill = null;
		this.tsuigekiManager = null;
		
		// Each Destroy has its own try, so an exception on one object does not stop the loop over
		// the rest.
		GameObject[] gs = GameObject.FindGameObjectsWithTag ("PZ");
		n = gs.Length;
		for (int i = 0; i< n;i++) {
			try {
				Destroy (gs [i]);
			} catch (System.Exception) {}
		}	
		
		gs = GameObject.FindGameObjectsWithTag ("BT");
		n = gs.Length;
		for (int i = 0; i< n;i++) {
			try {
				Destroy (gs [i]);
			} catch (System.Exception) {}
		}	
	}

	/// <summary>
	/// Teardown order: game manager cleanup, then battle teardown, then destroying the remaining
	/// components and nulling fields. Assets are unloaded and memory collected before the base
	/// call, and onHideComplete destroys this controller last.
	/// </summary>
	public override void viewWillDisappear ()
	{
		visible = false;

		this.gameManager.Destroy ();
		Destroy_battle ();
	
		Destroy (battleManager);
		Destroy (tsuigekiManager);
		Destroy (gameManager);
		Destroy (btn_menu);
		Destroy (btn_menu_back);
		Destroy (label_info);
		Destroy (float_menu);
		Destroy (fade);
		Destroy (float_leadertap);

		gameManager = null;	
		light = null;
		getSkill = null;
		tsuigekiManager = null;
		battleManager = null;
		btn_menu = null;
		btn_menu_back = null;
		label_info = null;
		float_menu = null;
		fade = null;
		float_leadertap = null;
		Resources.UnloadUnusedAssets ();
		System.GC.Collect ();

		base.viewWillDisappear ();

		this.onHideComplete ();
	}
				
	/// <summary>
	/// Clears root and queues destruction of this GameObject and component. Unity's Destroy takes
	/// effect after the current frame's update, so viewDidDisappear still runs on this instance.
	/// </summary>
	public void onHideComplete ()
	{		
		this.root = null;
		Destroy (this.gameObject);
		Destroy (this);
        
		viewDidDisappear ();
	}
		
	public override void viewDidDisappear ()
	{
				
		base.viewDidDisappear ();
	}
			
	public override void viewDidUnload ()
	{
				
		base.viewDidUnload ();
	}
	void OnDestroy ()
	{
		print ("OnDestroy");
	}
		
}

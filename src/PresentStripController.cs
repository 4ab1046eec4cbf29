/*
 * Represents one row in the present list. Show(PresentData) stores the data, fills a shortened
 * title, a relative age label, the sender and an icon chosen from the attachments, and toggles an
 * importance marker. Tapping the row plays a sound and asks the view controller to display this
 * strip. OnDestroy tears down the child widgets and clears the references.
 */
using System;
using UnityEngine;

public class PresentStripController :MonoBehaviour {

	public PresentData data;
	public UISprite bg;
	public UILabel label_title;
	public UILabel label_time;
	public UILabel label_sender;

	public PresentViewController viewController;

	public UISprite image_icon;
	public UISprite sprite_receive;
	public UISprite image_weapon;
	public UISprite image_weapon_base;
	public UISprite image_impo;
	
	/// <summary>
	/// Destroys each widget component and its GameObject, skipping any that are null. Data and
	/// viewController are only set to null.
	/// </summary>
	void OnDestroy(){
		if(data != null)				data =  null;
		
        if(image_weapon_base != null)	{Destroy(image_weapon_base);	Destroy(image_weapon_base.gameObject);	image_weapon_base = null;}
        if(image_weapon != null)	{Destroy(image_weapon);	Destroy(image_weapon.gameObject);	image_weapon = null;}

        if(sprite_receive != null)	{Destroy(sprite_receive);	Destroy(sprite_receive.gameObject);	sprite_receive = null;}
		if(image_icon != null)		{Destroy(image_icon);		Destroy(image_icon.gameObject);		image_icon = null;}
		if(viewController != null)	{viewController = null;}
		
		if(label_sender != null)	{Destroy(label_sender);		Destroy(label_sender.gameObject);	label_sender = null;}
		if(label_time != null)		{Destroy(label_time);		Destroy(label_time.gameObject);		label_time = null;}
		if(label_title != null)		{Destroy(label_title);		Destroy(label_title.gameObject);	label_title = null;}
		if(bg != null)				{Destroy(bg);				Destroy(bg.gameObject);				bg = null;}
		if(data			 != null)		data = null;
	}
	
	
	public void Initialze(PresentScenePresentData data){
		
	}
	
	// Showする.
	public void Show(){
		bg.gameObject.SetActive(true);
		label_title.gameObject.SetActive(true);
		label_time.gameObject.SetActive(true);
	}
	
	public void Show(PresentData data){
		Show();
		
		DateTime now = DateTime.Now;             //過ぎた時間を取得;
		TimeSpan ts = now.Subtract(new DateTime());
		
		// Current Unix time in whole seconds (UTC since 1970). data.getTime is subtracted from it
		// as a value on the same scale.
		int nowTime =  (int)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
		int dateTime = nowTime - data.getTime;
		int second = dateTime;
		// Integer division picks the largest whole unit. An age of 7,300 s gives minute 121, hour
		// 2 and day 0, so the hour label is used. Ages of 1 to 59 s show 0 minutes, and an age of
		// zero or less leaves the label unchanged.
		int minute = second / 60;
		int hour = minute / 60;
		int day = hour / 24;
		if(day > 0){
			label_time.text = day.ToString() + "日前";
		}else if(hour > 0){
			label_time.text = hour.ToString() + "時間前";
		}else if(minute > 0){
			label_time.text = minute.ToString() + "分前";
		}else if(second > 0){
			label_time.text = "0分前";
		}
		
		// image_weapon is shown again only for a single WEAPON attachment. The base sprite stays
		// hidden.
		image_weapon_base.gameObject.SetActive(false);
		image_weapon.gameObject.SetActive(false);
		this.data = data;
		string text = data.message;
		// Messages longer than 10 characters keep their first 10 characters plus "...", so a
		// 14-character message becomes 13 characters.
		if(text.Length > 10){
			text = text.Substring(0,10);
			text = text + "...";
		}
		
		
		label_title.text = text;
		
		// 添付データ
		if(data.attachList != null){
			label_sender.text = data.sender + string.Empty;
			if(data.sender.IndexOf("Master") >= 0){
				label_sender.text = "運営より";				
			}else{
				label_sender.text = data.sender;
			}
	        // Several attachments, or one WEAPON attachment with several weapons, use the box
	        // icon. A single attachment maps its type to an icon, and unknown types fall back to
	        // the credit icon.
	        int cnt = data.attachList.Count;
			if(cnt == 0)
			{
				image_icon.spriteName = "iconimage_msg";
			}else 	if(data.attachList.Count > 1)
	        {
				image_icon.spriteName = "iconimage_box";
	        }else if(data.attachList[0].type == "CREDIT"){
				image_icon.spriteName = "iconimage_credit";
	        }else if(data.attachList[0].type == "GACHAPOINT"){
				image_icon.spriteName = "iconimage_point";
	        }else if(data.attachList[0].type == "GACHATICKET"){
				image_icon.spriteName = "iconimage_ticket";
			}else if(data.attachList[0].type == "ONIGIRI"){
				image_icon.spriteName = "iconimage_onigiri";
			}else if(data.attachList[0].type == "CONTINUETICKET"){
				image_icon.spriteName = "iconimage_cont";
			}else if(data.attachList[0].type == "WEAPON"){
				image_icon.spriteName = "iconimage_wep";
				int weaponSize = data.attachList[0].weapons.Count;
				if(weaponSize > 1){
					image_icon.spriteName = "iconimage_box";
				}else{
					// With one weapon its id sets image_weapon's icon, while image_icon keeps the
					// weapon sprite.
					var weaponData = data.attachList[0].weapons[0];
					image_weapon.gameObject.SetActive(true);
					IconManager.SetIconAt(image_weapon, weaponData.weaponId);
				}
			}else{
				image_icon.spriteName = "iconimage_credit";
			}
		}else{
			label_sender.text = "---";
		}
		// The importance marker is shown only when isImportant is positive.
		image_impo.gameObject.SetActive(data.isImportant > 0);
	}
	
	// Hideする.
	public void Hide(){
		bg.gameObject.SetActive(false);
		label_title.gameObject.SetActive(false);
		label_time.gameObject.SetActive(false);
	}
	
	// ボタンをタッチした時.
	public void OnClickStrip(){
		// Hands ShowData this strip itself, so the view can later pass it back to delete or
		// receive.
		viewController.root.sound.PlaySE("se_button_tap_1");
		viewController.ShowData(this);
	}
	
}

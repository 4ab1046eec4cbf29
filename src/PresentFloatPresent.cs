/*
 * Shows a pop-up for one present and its attachments, with a receive button that hands the
 * remembered strip back to the view. Show() activates the frame, sets the scale to 0.1 and tweens
 * it back to 1 in x and y with iTween. Show(strip) then hides all four weapon slots, fills the
 * title and message, and for a single WEAPON attachment turns on and lays out up to four slots in
 * a row. Hide deactivates the widgets, moves the object to x = -1000 and tweens the scale down.
 * Only Show(strip) stores myStrip, which OnClickReceive passes to ReceiveStrip after playing a tap
 * sound.
 */
using UnityEngine;

public class PresentFloatPresent : MonoBehaviour {
	
	public UISprite bg_center;
	public UISprite bg_top;
	public UISprite bg_bottom;
	public UISprite kuro;
	public UIImageButton btn_receive;
	public UILabel label_message;
	public UILabel label_title;
	
	public PresentViewController view;

	/// <summary>
	/// Four icon slots, each with a base sprite. Slot n shows weapons[n], and its base is always
	/// placed at the same position as its sprite.
	/// </summary>
	public UISprite sprite_weapon0;
	public UISprite sprite_weapon1;
	public UISprite sprite_weapon2;
	public UISprite sprite_weapon3;
	public UISprite sprite_weapon_base0;
	public UISprite sprite_weapon_base1;
	public UISprite sprite_weapon_base2;
	public UISprite sprite_weapon_base3;

	/// <summary>
	/// Set only by Show(PresentStripController).
	/// </summary>
	PresentStripController myStrip;

	/// <summary>
	/// Destroys each widget component and its GameObject, skipping any that are null. The view
	/// reference is only cleared, not destroyed.
	/// </summary>
	void OnDestroy(){
		if(sprite_weapon0 != null)	{Destroy(sprite_weapon0);	Destroy(sprite_weapon0.gameObject);	sprite_weapon0 = null;}
		if(sprite_weapon1 != null)	{Destroy(sprite_weapon1);	Destroy(sprite_weapon1.gameObject);	sprite_weapon1 = null;}
		if(sprite_weapon2 != null)	{Destroy(sprite_weapon2);	Destroy(sprite_weapon2.gameObject);	sprite_weapon2 = null;}
		if(sprite_weapon3 != null)	{Destroy(sprite_weapon3);	Destroy(sprite_weapon3.gameObject);	sprite_weapon3 = null;}

		if(sprite_weapon_base0 != null)	{Destroy(sprite_weapon_base0);	Destroy(sprite_weapon_base0.gameObject);	sprite_weapon_base0 = null;}
		if(sprite_weapon_base1 != null)	{Destroy(sprite_weapon_base1);	Destroy(sprite_weapon_base1.gameObject);	sprite_weapon_base1 = null;}
		if(sprite_weapon_base2 != null)	{Destroy(sprite_weapon_base2);	Destroy(sprite_weapon_base2.gameObject);	sprite_weapon_base2 = null;}
		if(sprite_weapon_base3 != null)	{Destroy(sprite_weapon_base3);	Destroy(sprite_weapon_base3.gameObject);	sprite_weapon_base3 = null;}

		if(label_title != null)		{Destroy(label_title);	Destroy(label_title.gameObject);	label_title = null;}
		if(label_message != null)	{Destroy(label_message);Destroy(label_message.gameObject);	label_message = null;}
		if(btn_receive != null)		{Destroy(btn_receive);	Destroy(btn_receive.gameObject);	btn_receive = null;}
	
		if(view				 != null)	{view = null;}

        if(bg_center != null) { Destroy(bg_center);	Destroy(bg_center.gameObject); bg_center = null; }
        if(bg_top != null) { Destroy(bg_top); Destroy(bg_top.gameObject); bg_top = null; }
        if(bg_bottom != null) { Destroy(bg_bottom);	Destroy(bg_bottom.gameObject); bg_bottom = null; }
		if(kuro			 != null)		{Destroy(kuro);			Destroy(kuro.gameObject);			kuro = null;}
	}
	
	public void Show(){
		bg_top.gameObject.SetActive(true);
		bg_bottom.gameObject.SetActive(true);
		bg_center.gameObject.SetActive(true);
		kuro.gameObject.SetActive(true);
		btn_receive.gameObject.SetActive(true);
		label_message.gameObject.SetActive(true);
		label_title.gameObject.SetActive(true);
		// The tween below changes only x and y, so z keeps the 0.1 set here.
		gameObject.transform.localScale = new Vector3(0.1f,0.1f,0.1f);
		iTween.ScaleTo(gameObject, iTween.Hash("time",0.1f,"x",1,"y",1,"easeType", iTween.EaseType.easeOutSine));
	}
	
	public void Show(PresentStripController strip){
		Show();
		// Every slot is switched off first so slots left on by an earlier present do not show. The
		// WEAPON branch turns back on only the slots it fills.
		sprite_weapon_base0.gameObject.SetActive(false);
		sprite_weapon_base1.gameObject.SetActive(false);
		sprite_weapon_base2.gameObject.SetActive(false);
		sprite_weapon_base3.gameObject.SetActive(false);
		sprite_weapon0.gameObject.SetActive(false);
		sprite_weapon1.gameObject.SetActive(false);
		sprite_weapon2.gameObject.SetActive(false);
		sprite_weapon3.gameObject.SetActive(false);
		var data = strip.data;
		myStrip = strip;
		label_title.text = data.sender;
		
		// Any sender that contains Master, not only an exact match, gets the fixed label.
		if(data.sender.IndexOf("Master") >= 0){ label_title.text = "運営より";		}
		// 添付データ
		if(data.attachList != null && data.attachList.Count >0){
			var attach = data.attachList[0];
			string text = data.message;
	        int cnt = data.attachList.Count;
	        if(data.attachList.Count > 1)
	        {
				cnt = data.attachList.Count;
	        }else if(data.attachList[0].type == "CREDIT"){
	            cnt = data.attachList[0].value;
	        }else if(data.attachList[0].type == "GACHAPOINT"){
	            cnt = data.attachList[0].value;
	        }else if(data.attachList[0].type == "GACHATICKET"){
				cnt = data.attachList[0].value;
			}else if(data.attachList[0].type == "ONIGIRI"){
				cnt = data.attachList[0].value;
			}else if(data.attachList[0].type == "CONTINUETICKET"){
				cnt = data.attachList[0].value;
			}else if(data.attachList[0].type == "WEAPON"){
				// Only the first attachment's weapons are shown. Slots sit at y = -70, spaced 120
				// units apart and centred on x = 0: three weapons sit at -120, 0 and 120, and four
				// at -180, -60, 60 and 180.
				int weaponSize = data.attachList[0].weapons.Count;
				Vector3 pos = new Vector3(0,-70,0);
				// Looks up RootManager by object name on every call to get the icon atlas that is
				// assigned to each filled slot.
				var rootMgr = GameObject.Find("RootManager").GetComponent<RootManager>();
				// More than four weapons fall back to the single centred slot showing weapons[0].
				// Zero weapons match no branch, so no slot is shown.
				if(weaponSize == 1 || weaponSize > 4){
					sprite_weapon_base0.gameObject.SetActive(true);
					sprite_weapon0.gameObject.SetActive(true);
					sprite_weapon0.atlas = rootMgr.data.iconAtlas;
					IconManager.SetIconAt(sprite_weapon0, data.attachList[0].weapons[0].weaponId);
					pos = new Vector3(0,-70,0);
					sprite_weapon_base0.transform.localPosition = pos;
					sprite_weapon0.transform.localPosition = pos;
				}else if(weaponSize == 2){
					sprite_weapon_base0.gameObject.SetActive(true);
					sprite_weapon0.gameObject.SetActive(true);					
					sprite_weapon0.atlas = rootMgr.data.iconAtlas;
					IconManager.SetIconAt(sprite_weapon0, data.attachList[0].weapons[0].weaponId);
					sprite_weapon_base1.gameObject.SetActive(true);
					sprite_weapon1.gameObject.SetActive(true);					
					sprite_weapon1.atlas = rootMgr.data.iconAtlas;
					IconManager.SetIconAt(sprite_weapon1, data.attachList[0].weapons[1].weaponId);
					// Two weapons sit at x = -60 and x = 60.
					pos = new Vector3(-60,-70,0);
					sprite_weapon_base0.transform.localPosition = pos;
					sprite_weapon0.transform.localPosition = pos;
					pos = new Vector3(60,-70,0);
					sprite_weapon_base1.transform.localPosition = pos;
					sprite_weapon1.transform.localPosition = pos;
				}else		if(weaponSize == 3){
					sprite_weapon_base0.gameObject.SetActive(true);
					sprite_weapon0.gameObject.SetActive(true);					
					sprite_weapon0.atlas = rootMgr.data.iconAtlas;
					IconManager.SetIconAt(sprite_weapon0, data.attachList[0].weapons[0].weaponId);
					sprite_weapon_base1.gameObject.SetActive(true);
					sprite_weapon1.gameObject.SetActive(true);					
					sprite_weapon1.atlas = rootMgr.data.iconAtlas;
					IconManager.SetIconAt(sprite_weapon1, data.attachList[0].weapons[1].weaponId);
					sprite_weapon_base2.gameObject.SetActive(true);
					sprite_weapon2.gameObject.SetActive(true);					
					sprite_weapon2.atlas = rootMgr.data.iconAtlas;
					IconManager.SetIconAt(sprite_weapon2, data.attachList[0].weapons[2].weaponId);
					pos = new Vector3(-120,-70,0);
					sprite_weapon_base0.transform.localPosition = pos;
					sprite_weapon0.transform.localPosition = pos;
					pos = new Vector3(0,-70,0);
					sprite_weapon_base1.transform.localPosition = pos;
					sprite_weapon1.transform.localPosition = pos;
					pos = new Vector3(120,-70,0);
					sprite_weapon_base2.transform.localPosition = pos;
					sprite_weapon2.transform.localPosition = pos;
				}else if(weaponSize == 4){
					sprite_weapon_base0.gameObject.SetActive(true);
					sprite_weapon0.gameObject.SetActive(true);					
					sprite_weapon0.atlas = rootMgr.data.iconAtlas;
					IconManager.SetIconAt(sprite_weapon0, data.attachList[0].weapons[0].weaponId);
					sprite_weapon_base1.gameObject.SetActive(true);
					sprite_weapon1.gameObject.SetActive(true);					
					sprite_weapon1.atlas = rootMgr.data.iconAtlas;
					IconManager.SetIconAt(sprite_weapon1, data.attachList[0].weapons[1].weaponId);
					sprite_weapon_base2.gameObject.SetActive(true);
					sprite_weapon2.gameObject.SetActive(true);					
					sprite_weapon2.atlas = rootMgr.data.iconAtlas;
					IconManager.SetIconAt(sprite_weapon2, data.attachList[0].weapons[2].weaponId);
					sprite_weapon_base3.gameObject.SetActive(true);
					sprite_weapon3.gameObject.SetActive(true);					
					sprite_weapon3.atlas = rootMgr.data.iconAtlas;
					IconManager.SetIconAt(sprite_weapon3, data.attachList[0].weapons[3].weaponId);
					pos = new Vector3(-180,-70,0);
					sprite_weapon_base0.transform.localPosition = pos;
					sprite_weapon0.transform.localPosition = pos;
					pos = new Vector3(-60,-70,0);
					sprite_weapon_base1.transform.localPosition = pos;
					sprite_weapon1.transform.localPosition = pos;
					pos = new Vector3(60,-70,0);
					sprite_weapon_base2.transform.localPosition = pos;
					sprite_weapon2.transform.localPosition = pos;
					pos = new Vector3(180,-70,0);
					sprite_weapon_base3.transform.localPosition = pos;
					sprite_weapon3.transform.localPosition = pos;
				}
			}else{
				cnt = 1;
			}
			label_message.text = text;
			
			// Restarts the pop-in from scale 0.1 after the content is filled, repeating what
			// Show() already started.
			gameObject.transform.localScale = new Vector3(0.1f,0.1f,0.1f);
			iTween.ScaleTo(gameObject, iTween.Hash("time",0.1f,"x",1,"y",1,"easeType", iTween.EaseType.easeOutSine));
		}else{
			label_message.text = "---";
		}
	}
	
	/// <summary>
	/// Fills only the title and message. It leaves the weapon slots and myStrip untouched, and its
	/// Master check runs on the message text, not the sender.
	/// </summary>
	public void Show(PresentData data){
		Show();	
		label_title.text = data.sender;
		
		string text = data.message;
		label_message.text = text;
		if(text.IndexOf("Master") >= 0){
			label_title.text = "運営より";
		}
	}
	
	public void Hide(){
		// The weapon slots are not deactivated here. The tween shrinks x and y to 0 after the
		// widgets are switched off.
		this.transform.localPosition = new Vector3(-1000,0,0);
		bg_top.gameObject.SetActive(false);
		bg_bottom.gameObject.SetActive(false);
		bg_center.gameObject.SetActive(false);
		kuro.gameObject.SetActive(false);
		btn_receive.gameObject.SetActive(false);
		label_message.gameObject.SetActive(false);
		label_title.gameObject.SetActive(false);
		
		iTween.ScaleTo(this.gameObject, iTween.Hash("time",0.1f,"x",0,"y",0,"easeType", iTween.EaseType.easeOutSine));
	}
	
	/// <summary>
	/// Passes whatever strip Show(strip) last stored.
	/// </summary>
	public void OnClickReceive(){
		view.root.sound.PlaySE("se_button_tap_2");
		view.ReceiveStrip(myStrip);
	}
}

/*
 * Runs a menu screen of extra pages that slide on and off. A page is shown by moving its object to
 * the local origin and hidden by moving it to x = -1000. ShowPage is the one switch that records
 * the open page in pagenum, and ShowPage(0) reads that number to know which page to put away. The
 * lifecycle overrides set up layout and option sprites on load, refresh the account texts each
 * time the screen appears, and release everything on unload. Serial-code sends subscribe to the
 * API's cancel and complete events for each request, and the back key drives the same page
 * transitions from Update.
 */
using UnityEngine;
using Mobage4Unity;

public class OthersViewController : ViewController
{
	public GameObject page_support;
	public GameObject page_invitation;
	public GameObject btn_mobage_obj;
	public GameObject btn_support_obj;
	public GameObject btn_officialSite_obj;
	public GameObject btn_officialTwitter_obj;
	public GameObject btn_invitation_obj;
	public GameObject btn_campaingcode_obj;
	public GameObject btn_registcode_obj;
	public GameObject btn_invitationcode_obj;
	public GameObject domybtn_obj;
	public GameObject scrolldomyarea;
	public GameObject scrollView_obj;
	public GameObject scrollBar_obj;
	public GameObject Contents_obj;
	public GameObject btnblock_obj;
	public GameObject page_serialcomplete;
	public UIScrollBar scrollbar;
	public UISprite foreground_bar;
	/// <summary>
	/// Open page: 0 is the main list, 1 news and 3 help (web views), 2 options, 4 support, 5
	/// invitation, 6 to 8 the three serial-code panels, 9 the serial completion panel.
	/// </summary>
	private int pagenum  ;
	/// <summary>
	/// Which serial panel sent the pending request (1 campaign, 2 pre-registration, 3 invitation),
	/// so the cancel and complete handlers reset the right panel.
	/// </summary>
	private int serialtype  ;
	/// <summary>
	/// Gate for back-key handling. Update clears it on each handled press. It opens again 0.1 s
	/// after any ShowPage, when a serial request is cancelled, or in viewDidAppear, so one press
	/// triggers at most one transition.
	/// </summary>
	private bool android_input  ;
	
	/// <summary>
	/// True from a serial send until its cancel or complete callback runs; while it is set, the
	/// back key does nothing on a sub-page.
	/// </summary>
	private bool serialprogress  ;
	//設定項目の状態
	public OthersSceneOptionViewController page_option           ;
	public OthersSerialCodePanelController page_serial1  = null;
	public OthersSerialCodePanelController page_serial2  = null;
	public OthersSerialCodePanelController page_serial3  = null;
	
	//--------  option_content 
	
	public UISprite btn_on_bgm_cs ;
	public UISprite btn_off_bgm_cs ;
	
	public UISprite btn_on_se_cs ;
	public UISprite btn_off_se_cs ;
	
	public UISprite btn_on_voice_cs ;
	public UISprite btn_off_voice_cs ;
	
	public UISprite btn_on_atribute_cs ;
	public UISprite btn_off_atribure_cs ;
	
	public UISprite area_cs; 
	
	//--------  support_content
	public UILabel support_id_cs ;
	
	//--------  invitation_content
	public UILabel invitation_id_cs  ;
	public UILabel invitation_count_cs  ;
	
	//--------  serialcodepanel
	public UILabel campaingcode_txt  ;
	public UILabel registcode_txt  ;
	public UILabel invitationcode_txt  ;
	
	int w;
	int h;
	/// <summary>
	/// Vertical stretch factor set in viewDidLoad: 1.2 on tall screens, otherwise 1; it sizes the
	/// scroll clip height.
	/// </summary>
	float	scale = 0;
	/// <summary>
	/// Invite code cached in viewWillAppear and appended to sharetext by the share handlers.
	/// </summary>
	string	invitecode;

	private string	sharetext = "実在する妖刀・名刀を擬人化した「精霊カード」。多種多様な精霊カードを集めて、妖怪に立ち向かえ！\n招待コードを入力すれば旅に役立つアイテムを受け取れるよ！　招待ID : ";

	private string facebook_url = "http://share.example/facebook";
	private string twitter_url = "http://share.example/twitter";
	private string line_url = "http://share.example/line";
	private string mail_url = "http://share.example/mail";

	private string shareTitle = "妖刀あらしとふぶき";
	
	void Awake()
	{
		hierarchy = 2;
		// The sprite stays in the scene but is drawn fully transparent.
		domybtn_obj.GetComponent<UISprite>().alpha = 0;
	}
	
	// Use this for initialization
	void Start ()
	{
		GetComponent<OthersResizeManager>().Initialize();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Acts only when the gate is open, the back key was released this frame and no popup is
		// reported open, so a back press inside a web view or dialog is left to that popup.
		if(android_input == true && Input.GetKeyUp(KeyCode.Escape) && !root.popup.isOpened){
			Debug.Log("Android BackKye TAP!! = " + pagenum + " serialprogress = " + serialprogress);
			android_input = false;
			// Input is blocked here unless a serial code request is in flight. Returning to page 0
			// (ShowPage(0)) unblocks it, and so does viewDidAppear when this screen is shown again.
			if(pagenum == 0 || serialprogress == false)
				btnblock_obj.SetActive(true);
			// On a sub-page with no request pending, the key returns to the list; on the main list
			// it leaves for the quest scene. A sub-page with a request in flight matches neither
			// branch, and the gate stays closed until the request's callback reopens it.
			if(pagenum != 0 && serialprogress == false)
			{
				Debug.Log("Android BackKye Window Closse ");
				ShowPage(0);
			}
			else if(pagenum == 0)
			{
				Debug.Log("Android BackKye Contents Closse ");
				root.navigation.PushViewController("QuestScene");
			}
		}
	}
	
	/// <summary>
	/// Drops the references to option sprites and labels, then destroys the page, button and scroll
	/// objects, this component and finally its GameObject. It is called from viewDidUnload, so
	/// nothing here may be used after unload.
	/// </summary>
	public void ObjectDestroy()
	{
		page_option = null;
		btn_on_bgm_cs  = null ;
		btn_off_bgm_cs  = null ;
		
		btn_on_se_cs  = null ;
		btn_off_se_cs  = null ;
		
		btn_on_voice_cs  = null ;
		btn_off_voice_cs  = null ;
		
		btn_on_atribute_cs  = null ;
		btn_off_atribure_cs = null ;
		
		area_cs = null ;
		
		//--------  support_content
		support_id_cs = null ;
		
		//--------  invitation_content
		invitation_id_cs = null ;
		invitation_count_cs = null ;
		
		Destroy(page_support);
		Destroy(page_invitation);
		Destroy(page_serial1);
		Destroy(page_serial2);
		Destroy(page_serial3);
		Destroy(btn_invitation_obj);
		Destroy(btn_mobage_obj);
		//---
		Destroy(scrolldomyarea);
		Destroy(scrollView_obj);
		Destroy(Contents_obj);
		Destroy(btnblock_obj);
		Destroy(domybtn_obj);
		Destroy(this);
		Destroy(gameObject);
	}
	
	public override void viewDidLoad()
	{
		Debug.Log(" その他 : ViewDidLoad ");
		// root is found by object name; every other lifecycle method uses it, and viewWillAppear
		// repeats the lookup if this method has not run.
		root = GameObject.Find("RootManager").GetComponent<RootManager>() as RootManager;
		
		Contents_obj.gameObject.SetActive(true);
		area_cs.alpha = 0;
		
		scrolldomyarea.GetComponent<UISprite>().alpha = 0;
		Vector3 pos = scrollBar_obj.transform.localPosition;
		// Scrollbar x is 268 when the screen's GameObject is scaled up (local x scale above 1),
		// otherwise 295.
		pos.x = gameObject.transform.localScale.x > 1f ? 268f :  295f;
		scrollBar_obj.transform.localPosition  = pos;
		w = Screen.width;
		h = Screen.height;
		
		// The height-to-width ratio picks the stretch. For 1136x640 the ratio is 1.775 > 1.57, so
		// scale becomes 1.2 and the scroll area is stretched vertically by 1.2; for 960x640 the
		// ratio is 1.5, so scale stays 1.
		float scalewide = ((float)h / (float)w);
		
		if(scalewide > 1.57f)
		{
			scale = 1.2f ;
			scrolldomyarea.transform.localScale = new Vector3(1,1.2f,1);
		}
		else
		{
			scale = 1 ;
		}
		
		
		
		
		Debug.Log(" その他 : Version = " + APIManager.VERSION_ENV);
		Debug.Log(" その他 : env = " + root.data.env);
		
		// For the version strings listed, all four code-entry buttons are hidden and dragging and
		// the scrollbar are disabled; any other version keeps them.
		switch(APIManager.VERSION_ENV){
		case "0.8.9":
			{
				Debug.Log("0.8.9 : 全て非表示");
				//友達招待コード表示
				btn_invitation_obj.SetActive(false);
				//キャンペーンコード表示
				btn_campaingcode_obj.SetActive(false);
				//事前登録コード表示
				btn_registcode_obj.SetActive(false);
				//招待コード表示
				btn_invitationcode_obj.SetActive(false);
				
				scrollView_obj.GetComponent<UIDraggablePanel>().enabled = false;
				scrollBar_obj.SetActive(false);
				break;
			}
			
			
		case "0.9.0":
		case "0.9.1":
		case "0.9.2":
			{
				Debug.Log("0.9.0 : 全て非表示");
				//友達招待コード表示
				btn_invitation_obj.SetActive(false);
				//キャンペーンコード表示
				btn_campaingcode_obj.SetActive(false);
				//事前登録コード表示
				btn_registcode_obj.SetActive(false);
				//招待コード表示
				btn_invitationcode_obj.SetActive(false);
				
				scrollView_obj.GetComponent<UIDraggablePanel>().enabled = false;
				scrollBar_obj.SetActive(false);
				break;
			}
		};
		
		// The scroll content snaps back to its start before the clip window is set.
		scrollView_obj.GetComponent<UIDraggablePanel>().ResetPosition();
		
		// The clip window is 704 wide and 960 * scale tall (1152 with scale 1.2), centred at the
		// panel origin.
		float scrollheight = 960 * scale ;
		scrollView_obj.transform.localPosition = new Vector3(0,0,0);
		scrollView_obj.GetComponent<UIPanel>().clipRange = new Vector4(0,0,704,scrollheight);
		
		//オプション表示物の初期化
		/*			MUSIC			*/
		
		bool mute_bgm = root.sound.volume.MuteBGM;
		Debug.Log(" --------本体側のBGMの設定 = " + mute_bgm);
		// Each sound row shows its state with a sprite pair. Unmuted lights the on button; muted
		// swaps in the deactivated on sprite and the active off sprite. The click handlers below
		// write the same pairs.
		if(mute_bgm == false){
			Debug.Log(" ---------------本体側のBGMの設定 : ON ");
			btn_on_bgm_cs.spriteName = "option_propertybtn_on";
			btn_off_bgm_cs.spriteName = "option_propertybtn_off";
		}
		else{
			Debug.Log(" ---------------本体側のBGMの設定 : OFF ");
			btn_on_bgm_cs.spriteName = "option_propertybtn_oｎ_deactive";
			btn_off_bgm_cs.spriteName = "option_propertybtn_off_active";
		}
		
		/*			SE			*/
		
		bool mute_se = root.sound.volume.MuteSE;
		Debug.Log(" --------本体側のSEの設定 = " + mute_se);
		if(mute_se == false){
			Debug.Log(" ---------------本体側のSEの設定 : ON ");
			btn_on_se_cs.spriteName = "option_propertybtn_on";
			btn_off_se_cs.spriteName = "option_propertybtn_off";
		}
		else{
			Debug.Log(" ---------------本体側のSEの設定 : OFF ");
			btn_on_se_cs.spriteName = "option_propertybtn_oｎ_deactive";
			btn_off_se_cs.spriteName = "option_propertybtn_off_active";
		}
		
		/*			VOICE		*/
		
		bool mute_voice = root.sound.volume.MuteVOICE;
		Debug.Log(" --------本体側のVOICEの設定 = " + mute_voice);
		if(mute_voice == false){
			Debug.Log(" ---------------本体側のVOICEの設定 : ON ");
			btn_on_voice_cs.spriteName = "option_propertybtn_on";
			btn_off_voice_cs.spriteName = "option_propertybtn_off";
		}
		else{
			Debug.Log(" ---------------本体側のVOICEの設定 : OFF ");
			btn_on_voice_cs.spriteName = "option_propertybtn_oｎ_deactive";
			btn_off_voice_cs.spriteName = "option_propertybtn_off_active";
		}
		
		/*			ATRIBUTE			*/
		
		int ZokuseiVisible = EncryptedPlayerPrefs.GetInt("ZokuseiVisibleKey");
		Debug.Log(" --------本体側の属性の設定 = " + ZokuseiVisible);
		// The attribute setting is read from encrypted prefs: 0 means off and any other value on.
		// ATRIBUTE_ON_Click and ATRIBUTE_OFF_Click write 1 and 0.
		if(ZokuseiVisible == 0)
		{
			Debug.Log(" ---------------本体側の属性の設定 : OFF ");
			btn_on_atribute_cs.spriteName = "option_propertybtn_oｎ_deactive";
			btn_off_atribure_cs.spriteName = "option_propertybtn_off_active";
		}
		else
		{
			Debug.Log(" ---------------本体側の属性の設定 : ON ");
			btn_on_atribute_cs.spriteName = "option_propertybtn_on";
			btn_off_atribure_cs.spriteName = "option_propertybtn_off";
		}
		
		
		/*			Serial Text			*/
		
		page_serial1.title_txt.text = "キャンペーンコード入力";
		// The three serial panels share one controller type and differ only in these texts;
		// serialtype 1, 2 and 3 map to page_serial1, 2 and 3.
		page_serial1.message_txt.text = "キャンペーンコードを入力して\r\nプレゼントをゲットしよう！";
		
		page_serial2.title_txt.text = "事前登録コード入力";
		page_serial2.message_txt.text = "事前登録コードを入力してプレゼントを\r\nゲットしよう！";
		
		page_serial3.title_txt.text = "友達招待コード入力";
		page_serial3.message_txt.text = "友達招待コードを入力してプレゼントを\r\nゲットしよう！";
		
		
		base.viewDidLoad();
	}
	
	public override void viewWillAppear()
	{
		// root is normally set by viewDidLoad; if this runs first, the lookup and the hierarchy
		// value are done here.
		if(root == null){
			root = GameObject.Find("RootManager").GetComponent<RootManager>() as RootManager;
			hierarchy = 2;
		}
		
		invitecode = root.data.inviteCode;
		/*			INVITATION			*/
		invitation_id_cs.text = root.data.inviteCode;
		Debug.Log(" -- inviteCode = " + root.data.inviteCode);
		
		/*			SUPPORT			*/
		support_id_cs.text = root.data.mobageId;
		Debug.Log(" -- mobageId = " + root.data.mobageId);
		
		// Counts below 999 are shown as they are, anything else as "999", so 1500 shows 999.
		if(root.data.inviteCount < 999)
			invitation_count_cs.text = root.data.inviteCount.ToString();
		else
			invitation_count_cs.text = "999";
		
		
		/*			OPTION			*/
		page_option.Hide();
		
		// Returns to the main list. ShowPage(0) hides whatever page pagenum still names from the
		// last visit and reopens the back-key gate after 0.1 s.
		ShowPage(0);
		
		base.viewWillAppear();
	}
	
	public override void viewDidAppear()
	{
		// Each time the screen is shown, this unblocks the list buttons that a back press may have
		// blocked and clears any stale in-progress flag.
		btnblock_obj.SetActive(false);
		android_input = true;
		
		serialprogress = false;
		base.viewDidAppear();
	}
	
	public override void viewWillDisappear()
	{
		page_option.Hide();
		base.viewWillDisappear();
	}
	
	public override void viewDidDisappear(){
		Debug.Log(" その他 : viewDidDisappear2 ! ");
		
		scrollView_obj.GetComponent<UIDraggablePanel>().ResetPosition();
		// Removes any serial handlers still attached if the screen leaves while a request is
		// pending; removing a handler that is not attached leaves the event unchanged.
		root.api.onCancelSendSerialCode -= CancelSendSerialCode;
		root.api.onCompleteSendSerialCode -= CompleteSendSerialCode;
		base.viewDidDisappear();
	}
	
	public override void viewDidUnload(){
		Debug.Log(" その他 : viewDidUnload3 ! ");
		ObjectDestroy();
		base.viewDidUnload();
	}
	
	void OnClickMobage()
	{
		// onDialogComplete is empty, so closing the dialog triggers nothing here.
		MobageService.showCommunityUI(onDialogComplete);
	}
	void OnClickNews()
	{
		root.sound.PlaySE("se_button_tap_1");
		ShowPage(1);
	}
	void OnClickOption()
	{
		root.sound.PlaySE("se_button_tap_1");
		ShowPage(2);
	}
	void OnClickHelp()
	{
		root.sound.PlaySE("se_button_tap_1");
		ShowPage(3);
	}
	void OnClickOfficialSite()
	{
		Debug.Log(" 公式サイト Click! ");
		Application.OpenURL("http://official.example/");
	}
	void OnClickOfficialTwitter()
	{
		Debug.Log(" 公式Twitter Click! ");
		Application.OpenURL("https://twitter.com/example_official");
	}
	void OnClickSupport()
	{
		root.sound.PlaySE("se_button_tap_1");
		ShowPage(4);
	}
	void OnClickInvitation()
	{
		root.sound.PlaySE("se_button_tap_1");
		ShowPage(5);
	}	
	void OnClickCampaingCode()
	{
		root.sound.PlaySE("se_button_tap_1");
		ShowPage(6);
	}	
	void OnClickRegistCode()
	{
		root.sound.PlaySE("se_button_tap_1");
		ShowPage(7);
	}	
	void OnClickInvitationCode()
	{
		root.sound.PlaySE("se_button_tap_1");
		ShowPage(8);
	}
	
	public void onDialogComplete(){}
	
	/// <summary>
	/// Shared close for every sub-page; which page gets hidden depends on pagenum.
	/// </summary>
	void OnClickClose()
	{
		root.sound.PlaySE("se_button_tap_1");
		ShowPage(0);
	}
	
	/* ***************** BGM, SE, VOICE ***************** */
	
	void BGM_ON_CLick()
	{
		Debug.Log(" BGM ON!! ==== 0");
		root.sound.PlaySE("se_button_tap_1");
		// Writes the mute flag into the sound volume settings, then mirrors it in the same sprite
		// pair viewDidLoad uses; the other sound handlers follow this pattern.
		root.sound.volume.MuteBGM = false;
		btn_on_bgm_cs.spriteName = "option_propertybtn_on";
		btn_off_bgm_cs.spriteName = "option_propertybtn_off";
	}
	
	void BGM_OFF_CLick()
	{
		Debug.Log(" BGM OFF!! ==== 1");
		root.sound.PlaySE("se_button_tap_1");
		root.sound.volume.MuteBGM = true;
		btn_on_bgm_cs.spriteName = "option_propertybtn_oｎ_deactive";
		btn_off_bgm_cs.spriteName = "option_propertybtn_off_active";				
	}
	
	void SE_ON_Click()
	{
		Debug.Log(" SE ON!!");
		root.sound.PlaySE("se_button_tap_1");
		root.sound.volume.MuteSE = false;
		btn_on_se_cs.spriteName = "option_propertybtn_on";
		btn_off_se_cs.spriteName = "option_propertybtn_off";
	}
	
	void SE_OFF_Click()
	{
		Debug.Log(" SE OFF!!");
		root.sound.volume.MuteSE = true;
		btn_on_se_cs.spriteName = "option_propertybtn_oｎ_deactive";
		btn_off_se_cs.spriteName = "option_propertybtn_off_active";
	}
	
	void VOICE_ON_Click()
	{
		Debug.Log(" VOICE ON!!");
		root.sound.PlaySE("se_button_tap_1");
		root.sound.volume.MuteVOICE = false;
		btn_on_voice_cs.spriteName = "option_propertybtn_on";
		btn_off_voice_cs.spriteName = "option_propertybtn_off";
	}
	
	void VOICE_OFF_Click()
	{
		Debug.Log(" VOICE OFF!!");
		root.sound.PlaySE("se_button_tap_1");
		root.sound.volume.MuteVOICE = true;
		btn_on_voice_cs.spriteName = "option_propertybtn_oｎ_deactive";
		btn_off_voice_cs.spriteName = "option_propertybtn_off_active";				
	}
	
	void ATRIBUTE_ON_Click()
	{
		Debug.Log("ATRIBUTE ON!");
		root.sound.PlaySE("se_button_tap_1");
		btn_on_atribute_cs.spriteName = "option_propertybtn_on";
		btn_off_atribure_cs.spriteName = "option_propertybtn_off";	
		// Persisted right away, so viewDidLoad shows this state the next time the screen loads.
		EncryptedPlayerPrefs.SetInt("ZokuseiVisibleKey", 1);
	}
	
	void ATRIBUTE_OFF_Click()
	{
		Debug.Log("ATRIBUTE OFF!");
		root.sound.PlaySE("se_button_tap_1");
		btn_on_atribute_cs.spriteName = "option_propertybtn_oｎ_deactive";
		btn_off_atribure_cs.spriteName = "option_propertybtn_off_active";
		EncryptedPlayerPrefs.SetInt("ZokuseiVisibleKey", 0);
	}
	
	/// <summary>
	/// Send flow: the panel's button is disabled, the request is marked in progress with its type,
	/// both result handlers are subscribed, and then the code text is sent. Each result handler
	/// removes both subscriptions, so every send starts with exactly one pair attached.
	/// </summary>
	void CampaingCodeSend_Click()
	{
		Debug.Log("キャンペーンコード送信 = " + campaingcode_txt.text);
		page_serial1.SetBtn(false);
		root.sound.PlaySE("se_button_tap_1");
		serialprogress = true;
		serialtype = 1;
		
		//APIManagerのデリゲートに実行したい処理を登録する。
		root.api.onCancelSendSerialCode += CancelSendSerialCode;
		//APIManagerのデリゲートに実行したい処理を登録する。
		root.api.onCompleteSendSerialCode += CompleteSendSerialCode;
		
		root.api.SendSerialPreCampaign (campaingcode_txt.text);

	}
	
	/// <summary>
	/// Same flow as CampaingCodeSend_Click, with serialtype 2 and the pre-registration request.
	/// </summary>
	void RegistCodeSend_Click()
	{
		Debug.Log("事前登録コード送信 = " + registcode_txt.text);
		page_serial2.SetBtn(false);
		root.sound.PlaySE("se_button_tap_1");
		serialprogress = true;
		serialtype = 2;
		
		//APIManagerのデリゲートに実行したい処理を登録する。
		root.api.onCancelSendSerialCode += CancelSendSerialCode;
		//APIManagerのデリゲートに実行したい処理を登録する。
		root.api.onCompleteSendSerialCode += CompleteSendSerialCode;
		
		root.api.SendSerialPreRegist (registcode_txt.text);
		
	}
	
	/// <summary>
	/// Same flow again, with serialtype 3 and the invitation request.
	/// </summary>
	void InvitationCodeSend_Click()
	{
		Debug.Log("友人招待コード送信 = " + invitationcode_txt.text);
		page_serial3.SetBtn(false);
		root.sound.PlaySE("se_button_tap_1");
		serialprogress = true;
		serialtype = 3;
		
		//APIManagerのデリゲートに実行したい処理を登録する。
		root.api.onCancelSendSerialCode += CancelSendSerialCode;
		//APIManagerのデリゲートに実行したい処理を登録する。
		root.api.onCompleteSendSerialCode += CompleteSendSerialCode;
		
		root.api.SendSerialInvite (invitationcode_txt.text);

	}
	
	void CancelSendSerialCode()
	{
		Debug.Log(" シリアルコード入力キャンセル! ");
		
		//APIManagerのデリゲートを解除
		root.api.onCancelSendSerialCode -= CancelSendSerialCode;
		//APIManagerのデリゲートを解除
		root.api.onCompleteSendSerialCode -= CompleteSendSerialCode;
		
		// The panel stays on screen with its button re-enabled and its input cleared, so the user
		// can type again; serialtype values outside 1 to 3 match no case.
		switch(serialtype){
		case 1:
		{
			page_serial1.SetBtn(true);
			page_serial1.serialcode_txt.text = string.Empty;
			break;
		}
		case 2:
		{
			page_serial2.SetBtn(true);
			page_serial2.serialcode_txt.text = string.Empty;
			break;
		}
		case 3:
		{
			page_serial3.SetBtn(true);
			page_serial3.serialcode_txt.text = string.Empty;
			break;
		}
		};
		
		serialprogress = false;
		// Reopens the back-key gate directly, since no ShowPage call follows.
		android_input = true;
	}
	
	void CompleteSendSerialCode()
	{
		Debug.Log(" シリアルコード入力完了! ");
		
		//APIManagerのデリゲートを解除
		root.api.onCancelSendSerialCode -= CancelSendSerialCode;
		//APIManagerのデリゲートを解除
		root.api.onCompleteSendSerialCode -= CompleteSendSerialCode;
		
		switch(serialtype){
		case 1:
		{
			// The panel is moved off-screen here rather than through ShowPage(0): ShowPage(9)
			// below overwrites pagenum, and a later ShowPage(0) hides only the completion panel.
			page_serial1.gameObject.transform.localPosition = new Vector3(-1000,0,0);
			page_serial1.serialcode_txt.text = string.Empty;
			page_serial1.SetBtn(true);
			break;
		}
		case 2:
		{
			page_serial2.gameObject.transform.localPosition = new Vector3(-1000,0,0);
			page_serial2.serialcode_txt.text = string.Empty;
			page_serial2.SetBtn(true);
			break;
		}
		case 3:
		{
			page_serial3.gameObject.transform.localPosition = new Vector3(-1000,0,0);
			page_serial3.serialcode_txt.text = string.Empty;
			page_serial3.SetBtn(true);
			break;
		}
		};
		
		serialprogress = false;
		
		// pagenum becomes 9, so the next close or back press hides the completion panel and
		// returns to the list.
		ShowPage(9);
	}
	
	/// <summary>
	/// Only case 0 hides anything, and it uses the old pagenum, so callers return to 0 between
	/// sub-pages. Every call reopens the back-key gate 0.1 s later through Invoke.
	/// </summary>
	private void ShowPage(int num)
	{
		switch(num){
		case 0:
		{
			// News and help are web views shown by the popup, so there is nothing to move back.
			if(pagenum == 1) // NEWS
			{
			}
			else if(pagenum == 2) // OPTION
			{
				page_option.transform.localPosition = new Vector3(-1000,0,0);
			}
			else if(pagenum == 3) // HELP
			{
			}
			else if(pagenum == 4) // SUPPORT
			{
				page_support.transform.localPosition = new Vector3(-1000,0,0);
			}
			else if(pagenum == 5) // INVITATION
			{
				page_invitation.transform.localPosition = new Vector3(-1000,0,0);
			}
			else if(pagenum == 6){
				page_serial1.transform.localPosition = new Vector3(-1000,0,0);
				page_serial1.serialcode_txt.text = string.Empty;
			}
			else if(pagenum == 7){
				page_serial2.transform.localPosition = new Vector3(-1000,0,0);
				page_serial2.serialcode_txt.text = string.Empty;
			}
			else if(pagenum == 8){
				page_serial3.transform.localPosition = new Vector3(-1000,0,0);
				page_serial3.serialcode_txt.text = string.Empty;
			}
			else if(pagenum == 9){
				page_serialcomplete.transform.localPosition = new Vector3(-1000,0,0);
			}
		
			// Unblocks the list buttons, which Update blocks on a back press.
			btnblock_obj.SetActive(false);
			pagenum = num;
			
			break;
		}
		case 1:
		{
			pagenum = num;
			
			// The close callback only dismisses the web view; pagenum stays 1 until a later
			// ShowPage(0).
			root.popup.WebViewWillAppear(
				WebViewType.NEWS, 
				root.api.htmlDomain + "contents/news/", 
				delegate() {
					root.popup.WebViewWillDisappear();
				});
			
			break;
		}
		case 2:
		{
			pagenum = num;
			page_option.transform.localPosition = new Vector3(0,0,0);
			page_option.Show();
			break;
		}
		case 3:
		{
			pagenum = num;
			
			root.popup.WebViewWillAppear(
				WebViewType.HELP, 
				root.api.resourceDomain + "contents/help/", 
				delegate() {
					root.popup.WebViewWillDisappear();
				});
			
			break;
		}
		case 4:
		{
			pagenum = num;
			page_support.transform.localPosition = new Vector3(0,0,0);
			break;
		}
		case 5:
		{
			pagenum = num;
			page_invitation.transform.localPosition = new Vector3(0,0,0);
			break;
		}
		case 6:
		{
			// The text is cleared before the panel slides in, so a code from an earlier attempt
			// never shows.
			page_serial1.serialcode_txt.text = string.Empty;
			pagenum = num;
			page_serial1.transform.localPosition = new Vector3(0,0,0);
			break;
		}
		case 7:
		{
			page_serial2.serialcode_txt.text = string.Empty;
			pagenum = num;
			page_serial2.transform.localPosition = new Vector3(0,0,0);
			break;
		}
		case 8:
		{
			page_serial3.serialcode_txt.text = string.Empty;
			pagenum = num;
			page_serial3.transform.localPosition = new Vector3(0,0,0);
			break;
		}
		case 9:
		{
			pagenum = 9;
			page_serialcomplete.transform.localPosition = new Vector3(0,0,0);
			break;
		}
		};
		
		Debug.Log ("その他 : showPage END");
		
		// Invoke finds the method by its name string, so the string must match SetAndroidInput.
		Invoke("SetAndroidInput",0.1f);
	}
	
	private void SetAndroidInput()
	{
		Debug.Log(" ------ Set Android true ------");
		android_input = true;
	}
	
	void PrivilegeBtnClick()
	{
		root.sound.PlaySE("se_button_tap_1");
		// pagenum is set to 5 although no page moves, so a later close acts as if leaving the
		// invitation page and moves that page off-screen.
		pagenum = 5;
		
		root.popup.WebViewWillAppear(
			WebViewType.SPECIAL, 
			root.api.resourceDomain + "contents/friend/", 
			delegate() {
				root.popup.WebViewWillDisappear();
			});
		
	}
	
	void Inquiry()
	{
		MobageJPService.openDocument( 2, onDialogComplete);
	}
	
	void LINEShare()
	{
		Debug.Log ("LINE : Share! = " + invitecode + ", URL =" + line_url);
		
		// Each share sends sharetext followed by the cached invite code; the success callbacks
		// only log.
		PostMessageSNS.PostMessage2LINE ( sharetext + invitecode, line_url, new System.Action(LINESuccess));
	}
	
	void LINESuccess()
	{
		Debug.Log ("LINE : Success!");
	}
	
	void TwitterShare()
	{
		Debug.Log ("Twitter : Share! = " + invitecode + ", URL =" + twitter_url);
		
		PostMessageSNS.PostMessage2Twitter (sharetext + invitecode, twitter_url, null, new System.Action(TwitterSuccess));
	}
	
	void TwitterSuccess()
	{
		Debug.Log ("Twitter : Success! = " + invitecode + ", URL =" + twitter_url);
	}
	
	void MailShare()
	{
		Debug.Log ("Main : Share!");
		PostMessageSNS.PostMessage2Mail (shareTitle, sharetext + invitecode, mail_url, new System.Action(MainSuccess));
	}
	
	void MainSuccess()
	{
		Debug.Log ("Mail : Success!");
	}
	
	void scrollBarTap()
	{
		Debug.Log("aaaaa");
	}
	
	void setScrollBarOperate()
	{
		Debug.Log("bbbbb");
	}
	
	void scrollBarRelease()
	{
	}
	
	void deleteScrollBarOperate()
	{
		Debug.Log("ddddd");
	}
}

/*
 * Runs the quest result screen as a chain of callbacks. When the view appears, ReadyResult
 * snapshots the player's level, experience, cost and stamina, then sends the quest result or a
 * tutorial clear to the server. SetResultData compares the returned awards with that snapshot to
 * fill the coin, experience and reward panels. ResultShow then starts the chain: quest name, coin
 * count, experience bar, one reward icon at a time, and finally the next button. Each step
 * subscribes the next handler to a panel's completion event and unsubscribes itself when called.
 * Skip, card detail and next button presses branch into or out of this chain.
 */
using UnityEngine;
public partial class GameResultViewController : ViewController
{
	void Awake()
	{

		hierarchy = 2;
		headerblack_obj.SetActive(false);

	}

	/// <summary>
	/// Looks up the RootManager by name and turns this controller's own camera off; only
	/// GetAnimationStart turns it on, and CardDetailAppear turns it off again.
	/// </summary>
	void Start()
	{

		root = GameObject.Find("RootManager").GetComponent<RootManager>();
		mycamera_obj.GetComponent<Camera>().enabled = false;

	}


	void Update()
	{

	}

	//リザルトシーンのテスト用
	//リザルトシーンを呼ぶ前に他のシーンのイニシャライズやビューデットロードをさせとかないとバグるので一応作っとく
	public void Debug_Result_Initialize()
	{
		// The handler is subscribed before Initialize is called, so it is in place even if
		// Initialize raises onInitComplete before returning.
		root = GameObject.Find("RootManager").GetComponent<RootManager>();
		hierarchy = 2;

		root.onInitComplete += Debug_Result_InitializeComplete;
		root.Initialize();
	}

	//初期化完了
	void Debug_Result_InitializeComplete()
	{
		// Unsubscribing keeps later initializations from repeating this path; viewDidLoad then
		// runs as the handler for the loaded quest start data.
		root.onInitComplete -= Debug_Result_InitializeComplete;
		Debug.Log("クエスト開始");
		root.api.onCompleteLoadQuestStartData += viewDidLoad;
		root.api.LoadQuestStartData(1, 1, 1);//クエスト開始
	}
	public bool debugmode { get; set; }

	public override void viewDidLoad()
	{

		Debug.Log(" || GameResultScene ViewDedLoad1 ||  " + this.gameObject.transform.lossyScale);
		root = GameObject.Find("RootManager").GetComponent<RootManager>();
		hierarchy = 2;

		// Puts every part into its starting state, so each run begins with hidden panels, a hidden
		// next button and stopped animations.
		Contents_obj.SetActive(true);
		BtnBlock_obj.SetActive(true);
		questname_cs.InitSet();
		coinpanel_cs.InitSet();
		exppanel_cs.InitSet();
		katanapanel_cs.InitSet();
		nextbtn_cs.InitSet();
		resultcarddetailcomponent_cs.Initialize();
		geteffect_cs.Initialize();
		geteffect_cs.Reset();
		// The next button is blocked four ways: message, collider, invisible sprite and inactive
		// object; SetNextBtn turns the message and collider back on after NextBtnAppear fades the
		// sprite in.
		nextbtn_obj.GetComponent<UIButtonMessage>().enabled = false;
		nextbtn_obj.GetComponent<BoxCollider>().enabled = false;
		nextbtn_obj.GetComponent<UISprite>().alpha = 0f;
		nextbtn_obj.SetActive(false);
		SkipBtn_obj.SetActive(false);
		CardDetailBtn_obj.SetActive(false);
		// The four reward animations are paused at frame 0 with autoplay off, so GetAnimationStart
		// can play the chosen one from its first frame.
		ss_normalgetanime_cs.Pause();
		ss_normalgetanime_cs.AnimFrame = 0;
		ss_normalgetanime_cs.PlayAtStart = false;
		ss_redgetanime_cs.Pause();
		ss_redgetanime_cs.AnimFrame = 0;
		ss_redgetanime_cs.PlayAtStart = false;
		ss_raregetanime_cs.Pause();
		ss_raregetanime_cs.AnimFrame = 0;
		ss_raregetanime_cs.PlayAtStart = false;
		ss_supergetanime_cs.Pause();
		ss_supergetanime_cs.AnimFrame = 0;
		ss_supergetanime_cs.PlayAtStart = false;
		// Stored in a static field; SetResultData assigns this atlas to every reward icon sprite.
		atlas_iconlist = root.data.iconAtlas;
		base.viewDidLoad();

	}

	public override void viewWillAppear()
	{
		Debug.Log(" || GameResultScene : viewWillAppear2 || " + this.gameObject.transform.lossyScale);
		// The footer stays hidden while results show; viewDidDisappear turns it back on.
		root.navigation.footerEnabled = false;
		root.navigation.headerEnabled = true;
		// Runs on every appearance, so each visit sends a fresh result request.
		ReadyResult();
	}


	public override void viewDidAppear()
	{
		Debug.Log(" || GameResultScene : viewDieAppear 3 || " + this.gameObject.transform.lossyScale);
		root.sound.PlayBGM("bgm_menu_intro", "bgm_menu_loop");
		base.viewDidAppear();

	}

	public override void viewWillDisappear()
	{
		Debug.Log(" || ----- E : GameResultScene : viewWillDisappear1 ----- || ");
		base.viewWillDisappear();

	}


	public override void viewDidDisappear()
	{
		Debug.Log(" || ----- E : GameResultScene : viewDidDisappear2 ----- || ");
		root.navigation.footerEnabled = true;
		base.viewDidDisappear();

	}
	public override void viewDidUnload()
	{
		Debug.Log(" || ----- E : GameResultScene : viewDidUnload3 ----- || ");
		// Tears down all parts before the base class unload runs.
		ObjectDestroy();
		base.viewDidUnload();

	}
	//--------------------------

	public void Reset()
	{

		// Returns the panels to their pre-show state after ResultHide's fade-out.
		questname_cs.Initialize();
		coinpanel_cs.Reset();
		exppanel_cs.Reset();
		katanapanel_cs.Reset();

		resultcarddetailcomponent_cs.Reset();
		geteffect_cs.Reset();
		nextbtn_obj.GetComponent<UIButtonMessage>().enabled = false;
		nextbtn_obj.GetComponent<BoxCollider>().enabled = false;
		nextbtn_obj.GetComponent<UISprite>().alpha = 0f;
		nextbtn_obj.SetActive(false);
		// Clearing iconapp_cnt makes the next run start from the first reward; skiptype false
		// makes the first skip press target the coin count again.
		gettakarabox_num = 0;
		iconapp_cnt = 0;
		skiptype = false;
	}
	//--------------------
	public void ObjectDestroy()
	{
		//負荷かかると思うので解放処理書く
		questname_cs.ObjectDestroy();
		coinpanel_cs.ObjectDestroy();
		exppanel_cs.ObjectDestroy();
		katanapanel_cs.ObjectDestroy();
		resultcarddetailcomponent_cs.ObjectDestroy();
		geteffect_cs.ObjectDestroy();
		weaponhistry_list.Clear();
		weaponhistry_list = null;
		// These handlers are removed while root is still set, because root is nulled just below
		// and the api would otherwise keep calling into this controller.
		root.api.onCompletePushQuestEndData -= SetResultData;
		root.api.onCompleteClearTutorial -= SetResultData;

		root = null;

		questname_cs = null;
		coinpanel_cs = null;
		exppanel_cs = null;
		katanapanel_cs = null;
		resultcarddetailcomponent_cs = null;
		nextbtn_cs = null;
		resultcomponent = null;
		geteffect_cs = null;
		targetSsSprite = null;
		charactortext = null;
		atlas_iconlist = null;
 

		Destroy(SkipBtn_obj);//上で渡したオブジェクトをデリートすると下でバグるのでココでデリート
		Destroy(CardDetailBtn_obj);
		Destroy(BtnBlock_obj);
		Destroy(nextbtn_obj);
		Destroy(resultcomponent);
		Destroy(mycamera_obj);
		mycamera_obj = null;

		//スプライトをデリート 
		Destroy(ss_normalgetanime_cs.gameObject);
		Destroy(ss_redgetanime_cs.gameObject);
		Destroy(ss_raregetanime_cs.gameObject);
		Destroy(ss_supergetanime_cs.gameObject);
		ss_normalgetanime_cs = null;
		ss_redgetanime_cs = null;
		ss_raregetanime_cs = null;
		ss_supergetanime_cs = null;

		Destroy(Contents_obj);
		// Unity destroys objects at the end of the frame, so the lines after Destroy(this) still
		// run.
		Destroy(this);
		Destroy(this.gameObject);
		// Runs after all references above are dropped, so their assets can be unloaded and
		// collected.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		Debug.Log("|| ---- GameResultScene : Destroy!! ---- || ");
	}


	///ここから結果画面の処理

	/// <summary>
	/// パーツ表示前にクラスから値を取得する
	/// </summary>
	public void ReadyResult()
	{
		root.api.onCompleteLoadQuestStartData -= ReadyResult;
		Debug.Log(" || GameResultScene : ReadyResult(クエスト結果取得前の事前処理 ||" + this.gameObject.transform.lossyScale);
		// levelData describes the current level; nextuserleveldata is set only below the maximum
		// level, and at the maximum it keeps its earlier value (null on a fresh instance), which
		// SetResultData reads as the maximum level.
		UserLevelData levelData = root.masterData.userLevel.GetUserLevelDataById(root.data.userStatus.level);
		if(root.data.userStatus.level < root.masterData.userLevel.GetMaxUserLevelData().id)
		{
			nextuserleveldata = root.masterData.userLevel.GetUserLevelDataById(root.data.userStatus.level + 1);
		}
		// Both start at the pre-quest level; userlevel rises as level-ups play, while baselevel
		// stays fixed for SkipBtnClick to compare against the level the server returns.
		userlevel = levelData.id;
		baselevel = levelData.id;

		// These are read before the result request is sent; SetResultData and SkipBtnClick compare
		// them with the userStatus values that are present once the request completes.
		currentexp_num = root.data.userStatus.exp;
        Debug.Log(" ======= もともと持っていた経験値 = " + currentexp_num);
		currentcost_num = root.data.userStatus.maxDeckCost;
		currentstamina_num = root.data.userStatus.maxActpoint;
		QuestName.GetComponent<UILabel>().text = root.data.questStartData.name;

		questgetcoin = root.data.questStartData.awardCredit;
		coinpanel_cs.getcoinnum = questgetcoin;
		coinpanel_cs.goodcntnum = root.data.questStatusData.skillGoodCount;
		coinpanel_cs.greatcntnum = root.data.questStatusData.skillGreatCount;
		coinpanel_cs.finishcntnum = root.data.questStatusData.skillFinishCount;
		// Weighted skill score, for example 3 great, 2 good and 1 finish give 3*8 + 2*5 + 1*10 =
		// 44.
		int score = root.data.questStatusData.skillGreatCount * 8 + root.data.questStatusData.skillGoodCount * 5 + root.data.questStatusData.skillFinishCount * 10;
		
		
		// Either request ends in SetResultData, which unsubscribes from both events.
		if(root.questTutorialFinished)
		{
			root.api.onCompletePushQuestEndData += SetResultData;
			root.api.PushQuestEndData(root.data.questStartData.questType, root.data.questStartData.id, 1, score, root.data.questStatusData.retryCount, root.data.questStatusData.battleCount);
		}
		else
		{
			// チュートリアルのクリアが行われていなかったら（必ず０が返ってくるので誤チェックの可能性有り）
			//APIを叩く

			root.api.onCompleteClearTutorial += SetResultData;
			root.api.ClearQuestTutorial1();
		}

	}
	void SetResultData()
	{
		// Only one of the two handlers was subscribed; removing a handler that is absent from a C#
		// event does nothing.
		root.api.onCompletePushQuestEndData -= SetResultData;
		root.api.onCompleteClearTutorial -= SetResultData;
		//今のデータを仮取得
		gettakarabox_num = root.data.questAwardsData.weapons.Count;
		// The bonus is the awarded total minus the base quest credit, for example 130 - 100 = 30.
		bonusgetcoin = root.data.questAwardsData.credit - questgetcoin;
		coinpanel_cs.addcoinnum = bonusgetcoin;

		exppanel_cs.getexpnum = root.data.questAwardsData.exp;
		if(nextuserleveldata != null )
		{

			// The first bar fill stops at the next level; for example 80 held + 50 gained against
			// 100 needed fills 20, while 80 + 10 fills the whole 10.
			if( currentexp_num + root.data.questAwardsData.exp > nextuserleveldata.needExp)
			{
				exppanel_cs.barupgetexpnum = nextuserleveldata.needExp - currentexp_num;
			}
			else
			{
				Debug.Log("TESTTEST ------------");
				exppanel_cs.barupgetexpnum = root.data.questAwardsData.exp;
			}
			Debug.Log(" || GameResultScene : 取得経験値 = " + root.data.questAwardsData.exp + " ,現レベル経験値 = " + currentexp_num + " ,次レベル必要経験値 = " + nextuserleveldata.needExp);
		}
		Debug.Log("======== root.data.userStatus.level = " + root.data.userStatus.level);
		Debug.Log("======== userlevel = " + userlevel);
		int tempexp = 0;
		// Adds the needed experience of every level gained; from level 5 to server level 7 it sums
		// the values for levels 6 and 7, and with no level gained the loop is skipped.
		for (int i = userlevel + 1; i <= root.data.userStatus.level; i++)
		{
			tempexp = root.masterData.userLevel.GetUserLevelDataById(i).needExp;

			skip_totalneednextlevelexp += tempexp;
			Debug.Log(" tempexp = " + tempexp + ", skip_totalneednextlevelexp = " + skip_totalneednextlevelexp + ", i = " + i);
		}
		if(nextuserleveldata != null)
		{
			exppanel_cs.SetBattleResultData(currentexp_num, nextuserleveldata.needExp);
		}
		else
		{
			exppanel_cs.UserLevelMaxSetData();
		}

		// Icons are filled by index, so takaraicon_list must hold at least gettakarabox_num
		// entries after CreateTakaraIcon.
		katanapanel_cs.CreateTakaraIcon();
		if(gettakarabox_num != 0)
		{
			for (int dd = 0; dd < gettakarabox_num; dd++)
			{

				GetTakaraBox ico = katanapanel_cs.takaraicon_list[dd]; //小窓でicoに代入したから、これが大本を操作してることになる
				ico.SetKatanaData(root.data.questAwardsData.weapons[dd].src, root.data.questAwardsData.weapons[dd].isNew);
				ico.charaicon_obj.GetComponent<UISprite>().atlas = atlas_iconlist;
				IconManager.SetIconAt(ico.charaicon_obj.GetComponent<UISprite>(), root.data.questAwardsData.weapons[dd].weaponId);

			}
		}

		if(nextuserleveldata != null)
		{
			// Uses >= while the bar check above uses >; at exact equality (80 + 20 against 100)
			// both give a bar fill of 20, and this still counts as a level-up with 0 left.
			if(currentexp_num + root.data.questAwardsData.exp >= nextuserleveldata.needExp)
			{
				int upcostnum = nextuserleveldata.maxDeckCost - currentcost_num;
				exppanel_cs.upcostnum = upcostnum;
				Debug.Log(" ---- nextuserleveldata.maxDeckCost = " + nextuserleveldata.maxDeckCost + ", currentcost_num = " + currentcost_num);
				int upstaminanum = nextuserleveldata.maxActPoint - currentstamina_num;
				exppanel_cs.upstaminanum = upstaminanum;
				// Leftover experience past the first level-up, for example 80 + 50 - 100 = 30.
				// Inside this branch it is never negative, so only the maximum-level check decides
				// whether nextaddexp_state asks for a further level-up.
				restExpnum = (currentexp_num + root.data.questAwardsData.exp) - nextuserleveldata.needExp;
				if(restExpnum >= 0 && root.data.userStatus.level < root.masterData.userLevel.GetMaxUserLevelData().id)
				{
					exppanel_cs.nextaddexp_state = true;
					userlevel++;

				}
				// The four conditions exclude one another, so exactly one sets levelup_state; for
				// example cost rising from 40 to 45 with unchanged stamina selects COSTONLY.
				if(upcostnum != 0 && upstaminanum != 0)
				{
					Debug.Log(" LevelUp case1 All Property!");
					exppanel_cs.levelup_state = (int)ExpPanel.upphase.LEVELUP_ALLPROPERTY;
				}
				if(upcostnum != 0 && upstaminanum == 0)
				{
					Debug.Log(" LevelUp case2 Cost Only!");
					exppanel_cs.levelup_state = (int)ExpPanel.upphase.LEVELUP_COSTONLY;
					
				}
				if(upcostnum == 0 && upstaminanum != 0)
				{
					Debug.Log(" LevelUp case3 Stamina Only!");
					exppanel_cs.levelup_state = (int)ExpPanel.upphase.LEVELUP_STAMINAONLY;
				}
				if(upcostnum == 0 && upstaminanum == 0)
				{
					Debug.Log(" LevelUp case4 Stamina Cost None!");
					exppanel_cs.levelup_state = (int)ExpPanel.upphase.LEVELUP_NONE;
				}
				
			}
			else
			{
				exppanel_cs.levelup_state = (int)ExpPanel.upphase.NOT_LEVELUP;
			}
		}

		ResultShow();

	}

	//結果表示
	/// <summary>
	/// クエストクリア後の成果の表示（全体）
	/// </summary>
	/// <param name="getcoin">Getcoin.</param>
	/// <param name="gettakarabox">Gettakarabox.</param>
	public void ResultShow(int getcoin=580, int gettakarabox=0)
	{
		// First link of the display chain: the quest name fades in, then CoinPanelAppear runs.
		questname_cs.onCompleteDidFadeIn += CoinPanelAppear;
		questname_cs.FadeIn(0.15f, 0.35f);
		// The base viewWillAppear runs only here, after the result data has arrived, not in the
		// viewWillAppear override.
		base.viewWillAppear();

	}

	/// <summary>
	/// コインパネル(初期）
	/// </summary>
	private void CoinPanelAppear()
	{
		questname_cs.onCompleteDidFadeIn -= CoinPanelAppear;
		// During the coin phase skiptype is false, so a skip press only skips the coin count.
		SkipBtn_obj.SetActive(true);
		skiptype = false;

		root.sound.PlayPlayerVoiceById(28);
		coinpanel_cs.onCompleteDidFadeIn += CoinPanelCountStart;
		coinpanel_cs.FadeIn(0.2f);
	}
	/// <summary>
	/// コインカウントアップ開始処理
	/// </summary>
	private void CoinPanelCountStart()
	{

		//スキップ禁止
		BtnBlock_obj.SetActive(false);
		coinpanel_cs.onCompleteDidFadeIn -= CoinPanelCountStart;
		coinpanel_cs.onCompleteCoinPanelAppEnd += ExpPanelAppear;
		coinpanel_cs.StartGetCoinCountUp();
	}
	private void ExpPanelAppear()
	{
		
		coinpanel_cs.onCompleteCoinPanelAppEnd -= ExpPanelAppear;
		// skiptype true sends the next skip press to the experience branch of SkipBtnClick.
		SkipBtn_obj.SetActive(true);
		skiptype = true;

		exppanel_cs.onCompleteDidFadeIn += ExpPanelCountStart;
		exppanel_cs.FadeIn(0.2f);
	}

	/// <summary>
	/// 経験値カウントアップ開始処理
	/// </summary>
	private void ExpPanelCountStart()
	{
		//スキップ禁止
		BtnBlock_obj.SetActive(false);
		exppanel_cs.onCompleteDidFadeIn -= ExpPanelCountStart;
		exppanel_cs.onCompleteExpPanelEnd += KatanaPanelAppear;
		// Below the maximum level the bar and the number count up; at the maximum only the max
		// display is shown.
		if(root.data.userStatus.level < root.masterData.userLevel.GetMaxUserLevelData().id)
		{
			exppanel_cs.StartbarCountUp();
			exppanel_cs.StartGetExpCountUp();
		}
		else
		{
			exppanel_cs.UserLevelMax();
		}
	}

	public void RestExpCountUp()
	{
        // Runs after each bar fill that ends in a level-up; nextuserleveldata still holds the
        // level just reached, so these differences compare it with the pre-quest values.
        int upcostnum = nextuserleveldata.maxDeckCost - currentcost_num;
        exppanel_cs.upcostnum = upcostnum;
        int upstaminanum = nextuserleveldata.maxActPoint - currentstamina_num;
        exppanel_cs.upstaminanum = upstaminanum;

        if (upcostnum != 0 && upstaminanum != 0)
        {
          print(" LevelUp case1 All Property!");
          exppanel_cs.levelup_state = (int)ExpPanel.upphase.LEVELUP_ALLPROPERTY;
        }
        if (upcostnum != 0 && upstaminanum == 0)
        {
        	print(" LevelUp case2 Cost Only!");
        	exppanel_cs.levelup_state = (int)ExpPanel.upphase.LEVELUP_COSTONLY;

        }
        if (upcostnum == 0 && upstaminanum != 0)
        {
        	print(" LevelUp case3 Stamina Only!");
        	exppanel_cs.levelup_state = (int)ExpPanel.upphase.LEVELUP_STAMINAONLY;
        }
        if (upcostnum == 0 && upstaminanum == 0)
        {
        	Debug.Log(" LevelUp case4 Stamina Cost None!");
        	exppanel_cs.levelup_state = (int)ExpPanel.upphase.LEVELUP_NONE;
        }

		if(root.data.userStatus.level < root.masterData.userLevel.GetMaxUserLevelData().id)
		{
		
			userlevel++;
			nextuserleveldata = root.masterData.userLevel.GetUserLevelDataById(userlevel);
			Debug.Log(" userlevel = " + userlevel);
			Debug.Log(" ====== 次のレベルの必要経験値は = " + nextuserleveldata.needExp);
			Debug.Log(" ====== 比較するrestExpnum = " + restExpnum);
		}


		if(root.data.userStatus.level < root.masterData.userLevel.GetMaxUserLevelData().id)
		{
			// Decides whether the leftover covers another whole level; for example a leftover of
			// 250 against 100 needed fills the full bar and flags another level-up.
			if(restExpnum - nextuserleveldata.needExp > 0)
			{
				Debug.Log("再レベルアップ あり");
				exppanel_cs.nextaddexp_state = true;
				exppanel_cs.barupgetexpnum = nextuserleveldata.needExp;
			}
			else
			{
				Debug.Log("再レベルアップ なし");

				Debug.Log(" |||||||||||||| restExpnum = " + restExpnum);
				exppanel_cs.barupgetexpnum = restExpnum;
				nextuserleveldata = root.masterData.userLevel.GetUserLevelDataById(root.data.userStatus.level+1);
			}
			// The leftover shrinks by one level's need, for example 250 - 100 = 150 for the next
			// call.
			restExpnum = restExpnum - nextuserleveldata.needExp;
			Debug.Log(" &&&&&&&&& = restExpnum = " + restExpnum);

			// The bar restarts from 0 for the new level.
			exppanel_cs.SetBattleResultData(0, nextuserleveldata.needExp);
			exppanel_cs.StartbarCountUp();
		}
		else
		{
			Debug.Log("------------------- ユーザーレベルMAX !! ------------------- ");
			exppanel_cs.UserLevelMax();
		}

	}

	/// <summary>
	/// 刀表示処理
	/// </summary>
	private void KatanaPanelAppear()
	{
		exppanel_cs.onCompleteExpPanelEnd -= KatanaPanelAppear;
		// Skip is hidden for the reward phase, so rewards always play one by one.
		SkipBtn_obj.SetActive(false);
		katanapanel_cs.onCompleteDidFadeIn += GetKatanaAppear;
		katanapanel_cs.FadeIn(0.2f);

	}
	/// <summary>
	/// 取得した刀表示処理
	/// </summary>
	public void GetKatanaAppear()
	{
		katanapanel_cs.onCompleteDidFadeIn -= GetKatanaAppear;
		
		// With no rewards the next button appears at once.
		if( gettakarabox_num != 0 )
		{
			GetTakaraBox Tb = katanapanel_cs.takaraicon_list[iconapp_cnt];
			root.sound.PlaySE("se_game_result_item_get");
			Debug.Log("★----------------------------------------------★ = " + root.data.questAwardsData.weapons[iconapp_cnt].isNew);
			//同じクエストで刀が２回以上報酬に入る　2位対策
			if(gettakarabox_num >= 2 && iconapp_cnt >= 1)
			{
				// With two or more rewards, a weapon already recorded in weaponhistry_list sets
				// newcardcomplete, so a repeated new weapon gets the plain icon path; NextIcon
				// clears the flag.
				int historycount = weaponhistry_list.Count;

				for(var i = 0 ; i < historycount ; i++ )
				{
					if(weaponhistry_list[i] == root.data.questAwardsData.weapons[iconapp_cnt].weaponId)
					{
						Debug.Log(" GameResultScene: このカードは既に取得してます ");
						newcardcomplete = true;
					}
				}
			}

			//もし取得した武器がアニメーション対象なら
			if(root.data.questAwardsData.weapons[iconapp_cnt].isNew && newcardcomplete == false)
			{
				// Only new, unrepeated weapons are recorded and get the full reward animation.
				weaponhistry_list.Add(root.data.questAwardsData.weapons[iconapp_cnt].weaponId);

				Tb.GetComponent<GetTakaraBox>().onCompleteCharaDidApp += GetAnimationStart;
				Tb.GetComponent<GetTakaraBox>().CharaIconAppear(0.15f, 1f);

			}
			else
			{
				Debug.Log("取得刀は2回以上取得しています。");

				// Plain path: when the icon appears, CompleteIconAppear moves on through NextIcon.
				Tb.GetComponent<GetTakaraBox>().onCompleteCharaDidApp += CompleteIconAppear;
				Tb.GetComponent<GetTakaraBox>().CharaIconAppear(0.15f, 0f);
			}
		

		}
		else
		{
			NextBtnAppear();
		}


	}
	/// <summary>
	/// 報酬ゲット演出アニメーション開始
	/// </summary>
	public void GetAnimationStart()
	{
		// iconapp_cnt has not changed since GetKatanaAppear, so this is the same icon that was
		// subscribed.
		katanapanel_cs.takaraicon_list[iconapp_cnt].onCompleteCharaDidApp -= GetAnimationStart;
		int rarity = root.masterData.weapon.GetWeaponDataById(root.data.questAwardsData.weapons[iconapp_cnt].weaponId).rarity;
		Debug.Log(" レアリティは = " + rarity);

		// Rarity 1 uses the normal effect, 2 and 3 the red one, 4 the rare one, 5 and 6 the super
		// one.
		switch(rarity)
		{
			case 1:
				targetSsSprite = ss_normalgetanime_cs;
				break;
			case 2:
				targetSsSprite = ss_redgetanime_cs;
				break;
			case 3:
				targetSsSprite = ss_redgetanime_cs;
				break;
			case 4:
				targetSsSprite = ss_raregetanime_cs;
				break;
			case 5:
				targetSsSprite = ss_supergetanime_cs;
				break;
			case 6:
				targetSsSprite = ss_supergetanime_cs;
				break;
		}
		geteffect_cs.rarity = rarity;

		geteffect_cs.SetCardTexture(root.data.questAwardsData.weapons[iconapp_cnt].weaponId);

		WeaponData weapon = root.masterData.weapon.GetWeaponDataById(root.data.questAwardsData.weapons[iconapp_cnt].weaponId);
		charactortext = weapon.messageNewCard;

		//ここからアニメーションの処理追加していく
		root.navigation.headerEnabled = false;
		if(root.tutorial != null)
		{
			// With the tutorial, alert and popup cameras off, this controller's camera draws the
			// reward animation.
			root.tutorial.camera.GetComponent<Camera>().enabled = false;
		}

		root.alert.camera.GetComponent<Camera>().enabled = false;
		root.popup.camera.GetComponent<Camera>().enabled = false;
		mycamera_obj.GetComponent<Camera>().enabled = true;

		// The user data key on this part calls GetCardDetailAppear partway through playback; the
		// handler unsubscribes itself, so it runs once per play.
		sspart = targetSsSprite.GetPart("user_data_appear");
		sspart.OnUserDataKey += GetCardDetailAppear;
		targetSsSprite.AnimFrame = 0;
		targetSsSprite.StartFrame = 0;

		//アニメーションが完了した時に呼ばれるデリゲートを登録しておく
		targetSsSprite.AnimationFinished = KatanaAnimationFinish;

		//アニメーションの再生を開始
		targetSsSprite.Play();
	}
	/// <summary>
	/// 入手したキャラクターの詳細表示 
	/// </summary>
	/// <param name="part">Part.</param>
	/// <param name="value">Value.</param>
	private void GetCardDetailAppear(SsPart part, SsAttrValueInterface value)
	{
		Debug.Log(" || GameResultScene : キャラクター表示 || ");
		sspart.OnUserDataKey -= GetCardDetailAppear;
		// The result panels are hidden while the card effect plays; DetailCardDisAppear shows them
		// again.
		coinpanel_cs.gameObject.SetActive(false);
		exppanel_cs.gameObject.SetActive(false);
		nextbtn_cs.gameObject.SetActive(false);
		katanapanel_cs.VisibleState(false);
		questname_cs.GetComponent<UILabel>().alpha = 0;
		geteffect_cs.onCompleteAnimeEnd += GetAnimationFinish;
		geteffect_cs.Play();
		root.sound.PlaySE("me_game_result_get");
	}
	/// <summary>
	/// Only logs; the sequence continues through GetCardDetailAppear and GetAnimationFinish
	/// instead.
	/// </summary>
	public void KatanaAnimationFinish(SsSprite sprite)
	{
		Debug.Log(" 刀アニメーション完了 ");
	}

	public void GetAnimationFinish()
	{
		Debug.Log("キャラクターアニメーション完了");
		Debug.Log(" 台詞は = " + charactortext);
		// The label scale is set to 1 before the weapon's message is written into it.
		charatext_obj.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		charatext_obj.text = charactortext;

		BtnBlock_obj.SetActive(false);
		// The card detail button waits for input; CardDetailAppear hides it again and continues
		// the flow.
		CardDetailBtn_obj.SetActive(true);


	}
	public void CardDetailAppear()
	{

		CardDetailBtn_obj.SetActive(false);
		geteffect_cs.Reset();
		charatext_obj.text = string.Empty;
		// This camera goes off and the tutorial and popup cameras come back on before the detail
		// panel fades in.
		mycamera_obj.GetComponent<Camera>().enabled = false;

		if(root.tutorial != null)
		{

			root.tutorial.camera.GetComponent<Camera>().enabled = true;
		}
		root.popup.camera.GetComponent<Camera>().enabled = true;

		resultcarddetailcomponent_cs.onCompleteDidFadeIn += GetCardDetailAppearEnd;
		resultcarddetailcomponent_cs.FadeIn();



	}

	private void GetCardDetailAppearEnd()
	{
		resultcarddetailcomponent_cs.onCompleteDidFadeIn -= GetCardDetailAppearEnd;
		resultcarddetailcomponent_cs.SetBtn(true);
		resultcarddetailcomponent_cs.onCompleteSetCard += ContentsDisAppear;
		// The detail panel shows the pocket entry linked to the current reward's pocketId.
		var pocket = root.data.weaponPocketList.GetWeaponPocketDataById(root.data.questAwardsData.weapons[iconapp_cnt].pocketId);
		resultcarddetailcomponent_cs.SetCardDetailInfo(pocket, root);
	}

	private void ContentsDisAppear()
	{
		Debug.Log("|| GameResultScene : カード詳細表示完了 ! || ");
		// Only unsubscribes and logs; the flow resumes from CardDetailClick.
		resultcarddetailcomponent_cs.onCompleteSetCard -= ContentsDisAppear;
	}

	public void CompleteIconAppear()
	{

		katanapanel_cs.takaraicon_list[iconapp_cnt].onCompleteCharaDidApp -= CompleteIconAppear;

		NextIcon();
	}

	/// <summary>
	/// Undoes the hiding done in GetCardDetailAppear, then moves on to the next reward.
	/// </summary>
	public void DetailCardDisAppear()
	{
			resultcarddetailcomponent_cs.onCompleteDidFadeOut -= DetailCardDisAppear;
			root.navigation.headerEnabled = true;
			coinpanel_cs.gameObject.SetActive(true);
			exppanel_cs.gameObject.SetActive(true);
			nextbtn_cs.gameObject.SetActive(true);
			katanapanel_cs.VisibleState(true);
			questname_cs.GetComponent<UILabel>().alpha = 1;
			NextIcon();
	}
	//次の刀の処理
	public void NextIcon()
	{
		// Advances through rewards; with 3 rewards iconapp_cnt goes 0, 1, 2, and at 2 the next
		// button appears instead.
		newcardcomplete = false;
		if( iconapp_cnt < gettakarabox_num - 1 )
		{
			iconapp_cnt++;
			Debug.Log("次のアイコン表示処理終了!!!!!!!!!!!!!!!!!!!!!! = " + iconapp_cnt );
			GetKatanaAppear();
		}
		else
		{
			//次のボタンを出現させる
			Debug.Log("アイコン表示処理終了!!!!!!!!!!!!!!!!!!!!!!");
			charatext_obj.text = string.Empty;
			NextBtnAppear();

		}

	}
	/// <summary>
	/// リザルト画面を隠す
	/// </summary>
	public void ResultHide()
	{
		Debug.Log(" || GameResulScene : ResultHide || ");
		// Only the katana panel's fade-out is awaited; all five fades use the same 0.2 s duration.
		katanapanel_cs.onCompleteDidFadeOut += ResultHideComplete;
		questname_cs.FadeOut(0.2f);
		coinpanel_cs.FadeOut(0.2f);
		exppanel_cs.FadeOut(0.2f);
		katanapanel_cs.FadeOut(0.2f);
		nextbtn_cs.FadeOut(0.2f);
	}
	private void ResultHideComplete()
	{
		katanapanel_cs.onCompleteDidFadeOut -= ResultHideComplete;
		Reset();
	}

	/// <summary>
	/// カード詳細ボタンが押されたら
	/// </summary>
	public void CardDetailClick()
	{
		Debug.Log("★CardDetail Click");
		root.sound.PlaySE("se_button_tap_1");
		// Input is blocked and the detail buttons are turned off while the panel fades out, so it
		// cannot be pressed again.
		BtnBlock_obj.SetActive(true);
		resultcarddetailcomponent_cs.SetBtn(false);
		resultcarddetailcomponent_cs.onCompleteDidFadeOut += DetailCardDisAppear;
		resultcarddetailcomponent_cs.FadeOut(0.2f);

	}
	/// <summary>
	/// 次へボタンの処理（全て表示し終わったら出てくる）
	/// </summary>
	private void NextBtnAppear()
	{
		Debug.Log(" ----- || GameResultScene : NextBtnAppear || -----  ");
		nextbtn_obj.SetActive(true);
		// Fades the button alpha from 0 to 1 over 0.2 s after a 0.1 s delay; iTween calls
		// NextBtnFadeUpdate and SetNextBtn by their string names, so renaming them breaks the
		// fade.
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.2f, "delay", 0.1f, "easeType", iTween.EaseType.easeInExpo, "onupdate", "NextBtnFadeUpdate", "oncomplete", "SetNextBtn"));
	}
	private void NextBtnFadeUpdate(float val)
	{
		nextbtn_obj.GetComponent<UISprite>().alpha = val;
	}
	private void SetNextBtn()
	{
		BtnBlock_obj.SetActive(false);
		nextbtn_obj.GetComponent<UIButtonMessage>().enabled = true;
		nextbtn_obj.GetComponent<BoxCollider>().enabled = true;

	}
	/// <summary>
	/// 次へボタン（クエスト選択に戻る）
	/// </summary>
	public void NextBtnClick()
	{
		Debug.Log(" ----- || GameResultScene : 結果画面表示終了 || -----  ");
		BtnBlock_obj.SetActive(true);
		// The button is disabled right away so a second press cannot push another scene.
		nextbtn_obj.GetComponent<UIButtonMessage>().enabled = false;
		nextbtn_obj.GetComponent<BoxCollider>().enabled = false;
		//クエスト選択画面に戻る
		root.sound.PlaySE("se_button_tap_1");

		//チュートリアルが全て終わってた時はクエスト選択画面に戻る
		if(root.questTutorialFinished)
		{
			Debug.Log(" ----- || QuestSceneに移動 || -----  ");
			root.navigation.PushViewController("QuestScene");
		}
		//まだチュートリアルが残ってたら、カードガチャのチュートリアル処理に戻る
		else
		{
			Debug.Log(" ----- || ガチャのチュートリアルに移動 || -----  ");
			
			// The tutorial advances with an empty completion callback.
			root.tutorial.Next(() =>
			                   {
			});

		}

	}

	public void SkipBtnClick()
	{
		Debug.Log("Skip Btn Click !! ");
		// Two-stage skip: the first press during the coin phase skips the coin count; a press
		// during the experience phase jumps the bar to its final state.
		UserLevelData skip_nextleveldata = null;
		UserLevelData skip_baseleveldata = null;
		BtnBlock_obj.SetActive(true);
		if(skiptype == false)
		{
			skiptype = true;
			SkipBtn_obj.SetActive(false);
			coinpanel_cs.SkipCoin();

		}
		else
		{
			SkipBtn_obj.SetActive(false);
			int tempSkip_restexp = 0;
			skip_baseleveldata = root.masterData.userLevel.GetUserLevelDataById(root.data.userStatus.level);
			// Experience on the final bar; for example base level 5, 80 held, 150 gained and 100
			// needed for level 6 give 100 - 230 = -130, and Mathf.Abs below turns this into 130.
			if(root.data.userStatus.level > baselevel)
			{
				tempSkip_restexp = (skip_totalneednextlevelexp) - (root.data.questAwardsData.exp + currentexp_num);
			}
			else
			{
				tempSkip_restexp = (root.data.questAwardsData.exp) + (currentexp_num);
			}
			if(root.data.userStatus.level < root.masterData.userLevel.GetMaxUserLevelData().id)
			{
				skip_nextleveldata = root.masterData.userLevel.GetUserLevelDataById((root.data.userStatus.level + 1));
				exppanel_cs.skip_base_userexp = Mathf.Abs(tempSkip_restexp);
				exppanel_cs.skip_last_nextlevelneedexp = skip_nextleveldata.needExp;

				Debug.Log(" ===== Skip_totalneednextlevelexp = " + skip_totalneednextlevelexp);
				Debug.Log(" ===== Skip_restexp = " + tempSkip_restexp);
				Debug.Log(" ===== Skip_base_userexp = " + exppanel_cs.skip_base_userexp);
				Debug.Log(" ===== Skip_nextleveldata.needExp = " + exppanel_cs.skip_last_nextlevelneedexp);
				Debug.Log(" ===== Skip baseLevel = " + baselevel);
				Debug.Log(" ===== Skip root.data.userStatus.level = " + root.data.userStatus.level);
			}

			if(root.data.userStatus.level > baselevel)
			{
				Debug.Log("Skip LEVEL UP! ");
				// Compared with the server's current level data, so a jump of several levels shows
				// the total gain at once.
				int upcostnum = skip_baseleveldata.maxDeckCost - currentcost_num;
				exppanel_cs.upcostnum = upcostnum;
				int upstaminanum = skip_baseleveldata.maxActPoint - currentstamina_num; 
				exppanel_cs.upstaminanum = upstaminanum;

				Debug.Log(" ==== Skip upstamina = " + upstaminanum);
				Debug.Log(" ==== Skip upcost = " + upcostnum);

				if(upcostnum != 0 && upstaminanum != 0)
				{
					Debug.Log(" LevelUp case1 All Property!");
					exppanel_cs.levelup_state = (int)ExpPanel.upphase.LEVELUP_ALLPROPERTY;
				}
				if(upcostnum != 0 && upstaminanum == 0)
				{
					Debug.Log(" LevelUp case2 Cost Only!");
					exppanel_cs.levelup_state = (int)ExpPanel.upphase.LEVELUP_COSTONLY;
				}
				if(upcostnum == 0 && upstaminanum != 0)
				{
					Debug.Log(" LevelUp case3 Stamina Only!");
					exppanel_cs.levelup_state = (int)ExpPanel.upphase.LEVELUP_STAMINAONLY;
				}
				if(upcostnum == 0 && upstaminanum == 0)
				{
					Debug.Log(" LevelUp case4 Stamina Cost None!");
					exppanel_cs.levelup_state = (int)ExpPanel.upphase.LEVELUP_NONE;
				}

			}
			else
			{
				Debug.Log(" LevelUp しない ");


			}
			if(root.data.userStatus.level < root.masterData.userLevel.GetMaxUserLevelData().id )
			{
				// nextaddexp_state is false, so the skipped bar does not chain into RestExpCountUp
				// level-ups.
				exppanel_cs.nextaddexp_state = false;
				exppanel_cs.SkipExp();
			}
			else
			{
				Debug.Log(" SKIP------------------- ユーザーレベルMAX !! ------------------- ");
				exppanel_cs.UserLevelMax();

			}


		}

	}
}

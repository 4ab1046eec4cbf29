/*
 * Hosts the quest screens as a container that swaps between two child view controllers, a world
 * map and an area map, registered by their object names in viewDidLoad. Appearing first refreshes
 * server state when the last login is more than checkStateInterval seconds old, then loads the
 * leader's texture before letting the base lifecycle continue. viewDidAppear picks the world and
 * the child screen to show, from the cleared quest after a game result or by searching the worlds
 * otherwise, and pushes it. PushViewController and startTransition chain the children's lifecycle
 * events during a fade. Once the first transition completes, a queue of popups runs one after
 * another through nextAction.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class QuestViewController : ViewController
{
	private string prevViewName;
	private string currentViewName;
	private ViewController currentViewController;
	private ViewController prevViewController;
	private Dictionary<string, ViewController> viewControllers = new Dictionary<string, ViewController>();

	public WorldMapViewController world;
	public AreaMapViewController area;

	public UITexture leaderImage;

	/// <summary>
	/// Kept across visits; 0 means no world is chosen yet, which makes viewDidAppear search for one
	/// outside the game-result path.
	/// </summary>
	private int selectedWorldID = 0;	// 選択されたWorld
	public int selectedAreaId = 0;		// 選択されたエリアを保存しておく
	public int selectedPlaceId = 0;		// 選択されたクエストグループを保存しておく
	public int selectedQuestType = 0;	// 選択されたクエストタイプ

	public int selectedQuestId = 0;	// レアドロップ表示用に追加

	/// <summary>
	/// Compared with the difference in seconds between now and lastLogin in viewWillAppear, so a
	/// gap over 3600 starts the refresh chain.
	/// </summary>
	private int checkStateInterval = 3600;	// チェックステートの時間間隔

	/// <summary>
	/// Queue of popup steps built by initActions; every step must call nextAction when it ends, or
	/// the steps after it never run. actionIndex points at the step now running.
	/// </summary>
	private List<System.Action> actions = new List<System.Action>();
	private int actionIndex = 0;
	
	/// <summary>
	/// Raised by dispatchCompleteTransition after the fade-in that ends a child switch;
	/// viewDidAppear attaches a handler that removes itself when it fires.
	/// </summary>
	public event onCompleteDelegate onCompleteTransition;

	public Dictionary<string, Texture2D> panelImages = new Dictionary<string, Texture2D>();	// 画像を保持しておく

	/// <summary>
	/// DoInit
	/// </summary>
	private void Awake()
	{
		hierarchy = 2;

		// Any scale whose x is not exactly 1 is reset to one on all axes; Update repeats this
		// check every frame.
		if (transform.localScale.x != 1) {		// Xスケールがおかしければ、直す
			transform.localScale = Vector3.one;
		}
	}


	void Start ()
	{
		// The leader image stays hidden until the first transition completes, when viewDidAppear's
		// handler sets alpha to 1.
		leaderImage.alpha = 0;		
	}

	void Update() {
		if (transform.localScale.x != 1) {		// Xスケールがおかしければ、直す
			transform.localScale = Vector3.one;
		}
	}


	/// <summary>
	/// ビューコントローラをヒエラルキーに追加
	/// </summary>
	public override void viewDidLoad ()
	{
		Debug.Log("QuestViewController.viewDidLoad = " + selectedWorldID);

		// root must be set here, before the other lifecycle methods, since they all reach data,
		// api, popup and sound through it.
		root = GameObject.Find("RootManager").GetComponent<RootManager>();

		// Keys are the children's GameObject names, while PushViewController looks them up by the
		// literal strings "WorldMapViewController" and "AreaMapViewController", so the objects
		// must carry those names. Dictionary.Add throws on a key already present.
		viewControllers.Add(world.name, world);
		viewControllers.Add(area.name, area);

		base.viewDidLoad();
	}


	/// <summary>
	/// ビューの遷移直前
	/// </summary>
	public override void viewWillAppear ()
	{
		Debug.Log("QuestViewController.viewWillAppear = " + selectedWorldID);

		leaderImage.alpha = 0;
		double now = DateUtil.GetTimeStampSeconds();						// 現在時刻
		int lastLogin = root.data.userStatus.lastLogin;						// 最終ログイン時間

		Debug.Log("QuestViewController.viewWillAppear : " + (now - lastLogin) ); 
		
		// For example, now 10000 and lastLogin 6000 give 4000 > 3600, so the chain runs resource
		// version check, checkState, event schedule, then leader image; otherwise only the leader
		// image loads. Either way base.viewWillAppear is reached only from loadLeaderImage.
		if(now - lastLogin > checkStateInterval) {
			root.api.CheckResourceVersions(() => {
				checkState(() => {
					loadEventSchedule(() => {
						loadLeaderImage();
					});
				});
			});
		} else {
			loadLeaderImage();
		}
	}

	public void checkState(System.Action callback)
	{
		// The handler starts as null so the lambda can refer to itself and detach from
		// onCompleteCheckState before calling back, making it fire once per call.
		APIManager.onCompleteDelegate onComplete = null;
		onComplete = () => {
			TimeStampLog.trace("QuestViewController.checkState.onComplete");
			root.api.onCompleteCheckState -= onComplete;
			callback();
		};
		root.api.onCompleteCheckState += onComplete;
		root.api.CheckState();
	}

	public void loadEventSchedule(System.Action callback)
	{
		// Same one-shot subscription as checkState, on onCompleteGetEventSchedule.
		APIManager.onCompleteDelegate onComplete = null;
		onComplete = () => {
			TimeStampLog.trace("QuestViewController.loadEventSchedule.onComplete");
			root.api.onCompleteGetEventSchedule -= onComplete;
			callback();
		};
		root.api.onCompleteGetEventSchedule += onComplete;
		root.api.GetEventSchedule();

	}

	public void loadLeaderImage()
	{
		TimeStampLog.trace("QuestViewController.loadLeaderImage");
		Vector3 position = leaderImage.transform.localPosition;
		// Places the image at half the manual width to the right and half the manual height down,
		// e.g. width 640 and height 1136 give (320, -568); alpha is zeroed again so it stays
		// hidden while loading.
		position.x = root.navigation.UIRootScale.manualWidth * 0.5f;
		position.y = -root.navigation.UIRoot.manualHeight * 0.5f;
		leaderImage.transform.localPosition = position;
		leaderImage.alpha = 0;
						
		String leaderWeaponPocketId = root.data.deckList.GetCurrentDeckData().leaderWeaponPocketId;		// リーダーIDを求める
		int weaponId = root.data.weaponPocketList.GetWeaponPocketDataById(leaderWeaponPocketId).weaponId;
		
		// The name is "top_" plus the weapon id passed through NumberUtil.StepDegits with 4; it is
		// both the asset name inside the bundle and the label stored on leaderImage.
		String leaderName = "top_" + NumberUtil.StepDegits(weaponId, 4);
		
		// The texture object's name works as a cache key: when it already equals leaderName, the
		// bundle load is skipped and the lifecycle continues at once.
		if(leaderImage.name == leaderName) {
			base.viewWillAppear();
		} else {
			// base.viewWillAppear is called only after the new texture is assigned. Unload(false)
			// releases the bundle but keeps the loaded texture, then unused assets and managed
			// memory are collected.
			StartCoroutine(root.api.LoadAssetBundle("/weapons/" + leaderName + ".bin", (bundle) => {
				Texture2D image = bundle.Load(leaderName) as Texture2D;
				leaderImage.mainTexture = image;											// 画像データを流し込む
				leaderImage.name = leaderName;
				
				base.viewWillAppear();
				
				bundle.Unload(false);
				bundle = null;
				
				Resources.UnloadUnusedAssets();
				System.GC.Collect();
			}));
		}
	}

	/// <summary>
	/// ビューの遷移直後
	/// </summary>
	public override void viewDidAppear ()
	{
		Debug.Log("QuestViewController.viewDidAppear = " + selectedWorldID);

		// One-shot handler for the first onCompleteTransition: shows the leader image, continues
		// the base lifecycle, and starts the popup queue only when root.questTutorialFinished is
		// true.
		ViewController.onCompleteDelegate onComplete = null;
		onComplete = () => {
			onCompleteTransition -= onComplete;
			leaderImage.alpha = 1;

			base.viewDidAppear();


			if (root.questTutorialFinished) { 	// ゴリ押しで、WPD回避 
				initActions();
			}
		};
		
		// popup.isOpened is true while news has still to be shown.
		root.popup.isOpened = !root.newsShowFinished;
		onCompleteTransition += onComplete; 
		
		List<WorldData> worldList = root.masterData.world.list;
		int i = worldList.Count;

		// World ids are taken as 1 to the world count and scanned in order; the first world whose
		// GetCurrentWorldID accepts the awarded quest id wins. If none matches, selectedWorldID
		// keeps its earlier value.
		if (root.navigation.prevSceneName == "GameResultScene") {
			// ゲームの結果で遷移してきたとき、クリアしたクエストのワールドを特定する
			for (int j = 1; j <= i; j ++) {	
				Debug.Log(" 結果時のWorld設定 j = " + j);
				WorldData wd = root.masterData.world.GetWorldDataById(j);

				if(wd.GetCurrentWorldID(root.data.questAwardsData.questId)) {
					selectedWorldID = wd.id;
					break;
				}
			} 
			
			// questType 1 goes through area detection and unlock checks; 2 and any other value go
			// straight to the world map with voice 4.
			switch (root.data.questAwardsData.questType) {
			case 1:
				selectedQuestType = root.data.questAwardsData.questType;

				List<AreaData> areaList = root.masterData.world.GetWorldDataById(selectedWorldID).GetCurrentAreaListByClearedId();
				Debug.Log(" +++++ selectedWorldID = " + selectedWorldID + " arealist.count = " + areaList.Count);


				// GameResultSceneでクリアしたエリアか判定
				bool areaFound = false;
				// Scans each open area's open places for one whose cleared quests include the
				// awarded quest; the first match sets selectedAreaId.
				for(int j=0; j<areaList.Count; j++) {
					AreaData ad = areaList[j];
					List<PlaceData> placeList = ad.GetCurrentPlaceListByClearedId();
					Debug.Log(" +++++ placeList.count = " + placeList.Count);
					
					for(int k=0; k<placeList.Count; k++) {
						PlaceData pd = placeList[k];
						Debug.Log("-----= place = " + pd.name + " : " + pd.HasClearedQuestId(root.data.questAwardsData.questId));
						
						if(pd.HasClearedQuestId(root.data.questAwardsData.questId)) {	// クエストＩＤがマッチしたらそのエリアに決定						
							selectedAreaId = ad.id;
							areaFound = true;
							break;
						}
					}
					
					// selectedAreaId keeps its earlier value between visits, so only a match
					// found in this search ends it.
					if(areaFound) {
						break;
					}
				}
				
				Debug.Log(" 選択Worldは = " + selectedWorldID);
				Debug.Log(" WWWWW 選択Worldはクリアしているか = " + isNewWorldOpened());
				
				// When a new world opened, selectedWorldID moves up one unless it already equals
				// the world count, e.g. clearing world 2's last quest while world 3 has a fresh
				// area moves the map to world 3.
				if(isNewWorldOpened() ) {	// 新しいWorldが解放された
					Debug.Log(" 新しいWorldの読む込む準備");
					if(selectedWorldID < root.masterData.world.list.Count ) {		// すでにクリアした部分にいて、最終ワールドであれば数が増えないのでこの設定
						selectedWorldID ++;	// ゲームクリアで段差を上る場合
					}
					world.selectedWorldID = selectedWorldID;
					root.sound.PlayPlayerVoiceById(4);
					PushViewController("WorldMapViewController");
					
				} else {
					world.selectedWorldID = selectedWorldID;
					
					// Voice 4 with the world map when a new area opened in this world, otherwise
					// voice 3 with the area map.
					if(isNewAreaOpened() ) {	// 選択Worldで、新しいAreaが解放された
						root.sound.PlayPlayerVoiceById(4);
						PushViewController("WorldMapViewController");
					} else {
						root.sound.PlayPlayerVoiceById(3);
						PushViewController("AreaMapViewController");
					}
				}
				break;
			case 2:
				world.selectedWorldID = selectedWorldID;
				root.sound.PlayPlayerVoiceById(4);
				PushViewController("WorldMapViewController");
				break;
			default:
				world.selectedWorldID = selectedWorldID;
				root.sound.PlayPlayerVoiceById(4);
				PushViewController("WorldMapViewController");
				break;
			}
			
		} else {
			// それ以外の時
			Debug.Log(" %%%%% QuestViewController : NOT Result this.selectedWorldID = " + selectedWorldID );
			Debug.Log(" World Count = " + i);
			
			// Only when no world is chosen yet: picks the first id from 1 whose world is not fully
			// cleared and has at least one open area, e.g. worlds 1 and 2 cleared and world 3 open
			// gives 3. If every world is cleared, the world count is used.
			if (selectedWorldID == 0) {
				for (int j = 1; j <= i; j ++) {
					WorldData wd = root.masterData.world.GetWorldDataById(j);
					Debug.Log(" === ^^^ world Name = " + wd.name);
					if (!wd.isWorldCleaded()) {
						List<AreaData> ald = wd.GetCurrentAreaListByClearedId();
						if (ald.Count > 0) {
							selectedWorldID = j;	// ワールドを決定
							Debug.Log("CCCCC  case " + selectedWorldID);
							break; 
						}
					}
				}
				
				// すべてクリアしていたら、最終StageのworldDataとなる
				if (selectedWorldID == 0) { 
					selectedWorldID = root.masterData.world.list.Count;
					Debug.Log("DDDDD  case " + selectedWorldID);
				}
			}
			
			world.selectedWorldID = selectedWorldID;
			PushViewController("WorldMapViewController");
		}
	}


	/// <summary>
	/// ビューの遷移直前
	/// </summary>
	public override void viewWillDisappear ()
	{
		Debug.Log("QuestViewController.viewWillDisappear");
		// With a child shown, it leaves first: its onCompleteWillDisappear runs its
		// viewDidDisappear, and its onCompleteDidDisappear then runs this controller's base
		// viewWillDisappear, so the container leaves only after the child.
		if(currentViewController != null)
		{
			currentViewController.onCompleteWillDisappear += currentViewController.viewDidDisappear;
			currentViewController.onCompleteDidDisappear += base.viewWillDisappear;
			currentViewController.viewWillDisappear();
		} else {
			base.viewWillDisappear();
		}
	}
	
	/// <summary>
	/// ビューのアンロード直前
	/// </summary>
	public override void viewDidDisappear ()
	{
		Debug.Log("QuestViewController.viewDidDisappear");

		// Detaches the two handlers viewWillDisappear added, then forgets both children and names,
		// so the next PushViewController finds no previous child and loads the new one directly.
		if(currentViewController != null)
		{
			currentViewController.onCompleteWillDisappear -= currentViewController.viewDidDisappear;
			currentViewController.onCompleteDidDisappear -= base.viewWillDisappear;
		}
		
		prevViewController = null;
		prevViewName = string.Empty;
		currentViewController = null;
		currentViewName = string.Empty;
		
		base.viewDidDisappear();
	}


	/// <summary>
	/// ビューコントローラをヒエラルキーから削除
	/// </summary>
	public override void viewDidUnload ()
	{
		// Every child gets viewDidUnload before any child is deactivated and destroyed.
		foreach(KeyValuePair<string, ViewController> kvp in viewControllers) {
			kvp.Value.viewDidUnload();
		}

		foreach (KeyValuePair<string, ViewController> kvp in viewControllers) {
			kvp.Value.gameObject.SetActive(false);
			Destroy(kvp.Value.gameObject);
		}
		panelImages.Clear(); 	// 画像の破棄

		base.viewDidUnload();
	}


	/// <summary>
	/// トップに戻る
	/// </summary>
	public override void backToTop() {
		// The tap sound plays when the area map is shown, or on the world map only while its
		// eventSelect object is active. PushViewController then switches to the world map or, if
		// it is already current, calls its backToTop.
		if(currentViewName == "WorldMapViewController") {
			if(world.eventSelect.gameObject.activeSelf) {
				root.sound.PlaySE("se_button_tap_2");
			}
		} else {
			root.sound.PlaySE("se_button_tap_2");
		}
		PushViewController("WorldMapViewController");
	}


	/// <summary>
	/// 画面表示後に順番に実行するアクションを準備する
	/// </summary>
	private void initActions()
	{
		// Rebuilds the queue each time in a fixed order: news, login bonus, result popups for a
		// result of 1, tutorial bonus alerts, then voice lines. Only the first step is run here;
		// each later one is started by the previous step's nextAction call.
		actions.Clear();
		actionIndex = 0;

		if (!root.newsShowFinished) {
			actions.Add(showNews);
		}

		if (root.data.loginBonus > 0) {
			actions.Add(showLoginBonus);
		}

		// These conditions are evaluated now, while questAwardsData is set; the step that clears
		// it runs only when the queue reaches it.
		if (root.data.questAwardsData != null && root.data.questAwardsData.result == 1) {
			if (root.data.questAwardsData.bonus > 0) {
				actions.Add(showClearBonus);
			}
			if (root.data.questAwardsData.questType == 1 && isNewAreaOpened() && root.data.questAwardsData.bonus > 0) {
				actions.Add(showNewArea);
			}
			if (root.data.questAwardsData.questType == 1 && needToReviewSuggested()) {
				actions.Add(showReview);
			}
			if (root.data.questAwardsData.questType == 1 && needToLastQuestClearedMessage()) {
				actions.Add(() => {
					root.alert.ShowAlert(AlertType.NORMAL, "物語の続きは・・・", "現在、遊べるクエストはここまでです。\n物語の続きは近日配信予定です。\n\n配信日が決まり次第、お知らせ画面で\n告知いたしますのでお待ちください。", () => {
						root.alert.HideAlert(() => {
							nextAction();
							// Storing the last quest's id makes needToLastQuestClearedMessage
							// return false for later results.
							QuestData lastQuest = root.masterData.quest.list[root.masterData.quest.list.Count - 1];
							EncryptedPlayerPrefs.SetInt(PrefsKey.FINAL_QUEST_CLEARED_KEY, lastQuest.id);
						});
					}, null);
				});
			}
			// This step sets questAwardsData to null and then moves on to the steps added after
			// it.
			actions.Add(() => {
				root.data.questAwardsData = null;
				nextAction();
			});
		}

		if (root.needToShowComposeTutorialBonus) {
			actions.Add(() => {
				root.alert.ShowAlert(AlertType.NORMAL, "チュートリアルクリアボーナス", "チュートリアルクリアボーナスとして、\n精霊カード「越中住兼明」をプレゼント！\n\nプレゼントボックスをご確認ください。", () => {
					root.alert.HideAlert(() => {
						nextAction();
						root.needToShowComposeTutorialBonus = false;
					});
				}, null);
			});
		}

		if (root.needToShowEvolutionTutorialBonus) {
			actions.Add(() => {
				root.alert.ShowAlert(AlertType.NORMAL, "チュートリアルクリアボーナス", "チュートリアルクリアボーナスとして、\n精霊カード「越中住兼明（真打）」をプレゼント！\n\nプレゼントボックスをご確認ください。", () => {
					root.alert.HideAlert(() => {
						nextAction();
						root.needToShowEvolutionTutorialBonus = false;
					});
				}, null);
			});
		}

		// The two voice steps never call nextAction, so nothing after them in the queue would
		// start; they are added last.
		if (!root.newsShowFinished) {
			actions.Add(() => {
				root.sound.PlayPlayerVoiceById(1);
			});
		}

		// questAwardsData is only cleared by the queued step above, so at build time this still
		// holds whenever award data exists.
		if (root.data.questAwardsData != null) {
			actions.Add(() => {
				root.sound.PlayPlayerVoiceById(3);
			});
		}

		// With an empty queue nothing runs and actionIndex stays 0.
		if (actions.Count > 0) {
			actions[0]();
		}
	}

	/// <summary>
	/// 次のアクションを実行
	/// </summary>
	private void nextAction()
	{
		// Moves past the finished step; calls beyond the last step only raise actionIndex.
		actionIndex++;
		if (actionIndex < actions.Count) {
			actions[actionIndex]();
		}
	}

	/// <summary>
	/// お知らせの表示
	/// </summary>
	private void showNews()
	{
		// News is marked shown before the web view opens, so a later initActions leaves it out.
		root.newsShowFinished = true;
		root.popup.WebViewWillAppear(WebViewType.NEWS, root.api.htmlDomain + "contents/news/", () => {
			root.popup.WebViewWillDisappear();
			nextAction();
		});
	}

	/// <summary>
	/// ログインボーナスの表示
	/// </summary>
	private void showLoginBonus()
	{
		// loginBonus is reset to 0 when the popup closes, so it is not queued again.
		root.popup.LoginBonusWillAppear(() => {
			root.data.loginBonus = 0;
			nextAction();
		});
	}

	/// <summary>
	/// クリアボーナスの表示
	/// </summary>
	private void showClearBonus()
	{
		root.alert.ShowAlert(AlertType.CLEAR_BONUS, string.Empty, string.Empty, () => {
			root.alert.HideAlert(() => {
				nextAction();
			});
		}, null);
	}

	/// <summary>
	/// レビューのお願いの表示
	/// </summary>
	private void showReview()
	{
		// Accepting shows a loading view, waits once for onCompleteReview, stores the flag, opens
		// appURL and moves on; declining stores the same flag and moves on. Either way
		// needToReviewSuggested returns false for later results.
		root.alert.ShowAlert(AlertType.REVIEW, "レビューのお願い", "遊んでくれてありがとう！\nレビューしてくれたらご主人さまに\rおにぎりと復活の水がセットになった\n「旅のお供」セットをプレゼント！", () => {
			root.alert.HideAlert(() => {
				root.popup.LoadingViewWillAppear();

				APIManager.onCompleteDelegate onComplete = null;
				onComplete = () => {
					root.popup.LoadingViewWillDisappear();
					root.api.onCompleteReview -= onComplete;
					EncryptedPlayerPrefs.SetInt(PrefsKey.REVIEW_SUGGESTED_KEY, 1);
					Application.OpenURL(root.api.appURL);
					nextAction();
				};
				root.api.onCompleteReview += onComplete;
				root.api.RequestReview();
			});
		}, () => {
			EncryptedPlayerPrefs.SetInt(PrefsKey.REVIEW_SUGGESTED_KEY, 1);
			root.alert.HideAlert(() => {
				nextAction();
			});
		});
	}

	//! レビューのお願いを表示する必要があるか？
	private bool needToReviewSuggested()
	{
		if (root.data.questAwardsData != null) {
			int questId = root.data.questAwardsData.questId;
			QuestData qd = root.masterData.quest.GetQuestDataById(questId);
			int suggested = EncryptedPlayerPrefs.GetInt(PrefsKey.REVIEW_SUGGESTED_KEY);
			Debug.Log("QuestViewController.needTOReviewSuggested : " + suggested);
			// True only when the cleared quest has reviewFlg 1 and the stored flag is still 0.
			return qd.reviewFlg == 1 && suggested == 0;
		}
		return false;
	}

	//! 最終クエストクリアのメッセージを表示する必要があるか？
	private bool needToLastQuestClearedMessage()
	{
		if (root.data.questAwardsData != null) {
			int questId = root.data.questAwardsData.questId;
			int clearedId = EncryptedPlayerPrefs.GetInt(PrefsKey.FINAL_QUEST_CLEARED_KEY);
			// The last quest is the final entry of the master quest list; e.g. last id 120,
			// cleared quest 120 and stored id 0 give true.
			QuestData lastQuest = root.masterData.quest.list[root.masterData.quest.list.Count - 1];
			return questId == lastQuest.id && clearedId != lastQuest.id;
		}
		return false;
	}

	/// <summary>
	/// 新しいエリア解放の表示
	/// </summary>
	private void showNewArea()
	{
		// If the check no longer holds, no alert appears and nextAction is not called, so the
		// queue stops here.
		if (isNewAreaOpened() && this != null) {
			root.alert.ShowAlert(AlertType.NORMAL, "おめでとうございます！", "新しい村・町(エリア)に\n行けるようになりました。\nさっそく行ってみましょう。", () => {
				root.alert.HideAlert(() => {
					nextAction();
				});
			}, null);
		}
	}


	//! 新しい Stage が解放されたか？
	private bool isNewWorldOpened() { 

		// Takes the last quest of the last place of the last area of the selected world. True only
		// when the awarded quest is that quest, the world is fully cleared, the next world id is
		// within the world count, and isNewAreaOpened2 finds a fresh area there.
		WorldData wd = root.masterData.world.GetWorldDataById(selectedWorldID);	// 選択Worldを取得済み
		AreaData ad = wd.areaList[wd.areaList.Count-1];		// 選択Area
		PlaceData pd = ad.placeList[ad.placeList.Count-1];	// 選択Place
		QuestData qd = pd.questList[pd.questList.Count-1];	// 選択　最終クエストを取得
		
		int questId = root.data.questAwardsData.questId;
		
		Debug.Log(" +++++ isNewWorldOpened : lastQuest = " + qd.name + ", = " + qd.id );

		if(questId != qd.id) {
			Debug.Log("選択Worldの最終クエストではないので、条件を満たさない");
			return false;			
		}
		
		if(wd.isWorldCleaded()) {	// 選択　World が全クエストクリアしていたら、
			Debug.Log(" 選択World = " + selectedWorldID + ", はクリアされているので次のWorlのAreaをチェック！ ");
			
			Debug.Log(" ワールド登録数 = " + root.masterData.world.list.Count);
			if(selectedWorldID + 1 <= root.masterData.world.list.Count && isNewAreaOpened2(selectedWorldID + 1)) {			// 選択World + 1 が、登録数以内であれば、
				return true;
			} 
		}
		
		return false;
	}

	// NextStageのチェック
	//! 次の Stage の 特定 Area が解放されたか？
	private bool isNewAreaOpened2(int nextWoldID) 
	{ 
		// Same test as isNewAreaOpened, on the given world id instead of selectedWorldID.
		WorldData wd = root.masterData.world.GetWorldDataById(nextWoldID);	// 次のWorld
		
		List<AreaData> areaList = wd.GetCurrentAreaListByClearedId();	// クリアしたエリア
		AreaData ad = areaList[areaList.Count-1];						// 最新のエリア

		if (ad.id == 1) return false;

		List<PlaceData> placeList = ad.GetCurrentPlaceListByClearedId();	// プレイスリスト （行動エリアデータ）
		 
		if(placeList.Count > 1) return false; 
	
		PlaceData pd = placeList[0];
		List<QuestData> questList = pd.questList.FindAll(item => root.data.questHistoryData.isCleared(item.id));

		if(questList.Count > 0) return false;	// Area のクエストが一つもクリアされていなければ、新規開放

		return true;
	}

	//! 新しい Area の特定Placeが解放されたか？
	private bool isNewAreaOpened() 
	{ 
		// True when the latest open area is not id 1, has at most one open place, and that first
		// place has no cleared quest; e.g. area 2 with one untouched place gives true, while area
		// 1 or an area with two open places gives false.
		WorldData wd = root.masterData.world.GetWorldDataById(selectedWorldID);	// 選択World

		List<AreaData> areaList = wd.GetCurrentAreaListByClearedId();	// クリアしたエリア

		AreaData ad = areaList[areaList.Count-1];						// 最新のエリア
		if(ad.id == 1) return false;	

		List<PlaceData> placeList = ad.GetCurrentPlaceListByClearedId();	// プレイスリスト （行動エリアデータ）
			
		if(placeList.Count > 1) return false;
		
		PlaceData pd = placeList[0];
		List<QuestData> questList = pd.questList.FindAll(item => root.data.questHistoryData.isCleared(item.id));
		
		if(questList.Count > 0) return false;	// Area のクエストが一つもクリアされていなければ、新規開放
		return true;
	}


	/// <summary>
	/// 新しいビューコントローラを追加する
	/// </summary>
	/// <param name="viewName">View controller name.</param>
	public void PushViewController(string viewName)
	{
		// Pushing the name already shown calls that child's backToTop instead. Otherwise current
		// becomes previous, the new child is looked up by its key, and startTransition runs 0.3
		// seconds after the fade-out, invoked by method name.
		if(currentViewName == viewName) {	// 今、表示している画面と同じViewName であれば、トップに戻す
			currentViewController.backToTop();
			return;
		}
		
		prevViewName = currentViewName;
		currentViewName = viewName;
		
		prevViewController = currentViewController;
		currentViewController = viewControllers[currentViewName];

		root.popup.FadeOut();
		Invoke("startTransition", 0.3f);
	}

	
	/// <summary>
	/// シーン遷移の開始
	/// </summary>
	private void startTransition()
	{
		// Builds a chain: the previous child's WillDisappear runs its viewDidDisappear, its
		// DidDisappear runs the new child's viewDidLoad, then DidLoad to viewWillAppear,
		// WillAppear to viewDidAppear, DidAppear to onCompleteStartTransition. With no previous
		// child the chain starts at viewDidLoad. Removing startTransition first drops any such
		// subscription left over.
		currentViewController.gameObject.SetActive(true);
		currentViewController.onCompleteDidLoad -= startTransition;
		
		if(prevViewController != null)
		{
			prevViewController.onCompleteWillDisappear += prevViewController.viewDidDisappear;
			prevViewController.onCompleteDidDisappear += currentViewController.viewDidLoad;
			
			currentViewController.onCompleteDidLoad += currentViewController.viewWillAppear;
			currentViewController.onCompleteWillAppear += currentViewController.viewDidAppear;
			currentViewController.onCompleteDidAppear += onCompleteStartTransition;
			
			prevViewController.viewWillDisappear();
		} else {
			currentViewController.onCompleteDidLoad += currentViewController.viewWillAppear;
			currentViewController.onCompleteWillAppear += currentViewController.viewDidAppear;
			currentViewController.onCompleteDidAppear += onCompleteStartTransition;
			
			currentViewController.viewDidLoad();
		}
	}


	/// <summary>
	/// シーン遷移完了
	/// </summary>
	private void onCompleteStartTransition()
	{
		// Removes exactly the handlers startTransition added and hides the previous child, then
		// fades in and raises onCompleteTransition 0.3 seconds later.
		if(prevViewController != null)
		{
			prevViewController.gameObject.SetActive(false);
			prevViewController.onCompleteWillDisappear -= prevViewController.viewDidDisappear;
			prevViewController.onCompleteDidDisappear -= currentViewController.viewDidLoad;
			
			currentViewController.onCompleteDidLoad -= currentViewController.viewWillAppear;
			currentViewController.onCompleteWillAppear -= currentViewController.viewDidAppear;
			currentViewController.onCompleteDidAppear -= onCompleteStartTransition;
		} else {
			currentViewController.onCompleteDidLoad -= currentViewController.viewWillAppear;
			currentViewController.onCompleteWillAppear -= currentViewController.viewDidAppear;
			currentViewController.onCompleteDidAppear -= onCompleteStartTransition;
		}
		root.popup.FadeIn();
		Invoke("dispatchCompleteTransition", 0.3f);
	}

	private void dispatchCompleteTransition()
	{
		// The check skips raising the event when nothing is subscribed.
		if(onCompleteTransition != null) onCompleteTransition();
	}

	// ワールド画面へフェードしてから遷移
	public void worldMovieTransition(int targetWorldID)
	{
		// Stores targetWorldID in selectedWorldID, fades out and after 0.3 seconds replays the
		// world map's own disappear and reload chain.
		selectedWorldID = targetWorldID;
		root.popup.FadeOut();
		Invoke("startWorldTransition", 0.3f);
	}

	private void startWorldTransition()
	{
		// The world map disappears, then test reactivates and reloads currentViewController, while
		// the remaining handlers are wired on world, so the chain completes through
		// onCompleteStartWorldTransition when the current child is the world map.
		world.gameObject.SetActive(true);

		world.onCompleteDidLoad -= startTransition;

		world.onCompleteWillDisappear += world.viewDidDisappear;
		world.onCompleteDidDisappear += test;

		world.onCompleteDidLoad += world.viewWillAppear;
		world.onCompleteWillAppear += world.viewDidAppear;
		world.onCompleteDidAppear += onCompleteStartWorldTransition;

		// トランジッションの調整
		world.viewWillDisappear();
	}

	// ゴリ押し
	private void test()
	{
		// Reached through world's onCompleteDidDisappear; reloads whichever child is current.
		currentViewController.gameObject.SetActive(true);
		currentViewController.viewDidLoad();
	}

	private void onCompleteStartWorldTransition()
	{
		Debug.Log("----- QuestViewController.onCompleteStartWorldTransition ----");
		// Undoes every subscription from startWorldTransition, then fades in and raises
		// onCompleteTransition as a normal switch does.
		world.onCompleteWillDisappear -= world.viewDidDisappear;
		world.onCompleteDidDisappear -= test;
		
		world.onCompleteDidLoad -= world.viewWillAppear;
		world.onCompleteWillAppear -= world.viewDidAppear;
		world.onCompleteDidAppear -= onCompleteStartWorldTransition;

		root.popup.FadeIn();
		Invoke("dispatchCompleteTransition", 0.3f);
	}
}

using System;
using System.Globalization;
using UnityEngine;
/// <summary>
/// Drives a horizontal carousel of seven description cards and a loading progress bar. Cards move
/// by the arrow buttons or by a horizontal flick, and Update eases the container toward the chosen
/// card. StartProgress and UpdateProgress fill the bar as items load.
/// </summary>
public class AssetLoadingViewController : ViewController
{
	public UIPanel panel;
	public UIPanel cardView;
	public GameObject cardContainer;
	public UIImageButton leftButton;
	public UIImageButton rightButton;
	public UILabel descriptionOutput;
	public UISprite progressBar;
	public UILabel progressOutput;
	/// <summary>
	/// Page indicator sprites, matched to card indices by their order in the array.
	/// </summary>
	public UISprite[] marks;
	public UISpriteAnimation player;
	/// <summary>
	/// Number of items fully loaded so far; UpdateProgress increments it each time it is given a
	/// progress of 1 or more.
	/// </summary>
	public int countLoaded = 0;
	private int totalCount;
	
	private float progressWidth;
	private float progressPercent;

	private int cardIndex;
	/// <summary>
	/// Cached container position; Update moves this value and then writes it to the transform.
	/// </summary>
	private Vector3 cardContainerPos = Vector3.zero;
	private float beginTouchX;
	private float endTouchX;

	/// <summary>
	/// Seven entries, indices 0 to 6, which match the clamps in the click handlers and the
	/// right-arrow check in updatePosition.
	/// </summary>
	private string[] descriptions = new string[] {
		"室町時代に作られた名刀の精霊。\n儀礼を重んじる実直な性格。だが、自分の理想を\n脅かそうとする者には容赦なく刃を向ける。",
		"坂本龍馬が愛用していた刀の精霊。自信家で\n何事にも物怖じしない性格。既成概念や常識に\nとらわれることなく直感的に行動する。",
		"武将で大名の立花家に代々伝わる宝刀の精霊。\n周囲を惹きつけるカリスマ性を持っており、\nバトルにおいてもうまく主人を先導する。",
		"名刀の称号「天下五剣」に選ばれる刀の精霊。\nつねに明るく活発で人懐っこい性格。\nあまりの威勢のよさから浮いてしまうことも…",
		"神話に登場する刀剣の精霊。\n新しい物好きのミーハーさと、客観的な判断力の両方\nを持ちあわせている。主人には誠実な態度をとる。",
		"伊達家に伝わる刀の精霊。基本的には分別があり\nおとなしい性格だが、芯の強さも持っており、\n戦闘では直感的な行動を示すことも。",
		"鎌倉末期の名工・貞宗によって作られた刀の精霊。\n情熱的で男勝りな性格。\n何事にも全力で取り組むタフさで周囲を圧倒する。",
	};

	private bool isFlickEnabled;
	private bool isTouching;
	/// <summary>
	/// Fraction of the remaining distance covered each frame: from 640 away the container moves
	/// 422.4, then 143.6 of the remaining 217.6, and so on until it snaps within 1 unit.
	/// </summary>
	private float easing = 0.66f;
	private float targetX;

	private int playerIndex = 1;

	void Start()
	{
		panel = this.gameObject.GetComponent<UIPanel>();
		// Keeps flicks and arrows disabled until the easing in Update settles and re-enables them.
		lockButtons();
	}

	void Update()
	{
		// While no drag is in progress, ease toward targetX; once within 1 unit it snaps and
		// unlocks, and it does so again on every settled frame.
		if(!isTouching)
		{
			float dist = targetX - cardContainerPos.x;
			if(-1 < dist && dist < 1)
			{
				cardContainerPos.x = targetX;
				cardContainer.transform.localPosition = cardContainerPos;
				unlockButtons();
			}
			else
			{
				cardContainerPos.x += dist * easing;
				cardContainer.transform.localPosition = cardContainerPos;
			}
		}

		if(isFlickEnabled && Input.touchCount > 0)
		{
			Touch touch = Input.touches[0];
			// Touches below Screen.height/2 - 50 return before the phase switch, so flicks only
			// start on the upper part of the screen (threshold 518 on a 1136-high screen).
			if(touch.position.y - Screen.height/2 + 50 < 0)
			{
				return;
			}

			
			switch(touch.phase)
			{
			case TouchPhase.Began:
				beginTouchX = touch.position.x;
				isTouching = true;
				break;
			case TouchPhase.Moved:
			case TouchPhase.Stationary:
				// The card follows the finger: the base offset is -640 per card plus the drag, so
				// at cardIndex 2 a 100-pixel drag to the left puts x at -1380.
				cardContainerPos.x = -640 * cardIndex - ( beginTouchX - touch.position.x);
				cardContainer.transform.localPosition = cardContainerPos;
				isTouching = true;
				break;
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				if(isTouching)
				{
					endTouchX = touch.position.x;
					// A negative moveX means the finger moved right, which shows the previous
					// card; drags of 100 pixels or less snap back to the current card.
					float moveX = beginTouchX - endTouchX;
					if(moveX < -100)
					{
						onClickLeftButton();
					}
					else if(moveX > 100)
					{
						onClickRightButton();
					}
					else
					{
						updatePosition(cardIndex);
					}
				}

				beginTouchX = endTouchX = 0;
				isTouching = false;
				break;
			default:
				beginTouchX = endTouchX = 0;
				isTouching = false;
				break;
			}
		}
		else
		{
			// Without a touch or with flicks locked, clearing isTouching lets the easing branch
			// take over again.
			isTouching = false;
		}
	}

	public override void viewDidLoad()
	{
		// Both panels start transparent so the fade in viewWillAppear begins from zero.
		panel.alpha = 0;
		cardView.alpha = 0;

		cardIndex = 0;

		base.viewDidLoad();
	}

	public override void viewWillAppear()
	{
		cardContainer.transform.localPosition = new Vector3(0, 0, 0);
		updatePosition(cardIndex);

		// Fades both panels to opaque over 0.3 seconds; base.viewWillAppear is delayed until the
		// fade calls onCompleteAppeared.
		iTween.ValueTo(this.gameObject, iTween.Hash("time", 0.3f
		                                            , "from", panel.alpha, "to", 1f
		                                            , "onupdatetarget", this.gameObject, "onupdate", "onUpdateAlpha"
		                                            , "oncompletetarget", this.gameObject, "oncomplete", "onCompleteAppeared"
		                                            ));


		player.enabled = true;
	}

	/// <summary>
	/// iTween calls this by its string name "onUpdateAlpha", so renaming it stops the fades.
	/// </summary>
	public void onUpdateAlpha(float value)
	{
		panel.alpha = value;
		cardView.alpha = value;
	}

	public void onCompleteAppeared()
	{
		base.viewWillAppear();
	}

	public override void viewDidAppear()
	{
		unlockButtons();
		base.viewDidAppear();
	}

	public override void viewWillDisappear()
	{
		lockButtons();

		player.enabled = false;

		// Fades both panels out; base.viewWillDisappear runs only after the fade calls
		// onCompleteDisappeared.
		iTween.ValueTo(this.gameObject, iTween.Hash("time", 0.3f
		                                            , "from", panel.alpha, "to", 0f
		                                            , "onupdatetarget", this.gameObject, "onupdate", "onUpdateAlpha"
		                                            , "oncompletetarget", this.gameObject, "oncomplete", "onCompleteDisappeared"
		                                            ));
	}
	
	public void onCompleteDisappeared()
	{
		panel.alpha = 0;
		cardView.alpha = 0;

		base.viewWillDisappear();
	}
	
	public override void viewDidDisappear()
	{
		base.viewDidDisappear();
	}
	
	public override void viewDidUnload()
	{
		// panel is only cleared, not destroyed, and marks is cleared without its sprites being
		// destroyed here.
		panel = null;
		GameObject.Destroy(cardView.gameObject);
		cardView = null;
		GameObject.Destroy(cardContainer.gameObject);
		cardContainer = null;
		GameObject.Destroy(leftButton.gameObject);
		leftButton = null;
		GameObject.Destroy(rightButton.gameObject);
		rightButton = null;
		GameObject.Destroy(descriptionOutput.gameObject);
		descriptionOutput = null;
		GameObject.Destroy(progressBar.gameObject);
		progressBar = null;
		GameObject.Destroy(progressOutput.gameObject);
		progressOutput = null;
		marks = null;
		GameObject.Destroy(player.gameObject);
		player = null;
		base.viewDidUnload();
	}
	
	public void unlockButtons()
	{
		isFlickEnabled = true;
		leftButton.isEnabled = true;
		rightButton.isEnabled = true;
	}
	
	public void lockButtons()
	{
		isFlickEnabled = false;
		leftButton.isEnabled = false;
		rightButton.isEnabled = false;
	}

	/// <summary>
	/// Resets touch state, shows each arrow only when a card exists in that direction, highlights
	/// the current mark, and sets the description and targetX; Update does the actual movement.
	/// </summary>
	void updatePosition(int index)
	{
		isTouching = false;
		beginTouchX = endTouchX = 0;

		leftButton.gameObject.SetActive(index > 0);
		rightButton.gameObject.SetActive(index < 6);

		int i=0;
		foreach(UISprite mark in marks)
		{
			// Compares against cardIndex, not index; every caller passes cardIndex, so the two
			// agree.
			mark.spriteName = (cardIndex == i++) ? "mark_page_current" : "mark_page_normal";
		}

		descriptionOutput.text = descriptions[index];
		Debug.Log("AssetLoadingViewController.updatePosition : "+descriptionOutput.text);

		targetX = -640 * index;
	}

	public void onClickLeftButton()
	{
		lockButtons();
		// Clamps at 0. The lock holds until Update finishes easing to the new target.
		cardIndex = (cardIndex - 1) >= 0 ? cardIndex - 1 : 0;
		updatePosition(cardIndex);
	}

	public void onClickRightButton()
	{
		lockButtons();
		// Clamps at 6, the last description index.
		cardIndex = (cardIndex + 1) <= 6 ? cardIndex + 1 : 6;
		updatePosition(cardIndex);
	}
	
	/// <summary>
	/// Splits the 496-pixel bar and 100 percent evenly over total items: total 4 gives 124 pixels
	/// and 25 percent per item.
	/// </summary>
	public void StartProgress(int total)
	{
		countLoaded = 0;
		totalCount = total;
		
		progressWidth = 496f / totalCount;
		progressPercent = 100f / totalCount;
		
		progressOutput.text = "0.00/100%";
	}
	
	public void UpdateProgress(float progress)
	{
		// Width is (countLoaded + progress) times the per-item width: with total 4, countLoaded 1
		// and progress 0.5 it is 186 pixels and 37.5 percent; both are clamped at full.
		progressBar.width = System.Convert.ToInt32(progressWidth * countLoaded + progressWidth * progress);
		if(progressBar.width > 496)
		{
			progressBar.width = 496;
		}
		
		double percent = Math.Round(progressPercent * countLoaded + progressPercent * progress, 2);
		if(percent > 100)
		{
			percent = 100;
		}
		// "N" formatting uses the current culture's separators and its default decimal places.
		progressOutput.text = percent.ToString ("N", NumberFormatInfo.CurrentInfo) + "/100%";
		
		// A call reporting 1 counts the item as loaded, so reporting completion twice for one item
		// advances the bar by an extra item.
		if(progress >= 1)
		{
			countLoaded ++;
		}
	}
}
/// <summary>
/// Title screen: shows the version, handles Escape with a quit confirmation, and after the start or
/// tutorial button has root initialise, routes to the next scene from the loaded user status.
/// </summary>
public class TitleViewController : ViewController
{
	public AssetLoadingViewController assetLoadingView;
	public UITexture background;
	public UILabel versionOutput;
	public UIImageButton startButton;

	private void Awake()
	{
		hierarchy = 1;
	}

	private void Start()
	{

	}
	
	private void Update()
	{
		// Escape is handled only while the start button is shown and enabled, root exists and
		// navigation allows back; the start button stays disabled while the alert is open, and
		// cancelling re-enables it.
		if(startButton.gameObject.activeSelf && startButton.isEnabled && root != null && root.navigation.backButtonEnabled)
		{
			if(Input.GetKeyUp(KeyCode.Escape))
			{
				if(!root.popup.isOpened && !root.alert.isOpened)
				{
					startButton.isEnabled = false;
					root.alert.ShowAlert(AlertType.NORMAL, "アプリケーション終了確認", "アプリケーションを終了しますか？", delegate() {
						root.alert.HideAlert(delegate() {
							Application.Quit();
						});
					}, delegate() {
						root.alert.HideAlert(delegate() {
							startButton.isEnabled = true;
						});
					});
				}
			}
		}
	}

	public override void viewDidLoad()
	{
		// Looks RootManager up by object name, then hands the loading view to the popup so it can
		// show it during loading.
		root = GameObject.Find("RootManager").GetComponent<RootManager>();
		root.popup.assetLoadingView = assetLoadingView;

		root.sound.PlayBGM("bgm_menu_intro", "bgm_menu_loop");

		versionOutput.text = "Version "+APIManager.VERSION_NAME;
		root.popup.FadeIn();

		base.viewDidLoad();
	}

	public override void viewWillAppear()
	{
		startButton.gameObject.SetActive(true);

		base.viewWillAppear();
	}

	public override void viewDidAppear()
	{
		startButton.isEnabled = true;
		
		base.viewDidAppear();
	}

	public override void viewWillDisappear()
	{
		Debug.Log("TitleViewController.viewWillDisappear");

		// Asks the popup to hide the loading view only if it is currently active.
		if(assetLoadingView.gameObject.activeSelf)
		{
			root.popup.AssetLoadingWillDisappear();
		}

		base.viewWillDisappear();
	}

	public override void viewDidDisappear()
	{
		Debug.Log("TitleViewController.viewDidDisappear");
		base.viewDidDisappear();
	}

	public override void viewDidUnload()
	{
		Debug.Log("TitleViewController.viewDidUnload");

		// Unloads the loading view first so it destroys its own children, and clears the popup's
		// reference before destroying the view's object.
		assetLoadingView.viewDidUnload();

		root.popup.assetLoadingView = null;
		GameObject.Destroy(assetLoadingView.gameObject);
		assetLoadingView = null;
		GameObject.Destroy(background.gameObject);
		background = null;
		GameObject.Destroy(startButton.gameObject);
		startButton = null;
		GameObject.Destroy(versionOutput.gameObject);
		versionOutput = null;
		base.viewDidUnload();
	}

	public void onClickStartButton()
	{
		// Hides the start button so it cannot trigger a second Initialize; onInitComplete
		// unsubscribes so each click handles completion once.
		startButton.isEnabled = false;
		startButton.gameObject.SetActive(false);
		root.onInitComplete += onInitComplete;
		root.Initialize();
	}

	public void onClickTutorialButton()
	{
		// onInitComplete reassigns all three tutorial flags from the loaded user status.
		root.questTutorialFinished = false;
		root.composeTutorialFinished = false;
		root.evolutionTutorialFinished = false;
		root.isTutorialDebug = true;
		root.onInitComplete += onInitComplete;
		root.Initialize();
	}

	private void onInitComplete()
	{
		root.onInitComplete -= onInitComplete;

		// A flow state of 4 or more counts as finished; the compose and evolution states count as
		// finished at 1 or more.
		root.questTutorialFinished = root.data.userStatus.flowTutorialState < 4 ? false : true;
		root.composeTutorialFinished = root.data.userStatus.composeTutorialState < 1 ? false : true;
		root.evolutionTutorialFinished = root.data.userStatus.evolutionTutorialState < 1 ? false : true;

		if(!root.questTutorialFinished)
		{
			Debug.Log("TitleViewController.onInitComplete : GO TO TUTORIAL");

			root.tutorial.gameObject.SetActive(true);
			root.tutorial.Initialize();

			if(root.data.userStatus.flowTutorialState < 4)
			{//ここから第1チュートリアルが開始
				// States 1 to 3 set a tutorial step and open a specific scene; any other value
				// below 4 opens GameScene.
				switch(root.data.userStatus.flowTutorialState)
				{
				case 1:
					root.tutorial.stepId = 31;
					root.navigation.PushViewController("GachaScene");
					break;
				case 2:
					root.tutorial.stepId = 37;
					root.navigation.PushViewController("DeckScene");
					break;
				case 3:
					root.tutorial.stepId = 45;
					root.navigation.PushViewController("QuestScene");
					break;
				default:
					root.navigation.PushViewController("GameScene");
					break;
				}
			}
			else
			{//ここから第2チュートリアルが開始
				root.navigation.PushViewController("QuestScene");
			}
		}
		else
		{
			// The tutorial object is also set up when only the compose or evolution tutorial is
			// still unfinished.
			if(!root.composeTutorialFinished || !root.evolutionTutorialFinished)
			{
				root.tutorial.gameObject.SetActive(true);
				root.tutorial.Initialize();
			}

			int unitArtTutorialCleared = EncryptedPlayerPrefs.GetInt(PrefsKey.UNIT_ART_TUTORIAL_CLEARED_KEY);
			// A stored value of 1 marks the unit art tutorial as cleared, so its popup is
			// destroyed.
			if(unitArtTutorialCleared == 1)
			{
				root.popup.DestroyUnitArtTutorial();
			}

			// An unfinished quest is resumed only when actState is 1 and both quest data objects
			// exist; a cleared quest goes to its result scene instead.
			if(
				root.data.userStatus.actState == 1 
				&& root.data.questStartData != null 
				&& root.data.questStatusData != null
			)
			{
				Debug.Log("TitleViewController.onInitComplete : GO TO RESUME");
			
				root.data.questStatusData.isResume = true;
				if(root.data.questStatusData.isCleared)
				{
					root.navigation.PushViewController("GameResultScene");
				}
				else
				{
					root.navigation.PushViewController("GameScene");
				}
			}
			else
			{
				Debug.Log("TitleViewController.onInitComplete : GO TO QUEST SELECT");
				root.navigation.PushViewController("QuestScene");
			}
		}
	}
}

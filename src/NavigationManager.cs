/*
 * Switches between screens, where each screen is a Unity scene whose root view controller is
 * cached by scene name after its first additive load. PushViewController starts a chain of private
 * steps linked through view controller completion events. First the previous view disappears, then
 * cached views the new scene does not need are unloaded and destroyed one at a time, then the
 * target view is taken from the cache or loaded. Finally it appears, and the header, footer,
 * sounds and loading popup are updated. Transitions that involve the quest, game or result scenes
 * also fade and wait 0.3 s. Alert touch and backButtonEnabled stay off until
 * dispachCompleteTransition raises onCompleteTransition.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NavigationManager : MonoBehaviour
{
	public RootManager root;
	
	public UIRoot UIRoot;
	public UIRootScale UIRootScale;
	
	public Camera camera;
	public UICamera uicamera;

	/// <summary>
	/// Maps scene name to its loaded view controller. loadScene adds entries, executeDestroy
	/// removes them, and currentViewWillLoad checks it to choose between the cache and a fresh
	/// load.
	/// </summary>
	private Dictionary<string, ViewController> viewControllers = new Dictionary<string, ViewController>();
	
	/// <summary>
	/// Found among this object's children in Initialize; the header/footer properties and
	/// currentViewWillAppear dereference it, so Initialize must run before any push.
	/// </summary>
	private HomeViewController homeView
	{
		get;
		set;
	}
	
	public string prevSceneName
	{
		get;
		private set;
	}
	
	public string currentSceneName
	{
		get;
		private set;
	}
	
	private UIPanel panel
	{
		get;
		set;
	}
	
	/// <summary>
	/// Reads and writes the active state of the home view's header object directly; no separate
	/// flag is kept.
	/// </summary>
	public bool headerEnabled
	{
		get
		{
			return homeView.header.gameObject.activeSelf;
		}
		set
		{
			homeView.header.gameObject.SetActive(value);
		}
	}
	
	public bool footerEnabled
	{
		get
		{
			return homeView.footer.gameObject.activeSelf;
		}
		set
		{
			homeView.footer.gameObject.SetActive(value);
		}
	}
	
	private PopupManager popup;
	
	private ViewController currentViewController;
	private ViewController prevViewController;
	
	/// <summary>
	/// Rebuilt by each cleanCache call and drained by executeDestroy, one entry per completed
	/// unload.
	/// </summary>
	private Dictionary<string, ViewController> destroyList;

	public delegate void onCompleteDelegate();
	/// <summary>
	/// Raised when a push finishes its transition; it is not raised when the scene already shown is
	/// pushed again.
	/// </summary>
	public event onCompleteDelegate onCompleteTransition;

	/// <summary>
	/// Cleared at the start of every push and set again when the transition finishes or the current
	/// scene is pushed again.
	/// </summary>
	public bool backButtonEnabled;
	
	
	private void Start()
	{
	}
	
	
	private void Update()
	{
	}
	
	
	/// <summary>
	/// Finds RootManager and PopupManager by object name, so both objects must already exist. The
	/// home view is initialized and then kept hidden until a view with hierarchy 2 appears.
	/// </summary>
	public void Initialize()
	{
		root = GameObject.Find("RootManager").GetComponent<RootManager>();
		popup = GameObject.Find("PopupManager").GetComponent<PopupManager>();
		
		panel = gameObject.GetComponentInChildren<UIPanel>();
		
		// ダイレクトにつないじゃう
		homeView = gameObject.GetComponentInChildren<HomeViewController>();
		homeView.Initialize();
		homeView.gameObject.SetActive(false);
	}

	
	public void PushViewController(string sceneName)
	{
		TimeStampLog.trace("NavigationManager.PushViewController " + sceneName);
		
		// Blocks touch on the alert camera for the whole transition; both ways a push can finish
		// turn it back on.
		root.alert.uicamera.useTouch = false;
		
		backButtonEnabled = false;
		
		// 返却でもちゃんとリセットされます
		if (sceneName != "TitleScene" && currentSceneName == sceneName)
		{
			// Pushing the scene already shown just resets it with backToTop, restores input and
			// skips the transition. TitleScene is the exception and always goes through a full
			// transition.
			root.alert.uicamera.useTouch = true;
			backButtonEnabled = true;
			currentViewController.backToTop();
			
			return;
		}
		
		// The loading popup shown here is hidden in onCompleteStartTransition.
		popup.LoadingViewWillAppear();
		
		// currentSceneName switches before any teardown, so cleanCache and loadScene already see
		// the target scene.
		prevSceneName = currentSceneName;
		prevViewController = currentViewController;
		currentSceneName = sceneName;

		// If either the old or new scene is QuestScene, GameScene or GameResultScene, the screen
		// fades out and the next step runs through Invoke after 0.3 s. Invoke looks methods up by
		// their string names, so renaming either target breaks this call. On the first push there
		// is no previous view, so teardown is skipped.
		if (prevSceneName == "QuestScene" || prevSceneName == "GameScene" || prevSceneName == "GameResultScene" ||
			currentSceneName == "QuestScene" || currentSceneName == "GameScene" || currentSceneName == "GameResultScene")
		{
			popup.FadeOut();
			
			if (prevViewController != null)
			{
				Invoke("prevViewWillDisappear", 0.3f);
			}
			else
			{
				Invoke("currentViewWillLoad", 0.3f);
			}
		}
		else
		{
			if (prevViewController != null)
			{
				prevViewWillDisappear();
			}
			else
			{
				currentViewWillLoad();
			}
		}
	}
	
	
	/// <summary>
	/// Detaches the appear-chain handlers that were attached when this view was shown, then runs
	/// its disappear chain: viewWillDisappear -&gt; viewDidDisappear -&gt;
	/// onCompletePrevViewDisappear.
	/// </summary>
	private void prevViewWillDisappear()
	{
		TimeStampLog.trace("NavigationManager.prevViewWillDisappear");
		
		prevViewController.onCompleteDidLoad -= currentViewWillAppear;
		prevViewController.onCompleteWillAppear -= prevViewController.viewDidAppear;
		prevViewController.onCompleteDidAppear -= onCompleteStartTransition;
		
		prevViewController.onCompleteWillDisappear += prevViewController.viewDidDisappear;
		prevViewController.onCompleteDidDisappear += onCompletePrevViewDisappear;
		prevViewController.viewWillDisappear();
	}
	
	
	private void onCompletePrevViewDisappear()
	{
		TimeStampLog.trace("NavigationManager.onCompletePrevViewDisappear");
		
		prevViewController.ClearAllDelegate();

		prevViewController.onCompleteWillDisappear -= prevViewController.viewDidDisappear;
		prevViewController.onCompleteDidDisappear -= onCompletePrevViewDisappear;
		
		cleanCache();
	}
	
	
	/// <summary>
	/// Entering GameScene or TitleScene queues every other cached view for destruction. For any
	/// other target, views with hierarchy 2 stay cached, while hierarchy 0 and 1 views and
	/// GameResultScene are queued. Example: cache {A: hierarchy 2, B: hierarchy 1} with target C
	/// queues only B; with target GameScene both are queued.
	/// </summary>
	private void cleanCache()
	{
		TimeStampLog.trace("NavigationManager.cleanCache");
		
		destroyList = new Dictionary<string, ViewController>();
		
		if (currentSceneName == "GameScene" || currentSceneName == "TitleScene")
		{
			foreach(KeyValuePair<string, ViewController> kv in viewControllers)
			{
				if (kv.Key != currentSceneName)
				{
					destroyList.Add(kv.Key, kv.Value);
				}
			}
		}
		else
		{
			foreach(KeyValuePair<string, ViewController> kv in viewControllers)
			{
				if (kv.Key != currentSceneName)
				{
					if (kv.Value.hierarchy < 2 || kv.Key == "GameResultScene")
					{
						destroyList.Add(kv.Key, kv.Value);
					}
				}
			}
		}
		
		if (destroyList.Count > 0)
		{
			executeDestroy();
		}
		else
		{
			destroyList.Clear();
			currentViewWillLoad();
		}
	}
	
	
	/// <summary>
	/// Destroys queued views one at a time. It takes the first key and runs that view's
	/// viewDidUnload; only on completion does it destroy the GameObject, remove the view from both
	/// dictionaries and recurse. Each unload therefore finishes before the next starts, and
	/// currentViewWillLoad runs after the last one.
	/// </summary>
	private void executeDestroy()
	{
		TimeStampLog.trace("NavigationManager.executeDestroy");
		
		// Copying the keys to an array gives a first key to work on; the closure captures this
		// array, so keys[0] still names this view when the callback runs.
		string[] keys = new string[destroyList.Count];
		destroyList.Keys.CopyTo(keys, 0);
		
		ViewController view = destroyList[keys[0]];
		
		ViewController.onCompleteDelegate callback = null;
		callback = () => {
			view.onCompleteDidUnload -= callback;
			
			Destroy(view.gameObject);
			viewControllers.Remove(keys[0]);
			destroyList.Remove(keys[0]);
			
			if (destroyList.Count > 0)
			{
				executeDestroy();
			}
			else
			{
				destroyList.Clear();
				currentViewWillLoad();
			}
		};
		
		view.onCompleteDidUnload += callback;
		view.viewDidUnload();
	}
	
	
	private void currentViewWillLoad()
	{
		TimeStampLog.trace("NavigationManager.currentViewWillLoad");
		
		if (viewControllers.ContainsKey(currentSceneName))
		{
			loadViewControllerFromCache();
		}
		else
		{
			StartCoroutine(loadScene());
		}
	}
	
	
	private void loadViewControllerFromCache()
	{
		TimeStampLog.trace("NavigationManager.loadViewControllerFromCache");
		
		currentViewController = viewControllers[currentSceneName];
		currentViewWillAppear();
	}
	
	
	/// <summary>
	/// Loads the scene additively, then finds its parts by naming convention: a root object named
	/// after the scene, and an object whose name swaps Scene for ViewController and carries a
	/// ViewController component. The view is reparented by hierarchy level and the scene root
	/// destroyed, leaving the view under this manager.
	/// </summary>
	private IEnumerator loadScene()
	{
		TimeStampLog.trace("NavigationManager.loadScene " + currentSceneName + " START");

		AsyncOperation async = Application.LoadLevelAdditiveAsync(currentSceneName);
		
		StartCoroutine("sceneLoadProgressCoroutine", async);

		yield return async;

		StopCoroutine("sceneLoadProgressCoroutine");

		GameObject scene = GameObject.Find(currentSceneName);
		
		// Example: GameResultScene becomes GameResultViewController.
		string currentViewName = currentSceneName.Replace("Scene", "ViewController");
		currentViewController = GameObject.Find(currentViewName).GetComponent<ViewController>();
		viewControllers[currentSceneName] = currentViewController;
		
		// Hierarchy 0 goes directly under this object and shows the home view except in GameScene;
		// 1 goes under the panel; 2 goes into the home view's contents. Any other value is not
		// reparented.
		switch (currentViewController.hierarchy)
		{
		case 0:
			currentViewController.gameObject.transform.parent = gameObject.transform;
			homeView.gameObject.SetActive(currentSceneName != "GameScene");
			break;
		case 1:
			currentViewController.gameObject.transform.parent = panel.gameObject.transform;
			break;
		case 2:
			homeView.gameObject.SetActive(true);
			currentViewController.gameObject.transform.parent = homeView.contents.gameObject.transform;
			break;
		}
		
		// Runs after reparenting, so the view controller leaves the scene root before the root is
		// destroyed.
		Destroy(scene);
		
		currentViewController.onCompleteDidLoad += currentViewWillAppear;

		// GameScene turns off this camera and the alert camera and loads game sounds, but
		// viewDidLoad is not called here. Leaving GameScene reloads menu sounds before
		// viewDidLoad; in every other case viewDidLoad runs at once, and its completion leads to
		// currentViewWillAppear.
		if (currentSceneName == "GameScene")
		{
			camera.enabled = false;
			root.alert.camera.enabled = false;
			StartCoroutine(initGameSounds(delegate(){}));
		}
		else if (prevSceneName == "GameScene")
		{
			camera.enabled = true;
			StartCoroutine(initMenuSounds(delegate() { currentViewController.viewDidLoad(); }));
		}
		else
		{
			camera.enabled = true;
			currentViewController.viewDidLoad();
		}
		
		TimeStampLog.trace("NavigationManager.loadScene " + currentSceneName + " END");
	}
	
	
	private IEnumerator sceneLoadProgressCoroutine (AsyncOperation async)
	{
		
		yield return null;
		
	}

	
	private void currentViewWillAppear()
	{
		TimeStampLog.trace("NavigationManager.currentViewWillAppear");
		
		// The home view is shown only for hierarchy 2 or above.
		homeView.gameObject.SetActive(currentViewController.hierarchy >= 2);
		currentViewController.gameObject.SetActive(true);
		
		// This handler is attached only in loadScene; removing it keeps a later viewDidLoad
		// completion on this view from running this method again.
		currentViewController.onCompleteDidLoad -= currentViewWillAppear;

		// フッター切り替え
		homeView.footer.questSceneButton.GetComponent<UIImageButton>().isEnabled = root.questTutorialFinished;
		// All five footer buttons stay disabled until the quest tutorial is finished.
		homeView.footer.weaponSceneButton.GetComponent<UIImageButton>().isEnabled = root.questTutorialFinished;
		homeView.footer.gachaSceneButton.GetComponent<UIImageButton>().isEnabled = root.questTutorialFinished;
		homeView.footer.presentSceneButton.GetComponent<UIImageButton>().isEnabled = root.questTutorialFinished;
		homeView.footer.otherSceneButton.GetComponent<UIImageButton>().isEnabled = root.questTutorialFinished;

		// Per scene, this sets which footer tab is current, header and footer visibility, the
		// shrine object and the menu BGM. GameScene plays no BGM here, GameScene and
		// GameResultScene hide the header and footer, and QuestScene, GameScene and unlisted
		// scenes hide the shrine.
		switch (currentSceneName)
		{
		case "QuestScene": 
			root.sound.PlayBGM("bgm_menu_intro", "bgm_menu_loop");
			homeView.footer.questSceneButton.isCurrent = true;
			homeView.footer.weaponSceneButton.isCurrent = false;
			homeView.footer.gachaSceneButton.isCurrent = false;
			homeView.footer.presentSceneButton.isCurrent = false;
			homeView.footer.otherSceneButton.isCurrent = false;
			headerEnabled = true;
			footerEnabled = true;
			homeView.shrine.gameObject.SetActive(false);
			break;
		case "DeckScene": 
			root.sound.PlayBGM("bgm_menu_intro", "bgm_menu_loop");
			homeView.footer.questSceneButton.isCurrent = false;
			homeView.footer.weaponSceneButton.isCurrent = true;
			homeView.footer.gachaSceneButton.isCurrent = false;
			homeView.footer.presentSceneButton.isCurrent = false;
			homeView.footer.otherSceneButton.isCurrent = false;
			headerEnabled = true;
			footerEnabled = true;
			homeView.shrine.gameObject.SetActive(true);
			break;
		case "GachaScene": 
			root.sound.PlayBGM("bgm_menu_intro", "bgm_menu_loop");
			homeView.footer.questSceneButton.isCurrent = false;
			homeView.footer.weaponSceneButton.isCurrent = false;
			homeView.footer.gachaSceneButton.isCurrent = true;
			homeView.footer.presentSceneButton.isCurrent = false;
			homeView.footer.otherSceneButton.isCurrent = false;
			headerEnabled = true;
			footerEnabled = true;
			homeView.shrine.gameObject.SetActive(true);
			break;
		case "PresentScene": 
			root.sound.PlayBGM("bgm_menu_intro", "bgm_menu_loop");
			homeView.footer.questSceneButton.isCurrent = false;
			homeView.footer.weaponSceneButton.isCurrent = false;
			homeView.footer.gachaSceneButton.isCurrent = false;
			homeView.footer.presentSceneButton.isCurrent = true;
			homeView.footer.otherSceneButton.isCurrent = false;
			headerEnabled = true;
			footerEnabled = true;
			homeView.shrine.gameObject.SetActive(true);
			break;
		case "OthersScene": 
			root.sound.PlayBGM("bgm_menu_intro", "bgm_menu_loop");
			homeView.footer.questSceneButton.isCurrent = false;
			homeView.footer.weaponSceneButton.isCurrent = false;
			homeView.footer.gachaSceneButton.isCurrent = false;
			homeView.footer.presentSceneButton.isCurrent = false;
			homeView.footer.otherSceneButton.isCurrent = true;
			headerEnabled = true;
			footerEnabled = true;
			homeView.shrine.gameObject.SetActive(true);
			break;
		case "GameScene": 
			homeView.footer.questSceneButton.isCurrent = false;
			homeView.footer.weaponSceneButton.isCurrent = false;
			homeView.footer.gachaSceneButton.isCurrent = false;
			homeView.footer.presentSceneButton.isCurrent = false;
			homeView.footer.otherSceneButton.isCurrent = false;
			headerEnabled = false;
			footerEnabled = false;
			homeView.shrine.gameObject.SetActive(false);
			break;
		case "GameResultScene": 
			root.sound.PlayBGM("bgm_menu_intro", "bgm_menu_loop");
			homeView.footer.questSceneButton.isCurrent = false;
			homeView.footer.weaponSceneButton.isCurrent = false;
			homeView.footer.gachaSceneButton.isCurrent = false;
			homeView.footer.presentSceneButton.isCurrent = false;
			homeView.footer.otherSceneButton.isCurrent = false;
			headerEnabled = false;
			footerEnabled = false;
			homeView.shrine.gameObject.SetActive(true);
			break;
		default:
			root.sound.PlayBGM("bgm_menu_intro", "bgm_menu_loop");
			homeView.footer.questSceneButton.isCurrent = false;
			homeView.footer.weaponSceneButton.isCurrent = false;
			homeView.footer.gachaSceneButton.isCurrent = false;
			homeView.footer.presentSceneButton.isCurrent = false;
			homeView.footer.otherSceneButton.isCurrent = false;
			headerEnabled = true;
			footerEnabled = true;
			homeView.shrine.gameObject.SetActive(false);
			break;
		}

		// Appear chain: viewWillAppear -> viewDidAppear -> onCompleteStartTransition.
		currentViewController.onCompleteWillAppear += currentViewController.viewDidAppear;
		currentViewController.onCompleteDidAppear += onCompleteStartTransition;
		currentViewController.viewWillAppear();
	}
	
	
	/// <summary>
	/// Replaces all BGM and voice clips with the stage track, the boss track and the character's
	/// game voices, loading each from its own asset bundle in sequence, then runs callback.
	/// </summary>
	private IEnumerator initGameSounds(System.Action callback)
	{
		TimeStampLog.trace("NavigationManager.initGameSounds");

		root.sound.DestroyAllBGM();
		
		int questType = root.data.questStartData.questType;

		string stage = "bgm_stage_" + NumberUtil.StepDegits(root.data.questStartData.bgmId, 3);
		yield return StartCoroutine(root.api.LoadAssetBundle (
			"/sounds/" + stage + ".bin",
			delegate(AssetBundle bundle) {
				AudioClip clip = (AudioClip)bundle.Load(stage);
				
				root.sound.BGM.Add(stage, clip);
				
				// Unload(false) frees the bundle but keeps the loaded clip alive for the sound
				// manager.
				bundle.Unload(false);
				bundle = null;
			}
		));
		
		// A questType above 1 selects a boss track named after it; 1 or less uses bgm_boss_001.
		string boss = questType > 1 ? "bgm_boss_" + NumberUtil.StepDegits(questType, 3) : "bgm_boss_001";
		yield return StartCoroutine(root.api.LoadAssetBundle (
			"/sounds/" + boss + ".bin",
			delegate(AssetBundle bundle) {
				AudioClip clip = (AudioClip)bundle.Load(boss);
				
				root.sound.BGM.Add(boss, clip);
				
				bundle.Unload(false);
				bundle = null;
			}
		));


		root.sound.DestroyAllVoices();
		yield return StartCoroutine(root.api.LoadAssetBundle (
			"/sounds/voices_game_" + NumberUtil.StepDegits(root.data.profile.charId, 2) + ".bin",
			delegate(AssetBundle bundle) {
				
				Debug.Log(bundle);
				
				Object[] list = bundle.LoadAll();
				
				foreach (Object obj in list)
				{
					AudioClip clip = obj as AudioClip;
					// If two clips share a name, the first one is kept, so Add never throws on a
					// duplicate key.
					if (!root.sound.Voices.ContainsKey(clip.name))
					{
						root.sound.Voices.Add(clip.name, clip);	
					}
				}
				bundle.Unload(false);
				bundle = null;
			}
		));
		
		callback();
	}
	
	
	/// <summary>
	/// Replaces BGM with every clip in the shared menu bundle and voices with the character's menu
	/// voices, then runs callback, which loadScene uses to call viewDidLoad.
	/// </summary>
	private IEnumerator initMenuSounds(System.Action callback)
	{
		TimeStampLog.trace("NavigationManager.initMenuSounds");

		root.sound.DestroyAllBGM();
		
		yield return StartCoroutine(root.api.LoadAssetBundle (
			"/sounds/bgm.bin",
			delegate(AssetBundle bundle) {
				
				Debug.Log(bundle);
				
				Object[] list = bundle.LoadAll();
				
				foreach (Object obj in list)
				{
					AudioClip clip = obj as AudioClip;
					Debug.Log(clip.name);
					if (!root.sound.BGM.ContainsKey(clip.name))
					{
						root.sound.BGM.Add(clip.name, clip);	
					}
				}
				bundle.Unload(false);
				bundle = null;
			}
		));
			
		root.sound.DestroyAllVoices();
		yield return StartCoroutine(root.api.LoadAssetBundle (
			"/sounds/voices_menu_" + NumberUtil.StepDegits(root.data.profile.charId, 2) + ".bin",
			delegate(AssetBundle bundle) {
				
				Debug.Log(bundle);
				
				Object[] list = bundle.LoadAll();
				
				foreach (Object obj in list)
				{
					AudioClip clip = obj as AudioClip;
					Debug.Log(clip.name);
					if (!root.sound.Voices.ContainsKey(clip.name))
					{
						root.sound.Voices.Add(clip.name, clip);	
					}
				}
				bundle.Unload(false);
				bundle = null;
			}
		));
		
		callback();
	}
	
	
	/// <summary>
	/// Ends a transition. It fades in for the same scene set that faded out, hides the loading
	/// popup, and may show the unit art tutorial before notifying listeners.
	/// </summary>
	private void onCompleteStartTransition()
	{
		TimeStampLog.trace("NavigationManager.onCompleteStartTransition " + currentSceneName);
		
		currentViewController.onCompleteWillAppear -= currentViewController.viewWillAppear;
		currentViewController.onCompleteDidAppear -= onCompleteStartTransition;

		if (prevSceneName == "QuestScene" || prevSceneName == "GameScene" || prevSceneName == "GameResultScene" ||
			currentSceneName == "QuestScene" || currentSceneName == "GameScene" || currentSceneName == "GameResultScene")
		{
			popup.FadeIn();
		}
		
		popup.LoadingViewWillDisappear();

		// The tutorial is shown on entering GameScene for quest id 1 while this stored flag reads
		// 0. The flag becomes 1 only in the tutorial's close callback, so leaving before closing
		// it shows the tutorial again next time.
		int isCleared = EncryptedPlayerPrefs.GetInt(PrefsKey.UNIT_ART_TUTORIAL_CLEARED_KEY);
		
		if (currentSceneName == "GameScene" && root.data.questStartData.id == 1 && isCleared == 0)
		{
			GameManager gm = GameObject.Find("GameManagerObject").GetComponent<GameManager>();
			
			if (gm != null)
			{
				// The puzzle is paused while the tutorial is open and resumed when it closes.
				gm.StopPuzzle();
			}
			
			popup.UnitArtTutorialWillAppear(() => {
				if (gm != null)
				{
					gm.PlayPuzzle();
				}
				EncryptedPlayerPrefs.SetInt(PrefsKey.UNIT_ART_TUTORIAL_CLEARED_KEY, 1);
			});
		}
		
		// Runs right away, without waiting for the tutorial to close.
		dispachCompleteTransition();
	}
	
	
	/// <summary>
	/// Restores alert touch and the back button, then notifies any onCompleteTransition listeners.
	/// </summary>
	private void dispachCompleteTransition()
	{
		root.alert.uicamera.useTouch = true;
		backButtonEnabled = true;
		
		if (onCompleteTransition != null)
		{
			onCompleteTransition();
		}
	}
	
	public void PopViewController(string sceneName)
	{
	}

}

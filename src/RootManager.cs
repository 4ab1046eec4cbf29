/*
 * Bootstraps the app: it locks portrait orientation, keeps only one RootManager, creates the data
 * managers and initializes the navigation, popup and alert managers. It works out a 640-wide
 * logical world size from the screen's aspect ratio and writes default sound and display
 * preferences. Quest progress is saved to encrypted preferences when the app pauses or quits.
 */
using UnityEngine;

public class RootManager : MonoBehaviour
{
    public delegate void onCompleteDelegate();
    public event onCompleteDelegate onInitComplete;

	public APIManager api;
	public DataManager data;
	public MasterDataManager masterData;
	public SoundManager sound;
    public ThreadManager thread;
    public NavigationManager navigation;
    public PopupManager popup;
    public AlertManager alert;
	public TutorialManager tutorial;

    public float minScreenRatio { get; private set; }
    public float maxScreenRatio { get; private set; }
    public float screenRatio { get; private set; }
    public int worldWidth { get; private set; }
    public int worldHeight { get; private set; }

    public bool newsShowFinished = false;
    public bool questTutorialFinished = false;
    public bool composeTutorialFinished = false;
    public bool evolutionTutorialFinished = false;

    /// <summary>
    /// ユニット合成チュートリアルのボーナスを表示するかどうか
    /// </summary>
    public bool needToShowComposeTutorialBonus = false;

    /// <summary>
    /// ユニット進化チュートリアルのボーナスを表示するかどうか
    /// </summary>
    public bool needToShowEvolutionTutorialBonus = false;

	public bool isTutorialDebug = false;

	void Awake()
	{
		Screen.orientation = ScreenOrientation.Portrait;
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
		Screen.autorotateToPortrait = true;
		Screen.autorotateToPortraitUpsideDown = false;
	}

	// Use this for initialization
	void Start ()
    {
        // 重複したRootManagerを破棄
        GameObject[] objs= GameObject.FindGameObjectsWithTag("RootManager");
        // When more than one object carries the tag, this instance destroys its own GameObject.
        // Destroy takes effect at the end of the frame, so the rest of Start still runs.
        if (objs.Length > 1)
        {
            foreach(GameObject obj in objs)
            {
                if (obj != gameObject)
                {
                    GameObject.Destroy(this.gameObject);
                }
            }
        }
        else
        {
            // 各種データの初期化を行う
            api = gameObject.AddComponent<APIManager>();
            data = new DataManager();
            masterData = new MasterDataManager();

            // 画面遷移クラスの初期化
            navigation.Initialize();

            // モーダル画面遷移クラスの初期化
            popup.Initialize();

            // アラートクラスの初期化
            alert.Initialize();

            // Only the root scene opens the title screen; other scenes go through setup without
            // navigating.
            if (Application.loadedLevelName == "RootScene")
            {
                // タイトル画面を表示
                navigation.PushViewController("TitleScene");
            }
        }

        // フレームレートを設定
        Application.targetFrameRate = 30;

        // 画面サイズ取得
        minScreenRatio = 1.5f;
        maxScreenRatio = 1.775f;
        int screenWidth = Screen.width;
        int screenHeight = Screen.height;
        screenRatio = (float) screenHeight / (float) screenWidth;
        
        // The height follows the aspect ratio, clamped to between 960 and 1136. A 1080×1920 screen
        // has a ratio of 1.778, so it gets 1136. A 1536×2048 screen has a ratio of 1.333, so it
        // gets 960. A 640×1000 screen has a ratio of 1.5625, so it gets (int)(640 × 1.5625) =
        // 1000.
        if (screenRatio >= maxScreenRatio)
        {
            worldWidth = 640;
            worldHeight = 1136;
        }
        else if (minScreenRatio <= screenRatio && screenRatio < maxScreenRatio)
        {
            worldWidth = 640;
            worldHeight = (int)(worldWidth * screenRatio);
        }
        else
        {
            worldWidth = 640;
            worldHeight = 960;
        }

        // PlayerPrefs初期化
        if (!EncryptedPlayerPrefs.HasKey("SEMutedKey"))
        {
            EncryptedPlayerPrefs.SetInt("SEMutedKey", 0);
        }
        
        if (!EncryptedPlayerPrefs.HasKey("BGMMutedKey"))
        {
            EncryptedPlayerPrefs.SetInt("BGMMutedKey", 0);
        }
        
        if (!EncryptedPlayerPrefs.HasKey("VOICEMutedKey"))
        {
            EncryptedPlayerPrefs.SetInt("VOICEMutedKey", 0);
        }

        if (!EncryptedPlayerPrefs.HasKey("ZokuseiVisibleKey"))
        {
            EncryptedPlayerPrefs.SetInt("ZokuseiVisibleKey", 1);
        }
	}

	// Update is called once per frame
	void Update ()
    {
	}

    /// <summary>
    /// APIManagerの初期化を行い、完了を通知する
    /// </summary>
    public void Initialize()
    {
        // When the API finishes initializing, the handler removes itself and raises
        // onInitComplete. Outside RootScene it also hides the loading view.
        APIManager.onCompleteDelegate callback = null;
        callback = () =>
        {
            api.onInitComplete -= callback;

            if (onInitComplete != null)
            {
                onInitComplete();
            }

            if (Application.loadedLevelName != "RootScene")
            {
                popup.LoadingViewWillDisappear();
            }
        };
        api.onInitComplete += callback;

        api.Initialize();
    }

	public void OnApplicationPause(bool pauseStatus)
	{
		// Quest data is saved before time is frozen, because a paused app may be terminated
		// without a quit event.
		if (pauseStatus){
			Debug.Log("applicationWillResignActive or onPause");

            SaveQuestData();

			// ゲームの進行を止める
			Time.timeScale = 0.0f;
		}else{
			Debug.Log("applicationDidBecomeActive or onResume");
			Time.timeScale = 1.0f;
		}
	}

	public void OnApplicationQuit()
	{
		Debug.Log("OnApplicationQuit");

        SaveQuestData();
	}

    public void SaveQuestData()
    {
        // Nothing quest-related is saved until the quest tutorial is finished and both quest
        // objects exist. PlayerPrefs.Save is still called in every case.
        if (questTutorialFinished)
        {
            if (data != null && data.questStartData != null && data.questStatusData != null)
            {
                string questStartDataJson = MiniJSON.Json.Serialize(data.questStartData.ToHashtable());
                Debug.Log(questStartDataJson);
                EncryptedPlayerPrefs.SetString(PrefsKey.QUEST_START_DATA_KEY, questStartDataJson);

                string questStatusDataJson = MiniJSON.Json.Serialize(data.questStatusData.ToHashtable());
                Debug.Log(questStatusDataJson);
                EncryptedPlayerPrefs.SetString(PrefsKey.QUEST_STATUS_DATA_KEY, questStatusDataJson);
            }
        }

        PlayerPrefs.Save();
    }
}

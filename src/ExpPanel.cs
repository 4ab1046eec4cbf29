/*
 * Drives the experience panel on the battle result screen. It counts the earned-experience label
 * up frame by frame. It then steps the experience slider and the remaining-experience label toward
 * the next level, and plays one of several level-up reveal sequences before raising
 * onCompleteExpPanelEnd. InitSet must run first, because it fetches the RootManager used for
 * sounds and captures the resting positions that Reset and the reveal tweens rely on. Callers fill
 * it through SetBattleResultData and the experience properties, then start the two coroutines, and
 * SkipExp cuts both short. The reveal steps are chained through iTween callbacks that name methods
 * as strings, so those names and strings must stay in step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ExpPanel : ResultPartsBase
{   
	public GameObject leveluptext_obj;

    public GameObject getexpnum_obj;
    public GameObject restexp_obj;
    public GameObject restexp_expnum_obj;
    public GameObject costup_obj;
    public GameObject costup_costnum_obj;
    public GameObject staminaup_obj;
    public GameObject staminaup_staminanum_obj;

    public UISlider expslider;

    /// <summary>
    /// Resting local positions, captured once in Initialize before Reset moves the cost and stamina
    /// groups to x = -80; the reveal tweens slide each group back to, or past, these x values.
    /// </summary>
    private Vector3 restexp_vec;
    private Vector3 restexpdis_vec;
    private Vector3 costup_vec;
    private Vector3 staminaup_vec;

    private RootManager root;

	public GameResultViewController gameresultviewcontroller;

    public delegate void onCompletedelegatepanel();
    /// <summary>
    /// Raised once the panel has nothing left to show: directly when levelup_state is 0, or at the
    /// end of a level-up reveal chain. It is only invoked if something has subscribed.
    /// </summary>
    public event onCompletedelegatepanel onCompleteExpPanelEnd; 

    private int totalnowexpnum;//最初に表示されている経験値
	private int nextlevelexpnum;//ゲージのMAX値
	private int restexpnum;
	/// <summary>
	/// Experience already held when the bar starts; ExpCntUp adds its step count to this to place
	/// the bar.
	/// </summary>
	private int nowexpnum;
	private int nowexpaddnum;
	private int addgetexpnum;
	private int getbattleexpnum;

    private int cntnum;//獲得経験値

    public int levelup_state { get; set; }
    /// <summary>
    /// Its members, in declaration order, name the levelup_state values 0 to 4 used by the dispatch
    /// switches. levelup_state itself is a plain int, so any other value matches no case, and
    /// neither a reveal nor the completion event follows.
    /// </summary>
    public enum upphase { NOT_LEVELUP, LEVELUP_ALLPROPERTY, LEVELUP_COSTONLY, LEVELUP_STAMINAONLY, LEVELUP_NONE }
    /// <summary>
    /// When true at the end of ExpCntUp, the bar has reached a level boundary with more to add. The
    /// bar is emptied and control passes to gameresultviewcontroller instead of the level-up
    /// dispatch. It is cleared there and in Reset.
    /// </summary>
    public bool nextaddexp_state { get; set; }
    /// <summary>
    /// Latches after the first LevelUpTextAppear, so the level-up sound, voice and animation play
    /// once per Reset.
    /// </summary>
    private bool leveluptext_state;

    /// <summary>
    /// Set by SkipExp. Nothing in this class clears it, so every later pass of ExpCntUp takes its
    /// skip branches.
    /// </summary>
    bool skip_state;

    /// <summary>
    /// Step counter of ExpCntUp. targetExp is its end value, snapshotted from barupgetexpnum;
    /// SkipExp ends the loop by setting cnt2 to targetExp.
    /// </summary>
    int cnt2;
    int targetExp;

    /// <summary>
    /// Scratch values for the skip-mode bar fill inside ExpCntUp.
    /// </summary>
    float aa;
    float bb;

    void Start () {
	
	}

    void Update()
    {

    }

    /// <summary>
    /// Must run before anything else on the panel. It looks up the RootManager by GameObject name,
    /// so one must exist in the scene, then runs the base setup and Initialize.
    /// </summary>
    public void InitSet()
    {
        root = GameObject.Find("RootManager").GetComponent<RootManager>();
        InitSetting(this.gameObject);
        Initialize();

    }

    /// <summary>
    /// Positions are captured before Reset runs, because Reset moves the cost and stamina groups
    /// and the later tweens return them to these captured x values. Initialize should therefore run
    /// while the groups are still at their layout positions.
    /// </summary>
    public void Initialize()
    {
        restexp_vec = new Vector3(restexp_obj.transform.localPosition.x,restexp_obj.transform.localPosition.y,restexp_obj.transform.localPosition.z);
        costup_vec = new Vector3(costup_obj.transform.localPosition.x,costup_obj.transform.localPosition.y,costup_obj.transform.localPosition.z);
        staminaup_vec = new Vector3(staminaup_obj.transform.localPosition.x, staminaup_obj.transform.localPosition.y, staminaup_obj.transform.localPosition.z);

        Reset();
    }

    /// <summary>
    /// Returns the panel to its pre-animation state. Labels go to "0" and the panel to local (700,
    /// -51, 0). The cost and stamina groups move to x = -80 and turn transparent, and the level-up
    /// text is hidden at scale 2.5 so LevelUpTextAppear can shrink it to 1. Backing fields are
    /// written directly, bypassing the label-updating setters. barupgetexpnum and the two skip
    /// values keep their last values.
    /// </summary>
    public void Reset()
    {
        getexpnum_obj.GetComponent<UILabel>().text = "0";
        restexp_expnum_obj.GetComponent<UILabel>().text = "0";
        costup_costnum_obj.GetComponent<UILabel>().text = "0";
        staminaup_staminanum_obj.GetComponent<UILabel>().text = "0";

        this.gameObject.transform.localPosition = new Vector3(700, -51, 0);
       
        restexpdis_vec = new Vector3(100, restexp_vec.y, 1);
        costup_obj.transform.localPosition = new Vector3(-80, costup_vec.y, 1);
        ChildObjSetAlpha(costup_obj, 0);
        staminaup_obj.transform.localPosition = new Vector3(-80, staminaup_vec.y, 1);
        ChildObjSetAlpha(staminaup_obj, 0);
        leveluptext_obj.transform.localScale = new Vector3(2.5f,2.5f,1);
        ChildObjSetAlpha(leveluptext_obj, 0);

        cntnum = 0;
        totalnowexpnum = 0;
        nextlevelexpnum = 0;
        restexpnum = 0;
        nowexpnum = 0;
        nowexpaddnum = 0;
        addgetexpnum = 0;
        getbattleexpnum = 0;
        levelup_state = 0;
        _getexpnum = 0;
        _upcostnum = 0;
        _upstaminanum = 0;
        nextaddexp_state = false;
        leveluptext_state = false;
    }

    /// <summary>
    /// Tears the panel down: the base-class ObjectDestory first, then each referenced child, this
    /// component and its GameObject. Unity's Destroy takes effect at the end of the frame, so the
    /// references stay usable until then.
    /// </summary>
    public void ObjectDestroy()
    {
        ObjectDestory();
        Destroy(leveluptext_obj);
        Destroy(getexpnum_obj);
        Destroy(restexp_obj);
        Destroy(restexp_expnum_obj);
        Destroy(costup_obj);
        Destroy(costup_costnum_obj);
        Destroy(staminaup_obj);
        Destroy(staminaup_staminanum_obj);
        expslider = null;
        Destroy(this);
        Destroy(this.gameObject);
    }

    #region ゲージ上部の文字をフェードイン 
    /// <summary>
    /// Sets alpha on every UISprite and UILabel found on targetObj and its active descendants;
    /// GetComponentsInChildren includes the target itself. An object holding both kinds gets both
    /// set.
    /// </summary>
    private void ChildObjSetAlpha(GameObject targetObj, float val)
    {
        Transform[] obj = targetObj.transform.GetComponentsInChildren<Transform>();
        foreach (Transform child in obj)
        {
            GameObject childobj = child.gameObject;
            if (childobj.GetComponent<UISprite>() != null)
            {
                childobj.GetComponent<UISprite>().alpha = val;
            }
            if (childobj.GetComponent<UILabel>() != null)
            {
                childobj.GetComponent<UILabel>().alpha = val;
            }
        }
    }
    #endregion
    #region 経験値 プロパティ

    /// <summary>
    /// Target of the ExpCntDown label count. It is not shown until the count or SkipExp writes it.
    /// </summary>
    public int getexpnum { get { return _getexpnum; } set { _getexpnum = value; } }

    private int _getexpnum;

    /// <summary>
    /// Number of bar steps ExpCntUp takes from nowexpnum. It is read into targetExp when counting
    /// starts, and read again at the end to correct the remaining-experience label.
    /// </summary>
    public int barupgetexpnum { get { return _barupgetexpnum; } set { _barupgetexpnum = value; } }

    private int _barupgetexpnum;

    /// <summary>
    /// Used only in skip mode, together with skip_last_nextlevelneedexp. The bar shows the smaller
    /// of the two divided by the larger, and the label shows their difference.
    /// </summary>
    public int skip_base_userexp { get { return _skip_base_userexp; } set { _skip_base_userexp = value; } }

    private int _skip_base_userexp;

    public int skip_last_nextlevelneedexp { get { return _skip_last_nextlevelneedexp; } set { _skip_last_nextlevelneedexp = value; } }

    private int _skip_last_nextlevelneedexp;

    /// <summary>
    /// Setting it also writes the number into the cost label; upstaminanum does the same for the
    /// stamina label.
    /// </summary>
    public int upcostnum
    {
        get { return _upcostnum; }
        set { _upcostnum = value; costup_costnum_obj.GetComponent<UILabel>().text = _upcostnum.ToString(); }
    }

    private int _upcostnum;

    public int upstaminanum
    {
        get { return _upstaminanum; }
        set { _upstaminanum = value; staminaup_staminanum_obj.GetComponent<UILabel>().text = _upstaminanum.ToString(); }
    }

    private int _upstaminanum;
    #endregion

    #region バトルリザルトデータ
    /// <summary>
    /// Sets the bar's start and maximum and shows the remaining experience. The fill is computed in
    /// integer arithmetic and truncated before dividing by 456, so it moves in steps of 1/456. For
    /// example, 120 of 400 gives 456 * 120 / 400 = 136 (136.8 truncated), and 136 / 456 ≈ 0.298.
    /// nextlevelexpnum must be non-zero, since integer division by zero throws.
    /// </summary>
    public void SetBattleResultData(int nowexpnum, int nextlevelexpnum)
    {
        this.nowexpnum = nowexpnum;
        this.nextlevelexpnum = nextlevelexpnum;
        restexpnum = nextlevelexpnum - nowexpnum;

        restexp_expnum_obj.GetComponent<UILabel>().text = restexpnum.ToString();
        Debug.Log("ExpPanel | restexpnum = " + restexpnum);
        float setbarwidth = (456 * this.nowexpnum) / this.nextlevelexpnum;
        float setbarfill = setbarwidth / 456;
        expslider.value = setbarfill;
    }
    #endregion

    /// <summary>
    /// Starts the earned-experience count by coroutine name. It expects getexpnum to be set already
    /// and cntnum to be zero from Reset.
    /// </summary>
    public void StartGetExpCountUp()
    {
        StartCoroutine("ExpCntDown");
    }
   

    /// <summary>
    /// Counts the label up by one per frame until it reaches _getexpnum, so 300 experience takes
    /// 300 frames, and zero ends at once. SkipExp sets cntnum to the target, which ends the loop on
    /// the next frame.
    /// </summary>
    IEnumerator ExpCntDown()
    {
        while (cntnum < _getexpnum)
        {
            cntnum += 1;
            getexpnum_obj.GetComponent<UILabel>().text = cntnum.ToString();

            yield return 0;
        }
    }

    /// <summary>
    /// Snapshots the step count before starting, so a later change to barupgetexpnum does not
    /// lengthen a run already going. cnt2 is reset so each call counts from zero.
    /// </summary>
    public void StartbarCountUp()
    {
        targetExp = _barupgetexpnum;

        Debug.Log(" -- targetExp = " + targetExp);
        Debug.Log("★★★ 経験値のカウントアップ = " + barupgetexpnum + ", 必要経験値数 = " + nextlevelexpnum);

        cnt2 = 0;
        StartCoroutine("ExpCntUp");
    }

	//ゲージのカウントアップ
    IEnumerator ExpCntUp()
    {
        // One step per frame, with the count-up sound on every step. Normally the bar shows
        // (nowexpnum + cnt2) of nextlevelexpnum with the same 1/456 truncation. For example, 120 +
        // 30 of 400 gives 456 * 150 / 400 = 171, a fill of 0.375, and a label of 250.
        while (cnt2 < targetExp)
        {
            cnt2++;
            // If skip_state is already set when a step runs, for example when this pass started
            // after SkipExp, the bar is pinned every frame to the smaller skip value over the
            // larger instead of advancing.
            if (!skip_state)
            {
                //プログレスバーの調整
                float setbarwidth = (456 * (nowexpnum + cnt2)) / nextlevelexpnum;
                float setbarfill = setbarwidth / 456;
                expslider.value = setbarfill;
                //次のレベルまでの経験値の値調整
                restexp_expnum_obj.GetComponent<UILabel>().text = (nextlevelexpnum - (nowexpnum + cnt2)).ToString();
            }
            else
            {
                //スキップの場合
                if (_skip_last_nextlevelneedexp < _skip_base_userexp)
                {
                    Debug.Log(" ||||||| bar type3 ---------- ");
                    aa = (456 * _skip_last_nextlevelneedexp) / _skip_base_userexp;
                    bb = aa / 456;
                    expslider.value = bb;
                }
                else
                {
                    Debug.Log(" ||||||| bar type4 ---------- ");
                    aa = (456 * _skip_base_userexp) / _skip_last_nextlevelneedexp;
                    bb = aa / 456;
                    expslider.value = bb;
                }
            }                

            root.sound.PlaySE("se_cout_up");

            yield return 0;
        }
        // After the steps, the label is set once more from barupgetexpnum as it now stands. In
        // skip mode it shows the larger skip value minus the smaller.
        if (!skip_state)
        {
            //カウントアップの処理が終わったら、残り経験値の値を修正(誤差修正)
            int last_restexpnum = nextlevelexpnum - (nowexpnum + barupgetexpnum);
            restexp_expnum_obj.GetComponent<UILabel>().text = last_restexpnum.ToString();
        }
        else
        {
            if (_skip_last_nextlevelneedexp < _skip_base_userexp)
            {
                restexp_expnum_obj.GetComponent<UILabel>().text = (_skip_base_userexp - _skip_last_nextlevelneedexp).ToString();
            }
            else
            {
                restexp_expnum_obj.GetComponent<UILabel>().text =  (_skip_last_nextlevelneedexp - _skip_base_userexp).ToString(); 
            }  
        }

        // A pending level boundary takes precedence over the dispatch. The bar and label are
        // emptied, the level-up text shows, and the controller's RestExpCountUp is called; this
        // pass then ends without raising onCompleteExpPanelEnd.
        if (nextaddexp_state)
        {
            Debug.Log("----------- レベルアップ後の加算処理 --------------");
            expslider.value = 0;
            restexp_expnum_obj.GetComponent<UILabel>().text = "0";
            nextaddexp_state = false;
            LevelUpTextAppear();
			gameresultviewcontroller.RestExpCountUp();
        }
        else
        {
            Debug.Log("----------- レベルアップなし or レベルアップしたステータスの表示 -------------- = " + levelup_state);
            //レベルアップしたステータスの表示
            switch (levelup_state)
            {
                case 0:
                    if (onCompleteExpPanelEnd != null)
                    {
                        onCompleteExpPanelEnd();
                    }
                    break;
                case 1:
                    LevelUpAllProperty();
                    break;
                case 2:
                    LevelUpOnlyCostApepar();
                    break;
                case 3:
                    LevellUpOnlyStaminaAppear();
                    break;
                case 4:
                    LevelUpNoneProperty();
                    break;
            }
        }
    }

    /// <summary>
    /// Jumps both counts to their end. cntnum matches the full amount so ExpCntDown stops. cnt2 is
    /// set to targetExp, so ExpCntUp leaves its loop on its next frame and runs its ending, which
    /// in skip mode repeats the label set here. With skip values 150 and 400: 456 * 150 / 400 =
    /// 171, a fill of 0.375, and a label of 250.
    /// </summary>
    public void SkipExp()
    {
        Debug.Log("======== SKIP ======== skip_last_nextlevelneedexp = " + _skip_last_nextlevelneedexp + ", _skip_base_userexp = " + _skip_base_userexp);

        skip_state = true; 

        cntnum = _getexpnum;
        getexpnum_obj.GetComponent<UILabel>().text = _getexpnum.ToString();

        cnt2 = targetExp; 

        float setbarwidth = 0;
        float setbarfill = 0;

        if (_skip_last_nextlevelneedexp < _skip_base_userexp)
        {
            Debug.Log(" ||||||| bar type1 ---------- ");

            setbarwidth = (456 * _skip_last_nextlevelneedexp) / _skip_base_userexp;
            setbarfill = setbarwidth / 456;
            expslider.value = setbarfill;

            restexp_expnum_obj.GetComponent<UILabel>().text = (_skip_base_userexp - _skip_last_nextlevelneedexp).ToString();
        }
        else
        {
            Debug.Log(" ||||||| bar type2 ---------- ");

            setbarwidth = (456 * _skip_base_userexp) / _skip_last_nextlevelneedexp;
            setbarfill = setbarwidth / 456;
            expslider.value = setbarfill;

            restexp_expnum_obj.GetComponent<UILabel>().text = (_skip_last_nextlevelneedexp - _skip_base_userexp).ToString();
        }


        
    }



    #region ユーザーレベルマックスの場合
    /// <summary>
    /// Skips counting entirely: empties the bar and both labels and goes straight to the same
    /// levelup_state dispatch that ExpCntUp ends with.
    /// </summary>
    public void UserLevelMax()
    {
        expslider.value = 0;
        restexp_expnum_obj.GetComponent<UILabel>().text = "0";
        getexpnum_obj.GetComponent<UILabel>().text = "0";

        switch (levelup_state)
        {
            case 0:
                if (onCompleteExpPanelEnd != null)
                {
                    onCompleteExpPanelEnd();
                }
                break;
            case 1:
                LevelUpAllProperty();
                break;
            case 2:
                LevelUpOnlyCostApepar();
                break;
            case 3:
                LevellUpOnlyStaminaAppear();
                break;
            case 4:
                LevelUpNoneProperty();
                break;
        }
    }

    /// <summary>
    /// Same emptying as UserLevelMax but with no dispatch, so no reveal runs and
    /// onCompleteExpPanelEnd is not raised from here.
    /// </summary>
    public void UserLevelMaxSetData()
    {
        expslider.value = 0;
        restexp_expnum_obj.GetComponent<UILabel>().text = "0";
        getexpnum_obj.GetComponent<UILabel>().text = "0";
    }
    #endregion

    #region レベルアップの数値のアニメーション
    /// <summary>
    /// The fade and the shrink from Reset's 2.5 scale down to 1 run together, starting after 0.2 s
    /// and 0.25 s. The fade reaches the text through iTween calling LevelUpTextFadeUpdate by name
    /// on this GameObject.
    /// </summary>
    private void LevelUpTextAppear()
    {
        if (!leveluptext_state)
        {
            root.sound.PlaySE("me_game_result_level_up");
            root.sound.PlayPlayerVoiceById(22);
            leveluptext_state = true;
            iTween.ValueTo(this.gameObject,iTween.Hash
		    ("from",0,"to",1,"time",0.2f,"delay",0.2f,"easeType",iTween.EaseType.easeInExpo,"onupdate","LevelUpTextFadeUpdate"));
            iTween.ScaleTo(leveluptext_obj, iTween.Hash
            ("x", 1, "y", 1, "time", 0.3f, "delay", 0.25, "easeType", iTween.EaseType.easeInBack,"islocal",true));
        }
    }
    /// <summary>
    /// Sets only the UISprite on the level-up object itself, not on its children as
    /// ChildObjSetAlpha does, so that object is expected to carry a UISprite.
    /// </summary>
    private void LevelUpTextFadeUpdate(float val){
        leveluptext_obj.GetComponent<UISprite>().alpha = val;
    }
    /// <summary>
    /// Fades the level-up text out without clearing leveluptext_state, so LevelUpTextAppear will
    /// not show it again until Reset.
    /// </summary>
    public void LevelUpTextDisAppear(double time = 0.2f ,double delay = 0)
    {
        iTween.ValueTo(this.gameObject, iTween.Hash
		("from",1,"to",0,"time",time,"delay",delay,"easeType",iTween.EaseType.easeInExpo,"onupdate","LevelUpTextFadeUpdate"));
    }
    #endregion

    #region 行列の終点の配置の仕方

    #region コストのみアップする場合
    /// <summary>
    /// After 1 s the remaining-experience group fades out while sliding 100 right of its captured
    /// x. The slide's completion starts NextOnlyCostAppear, which slides the cost group from -80
    /// back to its captured x as it fades in, then ends through EndLevelUpInfo. Each fade shares
    /// its slide's timing, and only the slide carries the callback.
    /// </summary>
    public void LevelUpOnlyCostApepar()
    {
        Debug.Log(" || ----- コストのみアップ ----- || ");
        LevelUpTextAppear();

        iTween.ValueTo(this.gameObject, iTween.Hash
        ("from", 1, "to", 0, "time", 0.2f, "delay", 1f, "easeType", iTween.EaseType.easeInExpo, "onupdate", "RestExpFadeUpdate"));
        iTween.MoveTo(restexp_obj, iTween.Hash("x",restexp_vec.x + 100,"time",0.2f,"delay",1f,"easeType",iTween.EaseType.easeInExpo,
        "islocal",true,"oncompletetarget",this.gameObject,"oncomplete","NextOnlyCostAppear"));
    }

    private void NextOnlyCostAppear()
    {
        iTween.ValueTo(this.gameObject, iTween.Hash
        ("from", 0, "to", 1, "time", 0.2f, "delay", 0f, "easeType", iTween.EaseType.easeInExpo, "onupdate", "CostUpFadeUpdate"));
        iTween.MoveTo(costup_obj,iTween.Hash
        ("x",costup_vec.x,"time",0.2f,"delay",0f,"easeType",iTween.EaseType.easeInExpo,
        "islocal",true,"oncompletetarget",this.gameObject,"oncomplete","EndLevelUpInfo"));
    }

    #endregion

    #region スタミナのみアップする場合
    /// <summary>
    /// Same chain as the cost-only case, with the stamina group in place of the cost group.
    /// </summary>
    public void LevellUpOnlyStaminaAppear()
    {
        Debug.Log(" || ----- スタミナのみアップ ----- || ");
        LevelUpTextAppear();

        iTween.ValueTo(this.gameObject,iTween.Hash
		("from",1,"to",0,"time",0.2f,"delay",1f,"easeType",iTween.EaseType.easeInExpo,"onupdate","RestExpFadeUpdate"));
        iTween.MoveTo(restexp_obj,iTween.Hash
		("x",restexp_vec.x + 100,"time",0.2f,"delay",1f,"easeType",iTween.EaseType.easeInExpo,
        "islocal",true,"oncompletetarget",this.gameObject,"oncomplete","NextOnlyStaminaAppear"));
    }

    private void NextOnlyStaminaAppear()
    {
        iTween.ValueTo(this.gameObject, iTween.Hash
        ("from", 0, "to", 1, "time", 0.2f, "delay", 0f, "easeType", iTween.EaseType.easeInExpo, "onupdate", "StaminaUpFadeUpdate"));
        iTween.MoveTo(staminaup_obj,iTween.Hash
         ("x",staminaup_vec.x,"time",0.2f,"delay",0f,"easeType",iTween.EaseType.easeInExpo,
         "islocal",true,"oncompletetarget",this.gameObject,"oncomplete","EndLevelUpInfo"));
    }
    #endregion

    /// <summary>
    /// Three-stage chain. The remaining-experience group slides out by 50 after 1 s, and the cost
    /// group slides in. The cost group holds for 1.5 s, then fades out sliding 50 past its captured
    /// x. The stamina group then slides in before EndLevelUpInfo raises the completion event.
    /// </summary>
    public void LevelUpAllProperty()
    {
        Debug.Log(" || ----- コストとスタミナの両方アップ ----- || ");

        LevelUpTextAppear();

        iTween.ValueTo(this.gameObject, iTween.Hash
        ("from", 1, "to", 0, "time", 0.2f, "delay", 1f, "easeType", iTween.EaseType.easeInExpo, "onupdate", "RestExpFadeUpdate"));
        iTween.MoveTo(restexp_obj, iTween.Hash("x",restexp_vec.x + 50,"time",0.2f,"delay",1f,"easeType",iTween.EaseType.easeInExpo,
    "islocal",true,"oncompletetarget",this.gameObject,"oncomplete","NextCostAppear"));
    }

    private void NextCostAppear(){
        iTween.ValueTo(this.gameObject, iTween.Hash
        ("from", 0, "to", 1, "time", 0.2f, "delay", 0f, "easeType", iTween.EaseType.easeInExpo, "onupdate", "CostUpFadeUpdate"));
        iTween.MoveTo(costup_obj,iTween.Hash
        ("x",costup_vec.x,"time",0.2f,"delay",0f,"easeType",iTween.EaseType.easeInExpo,
        "islocal",true, "oncompletetarget", this.gameObject, "oncomplete", "NextCostDisAppear"));
    }

    private void NextCostDisAppear()
    {
        iTween.ValueTo(this.gameObject, iTween.Hash
        ("from", 1, "to", 0, "time", 0.2f, "delay", 1.5f, "easeType", iTween.EaseType.easeInExpo, "onupdate", "CostUpFadeUpdate"));
        iTween.MoveTo(costup_obj,iTween.Hash
        ("x",costup_vec.x + 50,"time",0.2f,"delay",1.5f,"easeType",iTween.EaseType.easeInExpo,
        "islocal",true,"oncompletetarget",this.gameObject,"oncomplete","NextStaminaAppear"));
    }

    private void NextStaminaAppear()
    {
        iTween.ValueTo(this.gameObject, iTween.Hash
        ("from", 0, "to", 1, "time", 0.2f, "delay", 0f, "easeType", iTween.EaseType.easeInExpo, "onupdate", "StaminaUpFadeUpdate"));
        iTween.MoveTo(staminaup_obj,iTween.Hash
        ("x",staminaup_vec.x,"time",0.2f,"delay",0f,"easeType",iTween.EaseType.easeInExpo,
        "islocal",true,"oncompletetarget",this.gameObject,"oncomplete","EndLevelUpInfo"));
    }

    /// <summary>
    /// No group to reveal: only the level-up text shows, and EndLevelUpInfo runs after 0.5 s
    /// through Invoke by name.
    /// </summary>
    public void LevelUpNoneProperty()
    {
        LevelUpTextAppear();
        Invoke("EndLevelUpInfo", 0.5f);
    }
     
    /// <summary>
    /// Shared end point of every reveal chain.
    /// </summary>
    private void EndLevelUpInfo(){

        if (onCompleteExpPanelEnd != null)
        {
            onCompleteExpPanelEnd();
        }
        
    }

    /// <summary>
    /// iTween onupdate target for the remaining-experience fade; it does the same per-child alpha
    /// walk as ChildObjSetAlpha on every tween frame.
    /// </summary>
    void RestExpFadeUpdate(float val){
        Transform[] obj = restexp_obj.GetComponentsInChildren<Transform>();
        foreach (Transform child in obj)
        {
            GameObject childobj = child.gameObject;
            if (childobj.GetComponent<UISprite>() != null)
            {
                childobj.GetComponent<UISprite>().alpha = val;
            }
            if (childobj.GetComponent<UILabel>() != null)
            {
                childobj.GetComponent<UILabel>().alpha = val;
            }
        }
    }
    void CostUpFadeUpdate(float val){
        Transform[] obj = costup_obj.GetComponentsInChildren<Transform>();
        foreach (Transform child in obj)
        {
            GameObject childobj = child.gameObject;
            if (childobj.GetComponent<UISprite>() != null)
            {
                childobj.GetComponent<UISprite>().alpha = val;
            }
            if (childobj.GetComponent<UILabel>() != null)
            {
                childobj.GetComponent<UILabel>().alpha = val;
            }
        }
    }
    /// <summary>
    /// Same walk for the stamina group, as CostUpFadeUpdate does for the cost group.
    /// </summary>
    void StaminaUpFadeUpdate(float val)
    {
        Transform[] obj = staminaup_obj.GetComponentsInChildren<Transform>();
        foreach (Transform child in obj)
        {
            GameObject childobj = child.gameObject;
            if (childobj.GetComponent<UISprite>() != null)
            {
                childobj.GetComponent<UISprite>().alpha = val;
            }
            if (childobj.GetComponent<UILabel>() != null)
            {
                childobj.GetComponent<UILabel>().alpha = val;
            }
        }
    }
    #endregion
}

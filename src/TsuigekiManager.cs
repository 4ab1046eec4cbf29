/*
 * Runs a timed swipe challenge: an arrow points one of eight ways, and the player must swipe that
 * way before 2.5 seconds of counted time pass. Initialize finds the leader weapon, sets the cut-in
 * texts and loads the cut-in image from an asset bundle, then raises onCompleteInitialize. Show
 * picks a direction and fades the panel in, and FadeInComplete arms the timer and input for
 * Update. Update turns a touch or mouse stroke into an angle and a distance, grades it Great, Good
 * or miss, and adds to the counts in root.data.questStatusData. A hit plays the cut-in and a miss
 * or timeout plays the miss animation; both chains end in FadeOut, whose completion reports
 * skillBonusType to gameManager and calls Reset so Show can run again.
 */
using UnityEngine;
using System.Collections;

public class TsuigekiManager : MonoBehaviour {
		public GameManager gameManager;
		public GameObject ui_root;
		public GameObject trailObject;
		public GameObject white;
		public GameObject bgimg;
		public GameObject infotext;
		public Camera mycamera;
		public Camera traicamera;
		private UISprite bgUISprite;
		private RootManager root;
		private AudioSource audioSource;
	public ArrowAnimation arrowanimation_cs;
		public TsuigekiFlash tsuigekiflash_cs;
		public TrailAnimation trailanimation_cs;
		public CutInController cutincontroller_cs;
		public UIPanel uipanel_cs;
		public UITexture cutinchara_cs;
		public UITexture cutinchara_add_cs;
		public UITexture cutinchara_add2_cs;
		public SsSprite miss_ss;
		private Vector3 miss_vec;
		public static UIAtlas atlas_cutin;
		private UIAtlas atlas_cutin_add;
		private string ostype;
		private Vector2 inputPosition;
		private Vector2 outPutPosition;
		/// <summary>
		/// Start minus end position in screen pixels, the opposite sign of the dx and dy used for
		/// the angle, so a downward swipe gives a positive flickDistanceY and a leftward one a
		/// positive flickDistanceX.
		/// </summary>
		private float flickDistanceX;
		private float flickDistanceY;
		/// <summary>
		/// Z rotation applied to the arrow for each judgetype; index i must match switch case i in
		/// Update. The entries keep the same offset as the swipe angles the cases accept: case 0
		/// expects about -90 degrees and holds 0, case 2 expects about 0 and holds 90.
		/// </summary>
		private float[] arrow_rotate = new float[8];
		/// <summary>
		/// Angle passed to arrowanimation_cs.SetStringangle, indexed by judgetype like
		/// arrow_rotate.
		/// </summary>
		private float[] st_rotate = new float[8];
		private float[] ed_rotate = new float[8];
		/// <summary>
		/// Despite its name and type, holds the swipe angle in degrees after Update converts it,
		/// from -180 to 180 as Atan2 gives it.
		/// </summary>
		private double radian;
		private float radian2;
		/// <summary>
		/// Required swipe direction, 0 to 7, set by SetArrowWay and used as the switch selector in
		/// Update.
		/// </summary>
		private int judgetype = 0;
		/// <summary>
		/// Counted seconds since the round was armed; Reset sets it back to 0.
		/// </summary>
		private float timer = 0f;
		/// <summary>
		/// Limit for the timeout check in Update; a round whose timer reaches it while outputflg is
		/// set is lost.
		/// </summary>
		private float waitingTime = 2.5f;
		private bool trail_state = false;
		private bool inputflg = false;
		/// <summary>
		/// Set by FadeInComplete and cleared whenever a release ends the round; the timeout check
		/// requires it.
		/// </summary>
		private bool outputflg = false;
		/// <summary>
		/// True only while a round accepts input; Update ignores presses, releases and the timeout
		/// while it is false.
		/// </summary>
		private bool timer_state = false;
		/// <summary>
		/// Round result: 0 for miss or timeout, 1 for Good, 2 for Great, passed to gameManager in
		/// FadeOutComplete. cutincontroller_cs.skillBonustype uses the reverse numbering, 1 for
		/// Great and 2 for Good.
		/// </summary>
		private int skillBonusType = 0;
		private int leaderweapon_id = 0;
		/// <summary>
		/// Finger that began the current stroke, so a release is only judged for that same finger.
		/// </summary>
		private int finger_id = 0;
		private bool touch_state = false;
		public delegate void ondelegateComplete ();
		/// <summary>
		/// Raised from the asset-bundle callback in LoadCutInImages, once the cut-in texture has
		/// been assigned.
		/// </summary>
		public event ondelegateComplete onCompleteInitialize;
	
		
		/// <summary>
		/// Standalone start path: initializes RootManager first; when that completes, it creates
		/// fresh quest status data, runs Initialize, and queues DebugShowStart to call Show once
		/// loading ends.
		/// </summary>
		public void DebugInitialize(){
			
			root = GameObject.Find ("RootManager").GetComponent <RootManager> ();
			root.onInitComplete += Debug_InitializeComplete;
			root.Initialize ();
		}
		
		private void Debug_InitializeComplete(){
			root.onInitComplete -= Debug_InitializeComplete;
			// Update adds to skillGreatCount and skillGoodCount on this object, so it must exist
			// before a round is judged.
			root.data.questStatusData = new QuestStatusData();
			onCompleteInitialize += DebugShowStart;
			Initialize ();
		}
		
		private void DebugShowStart(){
			root.onInitComplete -= DebugShowStart;
			Show ();
		}
		
		/// <summary>
		/// Must finish before Show or Update run, because it sets root, ostype, the angle tables
		/// and bgUISprite, which they read. Its last part runs asynchronously, so callers wait for
		/// onCompleteInitialize.
		/// </summary>
		public void Initialize (){
			Debug.Log (" || Initialize ");
			root = GameObject.Find ("RootManager").GetComponent <RootManager> ();
			// If no name matches, ostype stays unset and Update takes the mouse path.
			if (SystemInfo.operatingSystem.Contains("Windows")) {
				ostype = "windows";
			} else if (SystemInfo.operatingSystem.Contains("Mac")) {
				ostype = "mac";
			} else if (SystemInfo.operatingSystem.Contains("Android")){
				ostype = "Android";
			} else if (SystemInfo.operatingSystem.Contains("iPhone")){
				ostype = "iOS";
			} else if (SystemInfo.operatingSystem.Contains("iPad")){
				ostype = "iOS";
			}

			arrowanimation_cs.Initialize ();
			tsuigekiflash_cs.Initialize ();
			trailanimation_cs.Initialize ();
			cutincontroller_cs.Initialize ();
			
			// Both cameras stay off until Show turns them on and FadeOutComplete turns them off
			// again.
			mycamera.camera.enabled = false;
			traicamera.camera.enabled = false;
			arrow_rotate[0] = 0f;
			arrow_rotate[1] = 135f;
			arrow_rotate[2] = 90f;
			arrow_rotate[3] = 180f;
			arrow_rotate[4] = 270f;
			arrow_rotate[5] = 315f;
			arrow_rotate[6] = 225f;
			arrow_rotate[7] = 45f;
			
			st_rotate[0] = 0f;
			st_rotate[1] = -45f;
			st_rotate[2] = 0f;
			st_rotate[3] = 0f;
			st_rotate[4] = 0f;
			st_rotate[5] = -45f;
			st_rotate[6] = 45f;
			st_rotate[7] = 45f;

			bgUISprite = bgimg.GetComponent <UISprite>();
			// The panel starts invisible; FadeIn's tween raises it to 1 through FadeUpdate.
			uipanel_cs.alpha = 0f;

			// Kept so FadeIn places the miss sprite relative to its scene position each time,
			// rather than adding the offset again to an already moved position.
			miss_vec = new Vector3 (miss_ss.gameObject.transform.localPosition.x,
				                        miss_ss.gameObject.transform.localPosition.y,
				                        miss_ss.gameObject.transform.localPosition.z);
			
			// Leader weapon found in three steps: the current deck's leader pocket id, that
			// pocket's weaponId, then the weapon master row that supplies the cut-in messages and
			// the bundle name.
			var leaderweapon_2_id = root.data.deckList.GetCurrentDeckData().leaderWeaponPocketId;
			var weaponpocket_data = root.data.weaponPocketList.GetWeaponPocketDataById(leaderweapon_2_id);
			leaderweapon_id = weaponpocket_data.weaponId;
			var weapon_data = root.masterData.weapon.GetWeaponDataById(leaderweapon_id);
			// An empty message in master data falls back to a built-in default text for each
			// label.
			if(weapon_data.messageSkillGreat == string.Empty){
				cutincontroller_cs.bonusText1.GetComponent <UILabel>().text = "お見事です!";
			} else {
				cutincontroller_cs.bonusText1.GetComponent <UILabel>().text = weapon_data.messageSkillGreat;
			}
			if(weapon_data.messageSkillGood == string.Empty){
				cutincontroller_cs.bonusText2.GetComponent <UILabel>().text = "まだまだ!";
			} else {
				cutincontroller_cs.bonusText2.GetComponent <UILabel>().text = weapon_data.messageSkillGood;
			}
			LoadCutInImages();
		}
		
		/// <summary>
		/// The bundle path and the asset name share one stem, the weapon id passed through
		/// NumberUtil.StepDegits with 4, and the loaded texture is given to all three cut-in
		/// layers.
		/// </summary>
		private void LoadCutInImages(){
			StartCoroutine(root.api.LoadAssetBundle("/weapons/cutin_" + NumberUtil.StepDegits(leaderweapon_id, 4).ToString() + ".bin", (bundle) => {

				var image_file = "cutin_" + NumberUtil.StepDegits(leaderweapon_id, 4).ToString();
				Debug.Log(" -- file name = " + image_file);
				var texture = bundle.Load(image_file) as Texture2D;
				// Fixed size, set on every layer whatever the texture's own size is.
				int t_width = 920;
				int t_height = 274;
				cutinchara_cs.mainTexture = texture;
				cutinchara_cs.width = t_width;
				cutinchara_cs.height = t_height;
				cutinchara_add_cs.mainTexture = texture;
				cutinchara_add_cs.width = t_width;
				cutinchara_add_cs.height = t_height;
				cutinchara_add2_cs.mainTexture = texture;
				cutinchara_add2_cs.width = t_width;
				cutinchara_add2_cs.height = t_height;				

				// Unload(false) frees the bundle itself but keeps the loaded texture, which the
				// three UITextures still reference; the unload and collection that follow free
				// assets no longer referenced.
				bundle.Unload(false);
				bundle = null;
				
				Resources.UnloadUnusedAssets();
				System.GC.Collect();
				// Kept hidden until Show activates it.
				ui_root.SetActive(false);
				
			print (" || TsuigekiManagerのInitialize End !!");
			// Listeners run only after the texture is in place, which is why callers wait for this
			// event and not for Initialize to return.
			if ( onCompleteInitialize != null) {
					onCompleteInitialize ();
				}
	
			}));
			// Runs right after the coroutine starts, which may be before the callback above has
			// run.
			print (" ||| CutIn Assetの読み込み終了00");
		}
		
	/// <summary>
	/// Tears down the whole challenge: destroys the scene objects it holds, lets arrowanimation_cs
	/// destroy its own, clears references, then destroys this GameObject and component. No other
	/// method here can be used afterwards.
	/// </summary>
	public void ObjectDestroy(){
			Destroy (ui_root.gameObject);
			Destroy (trailObject.gameObject);
			Destroy (white.gameObject);
			Destroy (bgimg.gameObject);
			Destroy (infotext.gameObject);
			arrowanimation_cs.ObjectDestroy ();
			gameManager = null;
			trailObject = null;
			white = null;
			bgimg = null;
			ui_root = null;
			arrowanimation_cs = null;
			tsuigekiflash_cs = null;
			trailanimation_cs = null;
			cutinchara_cs = null;
			cutinchara_add_cs = null;
			cutinchara_add2_cs = null;
			Destroy(this.gameObject);
			Destroy (this);
		}
		
	/// <summary>
	/// Returns to the state before Show after each round: detects ostype again, rewinds the arrow
	/// and the miss animation, clears input flags, timer and result, and hides ui_root. outputflg
	/// is left for FadeInComplete to set.
	/// </summary>
	public void Reset(){
		if (SystemInfo.operatingSystem.Contains("Windows")) {
			ostype = "windows";
		} else if (SystemInfo.operatingSystem.Contains("Mac")) {
			ostype = "mac";
		} else if (SystemInfo.operatingSystem.Contains("Android")){
			ostype = "Android";
		} else if (SystemInfo.operatingSystem.Contains("iPhone")){
			ostype = "iOS";
		} else if (SystemInfo.operatingSystem.Contains("iPad")){
			ostype = "iOS";
		}
			arrowanimation_cs.Reset();
			timer_state = false;
			inputflg = false;
			trail_state = false;
			skillBonusType = 0;
			timer = 0f;
			// Round end set these to 0; the next Show needs them visible again.
			bgUISprite.alpha = 1f;
			infotext.GetComponent <UISprite>().alpha = 1f;
			miss_ss.Pause ();
			miss_ss.AnimFrame = 0f;
			ui_root.SetActive (false);
	}
		

	/// <summary>
	/// Starts a round once Initialize has completed. The fade has zero duration after a 0.2 second
	/// delay, so the panel appears at full alpha, and FadeInComplete then arms the timer and input.
	/// </summary>
	public void Show(){
		mycamera.camera.enabled = true;
		traicamera.camera.enabled = true;
		ui_root.SetActive(true);
		trailObject.GetComponent<TrailAnimation>().Initialize();
		// The direction must be chosen before FadeInComplete enables judging.
		SetArrowWay ();
		FadeIn (0f, 0.2f);
		audioSource = this.gameObject.GetComponent <AudioSource>();

	}
		
	public void Hide(){

	}

	void Awake(){
		
	}
	
	void Start(){
	}
			
	/// <summary>
	/// Holds two copies of the same round logic: touch for Android and iOS, mouse for any other
	/// ostype, unset included. While timer_state is true, each frame advances the timer, moves the
	/// trail, judges a release and checks the timeout. Thresholds live in both copies and must
	/// change together.
	/// </summary>
	void Update(){
		if (ostype == "Android" || ostype == "iOS") {
			if (timer_state) {
				// Time is counted only after the quest tutorial is finished or from tutorial step
				// 29; before that the round has no time limit.
				if (root.questTutorialFinished || root.tutorial.stepId>=29) {
					timer += Time.deltaTime;	
				}
				// Frames with more than one touch are skipped entirely, releases included, so a
				// release made while a second finger is down is not judged.
				if (Input.touchCount == 1) {
					Touch t = Input.touches [0];	
					if(t.phase == TouchPhase.Began){
						Debug.Log ("touch Start = " + t.phase);
						inputPosition = t.position;
						inputflg = true;
						trail_state = true;
						finger_id = t.fingerId;
					}
				if(trail_state){
					// The trail reads Input.mousePosition here, not t.position, and the Main
					// Camera is looked up by name on every frame.
					Vector3 mouse = Input.mousePosition;																	
					mouse.z = 2.0f;  //Set this to be the distance you want the object to be placed in front of the camera.						
					GameObject go = GameObject.Find("Main Camera");
					Vector3 answer = go.camera.ScreenToWorldPoint(mouse);
					trailObject.transform.position = answer;
				}

				// The fingerId check ties the release to the touch that started the stroke.
				if(finger_id == t.fingerId && t.phase == TouchPhase.Ended){
					Debug.Log ("touch End = " + t.phase);
					trail_state = false;
					touch_state = false;
					// Guards against a release with no recorded start, such as a touch that began
					// before the round was armed.
					if (inputflg) {
						Debug.Log (" OS = " + ostype);
						outPutPosition = t.position;
						// Screen y points up, so Atan2 of end minus start gives 0 for right, 90
						// for up, -90 for down and near 180 or -180 for left.
						var dx = outPutPosition.x - inputPosition.x;     
						var dy = outPutPosition.y - inputPosition.y;     
						//from -180のラジアン数がでる
						radian = Mathf.Atan2(dy, dx);
						radian = (radian * Mathf.Rad2Deg);
						
						flickDistanceX = (inputPosition.x - outPutPosition.x);
						flickDistanceY = (inputPosition.y - outPutPosition.y);
						Debug.Log (" -- flickDistanceX = " + flickDistanceX);
						Debug.Log (" -- flickDistanceY = " + flickDistanceY);
						
						switch (judgetype) {
							// Example: start (500, 800) and end (510, 450) give dx 10, dy -350, an
							// angle of about -88.4, flickDistanceY 350 and flickDistanceX -10. All
							// tests pass and 350 is at least 300, so it is Great; ending at y 600
							// instead gives 200, a Good.
							case 0://下
							Debug.Log (" Judege : 下 ");
							
							//角度条件で移動方向チェック  ＋ 移動数チェック
							if (radian >= -105 && radian <= -75 && flickDistanceY >= 150 && Mathf.Abs(flickDistanceX) <= 150) {
								
								//移動量でGreatチェック
								if (flickDistanceY >= 300) {
										root.data.questStatusData.skillGreatCount += 1;
									cutincontroller_cs.skillBonustype = 1;
										skillBonusType = 2;
										Debug.Log (" -- Down Great !!!!! ");
								} else {
										root.data.questStatusData.skillGoodCount += 1;
									cutincontroller_cs.skillBonustype = 2;
										skillBonusType = 1;
										Debug.Log (" -- Down Good !!! ");
								}
									// The cut-in's completion drives the rest of a hit:
									// CutInFadeOut, then CutinFadOutComplete, then FadeOut and
									// FadeOutComplete. The handler is added for each hit and
									// removed in CutInFadeOut, so it runs once.
									cutincontroller_cs.onCompleteDidFadeIn += CutInFadeOut;
									cutincontroller_cs.FadeIn(0.2f, 0);
								
							} else {
									Debug.Log (" -- Down NG ! ");
									skillBonusType = 0;
							}
								break;
							// Diagonals need at least 150 on both axes. Great here needs 200 on
							// both; the other three diagonals ask for 250 vertically and 200
							// horizontally.
							case 1://右斜め上
							Debug.Log (" Judege : 右斜め上 | " + radian);
							
							if (radian >= 25 && radian <= 65 && Mathf.Abs(flickDistanceY) >= 150 && Mathf.Abs(flickDistanceX) >= 150) {

								//移動量でGreatチェック
								if (Mathf.Abs(flickDistanceY) >= 200 && Mathf.Abs(flickDistanceX) >= 200) {
										root.data.questStatusData.skillGreatCount += 1;
									cutincontroller_cs.skillBonustype = 1;

										skillBonusType = 2;
										Debug.Log (" -- 右斜め上 Great !!!!! ");
								} else {
										root.data.questStatusData.skillGoodCount += 1;
													cutincontroller_cs.skillBonustype = 2;
										skillBonusType = 1;
										Debug.Log (" -- 右斜め上 Good !!! ");
								}
									cutincontroller_cs.onCompleteDidFadeIn += CutInFadeOut;
									cutincontroller_cs.FadeIn(0.2f, 0);
								
							} else {
									Debug.Log (" -- 右斜め上 NG ! ");
									skillBonusType = 0;
							}
								break;
							// Must stay within 20 degrees of rightwards with at most 150 pixels of
							// vertical drift; Great starts at 300 pixels.
							case 2://右
							Debug.Log (" Judege : 右 ");
							if (radian >= -20 && radian <= 20 && Mathf.Abs(flickDistanceY) <= 150 && Mathf.Abs(flickDistanceX) >= 150) {
								if (Mathf.Abs(flickDistanceX) >= 300) {
										root.data.questStatusData.skillGreatCount += 1;
									cutincontroller_cs.skillBonustype = 1;
										skillBonusType = 2;
										Debug.Log (" -- 右 Great !!!!! ");
								} else {
										root.data.questStatusData.skillGoodCount += 1;
									cutincontroller_cs.skillBonustype = 2;
										skillBonusType = 1;
										Debug.Log (" -- 右 Good !!!!! ");
								}
									cutincontroller_cs.onCompleteDidFadeIn += CutInFadeOut;
									cutincontroller_cs.FadeIn(0.2f, 0);
								
							} else {
									Debug.Log (" -- 右 NG ! ");
									skillBonusType = 0;
							}
								break;
							// Great starts at 250 here, lower than the 300 of the down and right
							// cases.
							case 3://上
							Debug.Log (" Judege : 上 ");
							if (radian <= 110 && radian >= 70 && Mathf.Abs(flickDistanceX) <= 150 && Mathf.Abs(flickDistanceY) >= 150) {
								if (Mathf.Abs(flickDistanceY) >= 250) {
										root.data.questStatusData.skillGreatCount += 1;
									cutincontroller_cs.skillBonustype = 1;
										skillBonusType = 2;
										Debug.Log (" -- 上 Great !!!!! ");
								} else {
										root.data.questStatusData.skillGoodCount += 1;
									cutincontroller_cs.skillBonustype = 2;
										skillBonusType = 1;
										Debug.Log (" -- 上 Good !!! ");
								}
									cutincontroller_cs.onCompleteDidFadeIn += CutInFadeOut;
									cutincontroller_cs.FadeIn(0.2f, 0);
								
							} else {
									Debug.Log (" -- 上 NG ! ");
									skillBonusType = 0;
							}
										
								break;
							// flickDistanceX is tested without Abs because a leftward swipe makes
							// it positive: start x 800 and end x 500 give 300, a Great.
							case 4://左
							Debug.Log (" Judege : 左 ");
							// Left straddles the Atan2 wraparound, so it is checked as two bands:
							// -180 to -150 and 160 to 180.
							if (((radian >= -180 && radian <= -150) || (radian <= 180 && radian >= 160)) &&
								(Mathf.Abs(flickDistanceY) <= 150 && flickDistanceX >= 150)) {
								
								//移動量でGreatチェック
								if (flickDistanceX >= 250) {
										root.data.questStatusData.skillGreatCount += 1;
									cutincontroller_cs.skillBonustype =1;
										skillBonusType = 2;
										Debug.Log (" -- 左 Great !!!!! ");
								} else {
										root.data.questStatusData.skillGoodCount += 1;
										cutincontroller_cs.skillBonustype = 2;
										skillBonusType = 1;
										Debug.Log (" -- 左 Good !!! ");
								}
									cutincontroller_cs.onCompleteDidFadeIn += CutInFadeOut;
									cutincontroller_cs.FadeIn(0.2f, 0);
								
							} else {
									Debug.Log (" -- 左 NG ! ");
									skillBonusType = 0;
							}
								break;
							// Angle band of 40 degrees centred on -135, with the same distance
							// rules as the other lower-left-to-upper-right diagonals.
							case 5://左斜め下
							Debug.Log (" Judege : 左斜め下 = " + radian);
							if (radian >= -155 && radian <= -115 && Mathf.Abs(flickDistanceY) >= 150 && Mathf.Abs(flickDistanceX) >= 150) {
								if (Mathf.Abs(flickDistanceY) >= 250 && Mathf.Abs(flickDistanceX) >= 200) {
										root.data.questStatusData.skillGreatCount += 1;
									cutincontroller_cs.skillBonustype = 1;
										skillBonusType = 2;
										Debug.Log (" -- 左斜め下 Great !!!!! ");
								} else {
										root.data.questStatusData.skillGoodCount += 1;
									cutincontroller_cs.skillBonustype = 2;
										skillBonusType = 1;
										Debug.Log (" -- 左斜め下 Down Good !!! ");
								}
									cutincontroller_cs.onCompleteDidFadeIn += CutInFadeOut;
									cutincontroller_cs.FadeIn(0.2f, 0);
								
							} else {
									Debug.Log (" -- 左斜め下 NG ! ");
									skillBonusType = 0;
							}
								break;
							// Mirror of case 5 across the horizontal axis, centred on 135.
							case 6://左斜め上
							Debug.Log (" Judege : 左斜め上 = " + radian);
							if (radian >= 115 && radian <= 155 && Mathf.Abs(flickDistanceY) >= 150 && Mathf.Abs(flickDistanceX) >= 150) {
								if (Mathf.Abs(flickDistanceY) >= 250 && Mathf.Abs(flickDistanceX) >= 200) {
										root.data.questStatusData.skillGreatCount += 1;
									cutincontroller_cs.skillBonustype = 1;
										skillBonusType = 2;
										Debug.Log (" -- 左斜め上 Great !!!!! ");
								} else {
										root.data.questStatusData.skillGoodCount += 1;
									cutincontroller_cs.skillBonustype = 2;
										skillBonusType = 1;
										Debug.Log (" -- 左斜め上 Good !!! ");
								}
									cutincontroller_cs.onCompleteDidFadeIn += CutInFadeOut;
									cutincontroller_cs.FadeIn(0.2f, 0);
								
							} else {
									Debug.Log (" -- 左斜め上 NG ! ");
									skillBonusType = 0;
							}
								break;
							// Centred on -45, with the same thresholds as cases 5 and 6.
							case 7://右斜め下
							Debug.Log (" Judege : 右斜め下 = " + radian);
							if (radian >= -65 && radian <= -25 && Mathf.Abs(flickDistanceY) >= 150 && Mathf.Abs(flickDistanceX) >= 150) {
								if (Mathf.Abs(flickDistanceY) >= 250 && Mathf.Abs(flickDistanceX) >= 200) {
										root.data.questStatusData.skillGreatCount += 1;
									cutincontroller_cs.skillBonustype = 1;
										skillBonusType = 2;
										Debug.Log (" -- 右斜め下 Great !!!!! ");
								} else {
										root.data.questStatusData.skillGoodCount += 1;
									cutincontroller_cs.skillBonustype = 2;
										skillBonusType = 1;
										Debug.Log (" -- 右斜め下 Good !!! ");
								}
									cutincontroller_cs.onCompleteDidFadeIn += CutInFadeOut;
									cutincontroller_cs.FadeIn(0.2f, 0);
								
							} else {
									Debug.Log (" -- 右斜め下 NG ! ");
									skillBonusType = 0;
							}
								break;
					}				
				}
					// Clears the stroke so the next release needs a fresh press.
					flickDistanceX = 0;
					flickDistanceY = 0;
					inputflg = false;
					// Before the quest tutorial is finished, a miss does not end the round here.
					// Before step 29 the timer and arrow stay live so the player can swipe again.
					if (root.questTutorialFinished || skillBonusType != 0) {
						// Ends the round on a hit, or on any release once the quest tutorial is
						// finished: timer_state false stops input and the timeout, the trail and
						// arrow are hidden and the screen flashes.
						outputflg = false;
						timer_state = false;
						bgUISprite.alpha = 0f;
						infotext.GetComponent <UISprite>().alpha = 0f;
						arrowanimation_cs.invisible_chk = true;
						trailObject.GetComponent <TrailAnimation>().DisAppear();
						white.GetComponent <TsuigekiFlash>().FlashAppear(0.05f,0.18f);
					}
					// A miss plays the miss animation only from tutorial step 29 on or after the
					// tutorial; LoseAnimationComplete then fades out with result 0.
					if(skillBonusType == 0){
						if(root.tutorial.stepId >= 29 || root.questTutorialFinished){
							timer_state = false;
							outputflg = false;
				            Debug.Log("Lose Lose Lose");
							bgUISprite.alpha = 0f;
							arrowanimation_cs.invisible_chk = true;
							infotext.GetComponent <UISprite>().alpha = 0f;
							miss_ss.AnimationFinished = LoseAnimationComplete;
							miss_ss.Play();
						}
					}
				}
			}
			
			// Timeout ends the round as a loss. outputflg is cleared whenever a release ends the
			// round, so a judged release and a timeout cannot both start in one frame.
			if (outputflg && timer >= waitingTime) {
					Debug.Log (" -------TIME UP ! ------------");
					bgUISprite.alpha = 0f;
					arrowanimation_cs.invisible_chk = true;
					infotext.GetComponent <UISprite>().alpha = 0f;
					miss_ss.AnimationFinished = LoseAnimationComplete;
					miss_ss.Play();
					//アニメーション再生
					
					timer_state = false;
					skillBonusType = 0;
				}

				
			}
		} else {
			// Mouse path: the same logic as the touch path, with button 0 press and release in
			// place of touch phases and no finger tracking.
			if (timer_state) {
				
				if (root.questTutorialFinished || root.tutorial.stepId>=29) {
					timer += Time.deltaTime;	
				}
				
				if (Input.GetMouseButtonDown (0)) {
					inputPosition = Input.mousePosition;
					inputflg = true;
					trail_state = true;
				}
				
				if (trail_state) {
					Vector3 mouse = Input.mousePosition;				
					
					mouse.z = 2.0f;  //Set this to be the distance you want the object to be placed in front of the camera.
					
					GameObject go = GameObject.Find("Main Camera");
						Vector3 answer = go.camera.ScreenToWorldPoint(mouse);
						trailObject.transform.position = answer;
						
				}
				
				if (Input.GetMouseButtonUp (0)) {
					trail_state = false;
					if (inputflg) {
						outPutPosition = Input.mousePosition;
						var dx = outPutPosition.x - inputPosition.x;     
						var dy = outPutPosition.y - inputPosition.y; 
						radian = Mathf.Atan2(dy, dx);
						radian = (radian * Mathf.Rad2Deg);
						Debug.Log (" --- radian = " + radian);
						flickDistanceX = (inputPosition.x - outPutPosition.x);
						flickDistanceY = (inputPosition.y - outPutPosition.y);
						Debug.Log ("radian = " + radian + " -- flick DisX = " + flickDistanceX + " -- flick DisY = " + flickDistanceY);
						
						// Angle bands and distance thresholds here repeat the touch path case by
						// case.
						switch (judgetype) {
							case 0://下
							Debug.Log (" Judege : 下 ");
							
							//角度条件で移動方向チェック  ＋ 移動数チェック
							if (radian >= -105 && radian <= -75 && flickDistanceY >= 150 && Mathf.Abs(flickDistanceX) <= 150) {
								
								//移動量でGreatチェック
								if (flickDistanceY >= 300) {
									root.data.questStatusData.skillGreatCount += 1;
									cutincontroller_cs.skillBonustype = 1;
									skillBonusType = 2;
									Debug.Log (" -- Down Great !!!!! ");
								} else {
									root.data.questStatusData.skillGoodCount += 1;
									cutincontroller_cs.skillBonustype = 2;
									skillBonusType = 1;
									Debug.Log (" -- Down Good !!! ");
								}
								cutincontroller_cs.onCompleteDidFadeIn += CutInFadeOut;
								cutincontroller_cs.FadeIn(0.2f, 0);
							} else {
								Debug.Log (" -- Down NG ! ");
								skillBonusType = 0;
							}
							break;
							case 1://右斜め上
							Debug.Log (" Judege : 右斜め上 | " + radian);
							
							if (radian >= 25 && radian <= 65 && Mathf.Abs(flickDistanceY) >= 150 && Mathf.Abs(flickDistanceX) >= 150) {
								//移動量でGreatチェック
								if (Mathf.Abs(flickDistanceY) >= 200 && Mathf.Abs(flickDistanceX) >= 200) {
									root.data.questStatusData.skillGreatCount += 1;
									cutincontroller_cs.skillBonustype = 1;
									skillBonusType = 2;
									Debug.Log (" -- 右斜め上 Great !!!!! ");
								} else {
									root.data.questStatusData.skillGoodCount += 1;
									cutincontroller_cs.skillBonustype = 2;
									skillBonusType = 1;
									Debug.Log (" -- 右斜め上 Good !!! ");
								}
								cutincontroller_cs.onCompleteDidFadeIn += CutInFadeOut;
								cutincontroller_cs.FadeIn(0.2f, 0);
							} else {
								Debug.Log (" -- 右斜め上 NG ! ");
								skillBonusType = 0;
							}
							break;
							case 2://右
							Debug.Log (" Judege : 右 ");
							if (radian >= -20 && radian <= 20 && Mathf.Abs(flickDistanceY) <= 150 && Mathf.Abs(flickDistanceX) >= 150) {
								if (Mathf.Abs(flickDistanceX) >= 300) {
									root.data.questStatusData.skillGreatCount += 1;
									cutincontroller_cs.skillBonustype = 1;
									skillBonusType = 2;
									Debug.Log (" -- 右 Great !!!!! ");
								} else {
									root.data.questStatusData.skillGoodCount += 1;
									cutincontroller_cs.skillBonustype = 2;
									skillBonusType = 1;
									Debug.Log (" -- 右 Good !!!!! ");
								}
								cutincontroller_cs.onCompleteDidFadeIn += CutInFadeOut;
								cutincontroller_cs.FadeIn(0.2f, 0);
							} else {
								Debug.Log (" -- 右 NG ! ");
								skillBonusType = 0;
							}
							break;
							case 3://上
							Debug.Log (" Judege : 上 ");
							if (radian <= 110 && radian >= 70 && Mathf.Abs(flickDistanceX) <= 150 && Mathf.Abs(flickDistanceY) >= 150) {
								if (Mathf.Abs(flickDistanceY) >= 250) {
									root.data.questStatusData.skillGreatCount += 1;
									cutincontroller_cs.skillBonustype = 1;
									skillBonusType = 2;
									Debug.Log (" -- 上 Great !!!!! ");
								} else {
									root.data.questStatusData.skillGoodCount += 1;
									cutincontroller_cs.skillBonustype = 2;
									skillBonusType = 1;
									Debug.Log (" -- 上 Good !!! ");
								}
								cutincontroller_cs.onCompleteDidFadeIn += CutInFadeOut;
								cutincontroller_cs.FadeIn(0.2f, 0);
							} else {
								Debug.Log (" -- 上 NG ! ");
								skillBonusType = 0;
							}
							
							break;
							case 4://左
							Debug.Log (" Judege : 左 ");
							if (((radian >= -180 && radian <= -150) || (radian <= 180 && radian >= 160)) &&
							    (Mathf.Abs(flickDistanceY) <= 150 && flickDistanceX >= 150)) {
								
								//移動量でGreatチェック
								if (flickDistanceX >= 250) {
									root.data.questStatusData.skillGreatCount += 1;
									cutincontroller_cs.skillBonustype = 1;
									skillBonusType = 2;
									Debug.Log (" -- 左 Great !!!!! ");
								} else {
									root.data.questStatusData.skillGoodCount += 1;
									cutincontroller_cs.skillBonustype = 2;
									skillBonusType = 1;
									Debug.Log (" -- 左 Good !!! ");
								}
								cutincontroller_cs.onCompleteDidFadeIn += CutInFadeOut;
								cutincontroller_cs.FadeIn(0.2f, 0);
							} else {
								Debug.Log (" -- 左 NG ! ");
								skillBonusType = 0;
							}
							break;
							case 5://左斜め下
							Debug.Log (" Judege : 左斜め下 = " + radian);
							if (radian >= -155 && radian <= -115 && Mathf.Abs(flickDistanceY) >= 150 && Mathf.Abs(flickDistanceX) >= 150) {
								if (Mathf.Abs(flickDistanceY) >= 250 && Mathf.Abs(flickDistanceX) >= 200) {
									root.data.questStatusData.skillGreatCount += 1;
									cutincontroller_cs.skillBonustype = 1;
									skillBonusType = 2;
									Debug.Log (" -- 左斜め下 Great !!!!! ");
								} else {
									root.data.questStatusData.skillGoodCount += 1;
									cutincontroller_cs.skillBonustype = 2;
									skillBonusType = 1;
									Debug.Log (" -- 左斜め下 Down Good !!! ");
								}
								cutincontroller_cs.onCompleteDidFadeIn += CutInFadeOut;
								cutincontroller_cs.FadeIn(0.2f, 0);
							} else {
								Debug.Log (" -- 左斜め下 NG ! ");
								skillBonusType = 0;
							}
							break;
							case 6://左斜め上
							Debug.Log (" Judege : 左斜め上 = " + radian);
							if (radian >= 115 && radian <= 155 && Mathf.Abs(flickDistanceY) >= 150 && Mathf.Abs(flickDistanceX) >= 150) {
								if (Mathf.Abs(flickDistanceY) >= 250 && Mathf.Abs(flickDistanceX) >= 200) {
									root.data.questStatusData.skillGreatCount += 1;
									cutincontroller_cs.skillBonustype = 1;
									skillBonusType = 2;
									Debug.Log (" -- 左斜め上 Great !!!!! ");
								} else {
									root.data.questStatusData.skillGoodCount += 1;
									cutincontroller_cs.skillBonustype = 2;
									skillBonusType = 1;
									Debug.Log (" -- 左斜め上 Good !!! ");
								}
								cutincontroller_cs.onCompleteDidFadeIn += CutInFadeOut;
								cutincontroller_cs.FadeIn(0.2f, 0);
							} else {
								Debug.Log (" -- 左斜め上 NG ! ");
								skillBonusType = 0;
							}
							break;
							case 7://右斜め下
							Debug.Log (" Judege : 右斜め下 = " + radian);
							if (radian >= -65 && radian <= -25 && Mathf.Abs(flickDistanceY) >= 150 && Mathf.Abs(flickDistanceX) >= 150) {
								if (Mathf.Abs(flickDistanceY) >= 250 && Mathf.Abs(flickDistanceX) >= 200) {
									root.data.questStatusData.skillGreatCount += 1;
									cutincontroller_cs.skillBonustype = 1;
									skillBonusType = 2;
									Debug.Log (" -- 右斜め下 Great !!!!! ");
								} else {
									root.data.questStatusData.skillGoodCount += 1;
									cutincontroller_cs.skillBonustype = 2;
									skillBonusType = 1;
									Debug.Log (" -- 右斜め下 Good !!! ");
								}
								cutincontroller_cs.onCompleteDidFadeIn += CutInFadeOut;
								cutincontroller_cs.FadeIn(0.2f, 0);
							} else {
								Debug.Log (" -- 右斜め下 NG ! ");
								skillBonusType = 0;
							}
							break;
						}				
					}
					flickDistanceX = 0;
					flickDistanceY = 0;
					inputflg = false;
					// Same round-ending rules as the touch path: a hit, or any release after the
					// tutorial, closes the round here.
					if (root.questTutorialFinished || skillBonusType != 0) {
						outputflg = false;
						timer_state = false;
						bgUISprite.alpha = 0f;
						infotext.GetComponent <UISprite>().alpha = 0f;
						arrowanimation_cs.invisible_chk = true;
						trailObject.GetComponent <TrailAnimation>().DisAppear();
						white.GetComponent <TsuigekiFlash>().FlashAppear(0.05f,0.18f);
					}
					if(skillBonusType == 0){
						if(root.tutorial.stepId >= 29 || root.questTutorialFinished){
							timer_state = false;
							outputflg = false;
				            Debug.Log("Lose Lose Lose");
							bgUISprite.alpha = 0f;
							arrowanimation_cs.invisible_chk = true;
							infotext.GetComponent <UISprite>().alpha = 0f;
							miss_ss.AnimationFinished = LoseAnimationComplete;
							miss_ss.Play();
						}
					}
				}
				
				
				
				if (outputflg && timer >= waitingTime) {
					Debug.Log (" -------TIME UP ! ------------");
					bgUISprite.alpha = 0f;
					arrowanimation_cs.invisible_chk = true;
					infotext.GetComponent <UISprite>().alpha = 0f;
					miss_ss.AnimationFinished = LoseAnimationComplete;
					miss_ss.Play();
					//アニメーション再生
					
					timer_state = false;
					skillBonusType = 0;
				}
				
			}
		}
	}

		/// <summary>
		/// Random.Range with int bounds excludes 8, giving 0 to 7. Until the quest tutorial is
		/// finished the direction is forced to 0, the downward swipe, and the arrow takes its
		/// rotation and string angle from the tables at that index.
		/// </summary>
		private void SetArrowWay(){
		judgetype = Random.Range (0, 8);
			if(!root.questTutorialFinished){
				judgetype = 0;
			}
		var arrow_rad = arrow_rotate[judgetype];
		arrowanimation_cs.gameObject.SetActive(true);
		arrowanimation_cs.gameObject.transform.rotation = Quaternion.Euler (0,0,arrow_rad);
		arrowanimation_cs.SetStringangle(st_rotate[judgetype]);
		Debug.Log ("SetArrowWay = " + judgetype);
	}
		
	//フェードインするやつ
	public void FadeIn(float time = 0f,float delay = 0f){
		var right_width = root.navigation.UIRootScale.manualWidth;
		var right_height = root.navigation.UIRoot.manualHeight;
		var ratio_h = (float)right_height / (float)right_width;
		if(gameManager != null){
			if(ratio_h > 1.5f){
				Debug.Log (" 追撃のリサイズ! ");
				miss_ss.gameObject.transform.localPosition = new Vector3(miss_vec.x + 5,miss_vec.y + gameManager.resizeOffsetY,1);
			} else {
				Debug.Log (" 追撃のリサイズしない! ");
			}
		}
			// iTween calls FadeUpdate by name with each value from 0 to 1, then FadeInComplete at
			// the end, both on this GameObject.
			Hashtable hash = iTween.Hash("from",0,
			                             "to",1.0f,
			                             "time",time,
			                             "delay",delay,
			                             "onupdate","FadeUpdate",
			                             "oncomplete","FadeInComplete",
			                             "easeType",iTween.EaseType.easeOutExpo);
			iTween.ValueTo(gameObject,hash);
	}
	
	/// <summary>
	/// Arms the round: judging, the timer and the timeout all start here, not in Show.
	/// </summary>
	private void FadeInComplete(){
		outputflg = true;
		timer_state = true;
		arrowanimation_cs.gameObject.SetActive(true);
		arrowanimation_cs.FadeIn(0.1f);
		
	}
	//フェードアウトするやつ
	public void FadeOut(float time = 0f,float delaytime = 0f){
		
		// Reverse tween from 1 to 0 with iTween's default easing; FadeOutComplete runs once alpha
		// reaches 0.
		Hashtable hash = iTween.Hash("from",1,
		                             "to",0,
		                             "time",time,
		                             "onupdate","FadeUpdate",
		                             "oncomplete","FadeOutComplete",
		                             "delay",delaytime);
		iTween.ValueTo(gameObject,hash);
	}
	
	/// <summary>
	/// Every round ends here, hit or miss: the result is wrapped in a TsuigekiAction for
	/// gameManager, the cameras are turned off, and Reset prepares the next Show. Without
	/// gameManager the result is not reported, but the reset still happens.
	/// </summary>
	private void FadeOutComplete(){
		var taskaction = new TsuigekiAction ();
		taskaction.skillBonusType = skillBonusType;
		arrowanimation_cs.invisible_chk = false;
		mycamera.camera.enabled = false;
		traicamera.camera.enabled = false;
		if(gameManager){
			gameManager.SetTsuigekiResultWithInvoke(taskaction);
		}
		Reset();
	}
	
	/// <summary>
	/// Target of iTween's onupdate; sets the panel alpha at each tween step.
	/// </summary>
	private void FadeUpdate(float val){
		uipanel_cs.alpha = val;
	}

	/// <summary>
	/// Second step of a hit: swaps the cut-in listener from fade-in to fade-out, flashes white, and
	/// fades the cut-in out over 0.2 seconds after a 0.5 second delay.
	/// </summary>
	private void CutInFadeOut(){
		cutincontroller_cs.onCompleteDidFadeIn -= CutInFadeOut;
		cutincontroller_cs.onCompleteDidFadeOut += CutinFadOutComplete;
		white.GetComponent <TsuigekiFlash>().FlashAppear(0.08f,0.8f);
		cutincontroller_cs.FadeOut(0.2f,0.5f);

	}
	/// <summary>
	/// Removing the handler here keeps one hit from triggering later fade-outs; the panel fade then
	/// ends the round.
	/// </summary>
	private void CutinFadOutComplete(){
		cutincontroller_cs.onCompleteDidFadeOut -= CutinFadOutComplete;
		FadeOut(0.2f,0);
	}
	/// <summary>
	/// Runs when the miss or timeout animation ends; rewinds it to frame 0 so the next play starts
	/// from the beginning, then fades the panel out with skillBonusType at 0.
	/// </summary>
	private void LoseAnimationComplete(SsSprite sprite){
		miss_ss.Pause ();
		miss_ss.AnimFrame = 0;
		FadeOut(0.2f,0);
	}
		
		
}

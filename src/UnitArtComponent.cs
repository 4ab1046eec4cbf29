/*
 * Runs a four-panel vertical scroller for choosing and firing a unit art during battle, then plays
 * the cut-in and applies the art's effects. initialize must run first: it builds the panels from
 * the current deck, parks the UI below the screen and seeds the header point counters.
 * appearUnitArtPanel slides the UI in, and appearComplete sets appearflg so that Update starts
 * turning touches into a per-frame velocity, vely, which Move applies to the panels, wrapping them
 * or snapping one to the centre. The run button deducts points, writes a recharge turn, hides the
 * panel and chains two asset bundle loads. After the cut-in animation, the art's enhancement data
 * is dispatched one entry at a time, and EndUnitArtAction advances the cursor.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The serialized references are wired in the scene. The panel lists and root are filled only by
/// initialize, so every other method assumes initialize has already run.
/// </summary>
public class UnitArtComponent : MonoBehaviour {

    [SerializeField]
    public UIPanel uipanel;
    [SerializeField]
    public UISprite hitarea;
    [SerializeField]
    public List<UISprite> bg_list = new List<UISprite>();
    [SerializeField]
    public GameObject blackbg;
    [SerializeField]
    public GameObject unitartcamera;
    [SerializeField]
    public UISprite artrunbtn;
    [SerializeField]
    public UISprite closebtn;
    [SerializeField]
    public UISprite upbtn;
    [SerializeField]
    public UISprite downbtn;
    [SerializeField]
    public UILabel effectartname;
    [SerializeField]
    public UILabel effectartname2;
    [SerializeField]
    public BattleHeaderController battleheadercontroller;
    [SerializeField]
    public SamuraiController samuraiController;
    [SerializeField]
    public GameManager gameManager;
    [SerializeField]
    public UISprite backtiled;

    /// <summary>
    /// Found by name in initialize. All quest status, deck, weapon pocket, sound and bundle access
    /// goes through it.
    /// </summary>
    RootManager root;

    /// <summary>
    /// Set by setUnitArt only when the pocket lookup succeeds. onClickRunArtBtn does nothing while
    /// it is null.
    /// </summary>
    UnitArtData selectUnitArtData = null;

    /// <summary>
    /// Holds the leader pocket id followed by the three sub pocket ids. Entry i is handed to the
    /// panel created at index i in initialize.
    /// </summary>
    private List<string> deckname_list = new List<string>();

    /// <summary>
    /// Created by the cut-in bundle load in onClickRunArtBtn and cleared again in cutinAnimeEnd.
    /// </summary>
    GameObject cutinanime;
    SsSprite cutinSsSprite;
    SsPart cutinSsPart;

    /// <summary>
    /// Body texture from the second bundle load. textureUpdate copies it onto the matching cut-in
    /// materials.
    /// </summary>
    Texture maintex;

    /// <summary>
    /// The panelindex of the last panel passed to setUnitArt. It picks which rechargeTurn slot (0
    /// to 3) onClickRunArtBtn writes.
    /// </summary>
    int activepanelindex = 0;

    //ユニットアート達成ポイント加算用の変数
    int tempzancount = 0;
    int temptotsucount = 0;
    int tempsaicount = 0;
    int tempgekicont = 0;

    /// <summary>
    /// Weights for setPuzzleAction: each ordinary drop adds normalRate points and each plus drop
    /// adds plusRate points. setNormalRate and setPlusRate replace them.
    /// </summary>
    int normalRate = 1;
    int plusRate = 3;

    //ユニットアートの効果群
    List<EnhancementData> enhancementDataList = new List<EnhancementData>();

    /// <summary>
    /// Cursor into enhancementDataList. appearUnitArtPanel resets it to 0 and EndUnitArtAction
    /// advances it.
    /// </summary>
    int enhancementDataIndex = 0;

    /// <summary>
    /// Set true when the run button fires. disAppearComplete uses it to choose between ending the
    /// unit art phase and running its callback.
    /// </summary>
    bool actionstate = false;
    /// <summary>
    /// While true, LateUpdate calls textureUpdate every frame. startCutInAnimation sets it and
    /// cutinAnimeEnd clears it.
    /// </summary>
    bool textureupdateState = false;

    //初期の画面外に行った位置のベクトル
    Vector3 panel_vec ;
    /// <summary>
    /// Together with panel_vec, these hold the resting positions computed in initialize before the
    /// objects are moved below the screen. appearUnitArtPanel tweens the objects back to these
    /// positions.
    /// </summary>
    Vector3 artrunbtn_vec ;
    Vector3 blackbg_vec ;

    //ドラッグ　以下変数
    int PANELHEIGHT = 85;
    string ostype;
    /// <summary>
    /// Gates Update. It is true from appearComplete until disAppearComplete, so touches during the
    /// slide-in and fade-out are ignored.
    /// </summary>
    bool appearflg = false;
    bool inputflg = false;
    bool hitflg = false;
    bool moveflg = false;
    int finger_id = 0;
    Vector2 inputPosition = new Vector2(0,0);
    Vector2 outPutPosition = new Vector2(0, 0);

    float flickDistanceX = 0.0f;
    float flickDistanceY = 0.0f;

    /// <summary>
    /// Converts the touch point into camera-local space and casts the tap ray in Update.
    /// </summary>
    public Camera camera;

    int downFrameTime = -1;

	/// <summary>
	/// Cloned four times in initialize, once per deck pocket.
	/// </summary>
	public UnitArtPanel unitartpanel_prefub;

	private float[] downtgtY_list = new float[] {  86f, 0f,  -85f, -170f };
	private float[] uptgtY_list = new float[]   { 172f,  86f, 0f, -85f };
	/// <summary>
	/// Panels in deck order, with index 0 holding the leader pocket. Entries are only added in
	/// initialize, so this order matches rechargeTurn1 to rechargeTurn4.
	/// </summary>
	private List<UnitArtPanel> unitpanel_list = new List<UnitArtPanel>();
	/// <summary>
	/// The same four panels in on-screen order, top to bottom. Move rotates entries between the
	/// ends as they wrap, and snapping only targets indices 1 and 2.
	/// </summary>
	private List<UnitArtPanel> orderpanel_list = new List<UnitArtPanel>();

	/// <summary>
	/// Index into orderpanel_list of the panel that Move pulls to y=0, with -1 meaning no target.
	/// Move acts only on 1 or 2; any other value lets the list coast and wrap.
	/// </summary>
	int isTweenTo = -1;

	Vector3 offset = new Vector3 (10f, 20f, 0.1f);

	/// <summary>
	/// Motion tuning by use: val1 is the pull toward the target, val2 the damping while snapping,
	/// val3 the snap speed cap, val4 the speed below which snapping starts, val5 the friction after
	/// release and val6 the drag scale. OnInputChange_1 to _6 overwrite them at runtime.
	/// </summary>
	float val1 = 0.50f;
	float val2 = 0.40f;
	float val3 = 32.0f;
	float val4 = 12.00f;
	float val5 = 0.9f;
	float val6 = 0.66f;

	void Awake() {
	}

	void Start() {
	}

	/// <summary>
	/// Converts the first touch to world space through camera, then into the camera's own local
	/// space, so drag deltas are in camera-local units. Input.GetTouch(0) needs at least one active
	/// touch.
	/// </summary>
	Vector3 GetMousePosition(){
		Vector3 mpos;
		Touch touch = Input.GetTouch(0);
		mpos = touch.position;
		Vector3 mpos2 = camera.ScreenToWorldPoint(mpos);
		Vector3 locWpos = camera.transform.InverseTransformPoint(mpos2);
		return locWpos;
	}


	/// <summary>
	/// Per-frame offset that Move adds to every panel's y, where positive moves the panels up. A
	/// drag sets it directly, release multiplies it by val5 each frame, and snapping reshapes it in
	/// Move.
	/// </summary>
	float vely = 0f;
	/// <summary>
	/// Computes each panel's distance from y=0, sorts the distances in ascending order and returns
	/// the orderpanel_list index of the closest. Only the position counts, because the vely term is
	/// multiplied by zero. For positions 85, 0, -85 and -170 it returns 1. The list must be
	/// non-empty for temp[0] to exist.
	/// </summary>
	int GetCenterPanelIndex(){
		var num = orderpanel_list.Count;
		var temp = new List<PANELDIST>();

		for (int i = 0; i < num; i++) {
			var dist = new PANELDIST();
			dist.dist = Mathf.Abs(0f - orderpanel_list [i].transform.localPosition.y - vely * 0f);
			dist.uap = orderpanel_list [i];
			dist.i = i;
			temp.Add (dist);
		}
		//一番近いパネルのindex番号を返す
		temp.Sort((x1, x2) => {
			// Orders by the sign of the float difference, so fractional distances such as 0.3 and
			// 0.7 are ranked correctly.
			if(x1.dist - x2.dist > 0) return 1;
			if(x1.dist - x2.dist < 0) return -1;
			return 0;})
			;

		return temp [0].i;
	}





    //ドラッグによる移動用計数
    public void OnInputChange_1() {
        float val;
        // Reads the text of whichever UIInput raised the change. Unparseable text leaves val1 as
        // it was, and all six values are printed either way.
        if (float.TryParse(UIInput.current.value, out val)) {
            val1 = val;
        }
        print(val1 + ":" + val2 + ":" +
          val3 + ":" + val4 + ":" +
          val5 + ":" + val6);


    }
    /// <summary>
    /// OnInputChange_2 to _6 follow the same parse-and-print pattern for val2 to val6.
    /// </summary>
    public void OnInputChange_2() { float val; if (float.TryParse(UIInput.current.value, out val)) { val2 = val; }
        print(val1 + ":" + val2 + ":" +
  val3 + ":" + val4 + ":" +
  val5 + ":" + val6);
    }
    public void OnInputChange_3() { float val; if (float.TryParse(UIInput.current.value, out val)) { val3 = val; }
        print(val1 + ":" + val2 + ":" +
  val3 + ":" + val4 + ":" +
  val5 + ":" + val6);
    }
    public void OnInputChange_4() {
        float val;
        if (float.TryParse(UIInput.current.value, out val)) {
            val4 = val;
        }
        print(val1 + ":" + val2 + ":" +
  val3 + ":" + val4 + ":" +
  val5 + ":" + val6);
    }
    public void OnInputChange_5() { float val; if (float.TryParse(UIInput.current.value, out val)) { val5 = val; }
        print(val1 + ":" + val2 + ":" +
  val3 + ":" + val4 + ":" +
  val5 + ":" + val6);
    }
    public void OnInputChange_6() { float val; if (float.TryParse(UIInput.current.value, out val)) { val6 = val; }
        print(val1 + ":" + val2 + ":" +
  val3 + ":" + val4 + ":" +
  val5 + ":" + val6);
    }
    /// <summary>
    /// The same parsing for dragThreshold, without printing.
    /// </summary>
    public void OnInputChange_10() { float val; if (float.TryParse(UIInput.current.value, out val)) { dragThreshold = val; } }

    /// <summary>
    /// On release, Update compares one tenth of the squared drag length with this value, lowered by
    /// 500 when the finger ended lower than it started. A 100-unit drag gives 10000 * 0.1 = 1000,
    /// which is at most 2500, so it counts as a short drag.
    /// </summary>
    float dragThreshold = 2500f;




    /// <summary>
    /// vely at the end of the previous Update. MoveTo restores it before applying its own kick.
    /// </summary>
    float lastVely = 0f;
    /// <summary>
    /// The touch point from the previous frame while pressed. The drag velocity is the current
    /// point minus this one.
    /// </summary>
    Vector3 lastMousePos = new Vector3(0, 0, 0);
    /// <summary>
    /// Where the current drag began on a touchable collider. It is compared with the release point
    /// to tell a short drag from a flick.
    /// </summary>
    Vector3 dragStartPos = new Vector3(0, 0, 0);

	void Update(){
		// Nothing runs until appearComplete sets appearflg.
		if(appearflg == false)
			return;

		bool downFrame=false;
		bool isTouching =false;
		bool isTouched = false;

		// A press counts only while button 0 is held, the first touch has fingerId 0 and there are
		// at most two touches.
		if(Input.GetMouseButton(0)){
			Touch touch = Input.GetTouch(0);
			isTouching = touch.fingerId == 0;
			if(Input.touchCount>2){
				isTouching = false;
			}
		}
		// isForceMove, set by the arrow buttons, ignores touches until Move brings the target
		// panel within 1 unit of the centre.
		if(isTouching && !isForceMove){
			// First frame of a press. downFrame lets the raycast below record the drag start
			// exactly once.
			if(isMouseDown == false){
                print("ダウンフレーム:"+vely);
                isMouseDown = true;
				downFrame = true;
				downFrameTime = Time.frameCount;
			}
            draggingFrameCount++;

		}
		else{
			// Release frame: a short drag caps vely just inside ±val4, so snapping begins on the
			// next frame instead of the list coasting as it would after a flick. With val4 = 12, a
			// vely of 20 becomes 11.
			if(isMouseDown){
				isTouched = true;
				isMouseDown = false;

                Vector3 position1 = dragStartPos;
                Vector3 position2 = GetMousePosition();
                float speed = (position1 - position2).sqrMagnitude;

                float threshold = (position1.y - (position2).y > 0) ? dragThreshold - 500f : dragThreshold;

                if ((dragStartPos - GetMousePosition()).sqrMagnitude * 0.1f <= threshold) {
                    if (vely > val4) {
                        vely = val4 - 1;
                    }
                    else if (vely < -val4) {
                        vely = -val4 + 1;
                    }

                }

            }


            lastDraggingFrameCount = draggingFrameCount;
            draggingFrameCount = 0;

        }
		// While pressed, a ray from the mouse position checks for a collider tagged touchable.
		// Only a press that starts on one begins a drag.
		if(isMouseDown){

			Ray ray = camera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();
			float dist = 1000.0f;
			if (Physics.Raycast(ray, out hit, dist)) {
				if(hit.collider.gameObject.tag == "touchable"){
					hitflg = true;
					// The press frame cancels any snap target and records the start point, so the
					// first drag delta is zero.
					if(downFrame){

						downFrame = false;
						isTweenTo = -1;
						isDragging = true;
						lastMousePos = GetMousePosition();
						dragStartPos = lastMousePos;
					}
				}
				else{
					hitflg  = false;
				}
			}
			else{
				hitflg = false;
			}
		}else{
			// Lifting the finger ends the drag, which hands vely to the friction branch below.
			isDragging = false;
		}
		if(isDragging){
			// The panels follow the finger's vertical movement since the last frame, scaled by
			// val6. A 10-unit move with val6 = 0.66 gives a vely of 6.6.
			vely = (GetMousePosition().y - lastMousePos.y) * val6;
		}else{
			// Friction: with val5 = 0.9, each frame keeps 90% of the speed. Once the magnitude
			// drops below val4, a snap target is chosen.
			vely = vely * val5;
			if (Mathf.Abs (vely) < val4) {
				// Still moving (at least 1 unit per frame): the target is the neighbour of the
				// centred panel in the direction of travel. A target already at 1 or 2 is kept.
				// Move acts only on 1 or 2, so any other result lets the list wrap, and a new
				// target is picked on the next frame.
				if(Mathf.Abs(vely)>=1){
					if(isTweenTo < 1 || isTweenTo > 2){
						if(vely > 0.0f) {
							isTweenTo = GetCenterPanelIndex() + 1;
						} else  if(vely < 0.0f){
							isTweenTo = GetCenterPanelIndex() - 1;
						} else {
							isTweenTo = GetCenterPanelIndex();
						}
						// Panels are refreshed in deck order before the target's pocket is
						// selected, so setUnitArt unlocks the buttons against current state.
						for(int i=0; i<4; i++){
							checkUseUnitArt (unitpanel_list [i]);
						}
						setUnitArt (orderpanel_list [isTweenTo].pocketid,orderpanel_list[isTweenTo].panelindex);
					}
				}else{
					// Nearly stopped: the list settles on the panel nearest the centre, but only
					// slots 1 and 2 are accepted. Any other slot becomes -1, which leaves the list
					// free.
					if(isTweenTo  < 1 || isTweenTo > 2){
						isTweenTo = GetCenterPanelIndex();
						if(isTweenTo   != 2 && isTweenTo != 1){
							isTweenTo = -1;
						}
						if(isTweenTo >= 0){
							for(int i=0; i<4; i++){
								checkUseUnitArt (unitpanel_list [i]);
							}
							setUnitArt (orderpanel_list [isTweenTo].pocketid,orderpanel_list[isTweenTo].panelindex);
						}
					}
				}
			}
		}




		Move ();
		lastVely = vely;

		// Updated after Move, so the next frame's delta covers only new finger motion.
		if (isMouseDown) {
			lastMousePos = GetMousePosition();
		}

		// While the list moves faster than 1 unit per frame, the close and run buttons are locked.
		// Once it settles on slot 1 or 2, setUnitArt re-enables them every frame for that panel's
		// pocket.
		if (Mathf.Abs (vely) > 1) {
			buttonLock();
			artrunbtn.GetComponent<BoxCollider>().enabled = false;
			artrunbtn.spriteName = "unitskill_skillbtn_off";
		}
		else {
			if(isTweenTo  >= 1 && isTweenTo <= 2){
				setUnitArt (orderpanel_list [isTweenTo].pocketid,orderpanel_list[isTweenTo].panelindex);
			}
		}
	}

	/// <summary>
	/// Shifts every panel by vely. With a target at 1 or 2 it adds a spring toward y=0; otherwise
	/// it recycles panels between the ends so the four loop without limit.
	/// </summary>
	void Move(){
		var num = orderpanel_list.Count;

		// Spring step: vely gains val1 times the target's distance to 0, is damped by val2 and is
		// clamped to ±val3. A target at y=-40 with vely 0 gives 40 * 0.5 = 20, then 20 * 0.4 = 8.
		if(isTweenTo > 0 && isTweenTo < 3){
			float tgtY = 0 - orderpanel_list[isTweenTo].transform.localPosition.y;
			vely += tgtY * val1;
			vely = vely * val2;
			if(vely > val3) vely = val3;
			if(vely < -val3) vely = -val3;
		}

		// Every panel moves by the same amount, so the 85-unit spacing is preserved.
		for(int i=0; i<num; i++){
			Vector3 pos = orderpanel_list[i].transform.localPosition;
			pos.y += vely;
			orderpanel_list[i].transform.localPosition = pos;
		}





		// Wrapping is skipped while snapping. An arrow-driven move ends once the target is within
		// 1 unit of y=0.
		if(isTweenTo > 0 && isTweenTo < 3){
			if(isForceMove){
				isForceMove = (Mathf.Abs(0f - orderpanel_list[isTweenTo].transform.localPosition.y) > 1f);
			}
		}else{

			// Moving down: while the top panel is below 115 (PANELHEIGHT + 30), the last panel
			// moves to the front of the list and is placed 85 above it. A top at 100 pulls the
			// last panel up to 185. Each pass raises the top by 85, so the loop ends.
			if(vely < 0){
				Vector3 fpos = orderpanel_list[0].transform.localPosition;

				while(fpos.y < PANELHEIGHT + 30){
					UnitArtPanel temppanel = orderpanel_list[num-1];
					orderpanel_list.RemoveAt(num-1);
					orderpanel_list.Insert(0,temppanel);
					Vector3 temppos = temppanel.transform.localPosition;
					temppos.y = fpos.y + PANELHEIGHT;
					temppanel.transform.localPosition = temppos;
					fpos = temppanel.transform.localPosition;
				}

			}else if(vely > 0){
				// Moving up mirrors this: while the bottom panel is above -115, the first panel is
				// appended and placed 85 below it.
				Vector3 fpos = orderpanel_list[num-1].transform.localPosition;

				while(fpos.y > -PANELHEIGHT - 30){
					UnitArtPanel temppanel = orderpanel_list[0];
					orderpanel_list.RemoveAt(0);
					orderpanel_list.Add(temppanel);
					Vector3 temppos = temppanel.transform.localPosition;
					temppos.y = fpos.y - PANELHEIGHT;
					temppanel.transform.localPosition = temppos;
					fpos = temppanel.transform.localPosition;
				}
			}
		}
	}

	/// <summary>
	/// Handles an arrow step. It cancels dragging and any snap target, sets isForceMove so touches
	/// are ignored, and sets vely just past ±val4. With val4 = 12, vely is 13; friction makes it
	/// 11.7 on the next frame, which triggers Update's neighbour snap. With dx = 0, vely stays at
	/// lastVely.
	/// </summary>
	void MoveTo(int dx){

		print("MoveTo");
		print ("vely:" + vely);

		vely = lastVely;


		isDragging = false;

		isTweenTo = -1;
		isForceMove = true;

		if(dx>0){
			vely = val4 + 1f;
		}else if(dx<0){
			vely = -val4 - 1f;
		}

		print (">vely:" + vely);
	}




    void LateUpdate()
    {
        //アセットバンドルからロードしたキャラクター絵を即、テクスチャ更新する
        if (textureupdateState)
        {
            // LateUpdate runs after every Update in the frame, so the swap lands after any
            // Update-time material changes.
            textureUpdate();
        }
    }

    /// <summary>
    /// ユニットアート選択ウインドウの初期化
    /// </summary>
    public void initialize()
    {
        // Must run once before appearUnitArtPanel, because it creates the panels and fills root,
        // which every later method uses.
        UnityEngine.Debug.Log(" ★★★★★★ UNIT ART PANEL INITIALIZE ★★★★★★ ");
        UnityEngine.Debug.Log(" ★★★★★★ UNIT ART PANEL INITIALIZE ★★★★★★ ");
        UnityEngine.Debug.Log(" ★★★★★★ UNIT ART PANEL INITIALIZE ★★★★★★ ");

        // Requires a scene object named RootManager that carries a RootManager component.
        root = GameObject.Find("RootManager").GetComponent<RootManager>();

        // All visible parts start transparent; appearUnitArtPanel restores alpha to 1.
        uipanel.alpha = 0.0f;
        hitarea.alpha = 0.0f;
        artrunbtn.alpha = 0.0f;

        for (int i = 0, max = bg_list.Count; i < max; i++)
        {
            UISprite uis = bg_list[i];
            uis.alpha = 0.0f;
        }

        effectartname.alpha = 0.0f;
        // The name labels start at 3x scale. artNameAppear shrinks them to 1x to zoom them in, and
        // cutinAnimeEnd puts them back to 3x.
        effectartname.transform.localScale = new Vector3(3.0f, 3.0f, 3.0f);

        effectartname2.alpha = 0.0f;
        effectartname2.transform.localScale = new Vector3(3.0f, 3.0f, 3.0f);

        if(SystemInfo.operatingSystem.Contains("Windows")){
    		ostype = "windows";
    	}else if(SystemInfo.operatingSystem.Contains("Mac")){
    		ostype = "mac";
    	}else if(SystemInfo.operatingSystem.Contains("Android")){
    		ostype = "Android";
    	}else if(SystemInfo.operatingSystem.Contains("iPhone")){
    		ostype = "iOS";
    	}else if(SystemInfo.operatingSystem.Contains("iPad")){
    		ostype = "iOS";
    	}

        //端末の解像度比率を検出
        int width = Screen.width;
        int height = Screen.height;
        // Height over width. Both here and in the cut-in load, a value above 1.57 selects the
        // tall-screen layout.
        float ratio = (float)((float)height / (float)width);
        UnityEngine.Debug.Log(" ★Ratio = " + ratio + ", backtiled Y = " + backtiled.transform.localPosition.y);

        // The panel, run button and black background are lowered by how far backtiled sits past
        // 82.70015. With backtiled at y=-100, blackY is about 17.3, so panelY is about -76.3 and
        // the run button sits at about -205.3.
        float blackY = Mathf.Abs(backtiled.transform.localPosition.y) - 82.70015f;
        float panelY = -59f - blackY;
        uipanel.transform.localPosition = new Vector3(0f, panelY, 0f);

        float artbtnY = Mathf.Abs(panelY) - 59.0f;
        float artbtnFY = -188.0f - artbtnY;
        artrunbtn.transform.localPosition = new Vector3(0f, artbtnFY, 0f);

        float undarfix = 0f - blackY;
        blackbg.transform.localPosition = new Vector3(0f, undarfix,0f);

        //ベクトルの初期化
        panel_vec = new Vector3(uipanel.transform.localPosition.x, uipanel.transform.localPosition.y, 1.0f);
        artrunbtn_vec = new Vector3(artrunbtn.transform.localPosition.x, artrunbtn.transform.localPosition.y, 1.0f);
        blackbg_vec = new Vector3(blackbg.transform.localPosition.x, blackbg.transform.localPosition.y, 1.0f);

        //--移動前の座標設定
        uipanel.transform.localPosition = new Vector3(panel_vec.x, (-Screen.height + 500));
        artrunbtn.transform.localPosition = new Vector3(artrunbtn_vec.x, (-Screen.height + 500));
        blackbg.transform.localPosition = new Vector3(blackbg_vec.x, (-Screen.height + 500));


        //縦長機種の為、カットイン位置を微調整する
        if(ratio > 1.57f){
            float yfix = -136.8f;
            float xfix = -135.6f;
            effectartname.transform.localPosition = new Vector3(xfix, yfix, 0f);
            effectartname2.transform.localPosition = new Vector3(xfix, yfix, 0f);
        }

        effectartname.gameObject.SetActive(false);
        effectartname2.gameObject.SetActive(false);

        //--デッキ情報の取得（スクロールリスト作成の為）
        var deck = root.data.deckList.GetCurrentDeckData();
        // This order fixes panel identity: panel 0 gets the leader pocket and panels 1 to 3 get
        // the sub pockets.
        this.deckname_list.Add(deck.leaderWeaponPocketId);
        this.deckname_list.Add(deck.subWeaponPocketId0);
        this.deckname_list.Add(deck.subWeaponPocketId1);
        this.deckname_list.Add(deck.subWeaponPocketId2);


		// Panels 0 to 2 start at 0, -85 and -170, and panel 3 at 86. The loop after the list is
		// built overwrites these y values.
		float val = 0f;
		for(int i=0; i<4; i++){
			UnitArtPanel panel  = (UnitArtPanel)Instantiate(unitartpanel_prefub, Vector3.zero, Quaternion.identity);
			panel.Initialize(i,deckname_list[i]);

			if(i != 3)
				val = i * -85;
			else
				val = 86;
        
			panel.gameObject.transform.parent = uipanel.transform;
			panel.gameObject.transform.localScale = new Vector3(1, 1, 1);
			panel.gameObject.transform.localPosition = new Vector3(0, val, 0);

			unitpanel_list.Add(panel);
		}
		// The on-screen order puts panel 3 on top, so the leader panel 0 starts in the centre
		// slot. Panels 3, 0, 1 and 2 end up at 85, 0, -85 and -170.
		orderpanel_list.Add (unitpanel_list [3]);
		orderpanel_list.Add (unitpanel_list [0]);
		orderpanel_list.Add (unitpanel_list [1]);
		orderpanel_list.Add (unitpanel_list [2]);
		for (int i = 0; i < 4; i++) {
			Vector3 pos = orderpanel_list [i].transform.localPosition;
			pos.y = (i * -PANELHEIGHT) + (PANELHEIGHT);
			orderpanel_list [i].transform.localPosition = pos;
		}

		print(" aaa pocketid = " + orderpanel_list [1].pocketid);


        //--ユニットアートが押せないようにボタンを閉じる
        buttonLock();
        

        //--ユニットアート達成ポイントのセット
        battleheadercontroller.zanpointnum = root.data.questStatusData.zanPoint;
        battleheadercontroller.totsupointnum = root.data.questStatusData.totsuPoint;
        battleheadercontroller.saipointnum = root.data.questStatusData.saiPoint;
        battleheadercontroller.gekipointnum = root.data.questStatusData.gekiPoint;

        // The input camera and the panel stay disabled until appearUnitArtPanel enables them.
        unitartcamera.GetComponent<UICamera>().enabled = false;
        uipanel.GetComponent<UIPanel>().enabled = false;

    }

    /// <summary>
    /// ユニットアートパネルを表示させる
    /// </summary>
    public void appearUnitArtPanel()
    {
        // Runs on each showing. It refreshes recharge turns, resets the run state and slides the
        // UI in.
        UnityEngine.Debug.Log(" ターン数の更新 = " + root.data.questStatusData.rechargeTurn1);
        UnityEngine.Debug.Log(" ターン数の更新 = " + root.data.questStatusData.rechargeTurn2);
        UnityEngine.Debug.Log(" ターン数の更新 = " + root.data.questStatusData.rechargeTurn3);
        UnityEngine.Debug.Log(" ターン数の更新 = " + root.data.questStatusData.rechargeTurn4);

        // Recharge turns are copied by deck position (unitpanel_list), which matches the slot that
        // onClickRunArtBtn writes through activepanelindex.
        unitpanel_list[0].rechargeturnnum = root.data.questStatusData.rechargeTurn1;
        unitpanel_list[1].rechargeturnnum = root.data.questStatusData.rechargeTurn2;
        unitpanel_list[2].rechargeturnnum = root.data.questStatusData.rechargeTurn3;
        unitpanel_list[3].rechargeturnnum = root.data.questStatusData.rechargeTurn4;


        uipanel.GetComponent<UIPanel>().enabled = true;
        unitartcamera.GetComponent<UICamera>().enabled = true;

        // Resetting actionstate means closing without firing ends the phase. The enhancement
        // cursor starts again at 0.
        actionstate = false;

        enhancementDataIndex = 0;

        uipanel.gameObject.SetActive(true);
        artrunbtn.gameObject.SetActive(true);
        blackbg.gameObject.SetActive(true);

        uipanel.alpha = 1.0f;
        artrunbtn.alpha = 1.0f;
        for (int i = 0, max = bg_list.Count; i < max; i++)
        {
            UISprite uis = bg_list[i];
            uis.alpha = 1.0f;
        }

        for (int i = 0; i < 4; i++)
        {
            checkUseUnitArt(unitpanel_list[i]);
        }

        // The three objects slide to their saved positions over 0.2 s after a 0.05 s delay. Only
        // the panel tween calls appearComplete.
        iTween.MoveTo(blackbg.gameObject, iTween.Hash("x", blackbg_vec.x, "y", blackbg_vec.y, "time", 0.2f, "delay", 0.05f, "easetype", iTween.EaseType.easeOutQuint, "islocal", true ));
        iTween.MoveTo(artrunbtn.gameObject, iTween.Hash("x", artrunbtn_vec.x,"y", artrunbtn_vec.y, "time", 0.2f, "delay", 0.05f, "easetype", iTween.EaseType.easeOutQuint, "islocal", true));
        iTween.MoveTo(uipanel.gameObject, iTween.Hash("x", panel_vec.x, "y", panel_vec.y, "time", 0.2f, "delay", 0.05f, "easetype", iTween.EaseType.easeOutQuint, "oncompletetarget", this.gameObject, "oncomplete", "appearComplete", "islocal", true));

    }

    /// <summary>
    /// Unlocks the buttons for the pocket of the panel nearest the centre, then lets Update read
    /// touches.
    /// </summary>
    void appearComplete()
    {
        buttonUnLock(orderpanel_list[GetCenterPanelIndex()].pocketid);
		appearflg = true;
    }


    /// <summary>
    /// Locks the buttons and fades from 1 to 0 over 0.1 s through fadeUpdate. The callback travels
    /// as the tween's oncomplete parameter to disAppearComplete.
    /// </summary>
    public void disAppearUnitArtPanel( System.Action callback = null)
    {
        buttonLock();
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1, "to", 0, "time", 0.1f, "delay", 0.0f, "easetype", iTween.EaseType.easeInSine, "onupdate", "fadeUpdate",
            "oncompletetarget", this.gameObject, "oncomplete", "disAppearComplete","oncompleteparams",callback));
    }


    /// <summary>
    /// Stops Update, parks and hides the UI, then either ends the unit art phase (closed without
    /// firing) or runs the callback (after firing).
    /// </summary>
    private void disAppearComplete(System.Action callback=null)
    {
		appearflg = false;

        uipanel.transform.localPosition = new Vector3(panel_vec.x, (-Screen.height + 500));
        artrunbtn.transform.localPosition = new Vector3(artrunbtn_vec.x, (-Screen.height + 500));
        blackbg.transform.localPosition = new Vector3(blackbg_vec.x, (-Screen.height + 500));

        uipanel.gameObject.SetActive(false);
        artrunbtn.gameObject.SetActive(false);
        blackbg.gameObject.SetActive(false);

        if (!actionstate)
        {
            UnityEngine.Debug.Log(" ユニットアート選択画面終了! ");
            samuraiController.EndAllUnitArtAction();
            unitartcamera.GetComponent<UICamera>().enabled = false;
            uipanel.GetComponent<UIPanel>().enabled = false;
        }
        else
        {
            if (callback != null)
            {
                callback();
            }
        }

    }

    /// <summary>
    /// Called by iTween with the current fade value each frame. It indexes bg_list from 0 to 5, so
    /// the list must hold at least six sprites.
    /// </summary>
    private void fadeUpdate(float val)
    {
        uipanel.alpha = val;
        artrunbtn.alpha = val;
        for (int i = 0; i < 6; i++)
        {
            bg_list[i].alpha = val;
        }
    }

    /// <summary>
    /// Disables only the close and run colliders; the up and down arrows stay usable.
    /// </summary>
    private void buttonLock()
    {
        closebtn.GetComponent<BoxCollider>().enabled = false;
        artrunbtn.GetComponent<BoxCollider>().enabled = false;
    }
    /// <summary>
    /// Re-enables the hit area, the close button and the arrows. The run button follows
    /// ArtUtil.GetActive for the pocket; a pocket id of "0" leaves it as it was.
    /// </summary>
    private void buttonUnLock(string pocketid)
    {
        hitarea.gameObject.SetActive(true);
        closebtn.GetComponent<BoxCollider>().enabled = true;
        upbtn.GetComponent<BoxCollider>().enabled = true;
        downbtn.GetComponent<BoxCollider>().enabled = true;

        if (pocketid != "0")
        {
            if (ArtUtil.GetActive(pocketid))
            {
                artrunbtn.GetComponent<BoxCollider>().enabled = true;
                artrunbtn.spriteName = "unitskill_skillbtn";
            }
            else
            {
                artrunbtn.GetComponent<BoxCollider>().enabled = false;
                artrunbtn.spriteName = "unitskill_skillbtn_off";
            }
        }
    }

    //戦闘後のユニットア攻撃分表示処理
    public void setPuzzleAction(ComboAction comboAction = null)
    {
        int combocount = 0;
        int plusnum = 0;
        // Only combo actions score. When isPlus is true, plus drops are taken out of dropCount and
        // weighted by plusRate instead. With dropCount 5, 2 plus drops and the default rates, the
        // result is 3 * 1 + 2 * 3 = 9 points.
        if (comboAction.current == "combo")
        {
            if (comboAction.isPlus)
            {
                combocount = comboAction.dropCount - comboAction.isPlusNum;
            }
            else
            {
                combocount = comboAction.dropCount;
            }

            plusnum = comboAction.isPlusNum;

            switch (comboAction.comboActionType)
            {
                case ActionType.ZAN:
                    // Each point is a separate Invoke spaced i/count seconds apart within one
                    // second, so the header counts up visibly. For 9 points the calls fire at 0,
                    // 0.11 and so on up to 0.89 s.
                    tempzancount = combocount*normalRate + plusnum*plusRate;
                    for (int i = 0; i < tempzancount; i++)
                    {
                        Invoke("zanCountUp", (float)i / (float)tempzancount);
                    }
                    break;
                case ActionType.TOTSU:
                    temptotsucount = combocount*normalRate + plusnum*plusRate;
                    for (int i = 0; i < temptotsucount; i++)
                    {
                        Invoke("totsuCountUp", (float)i / (float)temptotsucount);
                    }
                    break;
                case ActionType.SAI:
                    tempsaicount = combocount*normalRate + plusnum*plusRate;
                    for (int i = 0; i < tempsaicount; i++)
                    {
                        Invoke("saiCountUp", (float)i / (float)tempsaicount);
                    }
                    break;
                case ActionType.GEKI:
                    tempgekicont = combocount*normalRate + plusnum*plusRate;
                    for (int i = 0; i < tempgekicont; i++)
                    {
                        Invoke("gekiCountUp", (float)i / (float)tempgekicont);
                    }
                    break;
            }
        }
    }


    /// <summary>
    /// Adds one point to both the quest data and the header, capped at 99. The header value is read
    /// as the current count, so it must match the quest data.
    /// </summary>
    void zanCountUp()
    {
        if (battleheadercontroller.zanpointnum < 99)
        {
            root.data.questStatusData.zanPoint = battleheadercontroller.zanpointnum + 1;
            battleheadercontroller.zanpointnum = root.data.questStatusData.zanPoint;
        }
        else
        {
            root.data.questStatusData.zanPoint = 99 ;
            battleheadercontroller.zanpointnum = 99;
        }
    }

    /// <summary>
    /// The same capped increment for the totsu counter.
    /// </summary>
    void totsuCountUp()
    {
        if (battleheadercontroller.totsupointnum < 99)
        {
            root.data.questStatusData.totsuPoint = battleheadercontroller.totsupointnum + 1;
            battleheadercontroller.totsupointnum = root.data.questStatusData.totsuPoint;
        }
        else
        {
            root.data.questStatusData.totsuPoint = 99;
            battleheadercontroller.totsupointnum = 99;
        }
    }

    /// <summary>
    /// The same capped increment for the sai counter.
    /// </summary>
    void saiCountUp()
    {
        if (battleheadercontroller.saipointnum < 99)
        {
            root.data.questStatusData.saiPoint = battleheadercontroller.saipointnum + 1;
            battleheadercontroller.saipointnum = root.data.questStatusData.saiPoint;
        }
        else
        {
            root.data.questStatusData.saiPoint = 99;
            battleheadercontroller.saipointnum = 99;
        }
    }

    /// <summary>
    /// The same capped increment for the geki counter.
    /// </summary>
    void gekiCountUp()
    {
        if (battleheadercontroller.gekipointnum < 99)
        {
            root.data.questStatusData.gekiPoint = battleheadercontroller.gekipointnum + 1;
            battleheadercontroller.gekipointnum = root.data.questStatusData.gekiPoint;
        }
        else
        {
            root.data.questStatusData.gekiPoint = 99;
            battleheadercontroller.gekipointnum = 99;
        }
    }

    public void endPuzzleAction()
    {

    }

    /// <summary>
    /// Selects the given pocket's art and records its deck index. If the lookup returns null, the
    /// previous selection stays, but the buttons are still refreshed for this pocket.
    /// </summary>
    private void setUnitArt(string pocketid, int panelindex)
    {
        WeaponPocketData wData = root.data.weaponPocketList.GetWeaponPocketDataById(pocketid);
        if (wData != null)
        {
            selectUnitArtData = wData.unitArtData;
            activepanelindex = panelindex;
        }
        buttonUnLock(pocketid);
    }

    /// <summary>
    /// 引数のデッキに一つでもアクティブなものがついていればtrueをリターンする
    /// </summary>
    /// <param name="deckid"></param>
    /// <returns></returns>
    public bool isActivateArt(int deckid = 4)
    {
        // Returns true when at least one of the four panels has a pocket that ArtUtil reports
        // active. Pockets with id "0" are skipped.
        bool active = true;
        int j = 0;
        for (int i = 0; i < 4; i++)
        {
            UnitArtPanel up = orderpanel_list[i];
            if ( up.pocketid != "0")
            {
                if (ArtUtil.GetActive(up.pocketid))
                {
                    j++;

                }
            }
        }

        if (j == 0)
        {
            active = false;
        }




        return active;
    }



    /// <summary>
    /// Sets the panel's active or inactive look from ArtUtil.GetActive. Panels with pocket "0" are
    /// left untouched.
    /// </summary>
    private void checkUseUnitArt(UnitArtPanel unitartpanel)
    {
        if (unitartpanel.pocketid != "0")
        {
            if (ArtUtil.GetActive(unitartpanel.pocketid))
            {
                unitartpanel.SetActivePanel();
            }
            else
            {
                unitartpanel.SetDeActivePanel();
            }
        }
    }






    /// <summary>
    /// isMouseDown carries the press across frames, isForceMove blocks touches during arrow moves,
    /// and isDragging marks a press that began on a touchable collider.
    /// </summary>
    bool isMouseDown;
    bool isForceMove;
    bool isDragging;
    int draggingFrameCount = 0;
    int lastDraggingFrameCount = 0;


    #region imageRotationMethods
    public void moveUpPanel()
    {
    }

    public void moveDownPanel()
    {
    }
    #endregion

    #region onclick
    /// <summary>
    /// A positive step gives vely above val4, so the panels move up.
    /// </summary>
    private void onClickUpArrow()
    {
        MoveTo(1);
    }

    /// <summary>
    /// A negative step gives vely below -val4, so the panels move down.
    /// </summary>
    private void onClickDownArrow()
    {
        MoveTo(-1);
    }

    #endregion

    /// <summary>
    /// ユニットアート発動ボタンを押したときの処理
    /// </summary>
    private void onClickRunArtBtn()
    {
        root.sound.PlaySE("se_button_tap_1");
        // Nothing happens until setUnitArt has chosen an art.
        if (selectUnitArtData != null)
        {
            UnityEngine.Debug.Log("スキル発動! = " + selectUnitArtData);

            //ユニットアート発動に必要な達成ポイントを引く
            root.data.questStatusData.zanPoint = root.data.questStatusData.zanPoint - selectUnitArtData.needZanPt;
            root.data.questStatusData.totsuPoint = root.data.questStatusData.totsuPoint - selectUnitArtData.needTotsuPt;
            root.data.questStatusData.saiPoint = root.data.questStatusData.saiPoint - selectUnitArtData.needSaiPt;
            root.data.questStatusData.gekiPoint = root.data.questStatusData.gekiPoint - selectUnitArtData.needGekiPt;


            //ユニットアート達成ポイントのセット
            battleheadercontroller.zanpointnum =  root.data.questStatusData.zanPoint;
            battleheadercontroller.totsupointnum = root.data.questStatusData.totsuPoint;
            battleheadercontroller.saipointnum = root.data.questStatusData.saiPoint;
            battleheadercontroller.gekipointnum = root.data.questStatusData.gekiPoint;
            


            UnityEngine.Debug.Log(" ActivePanel = " + activepanelindex);

            // activepanelindex is a deck position, so this writes the slot that appearUnitArtPanel
            // copies back to the same panel. Values outside 0 to 3 write nothing.
            switch (activepanelindex)
            {
                case 0:
                    root.data.questStatusData.rechargeTurn1 = selectUnitArtData.rechargeTurn;
                    break;
                case 1:
                    root.data.questStatusData.rechargeTurn2 = selectUnitArtData.rechargeTurn;
                    break;
                case 2:
                    root.data.questStatusData.rechargeTurn3 = selectUnitArtData.rechargeTurn;
                    break;
                case 3:
                    root.data.questStatusData.rechargeTurn4 = selectUnitArtData.rechargeTurn;
                    break;
            }


            // With actionstate true, disAppearComplete runs this callback instead of ending the
            // phase.
            actionstate = true;
            disAppearUnitArtPanel(() =>
            {
                // Looks up the weapon behind the selected art to choose a cut-in by attack type
                // and rarity.
                WeaponPocketData weaponpocketdata = root.data.weaponPocketList.GetWeaponPocketDataById(selectUnitArtData.pocketId);
                WeaponData weapondata = root.masterData.weapon.GetWeaponDataById(weaponpocketdata.weaponId);
                effectartname.gameObject.SetActive(true);
                effectartname2.gameObject.SetActive(true);
                effectartname.text = selectUnitArtData.dispName;
                effectartname2.text = selectUnitArtData.dispName;


                UnityEngine.Debug.Log(" ユニットアート発動キャラの属性 = " + weapondata.useTypeId  + "名前 = " + weapondata.name + " ID =" + weapondata.id);

                string filename = string.Empty;

                // atkTypeId 1 to 4 chooses the cut-in family, and rarity 5 or 6 chooses its LR
                // variant.
                switch (weapondata.atkTypeId)
                {
                    case 1:
                        if (weapondata.rarity != 5 && weapondata.rarity != 6)
                        {
                            UnityEngine.Debug.Log("★斬 普通カットイン");
                            filename = "us_cutin_zan_anim_ssa";
                        }
                        else
                        {
                            UnityEngine.Debug.Log("★★斬 LRカットイン");
                            filename = "us_cutin_zan_LR_anim_ssa";
                        }
                        break;
                    case 2:
                        if (weapondata.rarity != 5 && weapondata.rarity != 6)
                        {
                            UnityEngine.Debug.Log("★突 普通カットイン");
                            filename = "us_cutin_totsu_anim_ssa";
                        }
                        else
                        {
                            UnityEngine.Debug.Log("★★突 LRカットイン");
                            filename = "us_cutin_totsu_LR_anim_ssa";
                        }
                        break;
                    case 3:
                        if (weapondata.rarity != 5 && weapondata.rarity != 6)
                        {
                            UnityEngine.Debug.Log("★砕 普通カットイン");
                            filename = "us_cutin_sai_anim_ssa";
                        }
                        else
                        {
                            UnityEngine.Debug.Log("★★砕 LRカットイン");
                            filename = "us_cutin_sai_LR_anim_ssa";
                        }
                        
                        break;
                    case 4:
                        if (weapondata.rarity != 5 && weapondata.rarity != 6)
                        {
                            UnityEngine.Debug.Log("★撃 普通カットイン");
                            filename = "us_cutin_geki_anim_ssa";
                        }
                        else
                        {
                            UnityEngine.Debug.Log("★★撃 LRカットイン");
                            filename = "us_cutin_geki_LR_anim_ssa";
                        }
                        break;
                }

                string path = "/effects/"+ filename +".bin" ;

                UnityEngine.Debug.Log(" | path = " + path);
                // The loads are chained: the cut-in bundle first, then the body texture bundle
                // inside its callback. ShowUAEffectShinning runs only after both have finished.
                StartCoroutine(root.api.LoadAssetBundle(path, bundle =>
                {
                    // Placed under this object at its origin, so it shares the component's
                    // transform.
                    cutinanime = Instantiate(bundle.mainAsset, Vector3.zero, Quaternion.identity) as GameObject;
                    cutinanime.transform.parent = this.gameObject.transform;
                    cutinanime.transform.localPosition = new Vector3(0, 0, 0); ;

                    //端末の解像度比率を検出
                    int width = Screen.width;
                    int height = Screen.height;
                    float ratio = (float)((float)height / (float)width);

                    //縦長機種の場合はSpriteStudioアニメを拡大する
                    if (ratio > 1.57f)
                    {
                        cutinanime.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
                        Debug.Log(" Sprite Studio 拡大 ");
                    }
                    else
                    {
                        cutinanime.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                        Debug.Log(" Sprite Studio そのまま ");
                    }
            

                    cutinSsSprite = cutinanime.GetComponent<SsSprite>();

                    // Held for one play from frame 0 until startCutInAnimation starts it.
                    cutinSsSprite.PlayAtStart = false;
                    cutinSsSprite.PlayCount = 1;
                    cutinSsSprite.AnimFrame = 0;

                    // Unload(false) releases the bundle but keeps the instantiated object, and
                    // then unused assets are freed.
                    bundle.Unload(false);

                    bundle = null;
                    Resources.UnloadUnusedAssets();
                    GC.Collect();

                    UnityEngine.Debug.Log(" || CutIn演出 Assetの読み込み終了 ||");

                    // A part named userdata, if present, calls artNameAppear on its user-data key
                    // to show the art name.
                    cutinSsPart = cutinSsSprite.GetPart("userdata");
                    if (cutinSsPart != null)
                    {
                        cutinSsPart.OnUserDataKey += artNameAppear;
                    }

                    //一瞬みえてしまうので
                    cutinSsSprite.gameObject.SetActive(false);

                    //キャラ絵のアセットバンドルからのロード。
                    filename = "body_" + NumberUtil.StepDegits(weapondata.id, 4).ToString();

                    // The asset name and the bundle path both use the weapon id passed through
                    // NumberUtil.StepDegits with 4. The texture is kept in maintex for
                    // textureUpdate.
                    path = "/weapons/body_"+ NumberUtil.StepDegits(weapondata.id, 4) +".bin";
                    StartCoroutine(root.api.LoadAssetBundle(path, bundle2 =>
                    {
                        maintex = bundle2.Load(filename) as Texture;
                        bundle2.Unload(false);

                        bundle2 = null;
                        Resources.UnloadUnusedAssets();
                        GC.Collect();


                        UnityEngine.Debug.Log(" || CutIn演出 テクスチャの読み込み終了 ||");

                        samuraiController.ShowUAEffectShinning();
                    }));
                }));
            });
        }
    }

    /// <summary>
    /// Needs the cut-in load from onClickRunArtBtn to be complete, because it uses cutinSsSprite.
    /// It reveals and plays the sprite, turns on per-frame texture swapping and registers
    /// cutinAnimeEnd.
    /// </summary>
    public void startCutInAnimation() {
        cutinSsSprite.gameObject.SetActive (true);
        textureupdateState = true;
        cutinSsSprite.AnimationFinished = cutinAnimeEnd;
        cutinSsSprite.Play();
    }


    /// <summary>
    /// Assigns maintex to every material whose name contains CUTIN2nd_chara and which already has a
    /// texture other than maintex. Materials without a texture are skipped.
    /// </summary>
    public void textureUpdate()
    {
        int num = cutinSsSprite.renderer.materials.Length;
        for (int i = 0; i < num; i++)
        {
            if (cutinSsSprite.renderer.materials[i].mainTexture != null &&
                cutinSsSprite.renderer.materials[i].name.IndexOf("CUTIN2nd_chara") >= 0 &&
                cutinSsSprite.renderer.materials[i].mainTexture != maintex)
            {
                cutinSsSprite.renderer.materials[i].mainTexture = maintex;
            }
        }
    }


    /// <summary>
    /// Unsubscribes itself so it runs once per cut-in. It zooms the first label from 3x to 1x over
    /// 0.15 s and the second after 0.1 s; test shows the second as its tween starts, and
    /// artNameDisAppear hides both 0.9 s after that tween ends.
    /// </summary>
    private void artNameAppear(SsPart part, SsAttrValueInterface value)
    {
        UnityEngine.Debug.Log(" || CutIn技名表示 || = " + value);
        cutinSsPart.OnUserDataKey -= artNameAppear;
        effectartname.alpha = 1.0f;


        iTween.ScaleTo(effectartname.gameObject, iTween.Hash("x", 1, "y", 1, "time", 0.15f, "delay", 0, "easetype", iTween.EaseType.easeInSine, "islocal", true));
        iTween.ScaleTo(effectartname2.gameObject, iTween.Hash("x", 1, "y", 1, "time", 0.15f, "delay", 0.10f, "easetype", iTween.EaseType.easeInSine,
            "islocal", true,
            "onstarttarget", this.gameObject, "onstart", "test",
            "oncompletetarget", this.gameObject, "oncomplete", "artNameDisAppear"));

    }

    /// <summary>
    /// Start callback for the second label's tween.
    /// </summary>
    void test() {
        effectartname2.alpha = 1.0f;
    }

    void artNameDisAppear()
    {
        Invoke("test2", 0.9f);
    }

    void test2() {
        effectartname.alpha = 0f;
        effectartname2.alpha = 0f;

    }

    //Spriteアニメーション終了後に呼ばれる処理
    private void cutinAnimeEnd(SsSprite ssSprite)
    {

        // Texture swapping stops before the sprite is destroyed and nulled, because textureUpdate
        // dereferences cutinSsSprite in LateUpdate.
        textureupdateState = false;
        cutinSsSprite.AnimationFinished = null;

        Destroy(ssSprite.gameObject);
        Destroy(cutinSsSprite.gameObject);

        Destroy(cutinanime);
        cutinSsSprite = null;
        cutinSsPart = null;
        cutinanime = null;
        maintex = null;

        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
        System.GC.Collect();

        effectartname.alpha = 0.0f;
        effectartname.transform.localScale = new Vector3(3.0f, 3.0f, 3.0f);

        effectartname2.alpha = 0.0f;
        effectartname2.transform.localScale = new Vector3(3.0f, 3.0f, 3.0f);

        effectartname.gameObject.SetActive(false);
        effectartname2.gameObject.SetActive(false);

        // Effects come from the art chosen in setUnitArt. Dispatch starts at enhancementDataIndex,
        // which appearUnitArtPanel set to 0.
        enhancementDataList = selectUnitArtData.GetEnhancementDataList();

        distributesEnhancementData();

    }

    //enhancementDataの処理隊をそれぞれ割り振っていく処理
    void distributesEnhancementData()
    {
        Debug.Log(" enhancementDataIndex = " + enhancementDataIndex);

        // Dispatches by process type. Type 1 adds a buff and moves on at once; types 10 and 20
        // hand the entry to gameManager or samuraiController, and 11 and 21 add the buff first.
        // For handed-off types, the next entry waits for EndUnitArtAction. The list must be
        // non-empty.
        EnhancementData enhancementData = enhancementDataList[enhancementDataIndex];
        DeckData deckData = root.data.deckList.GetCurrentDeckData();

        switch (enhancementData.GetProcessType())
        {
            // 戦闘中にバフを付与する処理
            case 1:
                root.data.questStatusData.AddEnhancementData(enhancementData);
                EndUnitArtAction();
                break;

            //戦闘中にエフェクトを再生する処理
            case 10:
                gameManager.StartUnitArtAction(enhancementData);
                break;
             
            //戦闘中にバフ系のエフェクトを再生する処理
            case 11:
                root.data.questStatusData.AddEnhancementData(enhancementData);
                gameManager.StartUnitArtAction(enhancementData);
                break;

             //戦闘中にブレイク演出を再生する処理
            case 20:
                samuraiController.StartUnitArtAction(enhancementData);
                break;
             
             //戦闘中にバフ系のブレイク演出を処理する処理
            case 21:
                root.data.questStatusData.AddEnhancementData(enhancementData);
                samuraiController.StartUnitArtAction(enhancementData);
                break;

        }
            
    }

    /// <summary>
    /// Advances while entries remain, and after the last one ends the phase the same way a close
    /// without firing does. With 3 entries, the calls at index 0 and 1 advance and the call at
    /// index 2 finishes.
    /// </summary>
    public void EndUnitArtAction()
    {
        UnityEngine.Debug.Log(" | enhancementData 終了　次の処理へ | ");
        if (enhancementDataIndex < enhancementDataList.Count - 1)
        {
            enhancementDataIndex++;
            distributesEnhancementData();
        }
        else
        {
            UnityEngine.Debug.Log(" | 振り分け処理完了 | ");
            samuraiController.EndAllUnitArtAction();
            unitartcamera.GetComponent<UICamera>().enabled = false;
            uipanel.GetComponent<UIPanel>().enabled = false;

        }
    }

    /// <summary>
    /// actionstate is false after appearUnitArtPanel, so disAppearComplete ignores this empty
    /// callback and ends the phase.
    /// </summary>
    private void onClickCloseBtn()
    {
        root.sound.PlaySE("se_button_tap_2");
        this.disAppearUnitArtPanel(() =>{
        });
    }

	/// <summary>
	/// Unity calls OnDestroy by its exact name, so this lowercase method runs only when called
	/// directly. It destroys the owned UI and panel objects and drops references.
	/// </summary>
	public void onDestroy() {
		Destroy( uipanel.gameObject);
		Destroy( artrunbtn.gameObject);
		Destroy( hitarea.gameObject);
		Destroy( effectartname.gameObject);
		Destroy( effectartname2.gameObject);
		UnitArtPanel up;
		for(int i=0,max=unitpanel_list.Count;i<max;i++){
			up = unitpanel_list[i];
			Destroy(up.gameObject);
		}


		unitpanel_list.Clear();
		orderpanel_list.Clear();
		deckname_list.Clear();
		bg_list.Clear();
		enhancementDataList.Clear();
		up = null;
		unitartcamera = null;
		camera = null;
		selectUnitArtData = null;
		battleheadercontroller = null;
		samuraiController = null;
        backtiled = null;
		root = null;
	}

    /// <summary>
    /// Replaces the per-drop weight that setPuzzleAction uses for later combos.
    /// </summary>
    public void setNormalRate(int debugNoramlRate) {
        normalRate = debugNoramlRate;

    }
    /// <summary>
    /// Replaces the per-plus-drop weight that setPuzzleAction uses for later combos.
    /// </summary>
    public void setPlusRate(int debugPlusRate)
    {
        plusRate = debugPlusRate;

    }
	/// <summary>
	/// Sort record for GetCenterPanelIndex: the distance from y=0, the panel, and its index in
	/// orderpanel_list.
	/// </summary>
	struct PANELDIST {
		public float dist;
		public UnitArtPanel uap;
		public int i;
	}
}

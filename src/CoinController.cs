/*
 * Drives one coin. It picks the coin's sprites from its ActionType, dims and disables it while
 * locked, and pulses the overlay sprite of plus coins. Each Move call either steps it toward
 * destPos or, after Jump, applies gravity and bounces. A touch stores the current spot in
 * goalPosition so a cancel can return there, and flip plays a type-specific effect before handing
 * the coin back to GameManager.
 */
using UnityEngine;
using System;

/// <summary>
/// Pairs a coin with its two indices and a STEP state; NUM equals the count of states from IDLE to
/// FALL.
/// </summary>
public class BlockData
{
	public int index_i;
	public int index_j;
	public CoinController block;
	public enum STEP {
		NONE = -1,
		IDLE = 0,
		VANISHING = 1,
		VACANT = 2,
		FALL = 3,
		NUM = 4
	}
	
	public STEP step = STEP.NONE;
}

public class CoinController: MonoBehaviour
{

	static public Vector3 COL1 = new Vector3(48f,45f,1);
	static public Vector3 COL2 = new Vector3(32f,32f,1);

	static float toRad = Mathf.PI / 180;
	static float toRot = 180 / Mathf.PI;
	static public float touchscale = 0.99f;

	public bool locked;
	public int kaitencount;
	public ComboAction comboact;
	
	public float velx;
	private ActionType num_drop = ActionType.GEKI;
	public bool useTouchGroundEffect;

	public float vely;
	public BlockData data;
	public bool swapmark;
	public float time;
	public Vector3 currentPosition;
	public Vector3 goalPosition;
	
	public int skilltype;
	public bool isPlus;
	public DropSprite sprite1;
	public DropSprite sprite2;
	
	public bool isTouching;
	public Renderer myrenderer;

	/// <summary>
	/// Disables the collider so the coin can't be hit, shows the base sprite at one third opacity
	/// and nearly hides the overlay.
	/// </summary>
	public void Lock(){
		locked = true;
		GetComponent<BoxCollider>().enabled = false;
		sprite1.color = new Color(1f,1f,1f,0.333f);	
		sprite2.color = new Color(1f,1f,1f,0.01f);	
	}

	public void Unlock()
	{
		locked = false;
		GetComponent<BoxCollider>().enabled = true;
		GetComponent<BoxCollider>().size = COL1;
		sprite1.color = new Color(1f,1f,1f,1f);	
	}

	public void CreateSmallDropCollision()
	{
		GetComponent<BoxCollider>().size = COL2;
	}
	
	public void CreateBigDropCollision()
	{
		GetComponent<BoxCollider>().size = COL1;	
	}
	
	/// <summary>
	/// The three converters share one mapping: ZAN is 2, TOTSU 1, SAI 3, GEKI 4 and MEI 5, with
	/// sprite names "drop_" plus that number, as in set_dropnum.
	/// </summary>
	public static string ConvertDropNumToString(ActionType i){
		if (i == ActionType.ZAN){
			return "drop_2";
		}
		if (i == ActionType.TOTSU){
			return  "drop_1";
		}
		if (i == ActionType.SAI){
			return  "drop_3";
		}
		if (i == ActionType.GEKI){
			return  "drop_4";
		}
		if (i == ActionType.MEI){
			return  "drop_5";
		}
		return string.Empty;
	}
	
	public static int ConvertDropNumToInt(ActionType i){
		if (i == ActionType.ZAN){
			return  2;
		}
		if (i == ActionType.TOTSU){
			return  1;
		}
		if (i == ActionType.SAI){
			return  3;
		}
		if (i == ActionType.GEKI){
			return  4;
		}
		if (i == ActionType.MEI){
			return  5;
		}
		return 0;
	}
	
	
	/// <summary>
	/// Any name not in the table, including a "_plus" name, falls back to MEI.
	/// </summary>
	public static ActionType ConvertStringToDropNum(string i){
		if (i == "drop_2"){
			return ActionType.ZAN;
		}
		if (i == "drop_1"){
			return  ActionType.TOTSU;
		}
		if (i == "drop_3"){
			return  ActionType.SAI;
		}
		if (i == "drop_4"){
			return  ActionType.GEKI;
		}
		if (i == "drop_5"){
			return  ActionType.MEI;
		}
		return ActionType.MEI;
	}

	/// <summary>
	/// Set isPlus before calling, since it is read here: a plus coin shows the overlay named base
	/// name plus "_plus", such as drop_4_plus for GEKI, and a normal coin keeps the overlay but
	/// fully transparent.
	/// </summary>
	public void set_dropnum(ActionType i){
		num_drop = i;
		if (i == ActionType.ZAN) {
			sprite1.spriteName = "drop_2";
		} else if (i == ActionType.TOTSU) {
			sprite1.spriteName = "drop_1";
		} else if (i == ActionType.SAI) {
			sprite1.spriteName = "drop_3";
		} else if (i == ActionType.GEKI) {
			sprite1.spriteName = "drop_4";
		} else if (i == ActionType.MEI) {
			sprite1.spriteName = "drop_5";
		}
		if (isPlus) {
			this.sprite2.gameObject.SetActive(true);
			this.sprite2.spriteName = this.sprite1.spriteName + "_plus";
		}else{
			this.sprite2.color = new Color(1f,1f,1f,0f);
		}
	}

	public ActionType get_dropnum(){
		return num_drop;
	}

	void Awake ()
	{
	}
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// While GameManager reports isLock, a plus overlay stays at a faint 0.1.
		if (isPlus) {
			if(GameManager.getInstance().isLock){
				this.sprite2.alpha = 0.1f;
				return;
			}
			if (sprite1.alpha > 0.99f) {
				if (isTouching) {
					sprite2.alpha = 1f * sprite1.alpha;
				} else {
					// Pulse with a 0.6 s period (600 degrees per second): the factor runs from 0.5
					// at cos -1 up to 1.5 at cos 1, so at Time.time 0.3 it is 0.5; a touched,
					// fully opaque coin skips the pulse.
					float num3 = (Mathf.Cos((Time.time * 600 * toRad))+1)*0.5f + 0.5f;
					sprite2.alpha = num3 * sprite1.alpha;
				}
			} else {
				float num3 = (Mathf.Cos((Time.time * 600 * toRad))+1)*0.5f + 0.5f;
				sprite2.alpha = num3 * sprite1.alpha;
			}
		}
	}
		
	private bool _isJumping = false;
	public void flip(bool face,int direction=0,int jump=1){
		transform.localScale = new Vector3(1f, 1f, 1f);
		onFlipAnimationEffect_1();
	}

	public delegate void OnTouchEventDelegate();
	public event OnTouchEventDelegate OnTouchEvent;
	/// <summary>
	/// Saves the current local position so both cancel methods can put the coin back, then raises
	/// OnTouchEvent if anyone subscribed.
	/// </summary>
	public void touch()
	{
		isTouching = true;
		Vector3 p =  transform.localPosition;
		goalPosition = p;
		transform.localPosition = p;

		if (OnTouchEvent != null) {
			OnTouchEvent ();
		}
	}

	public void touchcancel()
	{
		transform.localPosition = goalPosition;
		isTouching = false;
	}
	private void Update1(float val){
		sprite1.alpha = val;
	}
	public void touchcancelImmidiate()
	{
		transform.localPosition = goalPosition;
		isTouching = false;
		sprite1.color = new Color(1f, 1f, 1f, 1f);
		transform.localScale = new Vector3(1,1,1);
	}
	public Vector3 destPos;
	public bool isMoving;
	public int movecount;

	public void Move()
	{
		Vector3 lp = transform.localPosition;
		float moveX = destPos.x - lp.x;
		float moveY = destPos.y - lp.y;
		
		if(_isJumping){
			// Gravity 2.1 and damping 0.991 per call; dropping below destPos.y snaps to it and
			// rebounds at a third of the speed, and the jump ends once the rebound is under 1.5.
			vely -= 2.1f;
			vely *= 0.991f;
			lp.y += vely;
			if (lp.y < destPos.y) {
				lp.y = destPos.y;
				vely *= -0.33f;
				if(Mathf.Abs(vely) < 1.5){
					_isJumping = false;
				}
			}
			transform.localPosition = lp;
			return;
		}
		
		movecount++;
		float lengthMax = 14.05f;//規定の移動速度
		float length = (float)Math.Sqrt(moveX * moveX + moveY * moveY);
		// Within 14.05 of destPos the step shrinks to the remaining length, which makes the
		// arrival test below true.
		if (length < lengthMax) {
			lengthMax = length;
		}
		// Each axis with distance left moves by the whole step in its own sign, not by its share,
		// so an offset of (100, 30) moves (+14.05, +14.05) in one call.
		if (moveX != 0) {
			moveX = lengthMax * (Math.Abs(moveX) / moveX);
		}
		if (moveY != 0) {
			moveY = lengthMax * (Math.Abs(moveY) / moveY);
		}
		// Snaps to destPos only if a step was taken since the last arrival, or on the first call
		// since _positionDirty starts true.
		if ((length <= lengthMax)) {
			if(_positionDirty){
				transform.localPosition = destPos;
			}
			isMoving = false;
			movecount = 0;
			_positionDirty = false;
		} else {
			isMoving = true;
			lp.x += moveX;
			lp.y += moveY;
			transform.localPosition = lp;
			_positionDirty = true;
		}
		
	}
	
	public void Jump(float v){
		_isJumping = true;
		vely = v;
	}

	/// <summary>
	/// Clears isPlus, puts the effect matching num_drop at the coin's position at z -10 (MEI and
	/// any other type use the sushi effect), then schedules destroy.
	/// </summary>
	public void onFlipAnimationEffect_1(){
		var im = GameManager.getInstance();
		SsSprite p;
		Vector3 pos = this.transform.localPosition;
		pos.z = -1;
		var scaleMultiplier = 1f;

		isPlus = false;
		scaleMultiplier = 0.535f;
		
		if (num_drop == ActionType.ZAN) {
			p = im.get_instance_ef_zan();
		} else if (num_drop == ActionType.TOTSU) {
			p = im.get_instance_ef_totsu();
		} else if (num_drop == ActionType.SAI) {
			p = im.get_instance_ef_sai();
		} else if (num_drop == ActionType.GEKI) {
			p = im.get_instance_ef_geki();
		} else {
			p =  im.get_instance_ef_sushi();
		}
		pos.z = -10f;
		p.transform.localPosition = pos;

		// Invoke finds destroy by name, so renaming that method stops the coin from being
		// returned.
		Invoke ("destroy", 0.1f);
	}

	public void destroy(){
		var im = GameManager.getInstance ();
		if (im != null) {
			im.set_instance_coin (this);
		}
	}


	void OnDestroy(){
		comboact = null;
		data = null;
		myrenderer = null;
		UnityEngine.Object.Destroy (sprite1);
		UnityEngine.Object.Destroy (sprite2);
	}


	private bool _positionDirty = true;
}

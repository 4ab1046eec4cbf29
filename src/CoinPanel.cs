/*
 * Plays the coin result panel in a fixed sequence. The coin total counts up, the skill and finish
 * rows then fade and slide in, the bonus coin row follows, and finally onCompleteCoinPanelAppEnd
 * is raised. InitSet must come first: it finds RootManager, runs the base InitSetting, and calls
 * Initialize. Initialize records each row's layout position and then calls Reset, which blanks the
 * number labels and parks the rows transparent at fixed start points. The count properties and
 * getcoinnum are set next, and StartGetCoinCountUp runs last. From there each stage starts the
 * next through iTween oncomplete callbacks named by string.
 */
using UnityEngine;
using System.Collections;

public class CoinPanel : ResultPartsBase {

	public delegate void onCompleteDelegate();
	public event onCompleteDelegate onCompleteCoinPanelAppEnd;

	public GameObject addcoin_obj ;				//おまけコイン枚数
	public GameObject addcoin_addcoinnum_obj ;	//おまけコイン枚数のtext数字部分
	public GameObject addcoin_text2_obj ;		//おまけコイン枚数のtext2

	public GameObject coinnum_obj ;				//獲得コイン枚数
	
	public GameObject finishcount_obj ;			//一気消し回数
	public GameObject finishcount_countnum_obj ;//一気消し回数のtext数字部分

	public GameObject skillcount_obj ;			//技発動回数
	public GameObject skillcount_greatnum_obj;	//大成功回数
	public GameObject skillcount_goodnum_obj ;	//成功回数

	/// <summary>
	/// Set in InitSet and used by CoinCntUp to play the count-up sound, so InitSet must run before
	/// the count starts.
	/// </summary>
	private RootManager root;
	
	/// <summary>
	/// These hold layout positions captured in Initialize and serve as the slide-in targets. For
	/// addcoin only y is used, because its x is computed in AddCoinAppear.
	/// </summary>
	private Vector3 addcoin_vec;
	private Vector3 finishcount_vec;
	private Vector3 skillcount_vec;

	/// <summary>
	/// This is the coin value on display. CoinCntUp advances it by 2 each frame, and SkipCoin jumps
	/// it to the total.
	/// </summary>
	private int cntnum = 0;

	private int _goodcntnum = 0;
	private int _greatcntnum = 0;
	private int _finishcntnum = 0;
	private int _addcoinnum = 0;
	private int _getcoinnum = 0;


	//---------------------------
	//スタート
	//---------------------------
	void Start () {
	
	}
	
	//---------------------------
	//アップデート
	//---------------------------
	void Update () {

	}

	//------------------------------
	// 親からのイニシャル処理
	//------------------------------
	public void InitSet(){

		// This needs a scene object named exactly RootManager that carries a RootManager
		// component.
		root = GameObject.Find ("RootManager").GetComponent<RootManager>();
		
		
		//インアニメ用に座標入れ子設定する
		InitSetting(this.gameObject);

		//イニシャライズ
		Initialize();

	}
	
	//------------------------------
	//イニシャライズ
	//------------------------------
	public void Initialize(){

		//各パーツの初期座標を取得
		addcoin_vec = new Vector3 ( this.addcoin_obj.transform.localPosition.x, this.addcoin_obj.transform.localPosition.y , this.addcoin_obj.transform.localPosition.z ) ;
		// The positions are read before Reset moves the rows. If Reset ran first, the hidden start
		// points would be stored as tween targets and the rows would never slide.
		finishcount_vec = new Vector3 ( this.finishcount_obj.transform.localPosition.x, this.finishcount_obj.transform.localPosition.y , this.finishcount_obj.transform.localPosition.z ) ;
		skillcount_vec = new Vector3 ( this.skillcount_obj.transform.localPosition.x, this.skillcount_obj.transform.localPosition.y , this.skillcount_obj.transform.localPosition.z ) ;

		//数字系のTEXTを空にする
		Reset ();
	
	}
	
	//------------------------------
	//リセット
	//------------------------------
	public void Reset(){

		//数字系のTEXTを空にする
		this.coinnum_obj.GetComponent<UILabel> ().text = string.Empty; 
		this.addcoin_addcoinnum_obj.GetComponent<UILabel> ().text = string.Empty; 
		this.finishcount_countnum_obj.GetComponent<UILabel> ().text = string.Empty; 
		this.skillcount_greatnum_obj.GetComponent<UILabel> ().text = string.Empty; 
		this.skillcount_goodnum_obj.GetComponent<UILabel> ().text = string.Empty; 

		//各オブジェクト、座標を下げて非表示にする
		this.gameObject.transform.localPosition = new Vector3(600f,91f,1f);
		// Each row moves to its start point and goes fully transparent, and the tweens later bring
		// it back to the captured positions. The coin total label is only blanked, not faded.
		this.addcoin_obj.transform.localPosition = new Vector3(50f,47f,1f);
		this.ChildObjSetAlpha(this.addcoin_obj, 0f);

		this.skillcount_obj.transform.localPosition = new Vector3(50f,-6f,1f);
		this.ChildObjSetAlpha(this.skillcount_obj, 0f);
		this.finishcount_obj.transform.localPosition = new Vector3(50f,-23f,1f);
		this.ChildObjSetAlpha(this.finishcount_obj, 0f);

	
	}

	

	//------------------------------
	//オブジェクト破棄
	//------------------------------
	public void ObjectDestroy(){

		//子供のオブジェクトの破棄
		this.ObjectDestory();

		//各オブジェクトを破棄
		UnityEngine.Object.Destroy(this.addcoin_obj);								//おまけコイン枚数
		UnityEngine.Object.Destroy(this.addcoin_addcoinnum_obj);					//おまけコイン枚数のtext数字部分
		UnityEngine.Object.Destroy(this.addcoin_text2_obj);							//おまけコイン枚数のtext2
		UnityEngine.Object.Destroy(this.coinnum_obj);								//獲得コイン枚数
		UnityEngine.Object.Destroy(this.finishcount_obj);							//一気消し回数
		UnityEngine.Object.Destroy(this.finishcount_countnum_obj);					//一気消し回数のtext数字部分
		UnityEngine.Object.Destroy(this.skillcount_obj);							//技発動回数
		UnityEngine.Object.Destroy(this.skillcount_greatnum_obj);					//大成功回数
		UnityEngine.Object.Destroy(this.skillcount_goodnum_obj);					//成功回数

		//自分を破棄
		UnityEngine.Object.Destroy(this);
		UnityEngine.Object.Destroy(this.gameObject);

	}
	
	//------------------------------
	//オブジェクトのアルファ値を変更する
	//------------------------------
	private void ChildObjSetAlpha(GameObject targetObj , float val){
		// GetComponentsInChildren also returns the target's own Transform, so the target's sprite
		// or label gets the alpha as well. Nested children are covered too, not only direct ones.
		Transform[] childObjs = targetObj.transform.GetComponentsInChildren<Transform> ();
		foreach ( Transform childtransfrom in childObjs ){
			GameObject childObj = childtransfrom.gameObject;
			// Sprite and label are checked separately, because one object can carry both.
			if( childObj.GetComponent<UISprite>() != null){
				childObj.GetComponent<UISprite>().alpha = val;
			}
			if( childObj.GetComponent<UILabel>() != null){
				childObj.GetComponent<UILabel>().alpha = val;
			}
		}
	}



	//--------------------
	//コイン数カウントアップ開始
	//--------------------
	public void StartGetCoinCountUp(){

		//一番最初はコイン数のみ表示させる
		StartCoroutine("CoinCntUp");
	
	}

	private IEnumerator CoinCntUp(){

		// The count climbs by 2 each frame and plays a sound per step. For a total of 5 the label
		// shows 2, 4 and 6, and the line after the loop then writes the exact 5.
		while (cntnum < _getcoinnum) {
			yield return 0;
			cntnum = cntnum + 2;
			coinnum_obj.GetComponent<UILabel> ().text = string.Format ("{0:N0}", cntnum);
			this.root.sound.PlaySE ("se_cout_up");
		}
		// This always writes the exact total, including when SkipCoin has cut the loop short.
		coinnum_obj.GetComponent<UILabel> ().text = string.Format ("{0:N0}", _getcoinnum);
		
		
		//次に発動回数を表示させる
		//アルファ値を変更
		iTween.ValueTo( this.gameObject, iTween.Hash ( new object[] { 
			"from",0,
			"to",1,
			"time", 0.2f,
			"delay",0.1f,
			"easeType", iTween.EaseType.easeInExpo,
			"onupdate","skillChildObjFadeAlpha"} ));

		//発動回数のオブジェを移動させる
		iTween.MoveTo( this.skillcount_obj, iTween.Hash ( new object[] {
			"x", skillcount_vec.x,
			"y", skillcount_vec.y,
			"time", 0.2f,
			"delay", 0.1f,
			"easeType", iTween.EaseType.easeInExpo,
			"islocal", true}));
		
		
		
		//次に一気消し回数を表示させる
		//アルファ値を変更
		iTween.ValueTo( this.gameObject, iTween.Hash ( new object[] { 
			"from",0,
			"to",1,
			"time", 0.2f,
			"delay",0.3f,
			"easeType",iTween.EaseType.easeInExpo,
			"onupdate","finishChildObjFadeAlpha"} ));
		//一気消し回数のオブジェを移動させる
		iTween.MoveTo( this.finishcount_obj, iTween.Hash ( new object[] { 
			"x", finishcount_vec.x,
			"y", finishcount_vec.y,
			"time",0.3f,
			"delay",0.1f,
			"easeType", iTween.EaseType.easeInExpo,
			"islocal", true,
			"oncompletetarget", this.gameObject,
			"oncomplete","AddCoinAppear"}));
		


	}



	private void AddCoinAppear(){

		// The bonus row is placed 65 units to the right of the coin label's right edge, assuming a
		// centred pivot. A label at x 100 with width 120 gives 100 + 60 + 65 = 225. This is read
		// after the final total is written, so the width matches the digits shown.
		Debug.Log(" ---- coinnum_obj.GetComponent<UILabel> ().localSize.x = "  + this.coinnum_obj.GetComponent<UILabel> ().localSize.x   );

		//獲得コインのワード数分オフセットさせる
		float x = (this.coinnum_obj.transform.localPosition.x + (this.coinnum_obj.GetComponent<UILabel> ().localSize.x / 2 ) ) + 65f;


		//アルファ値を変更
		iTween.ValueTo( this.gameObject, iTween.Hash ( new object[] { 
			"from",0,
			"to",1,
			"time",0.2f,
			"delay",0.1f,
			"easeType",iTween.EaseType.easeInExpo,
			"onupdate","addcoinObjFadeAlpha"} ));
		//オブジェを移動
		iTween.MoveTo( this.addcoin_obj, iTween.Hash ( new object[] { 
			"x", x,
			"y", addcoin_vec.y,
			"time",0.2f,
			"delay",0.1f,
			"easeType",iTween.EaseType.easeInExpo,
			"islocal", true,
			"oncompletetarget", this.gameObject,
			"oncomplete","CoinPanlComplete"}));
	}

	/// <summary>
	/// These three handlers repeat ChildObjSetAlpha with a fixed target each, because iTween's
	/// onupdate passes only the tweened value.
	/// </summary>
	private void skillChildObjFadeAlpha(float val){
		Transform[] childObjs = this.skillcount_obj.transform.GetComponentsInChildren<Transform> ();
		foreach ( Transform childtransfrom in childObjs ){
			GameObject childObj = childtransfrom.gameObject;
			if( childObj.GetComponent<UISprite>() != null){
				childObj.GetComponent<UISprite>().alpha = val;
			}
			if( childObj.GetComponent<UILabel>() != null){
				childObj.GetComponent<UILabel>().alpha = val;
			}
		}
	}

	private void finishChildObjFadeAlpha(float val){
		Transform[] childObjs = this.finishcount_obj.transform.GetComponentsInChildren<Transform> ();
		foreach ( Transform childtransfrom in childObjs ){
			GameObject childObj = childtransfrom.gameObject;
			if( childObj.GetComponent<UISprite>() != null){
				childObj.GetComponent<UISprite>().alpha = val;
			}
			if( childObj.GetComponent<UILabel>() != null){
				childObj.GetComponent<UILabel>().alpha = val;
			}
		}
	}

	private void addcoinObjFadeAlpha(float val){
		Transform[] childObjs = this.addcoin_obj.transform.GetComponentsInChildren<Transform> ();
		foreach ( Transform childtransfrom in childObjs ){
			GameObject childObj = childtransfrom.gameObject;
			if( childObj.GetComponent<UISprite>() != null){
				childObj.GetComponent<UISprite>().alpha = val;
			}
			if( childObj.GetComponent<UILabel>() != null){
				childObj.GetComponent<UILabel>().alpha = val;
			}
		}
	}
	
	/// <summary>
	/// This is the last step of the sequence, and it is reached only through the bonus row's move
	/// oncomplete.
	/// </summary>
	private void CoinPanlComplete(){

		//親にパーツ完了通知
		if( onCompleteCoinPanelAppEnd != null ){
			onCompleteCoinPanelAppEnd();
		}

	}

	/// <summary>
	/// While CoinCntUp is running, the loop ends on its next frame. If this is called before the
	/// count starts, the loop never runs and the total is shown at once.
	/// </summary>
	public void SkipCoin(){
		this.cntnum = _getcoinnum;
	}


	//---------------------
	//プロパティ
	//---------------------
	public int goodcntnum{
		get{ return this._goodcntnum; }
		set{ 
			this._goodcntnum = value;
			// Values above 99 are stored and shown as 99, while negative values pass through
			// unchanged. The same rule applies to greatcntnum and finishcntnum.
			if( _goodcntnum > 99 ){
				_goodcntnum = 99;
			}
			this.skillcount_goodnum_obj.GetComponent<UILabel> ().text = this._goodcntnum.ToString();
		}
	}

	public int greatcntnum{
		get{ return this._greatcntnum; }
		set{ 
			this._greatcntnum = value;
			if( _greatcntnum > 99 ){
				_greatcntnum = 99;
			}
			this.skillcount_greatnum_obj.GetComponent<UILabel> ().text = this._greatcntnum.ToString();
		}
	}

	public int finishcntnum{
		get{ return this._finishcntnum; }
		set{ 
			this._finishcntnum = value;
			if( _finishcntnum > 99 ){
				_finishcntnum = 99;
			}
			this.finishcount_countnum_obj.GetComponent<UILabel> ().text = this._finishcntnum.ToString();
		}
	}
	
	public int addcoinnum{
		get{ return this._addcoinnum; }
		set{

			//コマンドアクション引き継ぎコイン
			_addcoinnum = value;
			// N0 adds group separators for the current culture, for example 12345 shown as 12,345.
			// The unit text2 is then placed 60 units past the label's right edge, so a label at x
			// 0 with width 80 gives x 100. Its y and z are reset to 0.
			addcoin_addcoinnum_obj.GetComponent<UILabel> ().text = string.Format ("{0:N0}", _addcoinnum);


			//コイン数のワード数分オフセットさせる
			float x = (this.addcoin_addcoinnum_obj.transform.localPosition.x + (this.addcoin_addcoinnum_obj.GetComponent<UILabel> ().localSize.x / 2 )) + 60f;

			//text2の位置を移動して「枚」の単位を移動
			this.addcoin_text2_obj.transform.localPosition = new Vector3 (x , 0f ,0f);


		}
	}

	public int getcoinnum{
		get{ return this._getcoinnum; }
		// This must be set before StartGetCoinCountUp, because the loop compares against it. With
		// the default 0, the count shows 0 straight away.
		set{ this._getcoinnum = value;  }
	}


	
}

/*
 * Fades the UISprite on this object in and out with iTween and raises an event when each fade
 * ends. FadeIn activates the object and drives alpha from 0 to 1 through FadeUpdate, then
 * FadeInComplete fires onCompleteFadeIn. FadeOut drives alpha from 1 to 0, fires
 * onCompleteFadeOut, and then calls Reset, which hides the object again and puts alpha back to 1.
 */
using UnityEngine;

public class BlackParts : MonoBehaviour {

	public delegate void onDelegateComplete();
	public event onDelegateComplete onCompleteFadeIn;
	public event onDelegateComplete onCompleteFadeOut;



	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//----------------------
	//イニシャライズ
	//----------------------
	public void Initialize(){

		// The object starts hidden, and only FadeIn makes it active again.
		this.gameObject.SetActive( false );

	}

	//----------------------
	//クリーンにする
	//----------------------
	public void Reset(){

		// Alpha is restored to 1 after it is hidden, so a fade out does not leave the sprite fully
		// transparent.
		this.gameObject.SetActive( false );

		//設定値はデフォルトにする
		this.GetComponent<UISprite>().alpha = 1.0f;

	}


	//----------------------
	//オブジェクトデストロイ
	//----------------------
	public void ObjectDestroy(){
		Object.Destroy (this.gameObject);
	}

	//----------------------
	//フェードイン指示
	//----------------------
	public void FadeIn( double time , double delay ){

		this.gameObject.SetActive( true );

		Debug.Log(" Black : Fade In Start" );

		// iTween calls FadeUpdate by name on every frame with the value, and FadeInComplete on
		// this object at the end.
		iTween.ValueTo( this.gameObject , iTween.Hash ( new object[] {
			"from",0,
			"to",1,
			"time", time,
			"delay",delay,
			"easeType",iTween.EaseType.easeInSine,
			"onupdate","FadeUpdate",
			"oncompletetarget", this.gameObject,
			"oncomplete","FadeInComplete"}));
		
	}

	// iTween.oncomplete用コールバック
	public void FadeInComplete(){
		
		Debug.Log(" Black : FadeIn Complete" );
		
		if( onCompleteFadeIn != null){
			onCompleteFadeIn();
		}
		
	}

	//----------------------
	//フェードアウト指示
	//----------------------
	public void FadeOut( double time , double delay ){

		Debug.Log(" Black : Fade Out Start" );
		
		iTween.ValueTo( this.gameObject , iTween.Hash ( new object[] {
			"from",1,
			"to",0,
			"time", time,
			"delay",delay,
			"easeType",iTween.EaseType.easeInSine,
			"onupdate","FadeUpdate",
			"oncompletetarget", this.gameObject,
			"oncomplete","FadeOutComplete"}));
		
	}

	// iTween.oncomplete用コールバック
	public void FadeOutComplete(){
	
		Debug.Log(" Black : FadeOut Complete" );
	
		// Subscribers run before Reset, so they still see the object active at alpha 0.
		if( onCompleteFadeOut != null){
			onCompleteFadeOut();
		}
	
		//完了後は初期化
		Reset ();
	
	}

	//----------------------
	//フェードアップデート
	//----------------------
	public void FadeUpdate(float value){
		
		this.GetComponent<UISprite>().alpha = value;

	}
}

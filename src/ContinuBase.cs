/*
 * Shows and hides a target object by fading its direct children's sprites and labels while sliding
 * it horizontally with iTween. InitSetting must come first: it stores the target and its home
 * position, deactivates it, and zeroes the children's alpha. FadeIn reactivates the target and
 * slides it back to the home x. FadeOut slides it out to local x 400. When each move ends, an
 * optional SendMessage callback runs first, followed by the matching event.
 */
using UnityEngine;
using System.Collections;

public class ContinuBase : MonoBehaviour {

	public delegate void onCompletedelegate();
	public event onCompletedelegate onCompleteFadeInComplete;
	public event onCompletedelegate onCompleteFadeOutComplete;

	private GameObject targetobject;

	private GameObject callback_target;

	private Vector3 target_vec;

	private string callback_func;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {


	}

	//-------------------------
	//子供によらず設定する
	//-------------------------
	public void InitSetting( GameObject gameobject){
	
		targetobject = gameobject;

		// This is the home position, and FadeIn tweens back only to its x.
		target_vec = new Vector3 ( this.targetobject.transform.localPosition.x, this.targetobject.transform.localPosition.y , this.targetobject.transform.localPosition.z ) ;

		//非表示にする
		targetobject.SetActive(false);

		//子供も非表示
		print ( "★★★ = "  + targetobject.transform.childCount);
		// Only direct children are faded, so grandchildren keep their own alpha.
		for (int i = 0; i < targetobject.transform.childCount; i++) {

			GameObject childObj = targetobject.transform.GetChild(i).gameObject;
			if( childObj != null){
				if( childObj.GetComponent<UISprite>() != null){
					childObj.GetComponent<UISprite>().alpha = 0f;
				}
				if( childObj.GetComponent<UILabel>() != null){
					childObj.GetComponent<UILabel>().alpha = 0f;
				}
			}

		}


	}

	//-------------------------
	// フェードイン指示
	//-------------------------
	public void FadeIn( double time , double delay , GameObject callbacktarget = null , string callbackfunk = "" ){

		// FadeOut never deactivates the target, so after a fade out it stays active at alpha 0.
		targetobject.SetActive(true);
		
		// The callback is kept in fields until the move completes. Starting another fade before
		// then replaces it.
		callback_target = callbacktarget;
		callback_func = callbackfunk;
		
		Hashtable ht_param = null;
		ht_param = iTween.Hash(	"from",0,
			"to",1,
			"time",time,
			"onupdate","FadeUpdate",
			"delay",delay);

		// The alpha tween runs on this component's object, because iTween looks up FadeUpdate
		// there.
		iTween.ValueTo( this.gameObject,ht_param);
		

		// oncomplete is sent back to this object, so FadeInOnComplete runs here.
		iTween.MoveTo(targetobject,iTween.Hash(
			"x",target_vec.x,
			"time",time,
			"delay",delay,
			"easetype",iTween.EaseType.easeInOutQuad,
			"oncomplete","FadeInOnComplete",
			"oncompletetarget",this.gameObject,
			"islocal",true));
	
	}
	
	
	// フェード中のアルファ値更新
	private void FadeUpdate(float val){

		for (int i = 0; i < targetobject.transform.childCount; i++) {

			GameObject childObj = targetobject.transform.GetChild(i).gameObject;
			if( childObj != null){
				if( childObj.GetComponent<UISprite>() != null){
					childObj.GetComponent<UISprite>().alpha = val;
				}
				if( childObj.GetComponent<UILabel>() != null){
					childObj.GetComponent<UILabel>().alpha = val;
				}
			}

		}

	}

	// iTween.oncomplete用コールバック
	private void FadeInOnComplete(){


		print("★★★★ = fadein_complete");
		
		if( callback_target != null){
			
			// The target is called by method name through SendMessage. The fields are then cleared
			// so that a later fade without a callback cannot reuse them.
			callback_target.SendMessage(callback_func);
			
			// callbackを使った時は内容を初期化しとく
			callback_target = null;
			callback_func = string.Empty;

		}

		//親にパーツ完了通知
		if( onCompleteFadeInComplete != null ){
			onCompleteFadeInComplete();
		}
		
	}


	//-------------------------
	// フェードアウト指示
	//-------------------------
	public void FadeOut( double time , double delay , GameObject callbacktarget = null,string callbackfunk = ""){
		
		callback_target = callbacktarget;
		callback_func = callbackfunk;
		
		Hashtable ht_param = null;
		
		ht_param = iTween.Hash(	"from",1,
			"to",0,
			"time",time,
			"onupdate","FadeUpdate",
			"delay",delay);
		
		iTween.ValueTo( this.gameObject, ht_param);
		

		// The target slides to local x 400 and its y is left unchanged.
		iTween.MoveTo(targetobject,iTween.Hash(
			"x",400,
			"time",time,
			"delay",delay,
			"easetype",iTween.EaseType.easeInOutQuad,
			"oncomplete","FadeOutOnComplete",
			"oncompletetarget",this.gameObject,
			"islocal",true));
		
	}
	
	// iTween.oncomplete用コールバック
	private void FadeOutOnComplete(){

		// This completes the same way as FadeIn, with the callback running first and then the
		// event.
		if( callback_target != null){
			
			callback_target.SendMessage(callback_func);
			
			// callbackを使った時は内容を初期化しとく
			callback_target = null;
			callback_func = string.Empty;
		}

		//親にパーツ完了通知
		if( onCompleteFadeOutComplete != null ){
			onCompleteFadeOutComplete();
		}

	}

}

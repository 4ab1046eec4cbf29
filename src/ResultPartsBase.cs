/*
 * Base for the result panels. InitSetting records the target object, copies its current local
 * position into target_vec, caches its UISprite and sets alpha 0 on it and its direct children.
 * FadeIn runs an iTween value tween through FadeUpdate and, in parallel, slides the object's local
 * x to target_vec.x. FadeOut fades back to 0 and slides to x 500. When a move ends, the optional
 * callback is sent by SendMessage; after FadeIn, onCompleteDidFadeIn is also raised. InitSetting
 * must run before any fade, because the fades use targetobject.
 */
using UnityEngine;
using System.Collections;

public class ResultPartsBase : MonoBehaviour {

	private UISprite uisprite;

	public delegate void onCompleteDelegate();
	public event onCompleteDelegate onCompleteDidFadeIn;
	public event onCompleteDelegate onCompleteDidFadeOut;

	public Vector3 target_vec;
	private GameObject targetobject;
	private GameObject callback_target;
	private string callback_func;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}


	/// <summary>
	/// Clears the target and callback; FadeIn, FadeOut and FadeUpdate need targetobject, so none
	/// may run afterwards.
	/// </summary>
	public void ObjectDestory(){
		targetobject=null;
		callback_target=null;

	}


	public void  InitSetting( GameObject gameobject){
		targetobject = gameobject;
		// Copies the position as it stands now, so subclasses call this before moving the object
		// to its start point.
		target_vec = new Vector3(targetobject.transform.localPosition.x,targetobject.transform.localPosition.y,targetobject.transform.localPosition.z);
		uisprite = targetobject.GetComponent<UISprite>();
		if(uisprite != null){
			uisprite.alpha = 0;
		}
		// Only direct children are hidden; grandchildren keep their alpha.
		for (int i = 0; i < targetobject.transform.childCount; i++) {
			GameObject InItemObject = targetobject.transform.GetChild(i).gameObject;
			if (InItemObject != null) {

				if(InItemObject.GetComponent<UILabel>()!=null){
					InItemObject.GetComponent<UILabel>().alpha = 0;
				}
				if(InItemObject.GetComponent<UISprite>()!=null){
			    	InItemObject.GetComponent<UISprite>().alpha = 0;
				}
			}
		}
	}

	/// <summary>
	/// If callbacktarget is given, callbackfunk names the method that SendMessage calls on it once
	/// the slide ends.
	/// </summary>
	public void FadeIn(double time,double delay = 0,GameObject callbacktarget = null,string callbackfunk=""){
		callback_target = callbacktarget;
		callback_func = callbackfunk;
		Hashtable a   = iTween.Hash("from", 0, "to", 1, "time", time, "onupdate", "FadeUpdate", "delay", delay);

		iTween.ValueTo(gameObject,a);
		// Only x is moved, in local space; the completion hook sits on the move tween, which
		// shares the fade's time and delay.
		iTween.MoveTo(targetobject, iTween.Hash("x", target_vec.x,"time", time,"delay",delay, "easetype", iTween.EaseType.easeInOutQuad,"oncomplete","FadeInOnComplete","islocal", true));
	}
	
	void FadeUpdate(float val){
		if(uisprite!=null){
			uisprite.alpha = val;
		}
		// Applies the same alpha to every direct child that has a label or sprite.
		for (int i = 0; i < targetobject.transform.childCount; i++) {
			GameObject InItemObject = targetobject.transform.GetChild(i).gameObject;
			if (InItemObject != null) {
				
				if(InItemObject.GetComponent<UILabel>()!=null){
					InItemObject.GetComponent<UILabel>().alpha = val;
				}
				if(InItemObject.GetComponent<UISprite>()!=null){
			    	InItemObject.GetComponent<UISprite>().alpha = val;
				}
			}
		}
	}
	
	
	private void FadeInOnComplete() {
		if(callback_target != null){
			callback_target.SendMessage(callback_func);
			// The callback is cleared once sent, so a later fade without one does not send it
			// again.
			callback_target = null;
			callback_func = string.Empty;
		}

		if(onCompleteDidFadeIn != null) {
			onCompleteDidFadeIn();
		}
	}


	public void FadeOut(double time,double delay = 0,GameObject callbacktarget = null,string callbackfunk=""){
		callback_target = callbacktarget;
		callback_func = callbackfunk;
		Hashtable a   = iTween.Hash("from", 1, "to", 0, "time", time, "onupdate", "FadeUpdate", "delay", delay);
		
		iTween.ValueTo(gameObject, a);
		// Slides to local x 500 while fading out; only the callback runs when it ends.
		iTween.MoveTo(targetobject, iTween.Hash("x", 500,"time", time,"delay",delay, "easetype", iTween.EaseType.easeInOutQuad,"oncomplete","FadeOutOnComplete","islocal", true));
	}
	
	private void FadeOutOnComplete() {
		if(callback_target != null){
			callback_target.SendMessage(callback_func);
			callback_target = null;
			callback_func = string.Empty;
		}
	}


}

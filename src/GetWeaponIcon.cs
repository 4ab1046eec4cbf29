/*
 * Shows a weapon icon that can switch to a character icon. SetKatanaData picks the sword sprite by
 * weapon id and stores isNew. KatanaFadeIn tweens the sword alpha from 0 to 1 with iTween, and
 * FadeInOnComplete raises onCompleteDidKatanaApp only for a new item. CharaIconAppear swaps the
 * icons at once and raises onCompleteDidCharaApp. FadeOut tweens the sword alpha back to 0 and
 * raises nothing. Tween handlers are found by name on this gameObject.
 */
using UnityEngine;
using System.Collections;

public class GetWeaponIcon : MonoBehaviour {

	public delegate void onDelegateComplete();
	public event onDelegateComplete onCompleteDidKatanaApp;
	public event onDelegateComplete onCompleteDidCharaApp;


	public GameObject sordicon;
	public GameObject charaicon;

	private GameObject targetobject;


	private GameObject callback_target;
	private string callback_func;

	public bool isNew{get; private set;}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Initialize(){
		sordicon.GetComponent<UISprite>().alpha = 0;
		charaicon.GetComponent<UISprite>().alpha = 0;
	}

	/// <summary>
	/// Only clears references and destroys no objects, so later fades would hit null sprites.
	/// </summary>
	public void Destroy(){
		sordicon = null;
		charaicon = null;
		targetobject =null;
		callback_target = null;
		callback_func =null;
	}

	public void SetKatanaData(int weaponid,bool isNew){
		print("★★★ SetKatanaData weapon ID = "+weaponid+" : isNew = "+isNew);
		// Weapon id 3 selects the sprite named get_sword3.
		sordicon.GetComponent<UISprite>().spriteName = "get_sword"+weaponid.ToString();
		this.isNew = isNew;
	}
	
	public void  KatanaFadeIn(double time, double delay,GameObject callbacktarget = null,string callbackfunk=""){
		callback_target = callbacktarget;
		callback_func = callbackfunk;
		// iTween calls TakaraFadeUpdate every frame, then calls FadeInOnComplete by name when the
		// tween ends.
		Hashtable htmb = iTween.Hash("from", 0, "to", 1, "time", time, "onupdate", "TakaraFadeUpdate", "delay", delay,"oncomplete","FadeInOnComplete");
		iTween.ValueTo(gameObject,htmb);
	}
	
	void TakaraFadeUpdate(float val){
		sordicon.GetComponent<UISprite>().alpha = val;
	}
	
	void FadeInOnComplete() {
		// Fires only for a new item that has a subscriber; otherwise the fade ends without notice.
		if(onCompleteDidKatanaApp != null && isNew) {
			print("このカードは初めて取得します");
			onCompleteDidKatanaApp();
		}
	}
	
	/// <summary>
	/// The time, delay and callback arguments are ignored: the swap happens at once and the event
	/// fires before this method returns.
	/// </summary>
	public void CharaIconAppear(double time=0,double delay =0,GameObject callbacktarget =null,string callbackfunk=""){
		sordicon.GetComponent<UISprite>().alpha = 0;
		charaicon.GetComponent<UISprite>().alpha = 1;
		if(onCompleteDidCharaApp != null) {
			onCompleteDidCharaApp();
		}

	}

	public void FadeOut(double time, double delay,GameObject callbacktarget = null,string callbackfunk=""){
		callback_target = callbacktarget;
		callback_func = callbackfunk;
		
		// Has no oncomplete, so nothing is signalled when the sword has faded out.
		Hashtable htm = iTween.Hash("from", 1, "to", 0, "time", time, "onupdate", "FadeUpdate", "delay", delay);
		iTween.ValueTo(gameObject, htm);
	}
	
	void FadeUpdate(float val){
		sordicon.GetComponent<UISprite>().alpha = val;
	}
}

/*
 * Card detail overlay around a DeckCommonShousaiFloatViewController. Initialize and Reset hide the
 * sprite and the return button. SetCardDetailInfo hands the data to ShowData and raises
 * onCompleteSetCard. FadeIn is instant: it sets alpha to 1, shows the view and raises its event.
 * FadeOut tweens alpha down with iTween, and FadeOutComplete hides the view and raises
 * onCompleteDidFadeOut.
 */
using UnityEngine;

public class ResultCardDetailComponent : MonoBehaviour {

	public delegate void onCompleteDelegate();
	public event onCompleteDelegate onCompleteDidFadeIn;
	public event onCompleteDelegate onCompleteDidFadeOut;
	public event onCompleteDelegate onCompleteSetCard;

	public GameObject shousaifloatview_obj;
	public GameObject returnbtn_obj;
	public DeckCommonShousaiFloatViewController shousaifloatview_cs;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Initialize(){
		shousaifloatview_cs.Initialize();
		GetComponent<UISprite>().alpha = 0;
		SetBtn(false);
		

	}

	public void Reset(){
		GetComponent<UISprite>().alpha = 0;
		SetBtn(false);
	}

	public void ObjectDestroy(){
		Destroy(shousaifloatview_obj);
		Destroy(returnbtn_obj);
		shousaifloatview_cs = null;
	}

	public void SetCardDetailInfo(WeaponPocketData pocketdata,RootManager root){
		// The event fires right after ShowData returns, so subscribers see the view already
		// holding this card.
		shousaifloatview_cs.ShowData(pocketdata,root,false,true);
		if(onCompleteSetCard!=null){
			onCompleteSetCard();
		}
	}

	public void FadeIn(){
		GetComponent<UISprite>().alpha = 1;
		shousaifloatview_cs.Show();

		if(onCompleteDidFadeIn != null) {
			onCompleteDidFadeIn();
		}
	}


	/// <summary>
	/// iTween drives FadeUpdate each frame and calls FadeOutComplete by name when the tween ends;
	/// with the defaults the fade takes zero time.
	/// </summary>
	public void FadeOut(double time=0,double delay=0){
		iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", time, "delay", delay, "onupdate", "FadeUpdate","oncomplete","FadeOutComplete"));
	}

	public void FadeOutComplete(){
		shousaifloatview_cs.Hide();
		if(onCompleteDidFadeOut != null) {
			onCompleteDidFadeOut();
		}
	}


	public void FadeUpdate(float val){
		// Only this sprite's alpha changes; the child transforms are collected but not used.
		GetComponent<UISprite>().alpha = val;
		Transform[] transarr = gameObject.GetComponentsInChildren<Transform>();
	}

	/// <summary>
	/// true shows the return button and false hides it.
	/// </summary>
	public void SetBtn(bool type){
		if(type){
			returnbtn_obj.SetActive(true);
		}else{
			returnbtn_obj.SetActive(false);
		}
	}

}

/*
 * Drives one reward slot. Initialize pauses the particle effect, hides three sprites and looks up
 * RootManager. SetKatanaData shows the get icon and stores whether the item is new.
 * CharaIconAppear plays the effect and runs parallel iTween value tweens that fade the get icon
 * out and the character icon in, plus the new badge when isNew is set. When the character fade
 * ends, onCompleteCharaDidApp is raised. iTween reaches the fade handlers and the end callback by
 * method name on this gameObject.
 */
using UnityEngine;

public class GetTakaraBox : MonoBehaviour {
	
	public delegate void onCompletedelegate();
	/// <summary>
	/// Raised from CharaIconAppearEnd once the character icon has fully faded in.
	/// </summary>
	public event onCompletedelegate onCompleteCharaDidApp;

	public GameObject geticon_obj;
	public GameObject yeticon_obj;
	public GameObject newicon_obj;
	public GameObject charaicon_obj;
	public GameObject geteffect_obj;

	private RootManager root;

	/// <summary>
	/// Written only by SetKatanaData; CharaIconAppear reads it to decide whether the new badge
	/// fades in.
	/// </summary>
	public bool isNew{get; private set;}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Initialize(){
		geteffect_obj.GetComponent<ParticleSystem>().Pause();
		geticon_obj.GetComponent<UISprite>().alpha = 0;
		newicon_obj.GetComponent<UISprite>().alpha = 0;
		charaicon_obj.GetComponent<UISprite>().alpha = 0;
		root = GameObject.Find("RootManager").GetComponent<RootManager>();
	}

	/// <summary>
	/// Destroys the four icon objects but not the effect object, then clears their references, so
	/// the fade handlers must not run afterwards.
	/// </summary>
	public void Destroy(){
		Destroy(geticon_obj);
		Destroy(yeticon_obj);
		Destroy(newicon_obj);
		Destroy(charaicon_obj);
		geticon_obj = null;
		yeticon_obj = null;
		newicon_obj = null;
		charaicon_obj = null;
	}

	public void SetKatanaData(int weaponid,bool isNew){
		geticon_obj.GetComponent<UISprite>().alpha = 1;
		this.isNew = isNew;
	}
	

	
	/// <summary>
	/// All tweens share time and delay, so they run side by side; each frame iTween passes the
	/// tweened value to the named onupdate method.
	/// </summary>
	public void CharaIconAppear(double time=0.2f,double delay=0){
		geteffect_obj.GetComponent<ParticleSystem>().Play();
		if(isNew){
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", time, "delay", delay, "easeType", iTween.EaseType.easeInCirc, "onupdate", "newiconFadeUpdate"));
		}
		iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", time, "delay", delay, "easeType", iTween.EaseType.easeInCirc, "onupdate", "geticonFadeUpdate"));
		// Only this tween has an oncomplete, so the completion event waits for the character fade.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", time, "delay", delay, "easeType", iTween.EaseType.easeInCirc, "onupdate", "charaiconFadeUpdate","oncomplete","CharaIconAppearEnd"));
	}

	private void CharaIconAppearEnd(){
		// Skipped when nothing has subscribed.
		if(onCompleteCharaDidApp != null) {
			onCompleteCharaDidApp();
		}
	}


	void geticonFadeUpdate(float val){
		geticon_obj.GetComponent<UISprite>().alpha = val;
	}
	
	void charaiconFadeUpdate(float val){
		charaicon_obj.GetComponent<UISprite>().alpha = val;
	}

	void newiconFadeUpdate(float val){
		newicon_obj.GetComponent<UISprite>().alpha = val;
	}

}

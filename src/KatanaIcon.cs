/*
 * Drives one icon made of a katana sprite picked by rarity, a character sprite, a particle effect,
 * a new mark and a collider-based button. Initialize sets the starting state and finds the
 * GachaMultiStaging object. AppearCharaIcon or SkipAppearCharaIcon then end in CharaIconAppearEnd,
 * which places the new mark and raises onCompleteCharaDidApp. Reset puts the icon back into its
 * hidden state.
 */
using UnityEngine;

public class KatanaIcon : MonoBehaviour {
	
	public UISprite charaicon;
	public UISprite katanaicon;
	public NewMark newmark;
	public GameObject effect;
	
	private GachaMultiStaging multistaging;

	private int iconid;

	public event onCompletedelegate onCompleteCharaDidApp;
	public bool isNew { get; private set; }
	public bool effectstate {get; set;}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Rarities 1 and 2 map to katanaicon_1, 3 to katanaicon_2, 4 to katanaicon_3, and 5 and 6 to
	/// katanaicon_4. Other values keep the current sprite name.
	/// </summary>
	public void Initialize(int rarity, bool isNew, int iconid){
		
		Debug.Log( " カード : " + iconid + " の取得状況 = " + isNew + ", rarity = " + rarity );

		multistaging = GameObject.Find("GachaMultiStaging").GetComponent<GachaMultiStaging>();
		
		this.isNew = isNew;
		this.iconid = iconid;
		
		charaicon.alpha = 0;
	
		effect.GetComponent<ParticleSystem>().Pause();
		effect.SetActive(false);
		// Leaving this true lets the next AppearCharaIcon play the effect.
		effectstate = true;
		
		SetBtn(false);

		switch (rarity){
			
		case 1:
			katanaicon.spriteName = "katanaicon_1";
			break;
		case 2:
			katanaicon.spriteName = "katanaicon_1";
			break;
		case 3:
			katanaicon.spriteName = "katanaicon_2";
			break;
		case 4:
			katanaicon.spriteName = "katanaicon_3"; 
			break;
		case 5:
			katanaicon.spriteName = "katanaicon_4"; 
			break;
		case 6:
			katanaicon.spriteName = "katanaicon_4"; 
			break;
		
		}	
		
	}
	
	/// <summary>
	/// Completion comes from Invoke after a fixed 0.4 s, not from a tween.
	/// </summary>
	public void AppearCharaIcon(double time = 0.2f, double delay = 0f, bool skip = false){
		
		iTween.Stop(this.gameObject);

		if (effectstate == true){
			Debug.Log(" エフェクトスタート");
			effect.SetActive(true);
			effect.GetComponent<ParticleSystem>().Play();
		}

		this.Invoke("CharaIconAppearEnd", 0.4f);

	}
	
	public void SkipAppearCharaIcon(double time = 0.2f, double delay = 0f){
		
		iTween.Stop(this.gameObject);
		
		// iTween calls the onupdate and oncomplete handlers by method name on this GameObject, so
		// geticonFadeUpdate, charaiconFadeUpdate and CharaIconAppearEnd must keep their names.
		iTween.ValueTo(this.gameObject, iTween.Hash("from", katanaicon.alpha, "to", 0, "time", time , "delay", delay, "easeType", iTween.EaseType.easeInCirc, "onupdate", "geticonFadeUpdate" ));
		
		// If the character icon is already fully shown, no tween runs and CharaIconAppearEnd is
		// not reached through this path.
		if( charaicon.alpha != 1 ){
			iTween.ValueTo(this.gameObject, iTween.Hash("from", charaicon.alpha, "to", 1, "time", time , "delay", delay, "easeType", iTween.EaseType.easeInCirc, "onupdate", "charaiconFadeUpdate", "oncomplete", "CharaIconAppearEnd" ));
		}

	}
	
	private void geticonFadeUpdate(float val){
		katanaicon.alpha = val;
	}
	private void charaiconFadeUpdate(float val){
		charaicon.alpha = val;
	}
	
	//カードアイコンのアニメーションの終了
	private void CharaIconAppearEnd(){

		newmark.SetPostion();
		
		if (onCompleteCharaDidApp != null){
			onCompleteCharaDidApp();
		}

	}
	
	public void SetIcon(){
		
		Debug.Log(" キャラアイコンをセット ");
		
		katanaicon.alpha = 0;
		charaicon.alpha = 1;
		
	}
	
	public void NewMarkAppear(){
		newmark.NewMarkFadeIn();
	}
	
	/// <summary>
	/// Sends CardDetailAppear with this icon's id to the staging object found in Initialize.
	/// multistaging is null until Initialize runs.
	/// </summary>
	private void CardDetailCall(){
		multistaging.SendMessage("CardDetailAppear", iconid);
	}
	
	public void SetBtn(bool type){
		
		if(type == true){
			this.gameObject.GetComponent<BoxCollider>().enabled = true;
		}else{
			this.gameObject.GetComponent<BoxCollider>().enabled = false;
		}
		
	}
	
	public void SetEffect(bool type){
	}

	public void NewMarkInitialize(){

		newmark.Initialize();

	}
	
	public void Reset(){
		
		iTween.Stop(this.gameObject);
		
		charaicon.alpha = 0;
		katanaicon.alpha = 1;
		effectstate = true;
		SetBtn(false);
		
		newmark.Reset();

		this.gameObject.SetActive(false);
		
	}

	/// <summary>
	/// Destroys the referenced components and the effect object, then this component and its
	/// GameObject. The icon cannot be used after this.
	/// </summary>
	public void ObjectDestroy(){
		
		Destroy(charaicon);
		Destroy(katanaicon);
		Destroy(effect);
		Destroy(newmark);
		multistaging = null;

		Destroy(this);
		Destroy(this.gameObject);

	}
	
	public delegate void onCompletedelegate();
	
	
}

/*
 * Plays the reveal for one drawn card. SetMovieType picks an effect bundle from the gacha type and
 * rarity, loads it through root.api, attaches and scales the animated sprite, then has
 * getanimeeffect_cs load the card texture; when that load completes, onCompleteSetMovie fires. The
 * caller then calls MovieReady, which runs a 0.2s tween and then plays the sprite animation once.
 * When the animation ends, the sprite is destroyed and getanimeeffect_cs plays; its end re-enables
 * the area button and raises onCompleteStageEnd. Initialize must run first, because Reset relies
 * on root and on the target object that InitSetting stores.
 */
using UnityEngine;

/// <summary>
/// Gacha stage.
/// </summary>
public class GachaStage : GachaStageBase {
	public GameObject		gachaareabtn_obj;

	RootManager				root;

	public GetAnimeEffect	getanimeeffect_cs;

	public UILabel			charatext_cs;

	Texture2D				maintex;

	MovieParts				movieparts;

	bool					textureupdate_chk;

	int						rarity;

	SsSprite				targetSsSprite;
	GameObject				load_spriteobj;

	public delegate void onCompleteDelegate2 ();
	public event onCompleteDelegate2 onCompleteSetMovie;
	public event onCompleteDelegate2 onCompleteStageEnd;

	public int gachatype { get; set; }

	void Start () {
	}

	void Update () {
	}

	public void Initialize() {
		InitSetting (gameObject);
		root = GameObject.Find ("RootManager").GetComponent<RootManager>();
		getanimeeffect_cs.Initialize ();
		Reset ();
	}

	public void Reset() {
		Debug.Log ("GachaStage : Reset ! ");
		SetBtn (false);
		maintex = null;
		getanimeeffect_cs.Reset ();
		gameObject.SetActive (false);
		ReSetting ();
	}

	public void ObjectDestroy() {
		Debug.Log (" GachaStage : ObjectDestroy!!!! ");
		maintex = null;
		getanimeeffect_cs.ObjectDestroy ();
		Destroy (getanimeeffect_cs.gameObject);
		Destroy (gachaareabtn_obj);
		Destroy (this);
	}

	public void SetBtn (bool type) {
		gachaareabtn_obj.GetComponent<BoxCollider> ().enabled = type;
	}

	public void SetMovieType (int rarity, int gachacard_id) {
		Debug.Log (" SetVideo gachatype = " + gachatype + "GetCard Rarity = " + rarity);
		gameObject.SetActive (true);
		string assetpath = string.Empty;
		this.rarity = rarity;

		// Any type other than Free uses the pay effects: None, Normal and Rare share pay_rare,
		// Hyper gets pay_rareplus, and Supper and SR get pay_super. A rarity outside these cases
		// sets no effect name.
		if (gachatype != (int)DefineGacha.Type.Free) {
			switch (rarity) {
			case (int)DefineGacha.Rarity.None:
				assetpath = "pay_rare";
				break;
			case (int)DefineGacha.Rarity.Normal:
				assetpath = "pay_rare";
				break;
			case (int)DefineGacha.Rarity.Rare:
				assetpath = "pay_rare";
				break;
			case (int)DefineGacha.Rarity.Hyper:
				assetpath = "pay_rareplus";
				break;
			case (int)DefineGacha.Rarity.Supper:
				assetpath = "pay_super";
				break;
			case (int)DefineGacha.Rarity.SR:
				assetpath = "pay_super";
				break;
			}
		} else {
			switch (rarity) {
			case (int)DefineGacha.Rarity.None:
				assetpath = "free_normal";
				break;
			case (int)DefineGacha.Rarity.Normal:
				assetpath = "free_normal";
				break;
			case (int)DefineGacha.Rarity.Rare:
				assetpath = "free_rare";
				break;
			case (int)DefineGacha.Rarity.Hyper:
				assetpath = "free_rare";
				break;
			case (int)DefineGacha.Rarity.Supper:
				assetpath = "free_normal_super";
				break;
			case (int)DefineGacha.Rarity.SR:
				assetpath = "free_normal_super";
				break;
			}
		}
		// For example, a Free gacha with Rare rarity loads "/effects/free_rare.bin".
		string url   = "/effects/" + assetpath + ".bin";
		Debug.Log ("-- SpriteStudio Assetpath = " + url);
		StartCoroutine( root.api.LoadAssetBundle( url,
			(AssetBundle bundle) => {

				load_spriteobj = Instantiate(bundle.mainAsset, new Vector3(0,0,0), Quaternion.identity) as GameObject;
				Debug.Log(" load_spriteobj = "+ load_spriteobj);
				int wWidth = Screen.width;
				int wHeight = Screen.height;
				// This is the height-to-width ratio. A 640x1136 screen gives 1.775, which is above
				// 1.6, so the effect is scaled to 1.2. An 800x1280 screen gives exactly 1.6 and
				// stays at scale 1.
				float aspectrate = (float)wHeight / (float)wWidth;

				load_spriteobj.transform.parent = gameObject.transform;
				load_spriteobj.transform.localPosition = new Vector3(0f, 0f, 0f);
				if (aspectrate > 1.6f) {
					load_spriteobj.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
				} else {
					load_spriteobj.transform.localScale = Vector3.one;
				}

				targetSsSprite = load_spriteobj.GetComponent<SsSprite>();
				// PlayAtStart is false so the animation waits for MovieReady. A PlayCount of 1
				// lets AnimationFinished fire after a single pass.
				targetSsSprite.PlayAtStart = false;
				targetSsSprite.PlayCount = 1;
				targetSsSprite.AnimFrame = 0;

				// Passing false unloads the bundle's data but keeps the already instantiated
				// object. The unused assets are then freed.
				bundle.Unload(false);
				bundle = null;
				Resources.UnloadUnusedAssets();
				System.GC.Collect();

				// The handler is subscribed before the texture load starts. SetMovieTypeComplete
				// removes it again, so repeated SetMovieType calls do not stack handlers.
				getanimeeffect_cs.onCompleteTextureLoad += SetMovieTypeComplete;
				getanimeeffect_cs.rarity = this.rarity;
				getanimeeffect_cs.SetCardTexture (gachacard_id);
				Debug.Log (" ||| 連続演出用 Assetの読み込み終了");
			}
			)
		);
	}

	void SetMovieTypeComplete ()
	{
		getanimeeffect_cs.onCompleteTextureLoad -= SetMovieTypeComplete;
		if (onCompleteSetMovie != null) onCompleteSetMovie();
	}

	/// <summary>
	/// Time and delay are ignored here. Alpha jumps to 1 and only the scale tweens back to 1 over
	/// 0.3s.
	/// </summary>
	public override void FadeIn (double time, double delay) {
		gameObject.GetComponent<UISprite> ().alpha = 1.0f;
		iTween.ScaleTo (gameObject, iTween.Hash ("x", 1, "y", 1, "time", 0.3f, "easetype", iTween.EaseType.easeInBack, "islocal", true));
	}

	/// <summary>
	/// 再生準備
	/// </summary>
	public void MovieReady () {
		// iTween finds FadeUpdate and MoviePlay by name through messages on this gameObject, so
		// renaming either method silently stops the playback chain.
		iTween.ValueTo (gameObject, iTween.Hash ("from", 1, "to", 0, "time", 0.2f, "delay", 0f, "easeType", iTween.EaseType.easeInExpo, "onupdate", "FadeUpdate", "oncomplete", "MoviePlay"));
	}

	void FadeUpdate(float val) {
		Debug.Log("Black : FadeUpdat");
	}

	void MoviePlay () {
		// The callback is set before Play so the end of the single pass reaches MoviePlayEnd.
		targetSsSprite.AnimationFinished = new SsSprite.AnimationCallback(MoviePlayEnd);
		targetSsSprite.Play();
	}

	void MoviePlayEnd(SsSprite ssSprite) {
		targetSsSprite = null;
		Destroy (ssSprite.gameObject);
		Destroy (load_spriteobj);
		// These handlers are added each time a movie ends. GetAnimeEffectEnd removes its own
		// handler once it has run.
		getanimeeffect_cs.onCompleteTextAppear += CharactorTextAppear;
		getanimeeffect_cs.onCompleteAnimeEnd += GetAnimeEffectEnd;
		getanimeeffect_cs.Play ();
	}

	void StartDelayGetEffect () {
		getanimeeffect_cs.Play ();
	}

	void GetAnimeEffectEnd () {
		getanimeeffect_cs.onCompleteAnimeEnd -= GetAnimeEffectEnd;
		// The area button becomes clickable only after the whole effect has finished. Reset and
		// Initialize turn it off again.
		SetBtn (true);
		if (onCompleteStageEnd != null) onCompleteStageEnd();
	}

	public void CharactorTextAppear() {

	}
}

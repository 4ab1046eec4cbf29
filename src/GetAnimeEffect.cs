/*
 * Plays a card reveal built from SsSprite animations chosen by rarity, and puts a texture loaded
 * from an asset bundle onto the card. SetCardTexture loads the texture into maintex and raises
 * onCompleteTextureLoad. Play picks the main, housya and background sprites from rarity and starts
 * them. It also sets textureupdate_chk, so LateUpdate keeps copying maintex onto the chosen
 * sprite's main_card materials. User-data keyframes on the main sprite's "word" and "SE" parts,
 * and the end of its animation, raise onCompleteTextAppear and onCompleteAnimeEnd. Initialize must
 * run first because it captures the scale that Play applies later, and Reset clears textures and
 * frames and hides everything again.
 */
using UnityEngine;
using System;

public class GetAnimeEffect : MonoBehaviour {

	private RootManager root;
	
	/// <summary>
	/// Sprites chosen by rarity in Play. TextureUpdate and AnimationEnd act on targetSsSprite.
	/// </summary>
	private SsSprite targetSsSprite;
	private SsSprite housyaSsSprite;
	private SsSprite targetBG_SsSprite;

	public SsSprite ss_basic_main_cs;
	public SsSprite ss_rare_main_cs;
	public SsSprite ss_super_main_cs;
	public SsSprite ss_legend_main_cs;
	
	public SsSprite ss_basic_housya_cs;
	public SsSprite ss_rare_housya_cs;
	public SsSprite ss_super_legend_housya_cs;

	public SsSprite ss_bg_rare_cs;
	public SsSprite ss_bg_basic_super_legend_cs;
	public SsSprite ss_legend_kona_cs;
	
	/// <summary>
	/// Parts of the current main sprite that Play attaches keyframe handlers to. They are kept so
	/// each handler can detach itself.
	/// </summary>
	private SsPart sspartword;
	private SsPart sspartse;
	
	/// <summary>
	/// Texture loaded by SetCardTexture. It is null before that and after Reset, and while it is
	/// null TextureUpdate writes null into the matching materials.
	/// </summary>
	private Texture maintex;
	
	/// <summary>
	/// Scale of the basic main sprite, captured in Initialize and given to the main sprite's Scale
	/// in Play. Initialize must run before Reset, which zeroes that scale; otherwise the captured
	/// value would be (0, 0, 1).
	/// </summary>
	private Vector3 ssSpriteVec;
	
	private string filename;

	public event onCompleteDelegate onCompleteAnimeEnd;
	public event onCompleteDelegate onCompleteTextureLoad;
	public event onCompleteDelegate onCompleteTextAppear;
	public int rarity { get; set; }

	/// <summary>
	/// Set by Play and cleared by Reset. While it is true, LateUpdate reapplies maintex every
	/// frame, so a texture that arrives after Play still appears.
	/// </summary>
	private bool textureupdate_chk;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}
	
	void LateUpdate(){
		
		if(textureupdate_chk == true){
			TextureUpdate();
		}
	}

	public void Initialize(){
		
		root = GameObject.Find("RootManager").GetComponent<RootManager>();
	
		ssSpriteVec = new Vector3(ss_basic_main_cs.gameObject.transform.localScale.x, ss_basic_main_cs.gameObject.transform.localScale.y, 1.0f );
		
	}
	
	/// <summary>
	/// Clears the main_card textures on all four main sprites and rewinds every sprite to frame 0.
	/// It shrinks the main sprites to zero scale, deactivates the other sprites, then deactivates
	/// this object. Play restores the scales and activation.
	/// </summary>
	public void Reset(){
		
		textureupdate_chk = true;
		TextureInitialize(ss_basic_main_cs);
		TextureInitialize(ss_rare_main_cs);
		TextureInitialize(ss_super_main_cs);
		TextureInitialize(ss_legend_main_cs);
		textureupdate_chk = false;
		
		targetSsSprite = null;
		housyaSsSprite = null;
		targetBG_SsSprite = null;
		
		maintex = null;
		
		ss_basic_main_cs.AnimFrame = 0;
		ss_basic_main_cs.StartFrame = 0;
		ss_basic_main_cs.gameObject.transform.localScale = new Vector3( 0, 0, 1.0f ); 
		
		ss_rare_main_cs.AnimFrame = 0;
		ss_rare_main_cs.StartFrame = 0;
		ss_rare_main_cs.gameObject.transform.localScale = new Vector3( 0, 0, 1.0f ); 
		
		ss_super_main_cs.AnimFrame = 0;
		ss_super_main_cs.StartFrame = 0;
		ss_super_main_cs.gameObject.transform.localScale = new Vector3( 0, 0, 1.0f ); 
		
		ss_legend_main_cs.AnimFrame = 0;
		ss_legend_main_cs.StartFrame = 0;
		ss_legend_main_cs.gameObject.transform.localScale = new Vector3( 0, 0, 1.0f ); 
		
		ss_basic_housya_cs.AnimFrame = 0;
		ss_basic_housya_cs.StartFrame = 0;
		ss_basic_housya_cs.gameObject.SetActive(false);
		
		ss_rare_housya_cs.AnimFrame = 0;
		ss_rare_housya_cs.StartFrame = 0;
		ss_rare_housya_cs.gameObject.SetActive(false);
		
		ss_super_legend_housya_cs.AnimFrame = 0;
		ss_super_legend_housya_cs.StartFrame = 0;
		ss_super_legend_housya_cs.gameObject.SetActive(false);
		
		ss_legend_kona_cs.AnimFrame = 0;
		ss_legend_kona_cs.StartFrame = 0;
		ss_legend_kona_cs.gameObject.SetActive(false);
		
		ss_bg_basic_super_legend_cs.AnimFrame = 0;
		ss_bg_basic_super_legend_cs.StartFrame = 0;
		ss_bg_basic_super_legend_cs.gameObject.SetActive(false);

		ss_bg_rare_cs.AnimFrame = 0;
		ss_bg_rare_cs.StartFrame = 0;
		ss_bg_rare_cs.gameObject.SetActive(false);

		sspartword = null;
		sspartse = null;

		GC.Collect();

		this.gameObject.SetActive(false);

	}

	/// <summary>
	/// Destroys the main, housya and background sprite objects. Reset and Play dereference these
	/// fields, so they cannot run after this.
	/// </summary>
	public void ObjectDestroy(){
		
		//アタッチした本テクスチャを開放
		maintex = null;
		
		Destroy(ss_basic_main_cs.gameObject);	
		Destroy(ss_rare_main_cs.gameObject);
		Destroy(ss_super_main_cs.gameObject);
		Destroy(ss_legend_main_cs.gameObject);

		Destroy(ss_basic_housya_cs.gameObject);
		Destroy(ss_rare_housya_cs.gameObject);
		Destroy(ss_super_legend_housya_cs.gameObject);

		Destroy(ss_bg_rare_cs.gameObject);
		Destroy(ss_bg_basic_super_legend_cs.gameObject);
		
	}
	
	/// <summary>
	/// Activates the object first because Unity cannot start a coroutine on an inactive GameObject;
	/// the callback deactivates it again once the texture is loaded. The asset is looked up inside
	/// the bundle by filename, and the bundle path is "/weapons/" plus that same name plus ".bin".
	/// </summary>
	public void SetCardTexture(int gachacard_id){
		
		this.gameObject.SetActive(true);
		
		filename = "body_" + NumberUtil.StepDegits(gachacard_id, 4);

		string loadgset_url = "/weapons/body_" + NumberUtil.StepDegits(gachacard_id, 4) + ".bin";

		Debug.Log(" GetAnimeeffect : filename = " + filename );
		Debug.Log(" GetAnimeeffect : filepath = " + loadgset_url );

		StartCoroutine(root.api.LoadAssetBundle(loadgset_url, (bundle) => {	
		
			maintex = bundle.Load(filename) as Texture;
			
			Debug.Log("-- maintext = " + maintex );

			// Unload(false) releases the bundle but keeps assets already loaded from it, so
			// maintex stays usable. The event fires only after this cleanup.
			bundle.Unload(false);
			bundle = null;
			Resources.UnloadUnusedAssets();
			GC.Collect();

			if (onCompleteTextureLoad != null){
				onCompleteTextureLoad();
			}

			this.gameObject.SetActive(false);

		}));
	
	}
	
	public void TextureUpdate(){
		
		// Rarities 2, 3 and 4 share the rare sprite. Any value outside 1–6 leaves targetSsSprite
		// as it was.
		switch (rarity){
			
		case 1:
			targetSsSprite = ss_basic_main_cs;
			break;
		case 2:
			targetSsSprite = ss_rare_main_cs;
			break;
		case 3:
			targetSsSprite = ss_rare_main_cs;
			break;
		case 4:
			targetSsSprite = ss_rare_main_cs;
			break;
		case 5:
			targetSsSprite = ss_super_main_cs;
			break;
		case 6:
			targetSsSprite = ss_legend_main_cs;
			break;
		
		}	
		
		for (int i = 0; i < targetSsSprite.renderer.materials.Length; i++){
			
			// Only materials whose name contains main_card are replaced; the inequality check
			// avoids reassigning every frame.
			if(targetSsSprite.renderer.materials[i].name.IndexOf("main_card") >= 0 && targetSsSprite.renderer.materials[i].mainTexture != maintex ){
				targetSsSprite.renderer.materials[i].mainTexture = maintex;
			}

		}
		
	}

	/// <summary>
	/// Overwrites targetSsSprite as a side effect, and Reset nulls that field afterwards. A
	/// material is cleared only if it holds a texture and its name contains main_card.
	/// </summary>
	private void TextureInitialize(SsSprite targetSsSrite){
		
		targetSsSprite = targetSsSrite;
		
		for (int i = 0; i < targetSsSprite.renderer.materials.Length; i++){
			
			if((targetSsSprite.renderer.materials[i].mainTexture != null) && targetSsSprite.renderer.materials[i].name.IndexOf("main_card") >= 0){
				
				targetSsSprite.renderer.materials[i].mainTexture = null;
				
			}
			
		}
		
	}

	/// <summary>
	/// Rarity 1 uses the basic sprites and 2–4 the rare ones. Rarity 5 uses the super main sprite
	/// and 6 the legend main sprite, and 6 also starts ss_legend_kona_cs. Rarities 1, 5 and 6 share
	/// the same background sprite.
	/// </summary>
	public void Play(){
		
		this.gameObject.SetActive(true);
		
		switch(rarity){
		
			case 1:
				this.targetSsSprite = ss_basic_main_cs;
				housyaSsSprite = ss_basic_housya_cs;
				targetBG_SsSprite = ss_bg_basic_super_legend_cs;
				break;
			case 2:
				this.targetSsSprite = ss_rare_main_cs;
				housyaSsSprite = ss_rare_housya_cs;
				targetBG_SsSprite = ss_bg_rare_cs;
				break;
			case 3:
				this.targetSsSprite = ss_rare_main_cs;
				housyaSsSprite = ss_rare_housya_cs;
				targetBG_SsSprite = ss_bg_rare_cs;
				break;
			case 4:
				this.targetSsSprite = ss_rare_main_cs;
				housyaSsSprite = ss_rare_housya_cs;
				targetBG_SsSprite = ss_bg_rare_cs;
				break;
			case 5:
				this.targetSsSprite = ss_super_main_cs;
				housyaSsSprite = ss_super_legend_housya_cs;			
				targetBG_SsSprite = ss_bg_basic_super_legend_cs;
				break;
			case 6:
				this.targetSsSprite = ss_legend_main_cs;
				housyaSsSprite = ss_super_legend_housya_cs;
				targetBG_SsSprite = ss_bg_basic_super_legend_cs;
				ss_legend_kona_cs.gameObject.SetActive(true);
				ss_legend_kona_cs.AnimFrame = 0;
				ss_legend_kona_cs.StartFrame = 0;
				ss_legend_kona_cs.Play();
				break;
			
		}
		
		// From here on, LateUpdate applies maintex to the chosen sprite.
		textureupdate_chk = true;
		
		// Each part handler removes itself on its first user-data key, so it fires once per Play.
		sspartword = targetSsSprite.GetPart("word");
		sspartword.OnUserDataKey += new SsPart.KeyframeCallback(TextAppear);
		
		sspartse = targetSsSprite.GetPart("SE");
		sspartse.OnUserDataKey += new SsPart.KeyframeCallback(SePlay);
		
		targetSsSprite.AnimFrame = 0;
		targetSsSprite.StartFrame = 0;
		targetSsSprite.Scale = ssSpriteVec;
		
		// Assigned rather than added with +=, so only AnimationEnd runs when the main animation
		// finishes.
		targetSsSprite.AnimationFinished = new SsSprite.AnimationCallback( AnimationEnd );
		
		targetSsSprite.Play();

		targetBG_SsSprite.gameObject.SetActive(true);
		targetBG_SsSprite.AnimFrame = 0;
		targetBG_SsSprite.StartFrame = 0;
		targetBG_SsSprite.Play();
		
		housyaSsSprite.gameObject.SetActive(true);
		housyaSsSprite.AnimFrame = 0;
		housyaSsSprite.StartFrame = 0;
		
		housyaSsSprite.AnimationFinished = new SsSprite.AnimationCallback( HousyaAnimeEnd );
		
		// The housya sprite starts 0.2 s after the others. Invoke finds the method by name, so
		// renaming DelaydHousyaPlay breaks this call.
		this.Invoke("DelaydHousyaPlay", 0.2f);
		
		// Undoes the zero scale set by Reset; the background is drawn at 1.1 times its size.
		targetBG_SsSprite.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f );
		housyaSsSprite.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f );
		targetSsSprite.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f );
		ss_legend_kona_cs.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f );
		
	}
	
	private void DelaydHousyaPlay(){
		housyaSsSprite.Play();
	}
	
	/// <summary>
	/// Pauses the main sprite before raising onCompleteAnimeEnd.
	/// </summary>
	private void AnimationEnd( SsSprite ssSprite ){
		
		Debug.Log(" AnimationEnd END!");
		
		targetSsSprite.Pause();
		
		if(onCompleteAnimeEnd != null){
			onCompleteAnimeEnd();
		}

	}	
	
	private void HousyaAnimeEnd( SsSprite ssSprites ){
		
		Debug.Log(" Housya AnimationEnd END!");
	
	}

	private void TextAppear( SsPart part, SsAttrValueInterface value ){
		
		Debug.Log(" SSSprite : TextAppear" );
		
		// Removing a new delegate for the same method on the same object detaches the one added in
		// Play.
		sspartword.OnUserDataKey -= new SsPart.KeyframeCallback(TextAppear);
		
		if (onCompleteTextAppear != null){
			onCompleteTextAppear();
		}
		
	}
	
	private void SePlay( SsPart part, SsAttrValueInterface value ){
		
		sspartse.OnUserDataKey -= new SsPart.KeyframeCallback(SePlay);
		
	}

	public delegate void onCompleteDelegate();
	
}

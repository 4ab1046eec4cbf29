/*
 * Runs the normal gacha panel: it turns the player's gacha points into a count of free draws and
 * sets up the single and multi draw buttons from it, and it cycles a slideshow of asset-bundle
 * images on two overlapping textures. Each slide follows a fixed loop: ImgLoading loads a bundle,
 * fades the front texture in and calls Texture1Complte, which starts Wait. Wait swaps textures and
 * advances the image index after six seconds, then hands control to
 * gachaViewController.SetNextImageLoadPanel. ResumeImageLoad sets pausestate, which gates each
 * step of that loop. Reset and FadeIn drive the alpha of every child widget, and the isFirst flag
 * is shared between them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mobage.Unity.Api;
using Mobage.Unity.Inventory;

public class NormalGachaPanel : MonoBehaviour {
	
	public delegate void onCompleteDelegate();
	/// <summary>
	/// Raised when each FadeIn tween finishes, after isFirst has been cleared.
	/// </summary>
	public event onCompleteDelegate onCompleteFadeIn;

	public GachaViewController gachaViewController;

	public UISprite singleBtn;
	public UISprite multiBtn;
	public UISprite mutiBtnNum;
	public UILabel gachapointNum;
	public UILabel badgeNum;
	public GameObject badge;
	public GachaMultiStaging gachamultistaging;
	
	private RootManager root;
	/// <summary>
	/// The number of free draws the current points allow. SetMultiBtnCount sets it and caps it at
	/// 10, and MultiBtnClick sends it as the draw count.
	/// </summary>
	private float gachaplaycount;
	/// <summary>
	/// The single button sits at singleY when it is shown alone and moves up to multiY when the
	/// multi button is shown under it.
	/// </summary>
	private float singleY = 19;
	private float multiY = 60;
	
	private string filename;
	private string freeimgname;
	private bool pausestate = false;
	private int maximagenum = 4;
	/// <summary>
	/// Runs from 1 to maximagenum and picks which free_ bundle and image ImgLoading loads next.
	/// </summary>
	private int imageloadcnt = 1;

	public UITexture texture1;
	public UITexture texture2;
	/// <summary>
	/// Chooses which texture gets the next image. The other texture keeps the previous image
	/// underneath while the new one fades in.
	/// </summary>
	private int activetexture = 1;
	
	
	private Transform[] child_obj_transform;
	private bool firstload = true;
	
	/// <summary>
	/// While true, FadeUpdate leaves UITexture alphas alone, so the first panel fade-in does not
	/// show slideshow textures that have not loaded yet.
	/// </summary>
	private bool isFirst = true;
	
	////////////////////////////////////////init/////////////////////////////////////////////
    void Start()
    {
    }
	
	////////////////////////////////////////update/////////////////////////////////////////////
	void Update () {
	}
	
	////////////////////////////////////////initialize/////////////////////////////////////////////
	public void Initialize()
	{
		root = GameObject.Find("RootManager").GetComponent<RootManager>();
		
        // Until the quest tutorial is finished, only a disabled single button is shown and
        // SetMultiBtnCount is skipped.
        if (!root.questTutorialFinished)
        {
            singleBtn.GetComponent<UIImageButton>().isEnabled = false;
            singleBtn.transform.localPosition = new Vector3(138,singleY,0);
            multiBtn.gameObject.SetActive(false);
            mutiBtnNum.gameObject.SetActive(false);
            badge.SetActive(false);
        }
        else
        {
            badge.SetActive(true);
            SetMultiBtnCount();
        }
		texture1.alpha = 0;
		texture2.alpha = 0;
	}
	
	//ノーマルガチャポイントをセット
	public void SetMultiBtnCount()
	{
		if (!root.questTutorialFinished)
		{
			return;
		}
		//ptはデータベースから取得 
		int point = root.data.userStatus.gachaPoint;
		gachapointNum.text = point.ToString();
		
		// The integer division runs before Mathf.Floor. For example, 650 points gives 650 / 200 =
		// 3 plays.
		gachaplaycount = Mathf.Floor(point / 200);
		Debug.Log("ノーマルガチャのポイントを設定 現在のポイント = " + point + "プレイカウント = " + gachaplaycount);
		// The badge text is set before the cap to 10 below, so 2500 points shows "12" on the badge
		// while the multi button offers 10.
		if (gachaplaycount > 99)
		{
			badgeNum.text = 99 + "+";	
		}
		else
		{
			badgeNum.text = gachaplaycount.ToString();
		}
		
		if (gachaplaycount <= 1)
		{
			singleBtn.transform.localPosition = new Vector3(138,singleY,0);
			multiBtn.gameObject.SetActive(false);
			mutiBtnNum.gameObject.SetActive(false);
			singleBtn.GetComponent<UIImageButton>().isEnabled = true;
            badge.SetActive(true);
            // With zero plays the single button stays in place but is disabled, and the badge is
            // hidden.
            if (gachaplaycount == 0)
            {
                singleBtn.GetComponent<UIImageButton>().isEnabled = false;
                badge.SetActive(false);
            }
            
		}
		else
		{
			if(gachaplaycount>=10)gachaplaycount = 10;
			
			singleBtn.transform.localPosition = new Vector3(138,multiY,0);
			singleBtn.GetComponent<UIImageButton>().isEnabled = true;
			multiBtn.gameObject.SetActive(true);
			mutiBtnNum.gameObject.SetActive(true);
			// The sprite name ends with the capped count, from 2 to 10. For example, 3 plays
			// selects "normal_gacha_num3".
			mutiBtnNum.spriteName = "normal_gacha_num" + gachaplaycount;
			badge.SetActive(true);
		}
	}
	
	////////////////////////////////////////btn event/////////////////////////////////////////////
	//ノーマルガチャボタンをクリック
	private void SingleBtnClick()
	{
		gachamultistaging.gachaname.text = "ノーマルガチャ";
		// Asks the view controller for exactly one free draw.
		gachaViewController.SendMessage("GetFreeGacya",1);
	}
	
	//ノーマルガチャ複数ボタンをクリック
	private void MultiBtnClick()
	{
		gachamultistaging.gachaname.text = "ノーマルガチャ";
		// Sends the capped play count, which is at least 2 whenever the multi button is visible.
		gachaViewController.SendMessage("GetFreeGacya",gachaplaycount);
	}
	
	////////////////////////////////////////image LoadBalance/////////////////////////////////////////////
	public void ImgLoading()
	{

		if(!pausestate)
		{
			

			// The bundle path and the image name inside the bundle both come from imageloadcnt, so
			// they always match.
			filename = "/gacha/free_" + NumberUtil.StepDegits(imageloadcnt, 2) + ".bin";
			freeimgname = "free_" + NumberUtil.StepDegits(imageloadcnt, 2);
			
			StartCoroutine(root.api.LoadAssetBundle(filename, (bundle) => {
				// The active texture is raised to depth 4, so it fades in on top of the texture
				// that still shows the previous image.
				if(activetexture == 1){
					
					texture1.depth = 4;
					texture2.depth = 3;
					
					Debug.Log("ノーマルパネル Texture1 ");
					
					
					// Wait zeroes the alpha of the newly active texture, so the fade normally
					// runs. A texture that is already fully visible skips the load and the tween
					// and goes straight to the completion step.
					if(texture1.alpha != 1){
						
						Debug.Log(" Texture1 の Fade ");
						
						texture1.mainTexture = bundle.Load(freeimgname) as Texture2D;
						iTween.ValueTo( gameObject,iTween.Hash("from",0,"to",1,"time",1.0f,"delay",0f,"easetype",iTween.EaseType.easeOutQuad,"onupdate","Texture1Update","oncompletetarget",gameObject,"oncomplete","Texture1Complte"));
					}else{
						Debug.Log(" Texture1 の 既に完了している ");
						Texture1Complte();
					}
				}else{
					
					Debug.Log("ノーマルパネル Texture2 ");
					
					texture1.depth = 3;
					texture2.depth = 4;
					
					if(texture2.alpha != 1){
						texture2.mainTexture = bundle.Load(freeimgname) as Texture2D;
						// This uses the same completion method as texture1, so both textures
						// continue the loop through Texture1Complte.
						iTween.ValueTo( gameObject,iTween.Hash("from",0,"to",1,"time",1.0f,"delay",0f,"easetype",iTween.EaseType.easeOutQuad,"onupdate","Texture2Update","oncompletetarget",gameObject,"oncomplete","Texture1Complte"));
						
					}else{
						Texture1Complte();
					}
				}
				firstload = false;
				
				// Unload(false) releases the bundle but keeps the Texture2D already loaded from
				// it. UnloadUnusedAssets then frees any earlier image that no texture still
				// references.
				bundle.Unload(false);
				bundle = null;
				
				Resources.UnloadUnusedAssets();
				System.GC.Collect();
			} ));
		}
	}
	
	////////////////////////////////////////next/////////////////////////////////////////////
	private void Texture1Complte ()
	{
		Debug.Log(" TextureのFade 完了!!! ");
		// A pause set during the fade stops the loop here, before the next six-second wait is
		// scheduled.
		if(!pausestate)
		{
			StartCoroutine("Wait");
		}
	}
	
	////////////////////////////////////////seq/////////////////////////////////////////////
	IEnumerator Wait()
	{
		yield return new WaitForSeconds(6);
		
		// The texture that becomes active is zeroed now, so the next ImgLoading fades it in. The
		// texture that was just shown stays visible beneath it.
		if(activetexture == 1)
		{
			activetexture = 2;
			texture2.alpha = 0;
		}
		else
		{
			activetexture = 1;
			texture1.alpha = 0;
		}
		
		// Wraps back to 1 after maximagenum, giving the order 1, 2, 3, 4, 1.
		if(imageloadcnt < maximagenum){
			imageloadcnt++;
		}else{
			imageloadcnt = 1;
		}
		
		// The next ImgLoading call is left to the view controller.
		gachaViewController.SetNextImageLoadPanel();
	}
	
	IEnumerator Wait2()
	{
		yield return new WaitForSeconds(4);
		ImgLoading();
	}
	
	public void ResumeImageLoad(bool type)
	{
		// True resumes loading and false pauses it. Pausing does not cancel a Wait that is already
		// running.
		if(type)
		{
			pausestate = false;
		}else{
			pausestate = true;
		}
	}
	
	////////////////////////////////////////updater/////////////////////////////////////////////
	private void Texture1Update(float val){
		texture1.alpha = val;
	}
	private void Texture2Update(float val){
		texture2.alpha = val;
	}
	////////////////////////////////////////reset/////////////////////////////////////////////
	public void Reset()
	{
		Debug.Log("ノーマルパネルのリセット ");
        child_obj_transform = null;
        child_obj_transform = this.gameObject.GetComponentsInChildren<Transform>();
        // Pauses the tweens on this object, including slideshow fades, so they no longer drive the
        // alpha values zeroed below.
        iTween.Pause(this.gameObject);
		activetexture = 1;
		texture1.alpha = 0;
		texture2.alpha = 0;
		texture1.depth = 4;
		texture2.depth = 3;
        isFirst = true;
		pausestate = false;
		imageloadcnt = 1;
        
        
        // Unlike FadeUpdate, this also zeroes UITexture children whatever isFirst is, hiding the
        // slideshow as well.
        foreach(Transform child in child_obj_transform)
        {
            GameObject child_gameobject = child.gameObject;
            if(child_gameobject.GetComponent<UISprite>() != null)
            {
			    child_gameobject.GetComponent<UISprite>().alpha = 0;
            }
            if(child_gameobject.GetComponent<UILabel>() != null)
            {
			    child_gameobject.GetComponent<UILabel>().alpha = 0;
            }
			if(child_gameobject.GetComponent<UITexture>() != null)
			{
				child_gameobject.GetComponent<UITexture>().alpha = 0;
			}
        }
	}
	
	////////////////////////////////////////fagein/////////////////////////////////////////////
	public void FadeIn()
	{
        // Tweens a value from 0 to 1 over 0.7 seconds. FadeUpdate applies it to the children on
        // each step, and FadeInOnComplete runs at the end.
        Hashtable tweendata = iTween.Hash("from", 0, "to",1, "time",0.7f, "easeType", iTween.EaseType.easeInSine, "onupdate","FadeUpdate", "oncomplete","FadeInOnComplete", "delay",0);
        iTween.ValueTo(this.gameObject, tweendata);	
	}
    private void FadeUpdate(float val){
        child_obj_transform = null;
        // The children are fetched again on every step, so widgets shown or hidden during the fade
        // are picked up. Inactive children, such as a hidden multi button, are not returned and
        // keep their alpha.
        child_obj_transform = this.gameObject.GetComponentsInChildren<Transform>();
        foreach(Transform child in child_obj_transform)
        {
            GameObject child_gameobject = child.gameObject;
            if(child_gameobject.GetComponent<UISprite>() != null)
            {
			    child_gameobject.GetComponent<UISprite>().alpha = val;
            }
            if(child_gameobject.GetComponent<UILabel>() != null)
            {
			    child_gameobject.GetComponent<UILabel>().alpha = val;
            }
			if(child_gameobject.GetComponent<UITexture>() != null && !isFirst)
			{
				child_gameobject.GetComponent<UITexture>().alpha = val;
			}
        }
    }
    void FadeInOnComplete()
    {
        isFirst = false;
        if(onCompleteFadeIn != null)
        {
            onCompleteFadeIn();
        }
    }
	
	
	////////////////////////////////////////destroy/////////////////////////////////////////////
	public void ObjectDestory()
	{
        // Clears the references, destroys the panel's widgets, and then destroys this component
        // and its GameObject.
        this.root = null;
        this.gachaViewController = null;
        GameObject.Destroy(this.badgeNum.gameObject);
        GameObject.Destroy(this.badge);
        GameObject.Destroy(this.singleBtn.gameObject);
        GameObject.Destroy(this.multiBtn);
        GameObject.Destroy(this.mutiBtnNum);
        GameObject.Destroy(this.gachapointNum);
        GameObject.Destroy(this.texture1);
        GameObject.Destroy(this.texture2);
        GameObject.Destroy(this);
        GameObject.Destroy(this.gameObject);
	}
}

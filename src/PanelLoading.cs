/*
 * Shows a loading indicator: StartProgress fades the image and text in over 0.3 seconds, and the
 * text then keeps blinking. TextOff and TextON start each other when they finish, and each waits
 * 0.5 seconds before a 0.3 second fade. The loop stops only when StopProgress stops every iTween
 * on this GameObject and zeroes both alphas through Initialize.
 */
using UnityEngine;
using System.Linq;
using Mobage.Unity.Api;
using Mobage.Unity.Inventory;

public class PanelLoading : MonoBehaviour {

	public UISprite text;
	public UISprite img;
	
	private bool end_flg;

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
		text.alpha = 0;
        img.alpha = 0;
	}
	////////////////////////////////////////reset/////////////////////////////////////////////
	public void Reset()
	{
		text.alpha = 0;
        img.alpha = 0;
	}

	////////////////////////////////////////start/////////////////////////////////////////////
	public void StartProgress()
	{
		
		iTween.ValueTo( gameObject,iTween.Hash("from",0,"to",1,"time",0.3f,"delay",0f,"easetype",iTween.EaseType.easeInCubic,"onupdate","ImgFadeUpdate"));
		// The oncomplete of this tween starts the blinking loop, while the image tween has no
		// completion step and stays fully visible.
		iTween.ValueTo( gameObject,iTween.Hash("from",0,"to",1,"time",0.3f,"delay",0f,"easetype",iTween.EaseType.easeInCubic,"onupdate","TextFadeUpdate","oncompletetarget",gameObject,"oncomplete","TextOff"));
	}
	private void TextOff(){
		iTween.ValueTo( gameObject,iTween.Hash("from",1,"to",0,"time",0.3f,"delay",0.5f,"easetype",iTween.EaseType.easeInCubic,"onupdate","TextFadeUpdate","oncompletetarget",gameObject,"oncomplete","TextON"));
	}
	private void TextON(){
		iTween.ValueTo( gameObject,iTween.Hash("from",0,"to",1,"time",0.3f,"delay",0.5f,"easetype",iTween.EaseType.easeInCubic,"onupdate","TextFadeUpdate","oncompletetarget",gameObject,"oncomplete","TextOff"));
	}
	
	
	////////////////////////////////////////stop/////////////////////////////////////////////
	public void StopProgress()
	{
		// This stops all iTweens on this GameObject, which ends the TextOff and TextON chain.
		// Initialize then hides both sprites.
		iTween.Stop(gameObject);
		Initialize();
	}
	
	
	////////////////////////////////////////update/////////////////////////////////////////////
	private void ImgFadeUpdate(float val){
		img.alpha = val;
	}
	private void TextFadeUpdate(float val){
		text.alpha = val;
	}
	
	
	
	////////////////////////////////////////destroy/////////////////////////////////////////////
	public void ObjectDestroy()
	{
        // Destroys both sprite components, then this script and its GameObject.
        GameObject.Destroy(this.text);
        GameObject.Destroy(this.img);
        GameObject.Destroy(this);
        GameObject.Destroy(this.gameObject);
	}
}

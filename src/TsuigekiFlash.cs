/*
 * Flashes its UISprite. FlashAppear raises alpha from 0 to 0.7 with an ease-out after the given
 * delay, and its completion starts FlashDisappear, which drops alpha back to 0 over 0.06 s.
 * Initialize must run first, since it fetches the sprite that FadeUpdate writes.
 */
using UnityEngine;
using System.Collections;

public class TsuigekiFlash : MonoBehaviour
{
	private UISprite uisprite;

	//-------------------------------------- 更新.
	// Useこの関数はStartです for initialization
	void Start ()
	{
    }
	
	// 毎フレーム呼び出される
	void Update ()
	{
	}


	public void Initialize()
	{
		uisprite = gameObject.GetComponent<UISprite>();
		uisprite.alpha = 0;
	}

	public void FlashAppear(double time =0.05f, double delay = 0.18f)
	{
		// The defaults give a 0.05 s rise after a 0.18 s delay.
		Hashtable A = iTween.Hash("from", 0, "to", 0.7f, "time", time,"delay",delay,
		                                 "onupdate", "FadeUpdate",
		              "oncomplete", "FlashDisappear", 
		                    "easeType", iTween.EaseType.easeOutExpo);
		iTween.ValueTo( gameObject, A);
	}
	
	void FlashDisappear()
	{
		Hashtable A = iTween.Hash("from", 0.7f, "to", 0, "time", 0.06f,
		                                 "onupdate", "FadeUpdate",
		                 "oncomplete", "FlashAnimationEnd", 
		                    "easeType", iTween.EaseType.easeInExpo,"delay", 0.0f);
		                                    
		iTween.ValueTo( gameObject, A);
	}
	
	void FadeUpdate( float val )
	{
		uisprite.alpha = val;
	}
	
	void FlashAnimationEnd()
	{
	}
	
}

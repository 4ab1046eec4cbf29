/*
 * Character sprite that zooms down from 876x813 to 320x299 while it fades in. On fade-out it only
 * scales up to 640x598 and leaves alpha unchanged. When that scale tween completes, control passes
 * to OugiManager.FadeOut.
 */
using UnityEngine;
using System.Collections;

public class Chara2 : MonoBehaviour
{
	public GameObject	ikaricomponent;
	private	UISprite	uisprite;

	void Awake()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	

	public void Initialize()
	{
		uisprite = gameObject.GetComponent<UISprite>();
		uisprite.alpha = 0;
		gameObject.transform.localScale = new Vector3(876,813,1);
	}

	public void FadeIn(double time, double delay)
	{
		Hashtable hash = iTween.Hash("from", 0, "to", 1, "time", time, "onupdate","FadeUpdate","delay",delay);
		iTween.ValueTo(gameObject, hash);
		// The zoom starts 0.08 s after the alpha fade, because it is given a larger delay.
		iTween.ScaleTo(gameObject,iTween.Hash("x",320,"y",299,"time",0.3f,"islocal",true,"delay",delay+ 0.08));
	}

	public void FadeOut(double time, double delay)
	{
		iTween.ScaleTo(gameObject, iTween.Hash("x",640,"y",598,"time",time,"delay",delay,"islocal",true,"oncomplete", "FadeOutEnd"));
	}

	void FadeUpdate(float val)
	{
		uisprite.alpha = val;
	}

	void FadeOutEnd()
	{
		ikaricomponent.GetComponent<OugiManager>().FadeOut();
	}
	
	
}

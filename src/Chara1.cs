/*
 * Character sprite that slides in from the right while shrinking and fading in, then fades out and
 * resets itself. Initialize sets alpha 0, an x offset of 200 and a 960x720 scale. FadeIn tweens
 * alpha alongside a scale to 320x240 over 0.25 s and a move to x 0 over 0.3 s.
 */
using UnityEngine;
using System.Collections;

public class Chara1 : MonoBehaviour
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
		gameObject.transform.localPosition = new Vector3(200f, 0f, 0);
		gameObject.transform.localScale = new Vector3(960,720,1);
	}

	public void FadeIn(double time, double delay)
	{
		Hashtable hash = iTween.Hash("from", 0, "to", 1, "time", time, "onupdate","FadeUpdate", "delay",delay);
		iTween.ValueTo(gameObject, hash);
		iTween.ScaleTo(gameObject,iTween.Hash("x",320,"y",240,"time",0.25f,"delay",delay));
		iTween.MoveTo(gameObject,iTween.Hash("x",0,"time",0.3f,"delay",delay, "islocal",true));
	}

	public void FadeOut(double time, double delay)
	{
		Hashtable hash = iTween.Hash("from", 1, "to", 0, "time", time, "onupdate", "FadeUpdate", "delay", delay, "oncomplete", "FadeOutEnd");
		iTween.ValueTo(gameObject, hash);
	}

	void FadeUpdate(float val)
	{
		uisprite.alpha = val;
	}

	public void FadeOutEnd()
	{
		// Resetting before RengekiMode puts the sprite back at its start pose, so the next FadeIn
		// can replay the entrance.
		Initialize();
		ikaricomponent.GetComponent<OugiManager>().RengekiMode();
	}


}

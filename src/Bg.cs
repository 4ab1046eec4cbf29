/*
 * Full-screen sprite that starts invisible and fades its alpha in or out with iTween value tweens.
 * Initialize must run first, because it caches the sprite that FadeUpdate writes to. When a
 * fade-out completes, it calls IkariEnd on the OugiManager of the assigned control object.
 */
using UnityEngine;
using System.Collections;

public class Bg : MonoBehaviour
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
		uisprite.width = 320;
		uisprite.height = 568;
	}

	public void FadeIn(double time, double delay)
	{
		Debug.Log("BG : FadeIn");

		Hashtable hash = iTween.Hash("from", 0, "to", 1, "time", time, "onupdate","FadeUpdate", "delay",delay);
		iTween.ValueTo(gameObject, hash);
	}

	public void FadeOut(double time, double delay)
	{
		// Only the fade-out sets an oncomplete callback, so a fade-in ends without notifying
		// anyone.
		Hashtable hash = iTween.Hash("from", 1, "to", 0, "time", time, "onupdate", "FadeUpdate", "delay", delay, "oncomplete", "FadeOutEnd");
		iTween.ValueTo(gameObject, hash);
	}

	void FadeUpdate(float val)
	{
		uisprite.alpha = val;
	}

	void FadeOutEnd()
	{
		ikaricomponent.GetComponent<OugiManager>().IkariEnd();
	}


}

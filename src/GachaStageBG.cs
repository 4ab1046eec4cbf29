/*
 * Fades in and shrinks a background sprite. Reset sets alpha to 0 and scale to (2,2,1). FadeIn
 * tweens alpha from 0 to 1 through FadeUpdate while scaling back to 1, and raises
 * onCompleteDidFadeIn when the scale tween completes. Initialize must run before FadeIn, since
 * FadeUpdate writes to the cached sprite.
 */
using UnityEngine;
using System.Collections;

public class GachaStageBG : MonoBehaviour {

	UISprite	uisprite;

	void Start () {
	}

	void Update () {
	
	}

	public void Initialize() {
		uisprite = gameObject.GetComponent<UISprite>();
		Reset ();
	}

	public void Reset() {
		gameObject.GetComponent<UISprite> ().alpha = 0;
		gameObject.transform.localScale = new Vector3 (2, 2, 1);
	}

	public delegate void onCompleteDelegate ();
	public event onCompleteDelegate onCompleteDidFadeIn;
	public event onCompleteDelegate onCompleteDidFadeOut;

	public virtual void FadeIn (double time, double delay) {
		print("★Fade IN = " + gameObject);
		Hashtable hash = iTween.Hash ("from", 0, "to", 1, "time", time, "onupdate", "FadeUpdate", "delay", delay);
		iTween.ValueTo (gameObject, hash);
		iTween.ScaleTo (gameObject, iTween.Hash ("x", 1, "y", 1, "time", time, "delay", delay, "easetype", iTween.EaseType.easeInOutQuad, "oncomplete", "FadeInOnComplete", "islocal", true));
	}

	void FadeInOnComplete () {
		if (onCompleteDidFadeIn != null) onCompleteDidFadeIn();
	}

	void FadeUpdate (float val) {
		uisprite.alpha = val;
	}
}

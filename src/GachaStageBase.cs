/*
 * Base class for gacha panels that fade a root object together with every UISprite and UILabel
 * beneath it. InitSetting stores that root and must be called before ReSetting, FadeIn or FadeOut.
 * ReSetting zeroes all alphas and hides the root. FadeIn reactivates the root and tweens alpha
 * from 0 to 1, and FadeOut tweens it from 1 to 0 without deactivating anything. Each raises its
 * completion event. The tweens run on this component's own gameObject, where iTween calls
 * FadeUpdate and the completion methods by name.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Gacha stage base. 描画全般のベース
/// </summary>
public class GachaStageBase : MonoBehaviour {
	UISprite	uisprite;
	Vector3		target_vec;
	GameObject	targetobject;

	Transform[]	child_obj_transform;

	void Start () {
	}

	void Update () {
	}

	public void InitSetting (GameObject gameobject) {
		targetobject = gameobject;
		target_vec = new Vector3 (targetobject.transform.localPosition.x, targetobject.transform.localPosition.y, targetobject.transform.localPosition.z);
		uisprite = targetobject.GetComponent<UISprite>();
	}

	public void ReSetting () {
		targetobject.GetComponent<UISprite> ().alpha = 0;

		child_obj_transform = null;
		// GetComponentsInChildren includes the root itself but skips inactive children by default,
		// so children that are hidden at this point keep their alpha.
		child_obj_transform = targetobject.GetComponentsInChildren<Transform>();
		
		foreach (Transform trans in child_obj_transform) {
			GameObject _targetobject = trans.gameObject;
			if(_targetobject.GetComponent<UISprite>() != null){ _targetobject.GetComponent<UISprite> ().alpha = 0; }
			if(_targetobject.GetComponent<UILabel>()  != null){ _targetobject.GetComponent<UILabel> ().alpha  = 0; }
		}
		targetobject.SetActive (false);
	}

	public delegate void onCompleteDelegate ();
	public event onCompleteDelegate onCompleteDidFadeIn;
	public event onCompleteDelegate onCompleteDidFadeOut;

	public virtual void FadeIn (double time, double delay) {
		targetobject.SetActive (true);
		Hashtable hash = iTween.Hash ("from", 0, "to", 1, "time", time, "onupdate", "FadeUpdate", "oncomplete", "FadeInOnComplete", "delay", delay);
		iTween.ValueTo (gameObject, hash);
	}

	void FadeInOnComplete () {
		if (onCompleteDidFadeIn != null) onCompleteDidFadeIn();
	}

	public virtual void FadeOut (double time, double delay) {
		Hashtable hash = iTween.Hash ("from", 1, "to", 0, "time", time, "onupdate", "FadeUpdate", "oncomplete", "FadeOutOnComplete", "delay", delay);
		iTween.ValueTo (gameObject, hash);
	}

	void FadeOutOnComplete () {
		if (onCompleteDidFadeOut != null) onCompleteDidFadeOut();
	}

	/// <summary>
	/// The hierarchy is fetched again on every tween step, so children added after InitSetting also
	/// fade. For example, at val 0.5 each sprite and label is set to half alpha.
	/// </summary>
	void FadeUpdate (float val) {
		child_obj_transform = null;
		child_obj_transform = targetobject.GetComponentsInChildren<Transform>();

		foreach (Transform trans in child_obj_transform) {
			GameObject _targetobject = trans.gameObject;
			if(_targetobject.GetComponent<UISprite>() != null){ _targetobject.GetComponent<UISprite> ().alpha = val; }
			if(_targetobject.GetComponent<UILabel>()  != null){ _targetobject.GetComponent<UILabel>() .alpha  = val; }
		}
	}
}

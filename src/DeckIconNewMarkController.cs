using UnityEngine;

/// <summary>
/// Only caches its sprite; toRad and toRot are degree-radian factors it does not use yet.
/// </summary>
public class DeckIconNewMarkController : MonoBehaviour {

	private UISprite image;

	private float toRad = Mathf.PI / 180;
	private float toRot = 180 / Mathf.PI;

	// Use this for initialization
	void Start () {
		image = this.gameObject.GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	void Update () {
	}
}

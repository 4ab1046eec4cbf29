/*
 * Scales its GameObject up to 1.1 on tall layouts, judged from the UI root's manual size, and
 * keeps that scale applied.
 */
using UnityEngine;

public class DisplayScale : MonoBehaviour {

	public Vector3 localScale;
	
	void Awake(){
		RootManager root = GameObject.Find("RootManager").GetComponent<RootManager>();
		int uiRootWidth = root.navigation.UIRootScale.manualWidth;
		int uiRootHeight = root.navigation.UIRoot.manualHeight;
		float whRatio = ((float)uiRootHeight / (float)uiRootWidth);
		// For example, 640 by 1136 gives 1.775, which is above 1.6, so 1.1 is used.
		if (whRatio > 1.6f) {
			localScale = new Vector3(1.1f,1.1f,1.1f);
			this.gameObject.transform.localScale = localScale;
		}
		else {
			localScale = Vector3.one;			
			this.gameObject.transform.localScale = localScale;	
		}
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Only the x component is compared before the scale is reapplied.
		if (this.gameObject.transform.localScale.x != localScale.x) {
			this.gameObject.transform.localScale = localScale;
		}
	}
}

// Stand-in for the web view plug-in's WebViewObject (see DESIGN.md): keeps its url, margins and visibility and renders nothing.
using UnityEngine;

public class WebViewObject : MonoBehaviour {

	System.Action<string> callback;
	string url;
	int left, top, right, bottom;
	bool visibility;

	public void Init (System.Action<string> cb) {
		callback = cb;
	}

	public void LoadURL (string url) {
		this.url = url;
		Debug.Log ("WebViewObject: load " + url);
	}

	public void SetMargins (int left, int top, int right, int bottom) {
		this.left = left;
		this.top = top;
		this.right = right;
		this.bottom = bottom;
	}

	public void SetVisibility (bool v) {
		visibility = v;
		Debug.Log ("WebViewObject: " + (v ? "shown " : "hidden ") + url + " margins " + left + "," + top + "," + right + "," + bottom);
	}
}

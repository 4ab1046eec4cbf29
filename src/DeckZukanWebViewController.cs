/*
 * Shows a weapon's detail web page in an embedded WebViewObject. Show loads the page for a weapon
 * id under the API domain, SetURL creates the view on first use and sizes it, and Hide only hides
 * the view. Escape runs the close handler when the close button and navigation back are enabled
 * and no alert is open.
 */
using UnityEngine;

public class DeckZukanWebViewController : MonoBehaviour
{
	public UIImageButton closeButton;
	public WebViewObject webView;
	public UISprite label;
	private RootManager root;

	void Update(){
		if (closeButton.isEnabled){
			if(root != null){
				if(root.navigation.backButtonEnabled){
					if (Input.GetKeyUp (KeyCode.Escape)) {
						if (!root.alert.isOpened) {
							onClickCloseButton();
						}
					}
				}
			}
		}
	}

	public void SetURL(string url){
		PopupManager pm = GameObject.Find ("PopupManager").GetComponent<PopupManager> ();
		// Whole hours from DateUtil.GetTimeStampSeconds; added as a query value, the URL changes
		// once per hour.
		double hours = System.Math.Floor((DateUtil.GetTimeStampSeconds() / 60.0 / 60.0));
		
		if (this.webView == null) {
			this.webView = gameObject.AddComponent<WebViewObject>();
			
			this.webView.Init(null);
		}
		this.webView.LoadURL(url + (url.Contains("?") ? "&" : "?") + "buster="+hours);
		// A 640-wide column scaled by the UI root ratio, centred with equal side margins and a
		// scaled bottom margin of 100.
		int w = (int)(640 * pm.UIRootScale.ratio);
		int x = (Screen.width - w) / 2;
		
		int y = (40);
		y = 0;
		
		int h = (int)(100 * pm.UIRootScale.ratio);
		
		this.webView.SetMargins(x, y, x, h);
		
		Vector3 a = closeButton.transform.localPosition;
		float s = DeckDisplayScale.scaleresult;
		a.y = -((pm.UIRoot.manualHeight / 2 - 50)) * (2f / s);
		closeButton.transform.localPosition = a;
		this.webView.SetVisibility(true);
	}

	public void Show(int wid) {
		this.root = GameObject.Find ("RootManager").GetComponent<RootManager> ();
		this.closeButton.isEnabled = true;
		SetURL (this.root.api.domain + "contents/book/detail.php?wid=" + wid);
	}

	public void Hide() {
		this.closeButton.isEnabled = false;
		if (this.webView != null) {
			this.webView.SetVisibility (false);
		}
	}

	public void OnDestroy(){
		if (this.webView != null) {
			UnityEngine.GameObject.Destroy(this.webView);
			this.webView = null;
			System.GC.Collect();
		}
	}

	public void onClickCloseButton(){
	}

}

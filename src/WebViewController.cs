/*
 * Shows a web page in a WebViewObject inside a framed popup, sizing the page margins and the frame
 * from the popup manager's UI scale. SetURL creates the web view, so it must be called before
 * viewDidAppear and viewWillDisappear, which toggle its visibility. viewDidUnload destroys it.
 * Messages from the page that contain "http" are treated as links: they are unescaped, any
 * "${USER_ID}" placeholder is filled with the user's id from root data, and only absolute http or
 * https addresses are opened with Application.OpenURL.
 */
using UnityEngine;
using System;

public class WebViewController : ViewController
{
	public UIImageButton closeButton;
	public UISprite frame;
	public WebViewObject webView;
	public UISprite label;

	public WebViewController ()
	{
	}

	public event onCompleteDelegate onClose;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (this.closeButton.isEnabled && this.root != null && this.root.navigation.backButtonEnabled && Input.GetKeyUp (KeyCode.Escape) && this.root.alert.isOpened == false) {
			this.onClickCloseButton ();
		}
	}

	public void SetURL (string url)
	{
		PopupManager popupManager = GameObject.Find ("PopupManager").GetComponent<PopupManager> ();

		// Takes the timestamp in seconds, divides it by 3600 and floors it. The value sent in the
		// query therefore changes once an hour, so the URL differs from hour to hour.
		double time = Math.Floor (DateUtil.GetTimeStampSeconds () / 60d / 60d);
		Debug.Log (time);

		this.webView = this.gameObject.AddComponent<WebViewObject> ();
		this.webView.Init (delegate(string message) {
			Debug.Log ("WebViewController Callback : " + message);
			if (message.Contains ("http")) {
				string openUrl = Uri.UnescapeDataString(message);
				if (openUrl.Contains("${USER_ID}")) {
					openUrl = openUrl.Replace("${USER_ID}", this.root.data.mobageId);
				}
				Uri target;
				if (Uri.TryCreate(openUrl, UriKind.Absolute, out target)
				    && (target.Scheme == Uri.UriSchemeHttp || target.Scheme == Uri.UriSchemeHttps)) {
					Application.OpenURL(openUrl);
				}
			}
		});
		this.webView.LoadURL (url + "?buster=" + time);

		// Margins are in screen pixels: a page 528 units wide is scaled by the ratio and centered.
		// With a screen width of 1080 and a ratio of 1.5, the width is 792, x is 144 on each side,
		// the top margin is 135 and the bottom margin is 208.
		int widht = (int)(528.0f * popupManager.UIRootScale.ratio);
		int x = (Screen.width - widht) / 2;
		int marginY = (int)(90.0f * popupManager.UIRootScale.ratio);
		int bottom = (int)(139.0f * popupManager.UIRootScale.ratio);
		this.webView.SetMargins (x, marginY, x, bottom);

		// Makes the frame 70 units narrower than the manual width and 162 units shorter than the
		// manual height.
		this.frame.width = popupManager.UIRootScale.manualWidth - 70;
		this.frame.height = popupManager.UIRoot.manualHeight - 162;

		Vector3 closeButtonPosition = this.closeButton.transform.localPosition;
		closeButtonPosition.y = -(popupManager.UIRoot.manualHeight / 2 - 80);
		this.closeButton.transform.localPosition = closeButtonPosition;

		Vector3 labelPosition = this.label.transform.localPosition;
		// Places the label 70 units in from the frame's left edge and 15 units above its top edge.
		labelPosition.x = -(this.frame.width / 2 - 70);
		labelPosition.y = this.frame.height / 2 + 30 - 15;
		this.label.transform.localPosition = labelPosition;
	}

	public override void viewDidLoad ()
	{
		Debug.Log ("WebViewController.viewDidLoad");

		this.root = GameObject.Find ("RootManager").GetComponent<RootManager> ();

		this.closeButton.isEnabled = true;

		base.viewDidLoad ();
	}
	
	public override void viewWillAppear ()
	{
		Debug.Log ("WebViewController.viewWillAppear");
		base.viewWillAppear ();
	}
	
	public override void viewDidAppear ()
	{
		Debug.Log ("WebViewController.viewDidAppear");

		this.closeButton.isEnabled = true;
		this.webView.SetVisibility (true);

		base.viewDidAppear ();
	}
	
	public override void viewWillDisappear ()
	{
		Debug.Log ("WebViewController.viewWillDisappear");
		this.closeButton.isEnabled = false;
		this.webView.SetVisibility (false);
		base.viewWillDisappear ();
	}
	
	public override void viewDidDisappear ()
	{
		Debug.Log ("WebViewController.viewDidDisappear");
		base.viewDidDisappear ();
	}
	
	public override void viewDidUnload ()
	{
		Debug.Log ("WebViewController.viewDidUnload");

		// The null check lets an unload run even when SetURL was never called.
		if (this.webView != null) {
			Destroy (this.webView);
			this.webView = null;
			GC.Collect ();
		}

		base.viewDidUnload ();
	}

	public void onClickCloseButton ()
	{
		Debug.Log ("WebViewController.onClickCloseButton");
		this.root.sound.PlaySE ("se_button_tap_2");

		if (this.onClose != null) {
			this.onClose ();
		}
	}
}

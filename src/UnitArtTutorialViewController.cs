/*
 * Fades a scrollable tutorial panel in and out with iTween and fits its layout to the root UI
 * height. viewDidLoad hides everything and positions the shadow, the close button and the clip
 * area. viewWillAppear and viewWillDisappear start 0.3-second fades whose completion callbacks
 * call the base versions, so the base transitions run only once a fade ends. Scrolling and the
 * close button are enabled only in viewDidAppear.
 */
using UnityEngine;

public class UnitArtTutorialViewController : ViewController
{
	public UIPanel panel;
	public UIImageButton closeButton;
	public UIDraggablePanel scrollView;
	public UIGrid grid;
	public UISprite shadow;

	public UnitArtTutorialViewController()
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
	}

	public override void viewDidLoad ()
	{
		this.root = GameObject.Find ("RootManager").GetComponent<RootManager> ();

		this.panel.alpha = 0f;
		this.scrollView.panel.alpha = 0f;
		this.scrollView.enabled = false;
		this.scrollView.ResetPosition ();

		this.closeButton.isEnabled = false;

		int height = this.root.navigation.UIRoot.manualHeight;

		Vector3 shadowPosition = this.shadow.transform.localPosition;
		// Pins the shadow to the bottom edge and places the button 70 units above it. With a
		// manual height of 960, the shadow sits at y = -480 and the button at -410.
		shadowPosition.y = -height / 2;
		this.shadow.transform.localPosition = shadowPosition;

		Vector3 closeButtonPosition = this.closeButton.transform.localPosition;
		closeButtonPosition.y = -height / 2 + 70;
		this.closeButton.transform.localPosition = closeButtonPosition;

		Vector4 range = this.scrollView.panel.clipRange;
		// Makes the clip height equal the full UI height, so the scroll view fills the screen
		// vertically.
		range.w = this.root.navigation.UIRoot.manualHeight;
		this.scrollView.panel.clipRange = range;

		base.viewDidLoad ();
	}
	
	public override void viewWillAppear ()
	{
		iTween tween = this.gameObject.GetComponent<iTween> ();
		// Stops any running value tween first, so two fades never drive alpha at the same time.
		if (tween != null && tween.isRunning == true) {
			iTween.Stop (this.gameObject, "value");
		}
		// Fades from the current alpha, so a fade-out cut short resumes from where it stopped.
		// iTween finds the callbacks by method name, so onUpdateAlpha and onCompleteAppeared must
		// keep these names and stay public.
		iTween.ValueTo (this.gameObject, iTween.Hash ("time", 0.3f, "from", this.panel.alpha, "to", 1f, "onupdatetarget", this.gameObject, "onupdate", "onUpdateAlpha", "oncompletetarget", this.gameObject, "oncomplete", "onCompleteAppeared"));
	}
	
	public void onUpdateAlpha (float value)
	{
		this.panel.alpha = value;
		this.scrollView.panel.alpha = value;
	}
	
	public void onCompleteAppeared ()
	{
		// The base viewWillAppear is held back until here, after the fade reaches 1.
		base.viewWillAppear ();
	}
	
	public override void viewDidAppear ()
	{
		this.scrollView.panel.alpha = 1f;
		this.scrollView.enabled = true;
		this.closeButton.isEnabled = true;

		base.viewDidAppear ();
	}
	
	public override void viewWillDisappear ()
	{
		this.scrollView.enabled = false;
		this.closeButton.isEnabled = false;

		iTween tween = this.gameObject.GetComponent<iTween> ();
		if (tween != null && tween.isRunning == true) {
			iTween.Stop (this.gameObject, "value");
		}
		iTween.ValueTo (this.gameObject, iTween.Hash ("time", 0.3f, "from", 1f, "to", 0f, "onupdatetarget", this.gameObject, "onupdate", "onUpdateAlpha", "oncompletetarget", this.gameObject, "oncomplete", "onCompleteDisappeared"));
	}
	
	public void onCompleteDisappeared ()
	{
		// Sets alpha to exactly 0, in case the last update stopped short of it.
		this.panel.alpha = 0f;
		this.scrollView.panel.alpha = 0f;
		base.viewWillDisappear ();
	}
	
	public override void viewDidDisappear ()
	{
		this.panel.alpha = 0f;
		this.scrollView.panel.alpha = 0f;
		base.viewDidDisappear ();
	}
	
	public override void viewDidUnload ()
	{
		this.panel.alpha = 0f;
		this.scrollView.panel.alpha = 0f;
		base.viewDidUnload ();
	}

	public void onClickCloseButton ()
	{
		this.scrollView.enabled = false;
		this.closeButton.isEnabled = false;

		this.root.sound.PlaySE ("se_button_tap_2");

		if (this.onClose != null) {
			this.onClose ();
		}
	}

	public void Destroy ()
	{
		// Destroys the child objects and clears their fields. panel is only cleared, not
		// destroyed, and any later call that uses these fields meets null.
		Destroy (this.closeButton.gameObject);
		this.closeButton = null;
		
		Destroy (this.grid.gameObject);
		this.grid = null;
		
		Destroy (this.scrollView.gameObject);
		this.scrollView = null;
		
		Destroy (this.shadow.gameObject);
		this.shadow = null;
		this.panel = null;
	}
}

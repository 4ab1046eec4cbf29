/*
 * Loading overlay that fades its panel in and out over 0.3 seconds with iTween value tweens,
 * running its sprite animation only while shown. The base appear and disappear steps are deferred
 * to the tween completion callbacks, so the navigation sees the view as appearing or disappearing
 * only after the fade ends. A running value tween is stopped before a new fade starts, so a new
 * fade doesn't run against an older one.
 */
using UnityEngine;

public class LoadingViewController : ViewController {
    public UIPanel panel;
    public UISprite background;
    public UISpriteAnimation animation;

    void Start() {

    }

    void Update() {

    }

    public override void viewDidLoad() {
        // Starts fully transparent with the animation off until the first appear.
        panel.alpha = 0;
        animation.enabled = false;
        base.viewDidLoad();
    }

    public override void viewWillAppear() {
        Debug.Log("LoadingViewController.viewWillAppear");

        // An enabled animation means the view is already shown or appearing, so its fade is
        // cancelled first.
        if (animation.enabled == true) {
            iTween.Stop(gameObject, "value");
        }
        animation.enabled = true;

        iTween tween = gameObject.GetComponent<iTween>();
        if (tween != null && tween.isRunning == true) {
            iTween.Stop(gameObject, "value");
        }
        // Fades from the current alpha, so a fade-in interrupting a fade-out continues from where
        // it stopped.
        iTween.ValueTo(gameObject, iTween.Hash(
            "time", 0.3f,
            "from", panel.alpha,
            "to", 1.0f,
            "onupdatetarget", gameObject,
            "onupdate", "onUpdateAlpha",
            "oncompletetarget", gameObject,
            "oncomplete", "onCompleteAppeared"
        ));
    }

    public void onUpdateAlpha(float value) {
        panel.alpha = value;
    }

    public void onCompleteAppeared() {
        Debug.Log("LoadingViewController.onCompleteAppeared");
        base.viewWillAppear();
    }

    public override void viewDidAppear() {
        Debug.Log("LoadingViewController.viewDidAppear");
        base.viewDidAppear();
    }

    public override void viewWillDisappear() {
        Debug.Log("LoadingViewController.viewWillDisappear");

        iTween tween = gameObject.GetComponent<iTween>();
        if (tween != null && tween.isRunning == true) {
            iTween.Stop(gameObject, "value");
        }

        // The fade-out always starts from full opacity.
        iTween.ValueTo(gameObject, iTween.Hash(
            "time", 0.3f,
            "from", 1.0f,
            "to", 0.0f,
            "onupdatetarget", gameObject,
            "onupdate", "onUpdateAlpha",
            "oncompletetarget", gameObject,
            "oncomplete", "onCompleteDisappeared"
        ));
    }

    public void onCompleteDisappeared() {
        Debug.Log("LoadingViewController.onCompleteDisappeared");
        panel.alpha = 0;
        animation.enabled = false;
        base.viewWillDisappear();
    }

    public override void viewDidDisappear() {
        Debug.Log("LoadingViewController.viewDidDisappear");
        panel.alpha = 0;
        base.viewDidDisappear();
    }

    public override void viewDidUnload() {
        Debug.Log("LoadingViewController.viewDidUnload");
        panel.alpha = 0;
        base.viewDidUnload();
    }
}

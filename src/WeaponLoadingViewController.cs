/*
 * Weapon loading overlay that fades its panel in and out over 0.3 seconds and shows overall
 * progress across a number of items. StartProgress splits the bar width and 100 percent evenly
 * over the item count, and UpdateProgress then places the bar and percentage from the finished
 * items plus the current item's fraction. Base appear and disappear steps wait for the fade
 * callbacks.
 */
using UnityEngine;

public class WeaponLoadingViewController : ViewController {
    public UIPanel panel;

    public UISprite progressBar;
    public UILabel progressOutput;
    public UISpriteAnimation player;

    public int countLoaded;
    int totalCount;
    float progressWidth;
    float progressPercent;

    void Start() {

    }

    void Update() {

    }

    public override void viewDidLoad() {
        // Replaces the assigned panel with the one on this object.
        panel = gameObject.GetComponent<UIPanel>();
        panel.alpha = 0;
        base.viewDidLoad();
    }

    public override void viewWillAppear() {
        iTween.ValueTo(gameObject, iTween.Hash(
            "time", 0.3f,
            "from", panel.alpha,
            "to", 1.0f,
            "onupdatetarget", gameObject,
            "onupdate", "onUpdateAlpha",
            "oncompletetarget", gameObject,
            "oncomplete", "onCompleteAppeared"
        ));

        player.enabled = true;
    }

    public void onUpdateAlpha(float value) {
        panel.alpha = value;
    }

    public void onCompleteAppeared() {
        base.viewWillAppear();
    }

    public override void viewDidAppear() {
        base.viewDidAppear();
    }

    public override void viewWillDisappear() {
        player.enabled = false;
        iTween.ValueTo(gameObject, iTween.Hash(
            "time", 0.3f,
            "from", panel.alpha,
            "to", 0.0f,
            "onupdatetarget", gameObject,
            "onupdate", "onUpdateAlpha",
            "oncompletetarget", gameObject,
            "oncomplete", "onCompleteDisappeared"
        ));
    }

    public void onCompleteDisappeared() {
        panel.alpha = 0;
        base.viewWillDisappear();
    }

    public override void viewDidDisappear() {
        base.viewDidDisappear();
    }

    public override void viewDidUnload() {
        // Destroys the bar, label and player objects, so no progress or appear call can follow
        // this.
        panel = null;

        Object.Destroy(progressBar.gameObject);
        progressBar = null;
        Object.Destroy(progressOutput.gameObject);
        progressOutput = null;
        Object.Destroy(player.gameObject);
        player = null;

        base.viewDidUnload();
    }

    public void StartProgress(int total) {
        countLoaded = 0;
        totalCount = total;
        // With 4 items, each adds 103 pixels and 25 percent.
        progressWidth = 412.0f / totalCount;
        progressPercent = 100.0f / totalCount;
        progressOutput.text = "0";
    }

    public void UpdateProgress(float progress) {
        // Example with 4 items, one done and the current at 0.4: 103 + 41.2 = 144.2 gives width
        // 144, and 25 + 10 = 35 percent.
        progressBar.width = System.Convert.ToInt32(progressWidth * countLoaded + progressWidth * progress);
        if (progressBar.width > 496) {
            progressBar.width = 496;
        }
        double percent = System.Math.Round(progressPercent * countLoaded + progressPercent * progress);
        if (percent > 100.0) {
            percent = 100.0;
        }
        progressOutput.text = System.Convert.ToString((int)percent);
        // A progress of 1 or more counts the item as finished, so each item should report
        // completion once.
        if (progress >= 1) {
            countLoaded++;
        }
    }
}

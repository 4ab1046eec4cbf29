/*
 * Plays a prologue in stages: the black backdrop and title fade in over one second, and three
 * seconds later the title gives way to the body text. Taps advance each stage early. The current
 * stage is read from the title and body alphas, so onClickSkip chooses its step from them rather
 * than from a separate state. A tap when the body is fully shown raises onCompletePrologue.
 */
using UnityEngine;

public class PrologueViewController : ViewController {
	public UISprite black;
	public UIPanel title;
	public UIPanel body;

	private bool isEnabled = false;

	public event onCompleteDelegate onCompletePrologue;

	private void Start() {

	}

	private void Update() {

	}

	/// <summary>
	/// このViewControllerにViewが追加された直後に呼ばれる
	/// </summary>
	public override void viewDidLoad() {
		root = GameObject.Find("RootManager").GetComponent<RootManager>();

		black.alpha = 0f;
		title.alpha = 0f;
		body.alpha = 0f;

		// base.viewDidLoadはここに書くべき
		base.viewDidLoad();
	}

	/// <summary>
	/// goを一番上にして、追加した直後に呼ばれる
	/// </summary>
	public override void viewWillAppear() {
		// No onupdatetarget is given, so iTween sends the callbacks to the tweened object, which
		// is this controller's own gameObject. base.viewWillAppear runs at once rather than after
		// the fade.
		iTween.ValueTo(
			gameObject,
			iTween.Hash(
				"from", 0f,
				"to", 1f,
				"time", 1f,
				"onupdate", "onUpdateTitleAlpha",
				"oncomplete", "onCompleteAppeared"
			)
		);
		// base.viewWillAppearはここに書くべき
		base.viewWillAppear();
	}

	public void onUpdateTitleAlpha(float value) {
		black.alpha = value;
		title.alpha = value;
	}

	public void onCompleteAppeared() {
		// Taps are accepted only once the title is fully shown.
		isEnabled = true;
		Invoke("showBodyStory", 3f);
	}

	public void showBodyStory() {
		title.alpha = 0;
		// This guard lets the scheduled Invoke run harmlessly after a tap has already started the
		// body fade.
		if (body.alpha > 0f) return;
		iTween.ValueTo(
			gameObject,
			iTween.Hash(
				"from", 0f,
				"to", 1f,
				"time", 1f,
				"onupdate", "onUpdateBodyAlpha"
			)
		);
	}

	public void onUpdateBodyAlpha(float value) {
		body.alpha = value;
	}

	/// <summary>
	/// 演出終了
	/// </summary>
	public override void viewDidAppear() {
		base.viewDidAppear();
	}

	/// <summary>
	/// 最初のViewから、viewWillAppearが返ってきた時に呼ばれる。
	/// 最初のViewからReplaceするか、AddしたところからRemoveされる。
	/// </summary>
	public override void viewWillDisappear() {
		base.viewWillDisappear();
	}

	/// <summary>
	/// 演出終了
	/// </summary>
	public override void viewDidDisappear() {
		base.viewDidDisappear();
	}

	/// <summary>
	/// ただViewを上からremoveして、破棄を待つだけ。
	/// </summary>
	public override void viewDidUnload() {
		base.viewDidUnload();
	}

	public void onClickSkip() {
		if (isEnabled == false) return;

		root.sound.PlaySE("se_button_tap_1");

		if (0f < title.alpha && title.alpha < 1f && body.alpha == 0f) {
			iTween tween = gameObject.GetComponent<iTween>();
			if (tween) {
				Destroy(tween);
			}
			onUpdateTitleAlpha(1f);
			onCompleteAppeared();
		} else if (title.alpha == 1f && body.alpha == 0f) {
			// The Invoke scheduled earlier still fires later and stops at the guard in
			// showBodyStory.
			showBodyStory();
		} else if (title.alpha == 0f && 0f < body.alpha && body.alpha < 1f) {
			iTween tween = gameObject.GetComponent<iTween>();
			if (tween) {
				Destroy(tween);
			}
			body.alpha = 1f;
		} else if (title.alpha == 0f && body.alpha == 1f) {
			if (onCompletePrologue != null) {
				onCompletePrologue();
			}
		}
	}
}

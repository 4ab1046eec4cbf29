/*
 * Shows a message dialog that slides and fades in over 0.3 seconds, accepts a tap only while fully
 * shown, and slides and fades back out. The lifecycle overrides hold back their base calls until
 * the tweens finish. viewWillAppear defers base.viewWillAppear to onCompleteAppeared, and
 * viewWillDisappear defers base.viewWillDisappear to onCompleteDisappeared. The popup alpha tween
 * fires both of these. isEnabled is the only gate for taps: viewDidAppear sets it, and viewDidLoad
 * and the start of hiding clear it. SetMessage fills placeholders from the player's character id
 * before display.
 */
using System.Linq;
using System;
using UnityEngine;

public class DialogViewController : ViewController {
	public UITexture murakumo;
	public UIPanel popup;
	public UILabel output;

	/// <summary>
	/// Gates onClickDialog; it is true only between viewDidAppear and the next viewWillDisappear or
	/// viewDidLoad.
	/// </summary>
	private bool isEnabled = false;

	public event onCompleteDelegate onCompleteDialog;

	private void Start() {
		// Places the dialog half the root's manualHeight below its parent origin: with a
		// manualHeight of 960, y becomes -480.
		TutorialManager tutorial = GameObject.Find("TutorialManager").GetComponent<TutorialManager>();
		int manualHeight = tutorial.UIRoot.manualHeight;
		Vector3 localPosition = transform.localPosition;
		localPosition.y = -manualHeight * 0.5f;
		transform.localPosition = localPosition;

		// Parks murakumo 100 units right of its shown x (420 against 320) and the popup 20 above
		// its shown y (510 against 490), both transparent, so the appear tweens start from there.
		localPosition = murakumo.transform.localPosition;
		localPosition.x = 420f;
		murakumo.transform.localPosition = localPosition;
		murakumo.alpha = 0f;

		localPosition = popup.transform.localPosition;
		localPosition.y = 510f;
		popup.transform.localPosition = localPosition;
		popup.alpha = 0f;
	}

	private void Update() {

	}

	/// <summary>
	/// このViewControllerにViewが追加された直後に呼ばれる
	/// </summary>
	public override void viewDidLoad() {
		isEnabled = false;

		Debug.Log("DialogViewController.viewDidLoad");

		// root is left unchanged when no RootManager is found; SetMessage then falls back to
		// character id 1.
		GameObject rootObj = GameObject.Find("RootManager");
		if (rootObj != null) {
			root = rootObj.GetComponent<RootManager>();
		}

		Vector3 localPosition = popup.transform.localPosition;
		localPosition.y = 510f;
		popup.transform.localPosition = localPosition;
		popup.alpha = 0f;

		// base.viewDidLoadはここに書くべき
		base.viewDidLoad();
	}

	/// <summary>
	/// goを一番上にして、追加した直後に呼ばれる
	/// </summary>
	public override void viewWillAppear() {
		Debug.Log("DialogViewController.viewWillAppear");

		iTween.MoveTo(
			murakumo.gameObject,
			iTween.Hash(
				"time", 0.3f,
				"x", 320f,
				"easetype", iTween.EaseType.easeOutSine,
				"islocal", true
			)
		);

		// The popup is snapped back to 510 first, so each appearance slides the same 20 units
		// wherever an earlier tween left it.
		Vector3 localPosition = popup.transform.localPosition;
		localPosition.y = 510f;
		popup.transform.localPosition = localPosition;
		iTween.MoveTo(
			popup.gameObject,
			iTween.Hash(
				"time", 0.3f,
				"y", 490f,
				"easetype", iTween.EaseType.easeOutSine,
				"islocal", true
			)
		);

		// murakumo fades from its current alpha, while the popup's fade always restarts at 0.
		iTween.ValueTo(
			murakumo.gameObject,
			iTween.Hash(
				"time", 0.3f,
				"from", murakumo.alpha,
				"to", 1f,
				"onupdatetarget", gameObject,
				"onupdate", "onUpdateMurakumoAlpha"
			)
		);

		// Only this tween carries the completion callback; the other three have the same 0.3
		// second length, so they finish together.
		iTween.ValueTo(
			popup.gameObject,
			iTween.Hash(
				"time", 0.3f,
				"from", 0f,
				"to", 1f,
				"onupdatetarget", gameObject,
				"onupdate", "onUpdatePopupAlpha",
				"oncompletetarget", gameObject,
				"oncomplete", "onCompleteAppeared"
			)
		);
	}

	public void onUpdateMurakumoAlpha(float value) {
		murakumo.alpha = value;
	}

	public void onUpdatePopupAlpha(float value) {
		popup.alpha = value;
	}

	public void onCompleteAppeared() {
		murakumo.Update();
		base.viewWillAppear();
	}

	/// <summary>
	/// 演出終了
	/// </summary>
	public override void viewDidAppear() {
		Debug.Log("DialogViewController.viewDidAppear");
		isEnabled = true;
		base.viewDidAppear();
	}

	/// <summary>
	/// AppearのViewから、viewWillAppearが返ってきた時に呼ばれる。
	/// AppearのViewからReplaceするか、AddしたところからRemoveされる。
	/// </summary>
	public override void viewWillDisappear() {
		Debug.Log("DialogViewController.viewWillDisappear");

		// Cleared before the tweens start, so a tap during the fade-out does not raise
		// onCompleteDialog again.
		isEnabled = false;

		iTween.MoveTo(
			murakumo.gameObject,
			iTween.Hash(
				"time", 0.3f,
				"x", 420f,
				"easetype", iTween.EaseType.easeInSine,
				"islocal", true
			)
		);

		iTween.MoveTo(
			popup.gameObject,
			iTween.Hash(
				"time", 0.3f,
				"y", 510f,
				"easetype", iTween.EaseType.easeOutSine,
				"islocal", true
			)
		);

		iTween.ValueTo(
			murakumo.gameObject,
			iTween.Hash(
				"time", 0.3f,
				"from", murakumo.alpha,
				"to", 0f,
				"onupdatetarget", gameObject,
				"onupdate", "onUpdateMurakumoAlpha"
			)
		);

		iTween.ValueTo(
			popup.gameObject,
			iTween.Hash(
				"time", 0.3f,
				"from", 1f,
				"to", 0f,
				"onupdatetarget", gameObject,
				"onupdate", "onUpdatePopupAlpha",
				"oncompletetarget", gameObject,
				"oncomplete", "onCompleteDisappeared"
			)
		);
	}

	public void onCompleteDisappeared() {
		base.viewWillDisappear();
	}

	/// <summary>
	/// 演出が終わった後に演出前のViewが呼ばれる。
	/// </summary>
	public override void viewDidDisappear() {
		Debug.Log("DialogViewController.viewDidDisappear");
		// Sets both transparent directly, so the next appearance starts hidden whatever alpha the
		// fade left.
		murakumo.alpha = 0f;
		popup.alpha = 0f;
		murakumo.Update();

		base.viewDidDisappear();
	}

	/// <summary>
	/// ただViewを上からremoveして、破棄をRootViewControllerに任せる。
	/// </summary>
	public override void viewDidUnload() {
		Debug.Log("DialogViewController.viewDidUnload");
		base.viewDidUnload();
	}

	public void SetMessage(string message) {

		string myStr = string.Empty;
		string brotherStr = string.Empty;
		string brotherNameStr = string.Empty;
		string heStr = string.Empty;
		// With no root, the id defaults to 1. Ids other than 1 and 2 leave all four strings empty,
		// and Replace then deletes those placeholders from the text.
		int characterID = root != null ? root.data.profile.charId : 1;
		switch (characterID) {
		case 1:
			myStr = "あらし";
			brotherStr = "妹";
			brotherNameStr = "ふぶき";
			heStr = "彼女";
			break;
		case 2:
			myStr = "ふぶき";
			brotherStr = "兄";
			brotherNameStr = "あらし";
			heStr = "彼";
			break;
		default:
			break;
		}

		// {BROTHER} cannot match inside {BROTHER_NAME} because of its closing brace, so the order
		// of these replacements does not change the result. A null message throws here.
		message = message.Replace("{NAME}", myStr);
		message = message.Replace("{BROTHER}", brotherStr);
		message = message.Replace("{BROTHER_NAME}", brotherNameStr);
		message = message.Replace("{HE}", heStr);

		output.text = message;
	}

	public void onClickDialog() {
		Debug.Log("DialogViewController.onClickDialog");

		// Taps outside the fully shown state are ignored, including taps during both fade tweens.
		if (isEnabled == false) return;

		root.sound.PlaySE("se_button_tap_1");

		if (onCompleteDialog != null) {
			onCompleteDialog();
		}
	}
}

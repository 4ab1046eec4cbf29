using UnityEngine;

/// <summary>
/// Gacha top.
/// </summary>
public class GachaTopComponent : MonoBehaviour {

	public GameObject		freegachabtn;
	public GameObject  		paidgachabtn;

	RootManager				root;

	public GachaCommonShowHide	commonshowhide_cs;

	public UISprite tutorialblack_cs;

	void Start () {
	}

	void Update () {
		}

	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public void Initialize() {
		root = GameObject.Find ("RootManager").GetComponent<RootManager>();
		commonshowhide_cs = gameObject.GetComponent<GachaCommonShowHide>();
		commonshowhide_cs.InitSetting ();
		freegachabtn.SetActive (true);
		Reset ();
	}

	/// <summary>
	/// Reset this instance.
	/// </summary>
	public void Reset() {
		// Buttons start locked; the caller unlocks them with SetBtn(true).
		SetBtn (false);
		freegachabtn.SetActive (true);
		commonshowhide_cs.ReSetting ();
	}

	public void ObjectDestory() {
			commonshowhide_cs.ObjectDestory ();
			commonshowhide_cs = null;
			Destroy (freegachabtn);
			Destroy (paidgachabtn);
			Destroy (this);
	}

	/// <summary>
	/// Tutorials the mode.
	/// </summary>
	public void TutorialMode () {
		SetBtn (false);
		freegachabtn.SetActive (false);
	}

	/// <summary>
	/// Fades in.
	/// </summary>
	/// <param name="time">Time.</param>
	/// <param name="delay">Delay.</param>
	public void FadeIn (double time = 0, double delay = 0) {
		// The tutorial overlay is hidden only once the quest tutorial is finished; otherwise it
		// stays up.
		if (root.questTutorialFinished)
		{
				tutorialblack_cs.gameObject.SetActive (false);
		}
		commonshowhide_cs.FadeIn (time, delay);
	}

	public void FadeOut (double time = 0, double delay = 0) {
		commonshowhide_cs.FadeOut (time, delay);
	}

	/// <summary>
	/// Sets the button.
	/// </summary>
	/// <param name="type">If set to <c>true</c> type.</param>
	public void SetBtn (bool type) {
		// Before the tutorial is finished, enabling unlocks only the paid button; disabling always
		// locks both.
		if (type) {
			if (root.questTutorialFinished){freegachabtn.GetComponent<UIButtonMessage> ().enabled = true;}
			paidgachabtn.GetComponent<UIButtonMessage> ().enabled = true;
		} else {
			freegachabtn.GetComponent<UIButtonMessage> ().enabled = false;
			paidgachabtn.GetComponent<UIButtonMessage> ().enabled = false;
		}
	}
}

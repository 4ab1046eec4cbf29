using UnityEngine;

/// <summary>
/// The "BATTLE n/max" sign at the start of each battle of a quest: it shows for SHOW_TIME seconds
/// and hides again.
/// </summary>
public class BattleCountController : MonoBehaviour
{
	public const float SHOW_TIME = 1.5f;

	public UILabel label;

	private float hideTime;

	public void Initialize()
	{
		if (label == null) {
			GameObject o = new GameObject("label");
			o.transform.parent = transform;
			o.transform.localPosition = Vector3.zero;
			label = o.AddComponent<UILabel>();
		}
		label.text = string.Empty;
		label.gameObject.SetActive(false);
	}

	public void ShowBattleCount(int count, int max)
	{
		if (label == null) Initialize();
		label.text = "BATTLE " + count + "/" + max;
		label.alpha = 1f;
		label.gameObject.SetActive(true);
		hideTime = Time.time + SHOW_TIME;
	}

	void Update()
	{
		if (label != null && label.gameObject.activeSelf && Time.time >= hideTime) {
			label.gameObject.SetActive(false);
			OnCountFinished();
		}
	}

	// The first tutorial goes on when the sign of its first battle (step 7) and of its second (step 14) is gone.
	private void OnCountFinished()
	{
		RootManager root = GameObject.Find("RootManager").GetComponent<RootManager>();
		if (root.questTutorialFinished || root.tutorial == null) return;
		BattleStateManager stateManager = GameObject.Find("UI Root (2D)Battle").GetComponent<BattleStateManager>();
		if (root.tutorial.stepId == 7) stateManager.onCountFinishedTutorial8();
		else if (root.tutorial.stepId == 14) stateManager.ShowTutorialPanel15();
	}

	public void Destroy()
	{
		if (label != null) Destroy(label.gameObject);
		label = null;
	}
}

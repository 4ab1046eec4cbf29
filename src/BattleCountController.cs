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
		if (label != null && label.gameObject.activeSelf && Time.time >= hideTime) label.gameObject.SetActive(false);
	}

	public void Destroy()
	{
		if (label != null) Destroy(label.gameObject);
		label = null;
	}
}

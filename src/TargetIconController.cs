/*
 * Marker placed above an enemy. Show activates it at pos, raised by half of height. Hide
 * deactivates it, and isShow follows the visible state.
 */
using UnityEngine;

public class TargetIconController : MonoBehaviour {

	public bool isShow { get; set; }

	// Use this for initialization
	public void Initialize() {
		Hide();
	}

	public void Show(Vector3 pos, int height) {
		isShow = true;
		gameObject.SetActive(true);
		// height / 2 uses integer division, so a height of 101 lifts the marker by 50.
		gameObject.transform.localPosition = new Vector3(pos.x, pos.y + height / 2, 0.0f);
	}

	public void Hide() {
		isShow = false;
		gameObject.SetActive(false);
	}

	public void ChangePosition(Vector3 pos, int height) {
		gameObject.transform.localPosition = new Vector3(pos.x, pos.y + height / 2, 0.0f);
	}

	public void Destroy() {

	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

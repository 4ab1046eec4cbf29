using UnityEngine;

public class SceneController : MonoBehaviour {
	public FadeControl fader = null;
	// Use this for initialization
	void Start () {
		// Fades from opaque white to transparent over 1 when the scene starts.
		fader = this.gameObject.AddComponent<FadeControl> () as FadeControl;
		fader.fade (1, new Color (1, 1, 1, 1), new Color (0, 0, 0, 0));

	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

using UnityEngine;

public class AtariGameObjectController : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Hides the object before its first frame; Start never reruns on reactivation.
		gameObject.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {

	}
}

using UnityEngine;

/// <summary>
/// Empty behaviour; only its presence on an object can matter.
/// </summary>
public class ImportantSpriteController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

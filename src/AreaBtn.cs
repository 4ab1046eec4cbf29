using UnityEngine;

/// <summary>
/// Attached to an area button object. It holds no behaviour of its own.
/// </summary>
public class AreaBtn : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}
}

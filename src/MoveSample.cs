using UnityEngine;

/// <summary>
/// Empty sample component; it has no behaviour of its own.
/// </summary>
public class MoveSample : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
}

using UnityEngine;

/// <summary>
/// Test harness that plays the special move as soon as the scene starts.
/// </summary>
public class Debug_IKari : MonoBehaviour
{
	public OugiManager ougimanager;


	// Use this for initialization
	void Start ()
	{
		ougimanager.Initialize();
		ougimanager.Show();
	}

	// Update is called once per frame
	void Update ()
	{

	}
}

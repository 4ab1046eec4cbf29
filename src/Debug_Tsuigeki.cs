using UnityEngine;

/// <summary>
/// Debug helper: starts the inspector timer on tsuigekimanager at Start.
/// </summary>
public class Debug_Tsuigeki : MonoBehaviour 
{
	public TsuigekiManager tsuigekimanager;

	// Use this for initialization
	void Start () 
	{
		//デバッグ用inspectorタイマー
		tsuigekimanager.DebugInitialize();
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}

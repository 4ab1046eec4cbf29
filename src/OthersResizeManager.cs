/*
 * Initialize checks the screen height and, only at exactly 1136 pixels, runs a resize step that
 * writes a debug log.
 */
using UnityEngine;

public class OthersResizeManager : MonoBehaviour
{
	public void Initialize()
	{
		Resize();
	}

	/*バージョンや端末によってUI関連をいじろう*/
	private void Resize()
	{
		if(Screen.height == 1136)
		{
			resize1136();
		}
	}

	private void resize1136()
	{
		Debug.Log (" OtherResizeManager");

	}

	void Awake()
	{

	}

	void Start()
	{
	}

	public void Destroy()
	{
	}
}

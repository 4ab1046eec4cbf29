using UnityEngine;

/// <summary>
/// Keeps the UI manualWidth units wide on any screen: the UIRoot on this object gets the height
/// that keeps the screen's aspect, and ratio is the screen pixels per UI unit.
/// </summary>
public class UIRootScale : MonoBehaviour
{
	public int manualWidth = 640;

	public float ratio { get; private set; }

	void Awake()
	{
		Apply();
	}

	void Update()
	{
		Apply();
	}

	private void Apply()
	{
		ratio = (float)Screen.width / (float)manualWidth;
		UIRoot uiRoot = GetComponent<UIRoot>();
		if (uiRoot != null) uiRoot.manualHeight = (int)((float)Screen.height / ratio + 0.5f);
	}
}

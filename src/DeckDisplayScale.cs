using UnityEngine;

/// <summary>
/// The deck screen is laid out at half size; scaleresult is the scale it is shown at: 2, or 1.1
/// times that on screens taller than 1.6 times their width, as DisplayScale enlarges them.
/// </summary>
public static class DeckDisplayScale
{
	public static float scaleresult
	{
		get { return ((float)Screen.height / (float)Screen.width > 1.6f) ? 2.2f : 2f; }
	}
}

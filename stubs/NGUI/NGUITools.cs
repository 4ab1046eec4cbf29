// Stand-in for the NGUI library's NGUITools (see DESIGN.md).
using UnityEngine;

public static class NGUITools
{
	public static void SetActive (GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}
}

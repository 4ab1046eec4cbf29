// Stand-in for the NGUI library's UIPanel (see DESIGN.md): alpha and clip range of its widgets.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;

	float mAlpha = 1f;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	/// <summary>The nearest panel on t or above it.</summary>
	internal static UIPanel Find (Transform t)
	{
		for (; t != null; t = t.parent)
		{
			UIPanel p = t.GetComponent<UIPanel>();
			if (p != null) return p;
		}
		return null;
	}
}

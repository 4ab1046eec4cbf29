// Stand-in for the NGUI library's UIScrollBar (see DESIGN.md): a bar whose alpha fades its widgets.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
	float mAlpha = 1f;

	public float alpha
	{
		get { return mAlpha; }
		set
		{
			mAlpha = Mathf.Clamp01(value);
			foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true)) w.alpha = mAlpha;
		}
	}
}

// Stand-in for the NGUI library's UISlider (see DESIGN.md): a bar filled to a value from 0 to 1.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

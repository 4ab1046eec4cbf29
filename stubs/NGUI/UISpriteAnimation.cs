// Stand-in for the NGUI library's UISpriteAnimation (see DESIGN.md): counts animation frames while enabled.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	int mFPS = 30;
	float mDelta;
	int mFrame;

	/// <summary>Advances the frame at the animation's rate (the stand-in's atlases list no frame sprites to show).</summary>
	void Update ()
	{
		mDelta += Time.deltaTime;
		float rate = 1f / mFPS;
		while (mDelta >= rate)
		{
			mDelta -= rate;
			++mFrame;
		}
	}
}

// Stand-in for the NGUI library's TweenScale (see DESIGN.md): scales its object from `from` to `to` over simulated time.
using UnityEngine;

public class TweenScale : MonoBehaviour
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
	public float duration = 1f;

	float mFactor;
	bool mForward = true;

	/// <summary>Plays towards `to` (forward) or back towards `from`, from where the tween now is.</summary>
	public void Play (bool forward)
	{
		mForward = forward;
		enabled = true;
	}

	/// <summary>Puts the tween back at the start of its current direction.</summary>
	public void Reset ()
	{
		mFactor = mForward ? 0f : 1f;
		Sample();
	}

	void Update ()
	{
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		mFactor = Mathf.Clamp01(mFactor + (mForward ? step : -step));
		Sample();
		if (mForward ? mFactor >= 1f : mFactor <= 0f) enabled = false;
	}

	void Sample ()
	{
		transform.localScale = from + (to - from) * mFactor;
	}
}

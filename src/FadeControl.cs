using UnityEngine;

/// <summary>
/// A full-screen colour over the scene that fade moves from one colour to another over the given
/// seconds; color is what is drawn now.
/// </summary>
public class FadeControl : MonoBehaviour
{
	private Color from;
	private Color to;
	private float duration;
	private float elapsed;
	public Color color { get; private set; }

	public void fade(float time, Color fromColor, Color toColor)
	{
		from = fromColor;
		to = toColor;
		duration = time;
		elapsed = 0;
		color = (time > 0) ? fromColor : toColor;
	}

	void Update()
	{
		if (elapsed >= duration) return;
		elapsed += Time.deltaTime;
		float t = (elapsed < duration) ? elapsed / duration : 1f;
		color = new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
	}
}

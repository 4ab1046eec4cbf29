// Stand-in for the NGUI library's UIWidget (see DESIGN.md): colour, alpha, depth and size kept as set.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	UIPanel mPanel;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	/// <summary>The size in the parent's units: width and height times the scale.</summary>
	public Vector2 localSize
	{
		get
		{
			Vector3 ls = transform.localScale;
			return new Vector2(width * ls.x, height * ls.y);
		}
	}

	/// <summary>The alpha as drawn: the widget's own times its panel's.</summary>
	public float finalAlpha
	{
		get
		{
			if (mPanel == null) mPanel = UIPanel.Find(transform);
			return mPanel != null ? color.a * mPanel.alpha : color.a;
		}
	}

	/// <summary>Snaps the position to whole pixels and the scale to one, as NGUI does.</summary>
	public virtual void MakePixelPerfect ()
	{
		Vector3 pos = transform.localPosition;
		pos.x = Mathf.Round(pos.x);
		pos.y = Mathf.Round(pos.y);
		pos.z = Mathf.Round(pos.z);
		transform.localPosition = pos;
		Vector3 ls = transform.localScale;
		transform.localScale = new Vector3(Mathf.Sign(ls.x), Mathf.Sign(ls.y), 1f);
	}

	/// <summary>Finds the panel the widget now sits under (it may have been moved).</summary>
	public void Update ()
	{
		mPanel = UIPanel.Find(transform);
	}
}

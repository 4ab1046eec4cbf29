// Stand-in for the NGUI library's UIDraggablePanel (see DESIGN.md): a scrolled panel that can be put back to its start.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	UIPanel mPanel;
	Vector3 mStartPosition;
	Vector2 mStartOffset;
	bool mStarted;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	void Start ()
	{
		Remember();
	}

	void Remember ()
	{
		if (mStarted) return;
		mStarted = true;
		mStartPosition = transform.localPosition;
		if (panel != null) mStartOffset = new Vector2(panel.clipRange.x, panel.clipRange.y);
	}

	/// <summary>Undoes any scrolling: the panel and its clip offset go back to where they started.</summary>
	public void ResetPosition ()
	{
		Remember();
		transform.localPosition = mStartPosition;
		if (panel != null)
		{
			Vector4 clip = panel.clipRange;
			clip.x = mStartOffset.x;
			clip.y = mStartOffset.y;
			panel.clipRange = clip;
		}
	}
}

// Stand-in for the NGUI library's UIImageButton (see DESIGN.md): a button that swaps its sprite by state.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	UISprite mTarget;
	bool mEnabled = true;

	/// <summary>Whether taps reach the button: its collider's state, or its own when it has none.</summary>
	public bool isEnabled
	{
		get
		{
			Collider col = GetComponent<Collider>();
			return col != null ? col.enabled : mEnabled;
		}
		set
		{
			mEnabled = value;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			UpdateImage();
		}
	}

	void Awake ()
	{
		mTarget = GetComponentInChildren<UISprite>();
	}

	void OnEnable ()
	{
		UpdateImage();
	}

	void OnPress (bool pressed)
	{
		if (enabled && isEnabled) SetSprite(pressed ? pressedSprite : normalSprite);
	}

	void UpdateImage ()
	{
		SetSprite(isEnabled ? normalSprite : disabledSprite);
	}

	void SetSprite (string sprite)
	{
		if (mTarget == null || string.IsNullOrEmpty(sprite)) return;
		mTarget.spriteName = sprite;
	}
}

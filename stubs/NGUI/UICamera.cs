// Stand-in for the NGUI library's UICamera (see DESIGN.md): delivers taps to the tapped object as OnPress and OnClick.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static readonly List<UICamera> mList = new List<UICamera>();

	public bool useTouch = true;

	/// <summary>True while a text input is selected.</summary>
	public static bool inputHasFocus
	{
		get { return UIInput.focus != null && UIInput.focus.gameObject.activeInHierarchy; }
	}

	/// <summary>The camera of the first active UICamera, the one handling events.</summary>
	public static Camera mainCamera
	{
		get
		{
			foreach (UICamera c in mList)
				if (c != null && c.enabled && c.gameObject.activeInHierarchy) return c.GetComponent<Camera>();
			return null;
		}
	}

	void Awake ()
	{
		mList.Add(this);
	}

	void OnDestroy ()
	{
		mList.Remove(this);
	}

	/// <summary>
	/// A tap on go, as NGUI delivers one: OnPress(true), OnPress(false), then OnClick; a text input
	/// tapped gets the focus and any other loses it. Returns false when the tap does not reach go: it
	/// or a parent is inactive, its collider is off, its UIImageButton is disabled, the UICamera over
	/// it is disabled, or touches are off (the top camera handles all events and the stand-in has no
	/// camera depths, so any camera with useTouch off stops them).
	/// </summary>
	public static bool Tap (GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		foreach (UICamera c in mList)
			if (c != null && c.enabled && c.gameObject.activeInHierarchy && !c.useTouch) return false;
		Collider col = go.GetComponent<Collider>();
		if (col != null && !col.enabled) return false;
		UIImageButton button = go.GetComponent<UIImageButton>();
		if (button != null && !button.isEnabled) return false;
		UICamera owner = Over(go.transform);
		if (owner != null && !owner.enabled) return false;

		if (UIInput.focus != null && UIInput.focus.gameObject != go) UIInput.focus.selected = false;
		UIInput input = go.GetComponent<UIInput>();
		if (input != null && input.enabled) input.selected = true;

		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}

	/// <summary>The nearest UICamera on t, above it, or beside one of those (NGUI's camera sits under the root).</summary>
	static UICamera Over (Transform t)
	{
		for (; t != null; t = t.parent)
		{
			UICamera c = t.GetComponent<UICamera>();
			if (c != null) return c;
			foreach (Transform child in t)
			{
				c = child.GetComponent<UICamera>();
				if (c != null) return c;
			}
		}
		return null;
	}
}

// Stand-in for the NGUI library's UICamera (see DESIGN.md): delivers taps and the engine's touches to the object under them as OnPress and OnClick.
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

	// Where touch 0 went down, the object it pressed, and whether its release still makes a click.
	GameObject mPressed;
	Vector2 mPressPos;
	bool mClick;

	// NGUI's touch click threshold: a touch that moved further is a drag and makes no click.
	const float ClickThreshold = 40f;

	/// <summary>
	/// The engine's touch 0, through the main camera onto the nearest box collider: OnPress(true) to the
	/// object where it begins, OnPress(false) to that object where it ends, then OnClick if it ends on the same
	/// object without having moved past the click threshold.
	/// </summary>
	void Update ()
	{
		Camera cam = GetComponent<Camera>();
		if (cam == null || cam != mainCamera || Input.touchCount == 0) return;
		Touch touch = Input.GetTouch(0);
		if (touch.phase == TouchPhase.Began)
		{
			mPressPos = touch.position;
			mClick = true;
			mPressed = Hit(cam, touch.position);
			if (mPressed != null) Press(mPressed);
			return;
		}
		if (mPressed == null) return;
		float dx = touch.position.x - mPressPos.x, dy = touch.position.y - mPressPos.y;
		if (dx * dx + dy * dy > ClickThreshold * ClickThreshold) mClick = false;
		if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled) return;
		GameObject go = mPressed;
		mPressed = null;
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		if (mClick && Hit(cam, touch.position) == go) go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	// The object whose collider the ray through screen point p meets first, if a touch can reach it; a collider
	// that a camera drawn over that object's holds at p takes the touch instead.
	static GameObject Hit (Camera cam, Vector2 p)
	{
		RaycastHit hit;
		if (!Physics.Raycast(cam.ScreenPointToRay(new Vector3(p.x, p.y, 0f)), out hit)) return null;
		GameObject go = Cover(hit.collider.gameObject, p) ?? hit.collider.gameObject;
		return Lands(go) ? go : null;
	}

	/// <summary>
	/// What lies on top of go at screen point p: NGUI asks its cameras for touches from the greatest depth down,
	/// so an active collider drawn by a UICamera of greater depth than go's (the tutorial's dialog, say) takes a
	/// touch meant for go. Null when nothing covers it.
	/// </summary>
	static GameObject Cover (GameObject go, Vector2 p)
	{
		Camera own = CameraOf(go);
		GameObject top = null;
		float topDepth = own != null ? own.depth : 0f;
		foreach (UICamera c in mList)
		{
			Camera cam = c != null && c.enabled && c.useTouch && c.gameObject.activeInHierarchy ? c.GetComponent<Camera>() : null;
			RaycastHit hit;
			if (cam == null || cam.depth <= topDepth) continue;
			if (!Physics.Raycast(cam.ScreenPointToRay(new Vector3(p.x, p.y, 0f)), out hit, float.PositiveInfinity, col => Over(col.transform) == c)) continue;
			top = hit.collider.gameObject;
			topDepth = cam.depth;
		}
		return top;
	}

	// The camera that draws go: that of the UICamera over it, else the main one.
	static Camera CameraOf (GameObject go)
	{
		UICamera c = Over(go.transform);
		Camera cam = c != null ? c.GetComponent<Camera>() : null;
		return cam != null ? cam : mainCamera;
	}

	/// <summary>
	/// A tap on go, as NGUI delivers one: OnPress(true), OnPress(false), then OnClick; a text input
	/// tapped gets the focus and any other loses it. Returns false when the tap does not reach go: it
	/// or a parent is inactive, its collider is off, its UIImageButton is disabled, the UICamera over
	/// it is disabled, or touches are off (any camera with useTouch off stops them), or a collider covers it
	/// (see Cover), which then takes the tap.
	/// </summary>
	public static bool Tap (GameObject go)
	{
		if (!Lands(go)) return false;
		Camera cam = CameraOf(go);
		GameObject top = cam != null ? Cover(go, cam.WorldToScreenPoint(go.transform.position)) : null;
		if (top != null)
		{
			if (Lands(top)) Click(top);
			return false;
		}
		Click(go);
		return true;
	}

	static void Click (GameObject go)
	{
		Press(go);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	static bool Lands (GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		foreach (UICamera c in mList)
			if (c != null && c.enabled && c.gameObject.activeInHierarchy && !c.useTouch) return false;
		Collider col = go.GetComponent<Collider>();
		if (col != null && !col.enabled) return false;
		UIImageButton button = go.GetComponent<UIImageButton>();
		if (button != null && !button.isEnabled) return false;
		UICamera owner = Over(go.transform);
		return owner == null || owner.enabled;
	}

	// A press on go: a text input pressed gets the focus and any other loses it.
	static void Press (GameObject go)
	{
		if (UIInput.focus != null && UIInput.focus.gameObject != go) UIInput.focus.selected = false;
		UIInput input = go.GetComponent<UIInput>();
		if (input != null && input.enabled) input.selected = true;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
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

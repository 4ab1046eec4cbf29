using UnityEngine;

/// <summary>
/// This script makes it possible to send out key+modifier press events for NGUI to pick up while the button is in focus.
/// </summary>

[AddComponentMenu("Game/UI/Button Key Binding")]
public class UIButtonKeyBinding : MonoBehaviour
{
	/// <summary>
	/// KeyCode bound to the button.
	/// </summary>

	public KeyCode keyCode;

	void Update ()
	{
		// Ignored while a text input has focus, so typing the key doesn't press the button.
		if (!UICamera.inputHasFocus)
		{
			if (keyCode == KeyCode.None) return;

			if (Input.GetKeyDown(keyCode))
			{
				SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			}

			// Release sends OnPress false before OnClick, matching the order of a real tap.
			if (Input.GetKeyUp(keyCode))
			{
				SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}

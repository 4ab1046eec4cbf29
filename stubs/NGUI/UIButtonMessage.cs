// Stand-in for the NGUI library's UIButtonMessage (see DESIGN.md): on a click, press or release, sends functionName to target.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnPress,
		OnRelease,
	}

	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	GameObject mTarget;

	/// <summary>Receiver of the message; the button itself when none is set.</summary>
	public GameObject target
	{
		get { return mTarget; }
		set { mTarget = value; }
	}

	void OnClick ()
	{
		if (enabled && trigger == Trigger.OnClick) Send();
	}

	void OnPress (bool isPressed)
	{
		if (enabled && trigger == (isPressed ? Trigger.OnPress : Trigger.OnRelease)) Send();
	}

	void Send ()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject receiver = mTarget != null ? mTarget : gameObject;
		receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

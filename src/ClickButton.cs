/*
 * Routes clicks from the UIButtonMessage on the same object into the onClick event, which is
 * raised only when a handler is subscribed.
 */
using UnityEngine;

public class ClickButton : MonoBehaviour {

	public delegate void onClickDelegate();

	public event onClickDelegate onClick;

	private void Start() {
		// Needs a UIButtonMessage on this object; without one, GetComponent returns null and the
		// next line throws.
		UIButtonMessage message = gameObject.GetComponent<UIButtonMessage>();
		message.target = gameObject;
		message.functionName = "clickMessage";
		message.trigger = UIButtonMessage.Trigger.OnClick;
	}

	private void Update() {

	}

	private void clickMessage() {
		if (onClick != null) {
			onClick();
		}
	}
}

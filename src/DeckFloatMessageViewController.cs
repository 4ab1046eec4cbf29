/*
 * Floating yes/no dialog with a main message and three sub lines. Show(msg, sub1, sub2, sub3)
 * activates the image, all four labels and both buttons, then writes each string into its label.
 * Hide deactivates the same set. The parameterless Show and Initialize do nothing, so the text
 * only changes through the four-argument Show.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Security;
using System.Security.Cryptography;

public class DeckFloatMessageViewController : MonoBehaviour
{
	public UISprite image;
	public UILabel label_message;
	public UILabel label_message_sub1;
	public UILabel label_message_sub2;
	public UILabel label_message_sub3;

	public UIImageButton btn_yes;
	public UIImageButton btn_no;

	/// <summary>
	/// Tears down in reverse field order: the buttons first, then the sub labels, the main label
	/// and the image. Each component is destroyed together with its GameObject.
	/// </summary>
	void OnDestroy ()
	{

		if (btn_no != null) {
			GameObject.Destroy (btn_no);
			GameObject.Destroy (btn_no.gameObject);
			btn_no = null;
		}
		if (btn_yes != null) {
			GameObject.Destroy (btn_yes);
			GameObject.Destroy (btn_yes.gameObject);
			btn_yes = null;
		}
		if (label_message_sub3 != null) {
			GameObject.Destroy (label_message_sub3);
			GameObject.Destroy (label_message_sub3.gameObject);
			label_message_sub3 = null;
		}
		if (label_message_sub2 != null) {
			GameObject.Destroy (label_message_sub2);
			GameObject.Destroy (label_message_sub2.gameObject);
			label_message_sub2 = null;
		}
		if (label_message_sub1 != null) {
			GameObject.Destroy (label_message_sub1);
			GameObject.Destroy (label_message_sub1.gameObject);
			label_message_sub1 = null;
		}
		if (label_message != null) {
			GameObject.Destroy (label_message);
			GameObject.Destroy (label_message.gameObject);
			label_message = null;
		}
		if (image != null) {
			GameObject.Destroy (image);
			GameObject.Destroy (image.gameObject);
			image = null;
		}
		
	}

	/// <summary>
	/// Does nothing; use the four-string overload to show the dialog.
	/// </summary>
	public void Show ()
	{
	}

	/// <summary>
	/// Each argument maps to one label in order. Hide does not clear them, so the last texts remain
	/// until the next Show.
	/// </summary>
	public void Show (string msg, string sub1, string sub2, string sub3)
	{
		image.gameObject.SetActive (true);
		label_message.gameObject.SetActive (true);

		label_message_sub1.gameObject.SetActive (true);
		label_message_sub2.gameObject.SetActive (true);
		label_message_sub3.gameObject.SetActive (true);

		image.gameObject.SetActive (true);

		btn_yes.gameObject.SetActive (true);
		btn_no.gameObject.SetActive (true);
		
		label_message.text = msg;
		
		label_message_sub1.text = sub1;
		label_message_sub2.text = sub2;
		label_message_sub3.text = sub3;
		
	}

	/// <summary>
	/// Deactivates the same seven objects that Show activates.
	/// </summary>
	public void Hide ()
	{
		
		image.gameObject.SetActive (false);
		label_message.gameObject.SetActive (false);
		
		image.gameObject.SetActive (false);

		btn_yes.gameObject.SetActive (false);
		btn_no.gameObject.SetActive (false);
		
		label_message_sub1.gameObject.SetActive (false);
		label_message_sub2.gameObject.SetActive (false);
		label_message_sub3.gameObject.SetActive (false);

	}

	public void Initialize ()
	{
	}

	void Start ()
	{
	}

	void Update ()
	{
	}
}

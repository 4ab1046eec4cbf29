/*
 * Floating message with one OK button: Show activates the image, the label and the button and sets
 * the label to msg, and Hide deactivates the same three.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Security;
using System.Security.Cryptography;

public class DeckFloatMessageOKViewController : MonoBehaviour
{
	public UISprite image;
	public UILabel label_message;
	public UIImageButton btn_ok;

	/// <summary>
	/// Destroys the button, the label and the image with their GameObjects, then clears each field.
	/// </summary>
	void OnDestroy ()
	{
		if (btn_ok != null) {
			GameObject.Destroy (btn_ok);
			GameObject.Destroy (btn_ok.gameObject);
			btn_ok = null;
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
	/// Hide does not clear label_message, so the old text stays until Show is called again.
	/// </summary>
	public void Show (string msg)
	{

		image.gameObject.SetActive (true);
		label_message.gameObject.SetActive (true);
		
		image.gameObject.SetActive (true);
		btn_ok.gameObject.SetActive (true);
		
		label_message.text = msg;
		
	}

	public void Hide ()
	{
		image.gameObject.SetActive (false);
		label_message.gameObject.SetActive (false);
		
		image.gameObject.SetActive (false);
		btn_ok.gameObject.SetActive (false);
		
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

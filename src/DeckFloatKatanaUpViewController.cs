/*
 * Floating yes/no panel: Show activates the image and both buttons, and Hide deactivates them. The
 * parameterless Show and Initialize do nothing.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Security;
using System.Security.Cryptography;

public class DeckFloatKatanaUpViewController : MonoBehaviour
{
	public UISprite image;
	public UIImageButton btn_yes;
	public UIImageButton btn_no;

	/// <summary>
	/// Destroys each button and the image along with their GameObjects, then clears the fields.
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
		if (image != null) {
			GameObject.Destroy (image);
			GameObject.Destroy (image.gameObject);
			image = null;
		}

	}

	public void Show ()
	{
	}

	/// <summary>
	/// msg is not read, so the panel shows no text.
	/// </summary>
	public void Show (string msg)
	{
		image.gameObject.SetActive (true);
		image.gameObject.SetActive (true);

		btn_yes.gameObject.SetActive (true);
		btn_no.gameObject.SetActive (true);
	}

	/// <summary>
	/// Works the same as Show(string): it changes visibility only, and num is not read.
	/// </summary>
	public void Show (int num)
	{
		image.gameObject.SetActive (true);
		image.gameObject.SetActive (true);

		btn_yes.gameObject.SetActive (true);
		btn_no.gameObject.SetActive (true);
		
	}

	public void Hide ()
	{
		
		image.gameObject.SetActive (false);
		image.gameObject.SetActive (false);

		btn_yes.gameObject.SetActive (false);
		btn_no.gameObject.SetActive (false);
		
	}

	public void Initialize ()
	{
	}
}

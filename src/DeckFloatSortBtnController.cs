/*
 * One sort button, holding a base sprite and a text sprite. DeckFloatSortViewController changes
 * the base sprite to mark the focused button.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Security;
using System.Security.Cryptography;

public class DeckFloatSortBtnController : MonoBehaviour
{

	// ソート用ボタン1つ分。DeckFloatSortViewControllerへ登録して使います。

	public UISprite baseimage;
	public UISprite txtimage;

	public DeckViewController deckview;

	void OnDestroy ()
	{
		
		// Only the deckview reference is cleared; the deck view itself is not destroyed here.
		if (deckview != null) {
			deckview = null;
		}
		if (txtimage != null) {
			GameObject.Destroy (txtimage);
			GameObject.Destroy (txtimage.gameObject);
			txtimage = null;
		}
		if (baseimage != null) {
			GameObject.Destroy (baseimage);
			GameObject.Destroy (baseimage.gameObject);
			baseimage = null;
		}
		
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The base weapon's limit breaks on the enhance page: "count/max" and a row of stars that the
/// page lights.
/// </summary>
public class DeckDropInfoGTP : MonoBehaviour
{
	public UILabel label_gtp;
	public List<UISprite> gtp_stars = new List<UISprite>();

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}

using UnityEngine;

/// <summary>
/// A slot of a deck page (leader and subs, base and materials, evolution materials, sale) that
/// holds one icon's data. Its name carries the slot's number. Pressing a filled slot hands it to
/// the page: pulled down it goes back to the list, tapped it shows the card's detail.
/// </summary>
public class DeckDropAreaController : MonoBehaviour
{
	public DeckIconBtnControllerData btn;
	public bool filled = false;
	public bool isLocked = false;

	public UISprite image;  // the weapon's icon
	public UISprite black;  // the dark cover over a needed weapon the player lacks

	/// <summary>
	/// Empties the slot.
	/// </summary>
	public void SetIconData()
	{
		btn = null;
		filled = false;
		if (image != null) image.gameObject.SetActive(false);
		if (black != null) black.gameObject.SetActive(false);
	}

	/// <summary>
	/// Puts the icon's weapon in the slot.
	/// </summary>
	public void SetIconData(DeckIconBtnControllerData btn)
	{
		if (btn == null || btn.pocketdata == null)
		{
			SetIconData();
			return;
		}
		this.btn = btn;
		filled = true;
		ShowImage(btn.pocketdata.m_pocket.weaponId);
	}

	/// <summary>
	/// Shows a weapon the slot asks for (an evolution's material) while it stays empty.
	/// </summary>
	public void SetIconData(WeaponData weapon)
	{
		btn = null;
		filled = false;
		ShowImage(weapon.id);
	}

	private void ShowImage(int weaponId)
	{
		if (image == null) return;
		image.gameObject.SetActive(true);
		IconManager.SetIconAt(image, weaponId, false);
		image.alpha = 1f;
	}

	/// <summary>
	/// A locked slot takes neither drops nor presses.
	/// </summary>
	public void Lock()
	{
		isLocked = true;
		BoxCollider box = GetComponent<BoxCollider>();
		if (box != null) box.enabled = false;
	}

	public void Unlock()
	{
		isLocked = false;
		BoxCollider box = GetComponent<BoxCollider>();
		if (box != null) box.enabled = true;
	}

	void OnPress(bool isDown)
	{
		if (isLocked || !filled) return;
		DeckKyoukaPageViewController page = FindPage();
		if (page == null || page.deckview == null || page.deckview.isFloatingNum > 0) return;
		if (isDown)
		{
			page.PressDropArea(this);
		}
		else
		{
			page.ReleaseDropArea(this);
			page.FukkatuDeckIconBtn(btn, this);
		}
	}

	private DeckKyoukaPageViewController FindPage()
	{
		for (Transform t = transform; t != null; t = t.parent)
		{
			DeckKyoukaPageViewController page = t.GetComponent<DeckKyoukaPageViewController>();
			if (page != null) return page;
		}
		return null;
	}
}

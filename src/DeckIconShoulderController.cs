using UnityEngine;

/// <summary>
/// The marks on an icon's shoulder for its pocket: the favourite star, the new mark and the limit
/// break count.
/// </summary>
public class DeckIconShoulderController : MonoBehaviour
{
	public WeaponPocketData pocket;
	public bool b_star = false;

	public UISprite star;
	public UISprite newmark;
	public UISprite gtp;
	public UILabel label_gtp;

	/// <summary>
	/// Forgets the pocket and hides every mark.
	/// </summary>
	public void Reset()
	{
		pocket = null;
		b_star = false;
		SetMarks();
	}

	public void Show()
	{
		gameObject.SetActive(true);
		SetMarks();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	private void SetMarks()
	{
		bool limitBroken = pocket != null && pocket.limitBreakCount > 0;
		if (star != null) star.gameObject.SetActive(b_star);
		if (newmark != null) newmark.gameObject.SetActive(pocket != null && pocket.isNew);
		if (gtp != null) gtp.gameObject.SetActive(limitBroken);
		if (label_gtp != null)
		{
			label_gtp.gameObject.SetActive(limitBroken);
			label_gtp.text = limitBroken ? "+" + pocket.limitBreakCount : string.Empty;
		}
	}
}

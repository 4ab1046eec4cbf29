using UnityEngine;

/// <summary>
/// The leader's skill (its leader art) under the deck: the name, and the description, which
/// scrolls from right to left when it is longer than the strip shows.
/// </summary>
public class DeckLeaderSkillScrollController : MonoBehaviour
{
	public UILabel label_ls_name;
	public UILabel label_ls_desc;

	public int visibleChars = 16;    // characters the strip shows at once
	public float charWidth = 22f;    // local units a character takes
	public float speed = 60f;        // local units a second

	private float startX;
	private bool hasStart = false;

	/// <summary>
	/// No leader: "なし" and no description.
	/// </summary>
	public void SetWeaponPocketData()
	{
		SetWeaponPocketData(null);
	}

	public void SetWeaponPocketData(WeaponPocketData pocket)
	{
		LeaderArtData art = (pocket != null) ? pocket.leaderArtData : null;
		if (label_ls_name != null) label_ls_name.text = (art != null) ? art.name : "なし";
		if (label_ls_desc == null) return;
		label_ls_desc.text = (art != null) ? art.description + "。" : string.Empty;
		if (!hasStart)
		{
			startX = label_ls_desc.transform.localPosition.x;
			hasStart = true;
		}
		MoveDescTo(startX);
	}

	void Update()
	{
		if (label_ls_desc == null || !hasStart) return;
		int length = label_ls_desc.text.Length;
		if (length <= visibleChars) return;
		float x = label_ls_desc.transform.localPosition.x - speed * Time.deltaTime;
		// Once the whole text has passed, it comes in again from the strip's right end.
		if (x < startX - length * charWidth) x = startX + visibleChars * charWidth;
		MoveDescTo(x);
	}

	private void MoveDescTo(float x)
	{
		Vector3 pos = label_ls_desc.transform.localPosition;
		pos.x = x;
		label_ls_desc.transform.localPosition = pos;
	}
}

using UnityEngine;

/// <summary>
/// One weapon drawn from a gacha, known by the pocket it went into.
/// </summary>
public class GachaAwardWeaponData
{
	public string pocketId;
	public int weaponId;
	public bool isNew;

	/// <summary>
	/// Takes the weapon from the pocket list; isNew comes from the weapon history as it stands now.
	/// </summary>
	public void SetPocketData(string pocketId)
	{
		RootManager root = GameObject.Find("RootManager").GetComponent<RootManager>();
		this.pocketId = pocketId;
		this.weaponId = root.data.weaponPocketList.GetWeaponPocketDataById(pocketId).weaponId;
		this.isNew = root.data.weaponHistoryData.isNew(this.weaponId);
	}
}

/*
 * Answers whether a weapon id is marked "0" in a per-weapon history string.
 */
using UnityEngine;

public class WeaponHistoryData
{
	public string histories = "";

	public void ParseData(string data)
	{
		if(data.Length > 0) histories = data;
	}

	public bool isNew(int weaponId)
	{
		// Example: "0100" has length 4, so for weaponId 2 the check 3 > 2 passes and the character
		// "0" gives true.
		if(histories.Length - 1 > weaponId) return (histories.Substring(weaponId, 1) == "0");
		return false;
	}
}

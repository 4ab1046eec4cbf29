using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// How a weapon evolves: the credit it costs and the weapons it consumes. The server decides the
/// weapon it becomes.
/// </summary>
public class EvolutionData
{
	public int id;

	public int srcWeaponId;

	public int price;

	/// <summary>
	/// Master ids of the material weapons, one per material slot.
	/// </summary>
	public List<int> needWeaponList = new List<int>();

	// JSON: {"id":1,"src_weapon_id":1,"dst_weapon_id":2,"price":5000,"need_weapon_list":"3,4"};
	// need_weapon_list may be "" (no material); dst_weapon_id is for the server only.
	public void ParseData(IDictionary data)
	{
		id = Convert.ToInt32(data["id"]);
		srcWeaponId = Convert.ToInt32(data["src_weapon_id"]);
		price = Convert.ToInt32(data["price"]);
		needWeaponList.Clear();
		foreach (string weaponId in Convert.ToString(data["need_weapon_list"]).Split(','))
		{
			if (weaponId.Trim().Length > 0)
			{
				needWeaponList.Add(Convert.ToInt32(weaponId));
			}
		}
	}
}

using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The player's owned weapons. A pocket that was not in the list before a later parse comes back
/// marked new until ClearNewFlag.
/// </summary>
public class WeaponPocketList
{
	public List<WeaponPocketData> list = new List<WeaponPocketData>();

	// [{"id":"p1","weapon_id":1,"level":1,"exp":0,"get_time":0,"limit_break_count":0,"leader_art":0,"unit_art":0}, ...]
	public void ParseData(IList data)
	{
		List<WeaponPocketData> old = list;
		list = new List<WeaponPocketData>();
		foreach (IDictionary d in data)
		{
			WeaponPocketData pocket = new WeaponPocketData();
			pocket.ParseData(d);
			WeaponPocketData before = old.Find(p => p.id == pocket.id);
			pocket.isNew = (before != null) ? before.isNew : old.Count > 0;
			list.Add(pocket);
		}
	}

	public WeaponPocketData GetWeaponPocketDataById(string id)
	{
		return list.Find(p => p.id == id);
	}

	public void ClearNewFlag()
	{
		foreach (WeaponPocketData p in list) p.isNew = false;
	}
}

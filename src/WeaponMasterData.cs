using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Weapon master table.
/// </summary>
public class WeaponMasterData : IMasterData
{
	public List<WeaponData> list = new List<WeaponData>();

	// JSON: [row, ...], each row as WeaponData.ParseData reads it.
	public void ParseData(IList data)
	{
		list.Clear();
		foreach (IDictionary row in data)
		{
			ParseData(row);
		}
	}

	// JSON: one row as WeaponData.ParseData reads it; a row with the same id is replaced in place.
	public void ParseData(IDictionary data)
	{
		WeaponData item = new WeaponData();
		item.ParseData(data);
		int index = list.FindIndex(x => x.id == item.id);
		if (index >= 0)
		{
			list[index] = item;
		}
		else
		{
			list.Add(item);
		}
	}

	/// <summary>
	/// Returns null when no row has that id.
	/// </summary>
	public WeaponData GetWeaponDataById(int id)
	{
		return list.Find(item => item.id == id);
	}
}

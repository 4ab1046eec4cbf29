using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Weapon tag master table.
/// </summary>
public class WeaponTagMasterData : IMasterData
{
	public List<WeaponTagData> list = new List<WeaponTagData>();

	// JSON: [row, ...], each row as WeaponTagData.ParseData reads it.
	public void ParseData(IList data)
	{
		list.Clear();
		foreach (IDictionary row in data)
		{
			ParseData(row);
		}
	}

	// JSON: one row as WeaponTagData.ParseData reads it; a row with the same id is replaced in place.
	public void ParseData(IDictionary data)
	{
		WeaponTagData item = new WeaponTagData();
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
}

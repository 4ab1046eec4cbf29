using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Evolution master table; one row per weapon that can evolve.
/// </summary>
public class EvolutionMasterData : IMasterData
{
	public List<EvolutionData> list = new List<EvolutionData>();

	// JSON: [row, ...], each row as EvolutionData.ParseData reads it.
	public void ParseData(IList data)
	{
		list.Clear();
		foreach (IDictionary row in data)
		{
			ParseData(row);
		}
	}

	// JSON: one row as EvolutionData.ParseData reads it; a row with the same id is replaced in place.
	public void ParseData(IDictionary data)
	{
		EvolutionData item = new EvolutionData();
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
	/// The evolution of a weapon, or null when that weapon cannot evolve.
	/// </summary>
	public EvolutionData GetEvolutionDataBySrcWeaponId(int srcWeaponId)
	{
		return list.Find(item => item.srcWeaponId == srcWeaponId);
	}
}

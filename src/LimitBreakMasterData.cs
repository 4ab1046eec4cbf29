using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Limit break rules, one row per rarity.
/// </summary>
public class LimitBreakMasterData : IMasterData
{
	public List<LimitBreakData> list = new List<LimitBreakData>();

	// JSON: [row, ...], each row as LimitBreakData.ParseData reads it.
	public void ParseData(IList data)
	{
		list.Clear();
		foreach (IDictionary row in data)
		{
			ParseData(row);
		}
	}

	// JSON: one row as LimitBreakData.ParseData reads it; a row with the same rarity is replaced in place.
	public void ParseData(IDictionary data)
	{
		LimitBreakData item = new LimitBreakData();
		item.ParseData(data);
		int index = list.FindIndex(x => x.rarity == item.rarity);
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
	/// Returns null when no row has that rarity.
	/// </summary>
	public LimitBreakData GetLimitBreakDataByRarity(int rarity)
	{
		return list.Find(item => item.rarity == rarity);
	}
}

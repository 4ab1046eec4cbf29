using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Stat growth curves, looked up by a weapon's or enemy's growth id.
/// </summary>
public class GrowthMasterData : IMasterData
{
	public List<GrowthData> list = new List<GrowthData>();

	// JSON: [row, ...], each row as GrowthData.ParseData reads it.
	public void ParseData(IList data)
	{
		list.Clear();
		foreach (IDictionary row in data)
		{
			ParseData(row);
		}
	}

	// JSON: one row as GrowthData.ParseData reads it; a row with the same id is replaced in place.
	public void ParseData(IDictionary data)
	{
		GrowthData item = new GrowthData();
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
	public GrowthData GetGrowthDataById(int id)
	{
		return list.Find(item => item.id == id);
	}
}

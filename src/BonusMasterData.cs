using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Quest clear bonus master table.
/// </summary>
public class BonusMasterData : IMasterData
{
	public List<BonusData> list = new List<BonusData>();

	// JSON: [row, ...], each row as BonusData.ParseData reads it.
	public void ParseData(IList data)
	{
		list.Clear();
		foreach (IDictionary row in data)
		{
			ParseData(row);
		}
	}

	// JSON: one row as BonusData.ParseData reads it; a row with the same id is replaced in place.
	public void ParseData(IDictionary data)
	{
		BonusData item = new BonusData();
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
	public BonusData GetBonusDataById(int id)
	{
		return list.Find(item => item.id == id);
	}
}

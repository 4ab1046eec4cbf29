using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Compose price factors, looked up by rarity.
/// </summary>
public class GrowthComposePriceMasterData : IMasterData
{
	public List<GrowthComposePriceData> list = new List<GrowthComposePriceData>();

	// JSON: [row, ...], each row as GrowthComposePriceData.ParseData reads it.
	public void ParseData(IList data)
	{
		list.Clear();
		foreach (IDictionary row in data)
		{
			ParseData(row);
		}
	}

	// JSON: one row as GrowthComposePriceData.ParseData reads it; a row with the same id is replaced in place.
	public void ParseData(IDictionary data)
	{
		GrowthComposePriceData item = new GrowthComposePriceData();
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
	public GrowthComposePriceData GetGrowthDataById(int id)
	{
		return list.Find(item => item.id == id);
	}
}

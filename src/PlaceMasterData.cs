using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Place master table. Needs the quest table parsed first.
/// </summary>
public class PlaceMasterData : IMasterData
{
	public List<PlaceData> list = new List<PlaceData>();

	// JSON: [row, ...], each row as PlaceData.ParseData reads it.
	public void ParseData(IList data)
	{
		list.Clear();
		foreach (IDictionary row in data)
		{
			ParseData(row);
		}
	}

	// JSON: one row as PlaceData.ParseData reads it; a row with the same id is replaced in place.
	public void ParseData(IDictionary data)
	{
		PlaceData item = new PlaceData();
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

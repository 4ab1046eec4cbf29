using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Area master table. Needs the place table parsed first.
/// </summary>
public class AreaMasterData : IMasterData
{
	public List<AreaData> list = new List<AreaData>();

	// JSON: [row, ...], each row as AreaData.ParseData reads it.
	public void ParseData(IList data)
	{
		list.Clear();
		foreach (IDictionary row in data)
		{
			ParseData(row);
		}
	}

	// JSON: one row as AreaData.ParseData reads it; a row with the same id is replaced in place.
	public void ParseData(IDictionary data)
	{
		AreaData item = new AreaData();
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
	public AreaData GetAreaDataById(int id)
	{
		return list.Find(item => item.id == id);
	}
}

using System.Collections;
using System.Collections.Generic;

/// <summary>
/// World master table. Needs the area table parsed first.
/// </summary>
public class WorldMasterData : IMasterData
{
	public List<WorldData> list = new List<WorldData>();

	// JSON: [row, ...], each row as WorldData.ParseData reads it.
	public void ParseData(IList data)
	{
		list.Clear();
		foreach (IDictionary row in data)
		{
			ParseData(row);
		}
	}

	// JSON: one row as WorldData.ParseData reads it; a row with the same id is replaced in place.
	public void ParseData(IDictionary data)
	{
		WorldData item = new WorldData();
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
	public WorldData GetWorldDataById(int id)
	{
		return list.Find(item => item.id == id);
	}
}

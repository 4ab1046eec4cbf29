using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Event master table. No screen reads its fields (they use the player's own lists), so the rows are kept as
/// the server sent them.
/// </summary>
public class EventMasterData : IMasterData
{
	public List<IDictionary> list = new List<IDictionary>();

	// JSON: [{"id":1, ...}, ...]
	public void ParseData(IList data)
	{
		list.Clear();
		foreach (IDictionary row in data)
		{
			ParseData(row);
		}
	}

	// JSON: {"id":1, ...}; a row with the same id is replaced in place.
	public void ParseData(IDictionary data)
	{
		int id = Convert.ToInt32(data["id"]);
		int index = list.FindIndex(x => Convert.ToInt32(x["id"]) == id);
		if (index >= 0)
		{
			list[index] = data;
		}
		else
		{
			list.Add(data);
		}
	}
}

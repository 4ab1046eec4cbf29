using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Leader art master table. Needs the art result table parsed first.
/// </summary>
public class LeaderArtMasterData : IMasterData
{
	public List<LeaderArtData> list = new List<LeaderArtData>();

	// JSON: [row, ...], each row as LeaderArtData.ParseData reads it.
	public void ParseData(IList data)
	{
		list.Clear();
		foreach (IDictionary row in data)
		{
			ParseData(row);
		}
	}

	// JSON: one row as LeaderArtData.ParseData reads it; a row with the same id is replaced in place.
	public void ParseData(IDictionary data)
	{
		LeaderArtData item = new LeaderArtData();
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
	public LeaderArtData GetLeaderArtDataById(int id)
	{
		return list.Find(item => item.id == id);
	}
}

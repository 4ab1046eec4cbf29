using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Player level master table.
/// </summary>
public class UserLevelMasterData : IMasterData
{
	public List<UserLevelData> list = new List<UserLevelData>();

	// JSON: [row, ...], each row as UserLevelData.ParseData reads it.
	public void ParseData(IList data)
	{
		list.Clear();
		foreach (IDictionary row in data)
		{
			ParseData(row);
		}
	}

	// JSON: one row as UserLevelData.ParseData reads it; a row with the same id is replaced in place.
	public void ParseData(IDictionary data)
	{
		UserLevelData item = new UserLevelData();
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
	public UserLevelData GetUserLevelDataById(int id)
	{
		return list.Find(item => item.id == id);
	}

	/// <summary>
	/// The row of the highest level, or null for an empty table.
	/// </summary>
	public UserLevelData GetMaxUserLevelData()
	{
		UserLevelData max = null;
		foreach (UserLevelData item in list)
		{
			if (max == null || item.id > max.id)
			{
				max = item;
			}
		}
		return max;
	}
}

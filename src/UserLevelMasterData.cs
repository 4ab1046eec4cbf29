using System.Collections;

/// <summary>
/// Player level master table.
/// </summary>
public class UserLevelMasterData : MasterTable<UserLevelData>
{
	protected override UserLevelData Parse(IDictionary data)
	{
		UserLevelData item = new UserLevelData();
		item.ParseData(data);
		return item;
	}

	protected override int Key(UserLevelData item)
	{
		return item.id;
	}

	/// <summary>
	/// Returns null when no row has that id.
	/// </summary>
	public UserLevelData GetUserLevelDataById(int id)
	{
		return Find(id);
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

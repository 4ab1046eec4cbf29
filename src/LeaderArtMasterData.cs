using System.Collections;

/// <summary>
/// Leader art master table. Needs the art result table parsed first.
/// </summary>
public class LeaderArtMasterData : MasterTable<LeaderArtData>
{
	protected override LeaderArtData Parse(IDictionary data)
	{
		LeaderArtData item = new LeaderArtData();
		item.ParseData(data);
		return item;
	}

	protected override int Key(LeaderArtData item)
	{
		return item.id;
	}

	/// <summary>
	/// Returns null when no row has that id.
	/// </summary>
	public LeaderArtData GetLeaderArtDataById(int id)
	{
		return Find(id);
	}
}

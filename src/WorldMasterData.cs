using System.Collections;

/// <summary>
/// World master table. Needs the area table parsed first.
/// </summary>
public class WorldMasterData : MasterTable<WorldData>
{
	protected override WorldData Parse(IDictionary data)
	{
		WorldData item = new WorldData();
		item.ParseData(data);
		return item;
	}

	protected override int Key(WorldData item)
	{
		return item.id;
	}

	/// <summary>
	/// Returns null when no row has that id.
	/// </summary>
	public WorldData GetWorldDataById(int id)
	{
		return Find(id);
	}
}

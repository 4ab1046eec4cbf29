using System.Collections;

/// <summary>
/// Area master table. Needs the place table parsed first.
/// </summary>
public class AreaMasterData : MasterTable<AreaData>
{
	protected override AreaData Parse(IDictionary data)
	{
		AreaData item = new AreaData();
		item.ParseData(data);
		return item;
	}

	protected override int Key(AreaData item)
	{
		return item.id;
	}

	/// <summary>
	/// Returns null when no row has that id.
	/// </summary>
	public AreaData GetAreaDataById(int id)
	{
		return Find(id);
	}
}

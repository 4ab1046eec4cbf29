using System.Collections;

/// <summary>
/// Stat growth curves, looked up by a weapon's or enemy's growth id.
/// </summary>
public class GrowthMasterData : MasterTable<GrowthData>
{
	protected override GrowthData Parse(IDictionary data)
	{
		GrowthData item = new GrowthData();
		item.ParseData(data);
		return item;
	}

	protected override int Key(GrowthData item)
	{
		return item.id;
	}

	/// <summary>
	/// Returns null when no row has that id.
	/// </summary>
	public GrowthData GetGrowthDataById(int id)
	{
		return Find(id);
	}
}

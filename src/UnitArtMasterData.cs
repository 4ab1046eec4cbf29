using System.Collections;

/// <summary>
/// Unit art master table. Needs the art result table parsed first.
/// </summary>
public class UnitArtMasterData : MasterTable<UnitArtData>
{
	protected override UnitArtData Parse(IDictionary data)
	{
		UnitArtData item = new UnitArtData();
		item.ParseData(data);
		return item;
	}

	protected override int Key(UnitArtData item)
	{
		return item.id;
	}

	/// <summary>
	/// Returns null when no row has that id.
	/// </summary>
	public UnitArtData GetUnitArtDataById(int id)
	{
		return Find(id);
	}
}

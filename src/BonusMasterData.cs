using System.Collections;

/// <summary>
/// Quest clear bonus master table.
/// </summary>
public class BonusMasterData : MasterTable<BonusData>
{
	protected override BonusData Parse(IDictionary data)
	{
		BonusData item = new BonusData();
		item.ParseData(data);
		return item;
	}

	protected override int Key(BonusData item)
	{
		return item.id;
	}

	/// <summary>
	/// Returns null when no row has that id.
	/// </summary>
	public BonusData GetBonusDataById(int id)
	{
		return Find(id);
	}
}

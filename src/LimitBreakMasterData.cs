using System.Collections;

/// <summary>
/// Limit break rules, one row per rarity.
/// </summary>
public class LimitBreakMasterData : MasterTable<LimitBreakData>
{
	protected override LimitBreakData Parse(IDictionary data)
	{
		LimitBreakData item = new LimitBreakData();
		item.ParseData(data);
		return item;
	}

	protected override int Key(LimitBreakData item)
	{
		return item.rarity;
	}

	/// <summary>
	/// Returns null when no row has that rarity.
	/// </summary>
	public LimitBreakData GetLimitBreakDataByRarity(int rarity)
	{
		return Find(rarity);
	}
}

using System.Collections;

/// <summary>
/// Compose price factors, looked up by rarity.
/// </summary>
public class GrowthComposePriceMasterData : MasterTable<GrowthComposePriceData>
{
	protected override GrowthComposePriceData Parse(IDictionary data)
	{
		GrowthComposePriceData item = new GrowthComposePriceData();
		item.ParseData(data);
		return item;
	}

	protected override int Key(GrowthComposePriceData item)
	{
		return item.id;
	}

	/// <summary>
	/// Returns null when no row has that id.
	/// </summary>
	public GrowthComposePriceData GetGrowthDataById(int id)
	{
		return Find(id);
	}
}

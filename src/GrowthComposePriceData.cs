using System;
using System.Collections;

/// <summary>
/// Compose price factors of one rarity, used by WeaponPocketData.CalcComposePrice.
/// </summary>
public class GrowthComposePriceData
{
	public int id;

	/// <summary>
	/// Credit per point of exp given.
	/// </summary>
	public float expByValue;

	/// <summary>
	/// Extra share per level of the base weapon.
	/// </summary>
	public float rate;

	// JSON: {"id":1,"exp_by_value":2.0,"rate":0.1}
	public void ParseData(IDictionary data)
	{
		id = Convert.ToInt32(data["id"]);
		expByValue = Convert.ToSingle(data["exp_by_value"]);
		rate = Convert.ToSingle(data["rate"]);
	}
}

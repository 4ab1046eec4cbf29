using System;
using System.Collections;

/// <summary>
/// Limit break rule of one rarity: how often a weapon may break its limit and the percent each
/// break adds to its stats.
/// </summary>
public class LimitBreakData
{
	public int rarity;

	public int maxCount;

	public int uprate;

	// JSON: {"rarity":3,"max_count":4,"uprate":5}
	public void ParseData(IDictionary data)
	{
		rarity = Convert.ToInt32(data["rarity"]);
		maxCount = Convert.ToInt32(data["max_count"]);
		uprate = Convert.ToInt32(data["uprate"]);
	}
}

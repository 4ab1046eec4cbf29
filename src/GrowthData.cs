using System;
using System.Collections;

/// <summary>
/// A growth curve: how a base value rises with level, scaled by the stat's own growth rate.
/// </summary>
public class GrowthData
{
	public int id;

	public float coefficient;

	public float exponent;

	// JSON: {"id":1,"coefficient":1.0,"exponent":1.0}
	public void ParseData(IDictionary data)
	{
		id = Convert.ToInt32(data["id"]);
		coefficient = Convert.ToSingle(data["coefficient"]);
		exponent = Convert.ToSingle(data["exponent"]);
	}

	/// <summary>
	/// baseValue + rate * coefficient * (level - 1) ^ exponent, truncated; level 1 or below gives
	/// baseValue. With coefficient 2 and exponent 1, base 100 and rate 5 give 140 at level 5.
	/// </summary>
	public int CalcValue(int baseValue, int level, int rate)
	{
		if (level <= 1)
		{
			return baseValue;
		}
		return baseValue + (int)(rate * coefficient * Math.Pow(level - 1, exponent));
	}
}

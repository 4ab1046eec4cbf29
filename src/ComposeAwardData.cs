using System.Collections;

/// <summary>
/// What a compose gave: the exp awarded and the base weapon's level and exp after it.
/// </summary>
public class ComposeAwardData
{
	public int awardExp;
	public int weaponLevel;
	public int weaponExp;

	// {"award_exp":120,"weapon_level":3,"weapon_exp":20}
	public void ParseData(IDictionary data)
	{
		awardExp = System.Convert.ToInt32(data["award_exp"]);
		weaponLevel = System.Convert.ToInt32(data["weapon_level"]);
		weaponExp = System.Convert.ToInt32(data["weapon_exp"]);
	}
}

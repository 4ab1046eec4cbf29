/// <summary>
/// Gacha kinds and the weapon rarities their staging is chosen by (rarity 1 is Normal).
/// </summary>
public static class DefineGacha
{
	public enum Type
	{
		Free = 0,
		Paid = 1,
	}

	public enum Rarity
	{
		None = 0,
		Normal = 1,
		Rare = 2,
		Hyper = 3,
		Supper = 4,
		SR = 5,
	}
}

/// <summary>
/// Curves of the exp a weapon needs per level, looked up by rarity.
/// </summary>
public class GrowthNeedExpMasterData : GrowthMasterData
{
}

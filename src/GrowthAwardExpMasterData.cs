/// <summary>
/// Curves of the exp a weapon gives as compose material, looked up by rarity.
/// </summary>
public class GrowthAwardExpMasterData : GrowthMasterData
{
}

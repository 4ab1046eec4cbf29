/// <summary>
/// Gacha master table. No screen reads its fields (they use the player's own lists), so the rows are kept as
/// the server sent them.
/// </summary>
public class GachaMasterData : RawMasterTable
{
}

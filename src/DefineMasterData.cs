/// <summary>
/// Values the master data uses. A battle icon is the number in its sprite name ("ua_" + icon).
/// </summary>
public static class DefineMasterData
{
	public static class BattleIcon
	{
		public const int None = 0;
	}
}

/// <summary>
/// What a NonCachingLoadManager bundle holds.
/// </summary>
public enum AssetTypes
{
	BG,
	FG,
	BOSS,
	EnemyZakoAtras,
	SKILL,
}

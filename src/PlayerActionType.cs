/// <summary>
/// The steps of the player's turn that BattleParamManager queues and runs in order.
/// </summary>
public enum PlayerActionType
{
	NONE,
	NORMAL,
	COMBO_END,
	HISSATSU,
	TSUIGEKI_SHOW,
	TSUIGEKI_ATK,
	IDLE,
	ENEMY_ATK,
	LOSE,
	WIN,
	MOVE,
	NEXT_TURN,
	NEXT_BATTLE,
	ART_EFFECT,
}

/// <summary>
/// A drop's or attack's type. ZAN to GEKI match the weapons' atkTypeId and the skills' needed
/// attack ids (1 to 4); MEI is the heal drop. NONE is not the default value: a new ComboAction
/// that only names its step ("combo_end", "enemy_atack", ...) must keep that step.
/// </summary>
public enum ActionType
{
	NONE = -1,
	ZAN = 1,
	TOTSU = 2,
	SAI = 3,
	GEKI = 4,
	MEI = 5,
}

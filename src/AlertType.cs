/// <summary>
/// Which of AlertManager's alert views ShowAlert opens.
/// </summary>
public enum AlertType
{
	NORMAL,
	SERIAL_CODE_INPUT,
	TIPS,
	PURCHASE,
	CLEAR_BONUS,
	REVIEW,
}

/// <summary>
/// Which page PopupManager.WebViewWillAppear opens.
/// </summary>
public enum WebViewType
{
	NEWS,
	HELP,
	SPECIAL,
}

// Stand-in for the phone platform SDK's document dialogs (global, as both callers reach it): reports and dismisses at once.
using System;
using DialogCompleteCallBackLib;

public static class MobageJPService
{
	public static void openDocument(DialogType type, onDismiss callback)
	{
		Console.WriteLine("[Mobage] open document " + type + " (dismissed)");
		if (callback != null) callback();
	}

	public static void openDocument(int type, onDismiss callback)
	{
		openDocument((DialogType)type, callback);
	}
}

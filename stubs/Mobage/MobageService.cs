// Stand-in for the phone platform SDK's community screen: reports what it would open and dismisses at once.
using System;
using DialogCompleteCallBackLib;

namespace Mobage4Unity
{
	public static class MobageService
	{
		public static void showCommunityUI(onDismiss callback)
		{
			Console.WriteLine("[Mobage] open community UI (dismissed)");
			if (callback != null) callback();
		}
	}
}

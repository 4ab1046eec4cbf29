// Stand-in for the NGUI library's EventDelegate (see DESIGN.md): a callback kept in a widget's event list.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback ();

	readonly Callback mCallback;

	EventDelegate (Callback callback)
	{
		mCallback = callback;
	}

	public static void Add (List<EventDelegate> list, Callback callback)
	{
		if (list == null || callback == null) return;
		foreach (EventDelegate d in list)
			if (d.mCallback == callback) return;
		list.Add(new EventDelegate(callback));
	}

	internal static void Execute (List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray()) d.mCallback();
	}
}

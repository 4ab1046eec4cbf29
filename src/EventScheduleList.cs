using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Ids of the events open now.
/// </summary>
public class EventScheduleList
{
	public List<int> list = new List<int>();

	// [{"event_id":1}, ...]
	public void ParseData(IList data)
	{
		list = new List<int>();
		foreach (IDictionary d in data) list.Add(System.Convert.ToInt32(d["event_id"]));
	}
}

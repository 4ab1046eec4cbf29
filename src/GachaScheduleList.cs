using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The gachas open now, in the order the server sends them.
/// </summary>
public class GachaScheduleList
{
	public List<GachaScheduleData> list = new List<GachaScheduleData>();

	// [{GachaScheduleData}, ...]
	public void ParseData(IList data)
	{
		list = new List<GachaScheduleData>();
		foreach (IDictionary d in data)
		{
			GachaScheduleData schedule = new GachaScheduleData();
			schedule.ParseData(d);
			list.Add(schedule);
		}
	}
}

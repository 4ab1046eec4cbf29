/*
 * Holds the presents parsed from a server JSON array, one PresentData per entry.
 */
using System.Collections;
using System.Collections.Generic;

public class PresentList
{
	public List<PresentData> list = new List<PresentData>();

	// [{"id":1,"sender":"...","message":"...","attach":{"CREDIT":100,"WEAPON":[{"weapon_id":1,"level":1,"exp":0}]},"is_important":0,"get_time":0}, ...]
	public void ParseData(IList data)
	{
		// A new list, so each parse drops earlier presents.
		list = new List<PresentData>();
		foreach (IDictionary d in data)
		{
			PresentData present = new PresentData();
			present.ParseData(d);
			list.Add(present);
		}
	}
}

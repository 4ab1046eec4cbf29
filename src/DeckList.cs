using System.Collections;
using System.Collections.Generic;

public class DeckList
{
	public List<DeckData> list = new List<DeckData>();

	// [{"id":1,"is_current":1,"leader_weapon_pocket_id":"p1","sub_weapon_pocket_id0":"p2","sub_weapon_pocket_id1":"","sub_weapon_pocket_id2":""}, ...]
	public void ParseData(IList data)
	{
		list = new List<DeckData>();
		foreach (IDictionary d in data)
		{
			DeckData deck = new DeckData();
			deck.ParseData(d);
			list.Add(deck);
		}
	}

	/// <summary>
	/// The deck marked current; the first deck when none is marked, null when there is none.
	/// </summary>
	public DeckData GetCurrentDeckData()
	{
		DeckData current = list.Find(d => d.isCurrent == 1);
		if (current == null && list.Count > 0) current = list[0];
		return current;
	}
}

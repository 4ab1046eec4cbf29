using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Event quest master table; rows have the story quest shape.
/// </summary>
public class EventQuestMasterData : IMasterData
{
	public List<QuestData> list = new List<QuestData>();

	// JSON: [row, ...], each row as QuestData.ParseData reads it.
	public void ParseData(IList data)
	{
		list.Clear();
		foreach (IDictionary row in data)
		{
			ParseData(row);
		}
	}

	// JSON: one row as QuestData.ParseData reads it; a row with the same id is replaced in place.
	public void ParseData(IDictionary data)
	{
		QuestData item = new QuestData();
		item.ParseData(data);
		int index = list.FindIndex(x => x.id == item.id);
		if (index >= 0)
		{
			list[index] = item;
		}
		else
		{
			list.Add(item);
		}
	}

	/// <summary>
	/// Returns null when no row has that id.
	/// </summary>
	public QuestData GetQuestDataById(int id)
	{
		return list.Find(item => item.id == id);
	}
}

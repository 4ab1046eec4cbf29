using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Story quest master table, in server order (the last row is the final quest).
/// </summary>
public class QuestMasterData : IMasterData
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

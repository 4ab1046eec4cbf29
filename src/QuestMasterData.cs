using System.Collections;

/// <summary>
/// Story quest master table, in server order (the last row is the final quest).
/// </summary>
public class QuestMasterData : MasterTable<QuestData>
{
	protected override QuestData Parse(IDictionary data)
	{
		QuestData item = new QuestData();
		item.ParseData(data);
		return item;
	}

	protected override int Key(QuestData item)
	{
		return item.id;
	}

	/// <summary>
	/// Returns null when no row has that id.
	/// </summary>
	public QuestData GetQuestDataById(int id)
	{
		return Find(id);
	}
}

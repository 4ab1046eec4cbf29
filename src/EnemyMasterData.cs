using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Enemy master table.
/// </summary>
public class EnemyMasterData : IMasterData
{
	public List<EnemyData> list = new List<EnemyData>();

	// JSON: [row, ...], each row as EnemyData.ParseData reads it.
	public void ParseData(IList data)
	{
		list.Clear();
		foreach (IDictionary row in data)
		{
			ParseData(row);
		}
	}

	// JSON: one row as EnemyData.ParseData reads it; a row with the same id is replaced in place.
	public void ParseData(IDictionary data)
	{
		EnemyData item = new EnemyData();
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
	public EnemyData GetEnemyDataById(int id)
	{
		return list.Find(item => item.id == id);
	}
}

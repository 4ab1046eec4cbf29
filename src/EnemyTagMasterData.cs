using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Enemy tag master table.
/// </summary>
public class EnemyTagMasterData : IMasterData
{
	public List<EnemyTagData> list = new List<EnemyTagData>();

	// JSON: [row, ...], each row as EnemyTagData.ParseData reads it.
	public void ParseData(IList data)
	{
		list.Clear();
		foreach (IDictionary row in data)
		{
			ParseData(row);
		}
	}

	// JSON: one row as EnemyTagData.ParseData reads it; a row with the same id is replaced in place.
	public void ParseData(IDictionary data)
	{
		EnemyTagData item = new EnemyTagData();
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
}

using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Unit art master table. Needs the art result table parsed first.
/// </summary>
public class UnitArtMasterData : IMasterData
{
	public List<UnitArtData> list = new List<UnitArtData>();

	// JSON: [row, ...], each row as UnitArtData.ParseData reads it.
	public void ParseData(IList data)
	{
		list.Clear();
		foreach (IDictionary row in data)
		{
			ParseData(row);
		}
	}

	// JSON: one row as UnitArtData.ParseData reads it; a row with the same id is replaced in place.
	public void ParseData(IDictionary data)
	{
		UnitArtData item = new UnitArtData();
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
	public UnitArtData GetUnitArtDataById(int id)
	{
		return list.Find(item => item.id == id);
	}
}

using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Skill master table.
/// </summary>
public class SkillMasterData : IMasterData
{
	public List<SkillData> list = new List<SkillData>();

	// JSON: [row, ...], each row as SkillData.ParseData reads it.
	public void ParseData(IList data)
	{
		list.Clear();
		foreach (IDictionary row in data)
		{
			ParseData(row);
		}
	}

	// JSON: one row as SkillData.ParseData reads it; a row with the same id is replaced in place.
	public void ParseData(IDictionary data)
	{
		SkillData item = new SkillData();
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
	public SkillData GetSkillDataById(int id)
	{
		return list.Find(item => item.id == id);
	}
}

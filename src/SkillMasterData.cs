using System.Collections;

/// <summary>
/// Skill master table.
/// </summary>
public class SkillMasterData : MasterTable<SkillData>
{
	protected override SkillData Parse(IDictionary data)
	{
		SkillData item = new SkillData();
		item.ParseData(data);
		return item;
	}

	protected override int Key(SkillData item)
	{
		return item.id;
	}

	/// <summary>
	/// Returns null when no row has that id.
	/// </summary>
	public SkillData GetSkillDataById(int id)
	{
		return Find(id);
	}
}

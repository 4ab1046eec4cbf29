/*
 * Holds one skill definition: ParseData fills its fields from a dictionary, and
 * NeedAtkListToString turns the required attack codes into a display string.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class SkillData
{
	public int id;
	
	public string name;
	
	public string description;
	
	public int commandTypeId;
	
	public List<int> needAtkList;
	
	public int needCombo;
	
	public int animationId;
	
	public int effectId;
	
	public int param0;
	
	public int param1;
	
	public int param2;
	
	public int param3;
	
	public float reflectRate;
	
	public int preMotionId;
	
	public SkillData()
	{
		
	}

	public void ParseData(IDictionary data)
	{
		// need_atk_list is a comma-separated string of integers, so "1,3" gives [1, 3]; any piece
		// that is not an integer makes Convert.ToInt32 throw.
		string[] needAtkList = Convert.ToString(data["need_atk_list"]).Split(',');
		this.needAtkList = new List<int>();
		foreach(string needAtk in needAtkList)
		{
			this.needAtkList.Add(Convert.ToInt32(needAtk));
		}
		id = Convert.ToInt32(data["id"]);
		name = Convert.ToString(data["name"]);
		description = Convert.ToString(data["description"]);
		commandTypeId = Convert.ToInt32(data["command_type_id"]);
		needCombo = Convert.ToInt32(data["need_combo"]);
		animationId = Convert.ToInt32(data["animation_id"]);
		effectId = Convert.ToInt32(data["effect_id"]);
		param0 = Convert.ToInt32(data["param0"]);
		param1 = Convert.ToInt32(data["param1"]);
		param2 = Convert.ToInt32(data["param2"]);
		param3 = Convert.ToInt32(data["param3"]);
		reflectRate = Convert.ToSingle(data["reflect_rate"]);
		preMotionId = Convert.ToInt32(data["pre_motion_id"]);
	}

	/// <summary>
	/// Maps codes 1 to 4 to names joined by "+", so [1, 3] gives "ZAN+SAI". An unknown code adds no
	/// name but still gets a separator: [1, 9, 2] gives "ZAN++TOTSU".
	/// </summary>
	public string NeedAtkListToString()
	{
		string str = string.Empty;
		for (int i = 0; i < needAtkList.Count; i++)
		{
			switch(needAtkList[i])
			{
			    case 1:
					str += "ZAN";
					break;
			    case 2:
					str += "TOTSU";
					break;
			    case 3:
					str += "SAI";
					break;
			    case 4:
					str += "GEKI";
					break;
			}
			if (i < needAtkList.Count - 1)
			{
				str += "+";
			}
		}
		return str;
	}
	
}

/*
 * Static helpers turn the integer attack codes 1 to 4 into sprite names, ActionType combo arrays
 * and display strings. The instance fields only hold skill data with placeholder defaults.
 */
using UnityEngine;

public class DeckMasterDataSkill : Object
{
	public int id = 1;
	public string name = "skill1";
	public string description = "description";
	
	public int command_type_id = 1;
	
	public int[] need_atk_list = new int[]{1,1,2};
	
	public int param0 = 0;
	public int param1 = 0;
	public int param2 = 0;
	public int param3 = 0;
	
	public int animation_id = 1;
	public int effect_id = 1;
	
	public SkillObject skill;
	
	/// <summary>
	/// Codes 1 and 2 swap sprite numbers, while 3 and 4 keep theirs. Any other value, including 0
	/// or a negative, gives drop_5.
	/// </summary>
	public static string GetDropSpriteNameFromInt(int i){
		if(i == 1)return "drop_2";
		if(i == 2)return "drop_1";
		if(i == 3)return "drop_3";
		if(i == 4)return "drop_4";
		return "drop_5";
	}
	
	public static ActionType[] ConvertSkillATKListToComboTypeList(int[] x){
		int len = x.Length;
		ActionType[] result = new ActionType[len];
		for(int i=0;i<len;i++){
			// A code outside 1 to 4 leaves the default ActionType in that slot.
			if(x[i] == 1)result[i] = ActionType.ZAN;
			else if(x[i] == 2)result[i] = ActionType.TOTSU;
			else if(x[i] == 3)result[i] = ActionType.SAI;
			else if(x[i] == 4)result[i] = ActionType.GEKI;
		}
		return result;
	}
	
	public static string ConvertSkillATKListToString(int[] x){
		int len = x.Length;
		string result = string.Empty;
		for(int i=0;i<len;i++){
			if(x[i] == 1)result+="斬";
			else if(x[i] == 2)result+="突";
			else if(x[i] == 3)result+="砕";
			else if(x[i] == 4)result+="撃";
			
			// Separators go only between entries: {1,1,2} yields three characters joined by two
			// plus signs, and an empty array yields an empty string.
			if(i<len-1){
				result+="+";
			}
		}
		return result;
	}
	
	public static string ConvertSkillIntToString(int x){
		if(x == 1)return "斬";
		else if(x == 2)return "突";
		else if(x == 3)return "砕";
		else if(x == 4)return "撃";
		return "--";
	}
}

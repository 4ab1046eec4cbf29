/*
 * Holds one shared instance, created when the class loads, with a flag and a two-slot object
 * array; the private constructor prevents other instances.
 */
using UnityEngine;

public sealed class SkillMaster {
	private SkillMaster() {}
	static SkillMaster instance = new SkillMaster();
	public static SkillMaster Instance {
        get {
			return instance;
		}
	}
	
	public bool set_flg = false;
	public object[] skill_list = new object[2];
}

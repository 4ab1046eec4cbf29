using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One team: a leader and three subs, by pocket id. The totals are read from the pockets as they
/// are now. Each attack type's attack and hp sum the members of that type (atkTypeId 1 zan,
/// 2 totsu, 3 sai, 4 geki, as ActionType); hp, heal and cost sum every member. Empty or unknown
/// slots add nothing.
/// </summary>
public class DeckData
{
	public int id;
	public int isCurrent;
	public string leaderWeaponPocketId;
	public string subWeaponPocketId0;
	public string subWeaponPocketId1;
	public string subWeaponPocketId2;

	// {"id":1,"is_current":1,"leader_weapon_pocket_id":"p1","sub_weapon_pocket_id0":"p2","sub_weapon_pocket_id1":"p3","sub_weapon_pocket_id2":""}
	public void ParseData(IDictionary data)
	{
		if (data.Contains("id")) this.id = System.Convert.ToInt32(data["id"]);
		if (data.Contains("is_current")) this.isCurrent = System.Convert.ToInt32(data["is_current"]);
		if (data.Contains("leader_weapon_pocket_id")) this.leaderWeaponPocketId = System.Convert.ToString(data["leader_weapon_pocket_id"]);
		if (data.Contains("sub_weapon_pocket_id0")) this.subWeaponPocketId0 = System.Convert.ToString(data["sub_weapon_pocket_id0"]);
		if (data.Contains("sub_weapon_pocket_id1")) this.subWeaponPocketId1 = System.Convert.ToString(data["sub_weapon_pocket_id1"]);
		if (data.Contains("sub_weapon_pocket_id2")) this.subWeaponPocketId2 = System.Convert.ToString(data["sub_weapon_pocket_id2"]);
	}

	public int totalHp { get { return Sum(p => p.currentHp, ActionType.NONE); } }
	public int totalHeal { get { return Sum(p => p.currentHeal, ActionType.NONE); } }
	public int totalCost { get { return Sum(p => p.cost, ActionType.NONE); } }

	public int totalZAN { get { return Sum(p => p.currentAtk, ActionType.ZAN); } }
	public int totalTOTSU { get { return Sum(p => p.currentAtk, ActionType.TOTSU); } }
	public int totalSAI { get { return Sum(p => p.currentAtk, ActionType.SAI); } }
	public int totalGEKI { get { return Sum(p => p.currentAtk, ActionType.GEKI); } }

	public int totalZanHp { get { return Sum(p => p.currentHp, ActionType.ZAN); } }
	public int totalTotsuHp { get { return Sum(p => p.currentHp, ActionType.TOTSU); } }
	public int totalSaiHp { get { return Sum(p => p.currentHp, ActionType.SAI); } }
	public int totalGekiHp { get { return Sum(p => p.currentHp, ActionType.GEKI); } }

	public int leaderAtk
	{
		get
		{
			WeaponPocketData leader = root.data.weaponPocketList.GetWeaponPocketDataById(leaderWeaponPocketId);
			return (leader != null) ? leader.currentAtk : 0;
		}
	}

	/// <summary>
	/// The leader weapon's skills 0 to 2 that the skill table knows, in that order.
	/// </summary>
	public List<SkillData> leaderSkills
	{
		get
		{
			List<SkillData> skills = new List<SkillData>();
			RootManager r = root;
			WeaponPocketData leader = r.data.weaponPocketList.GetWeaponPocketDataById(leaderWeaponPocketId);
			WeaponData weapon = (leader != null) ? r.masterData.weapon.GetWeaponDataById(leader.weaponId) : null;
			if (weapon == null) return skills;
			foreach (int skillId in new int[] { weapon.skillId0, weapon.skillId1, weapon.skillId2 })
			{
				SkillData skill = r.masterData.skill.GetSkillDataById(skillId);
				if (skill != null) skills.Add(skill);
			}
			return skills;
		}
	}

	private static RootManager root
	{
		get { return GameObject.Find("RootManager").GetComponent<RootManager>(); }
	}

	private int Sum(System.Func<WeaponPocketData, int> value, ActionType type)
	{
		WeaponPocketList pockets = root.data.weaponPocketList;
		int total = 0;
		foreach (string pocketId in new string[] { leaderWeaponPocketId, subWeaponPocketId0, subWeaponPocketId1, subWeaponPocketId2 })
		{
			WeaponPocketData p = pockets.GetWeaponPocketDataById(pocketId);
			if (p != null && (type == ActionType.NONE || p.atkTypeId == (int)type)) total += value(p);
		}
		return total;
	}
}

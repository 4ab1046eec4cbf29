/*
 * Checks that the current deck's totals are built from the pockets and weapon rows as they stand
 * when read. NewRoot gives a fresh RootManager with a small master: linear growth, a 50% limit
 * break uprate for rarity 1, two skills and four weapons. The test then changes the pocket list
 * and a slot on the same deck and checks the totals again. Rows here use plain int values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class PlayerDataTests
{
	static Hashtable Row(params object[] kv)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i < kv.Length; i += 2) h[kv[i]] = kv[i + 1];
		return h;
	}

	/// <summary>
	/// With growth 1 (coefficient 1, exponent 1) and level 1, the base stats are the stats.
	/// </summary>
	static Hashtable Weapon(int id, int atkType, int hp, int atk, int heal, int cost, int skill0, int skill1, int skill2)
	{
		return Row("id", id, "name", "w" + id, "description", "", "collection_id", id, "is_closed", 0, "rarity", 1,
			"cost", cost, "use_type_id", 1, "atk_type_id", atkType, "max_level", 10, "hp", hp, "hp_growth_rate", 1,
			"atk", atk, "atk_growth_rate", 1, "def", 0, "def_growth_rate", 1, "heal", heal, "heal_growth_rate", 1,
			"growth_id", 1, "skill0_id", skill0, "skill1_id", skill1, "skill2_id", skill2, "need_exp", 10, "award_exp", 5,
			"sale_price", 100, "message0", "", "message1", "", "message2", "", "message3", "", "message4", "", "message5", "",
			"default_leader_art", 0, "default_unit_art", 0, "tag0", 0, "tag1", 0, "tag2", 0, "tag3", 0, "tag4", 0);
	}

	static Hashtable Skill(int id)
	{
		return Row("id", id, "need_atk_list", "1,1", "name", "s" + id, "description", "", "command_type_id", 1, "need_combo", 2,
			"animation_id", 0, "effect_id", 0, "param0", 100, "param1", 0, "param2", 0, "param3", 0, "reflect_rate", 1.0,
			"pre_motion_id", 0);
	}

	static Hashtable Pocket(string id, int weaponId, int limitBreakCount)
	{
		return Row("id", id, "weapon_id", weaponId, "level", 1, "exp", 0, "get_time", 0, "limit_break_count", limitBreakCount,
			"leader_art", 0, "unit_art", 0);
	}

	// A RootManager with a small master: zan weapons 1 and 2, sai weapon 3, geki weapon 4 (level 1 stats are the base
	// stats; each limit break adds 50%), skills 11 and 12.
	static RootManager NewRoot()
	{
		Engine.Reset();
		RootManager root = new GameObject("RootManager").AddComponent<RootManager>();
		root.data = new DataManager();
		root.masterData = new MasterDataManager();
		MasterDataManager m = root.masterData;
		m.growth.ParseData(new ArrayList { Row("id", 1, "coefficient", 1.0, "exponent", 1.0) });
		m.growthNeedExp.ParseData(new ArrayList { Row("id", 1, "coefficient", 1.0, "exponent", 1.0) });
		m.growthAwardExp.ParseData(new ArrayList { Row("id", 1, "coefficient", 1.0, "exponent", 1.0) });
		m.growthComposePrice.ParseData(new ArrayList { Row("id", 1, "exp_by_value", 1.0, "rate", 0.1) });
		m.limitBreak.ParseData(new ArrayList { Row("rarity", 1, "max_count", 4, "uprate", 50) });
		m.skill.ParseData(new ArrayList { Skill(11), Skill(12) });
		// Weapon 1 lists skills 11, 99 and 12.
		m.weapon.ParseData(new ArrayList {
			Weapon(1, 1, 100, 10, 5, 3, 11, 99, 12),
			Weapon(2, 1, 200, 20, 6, 4, 0, 0, 0),
			Weapon(3, 3, 300, 30, 7, 5, 0, 0, 0),
			Weapon(4, 4, 400, 40, 8, 6, 0, 0, 0),
		});
		return root;
	}

	[Fact]
	public void DeckTotalsSumTheMembersByAttackTypeAsThePocketsAreNow()
	{
		RootManager root = NewRoot();
		// Slot 2 names pocket "gone", which isn't in the list, so only three members count.
		root.data.weaponPocketList.ParseData(new ArrayList { Pocket("p1", 1, 0), Pocket("p2", 2, 0), Pocket("p3", 3, 0), Pocket("p4", 4, 0) });
		root.data.deckList.ParseData(new ArrayList {
			Row("id", 1, "is_current", 1, "leader_weapon_pocket_id", "p1", "sub_weapon_pocket_id0", "p2",
				"sub_weapon_pocket_id1", "p3", "sub_weapon_pocket_id2", "gone"),
		});
		DeckData deck = root.data.deckList.GetCurrentDeckData();

		// hp 100 + 200 + 300 = 600, heal 5 + 6 + 7 = 18, cost 3 + 4 + 5 = 12.
		Assert.Equal(600, deck.totalHp);
		Assert.Equal(18, deck.totalHeal);
		Assert.Equal(12, deck.totalCost);
		// Weapons 1 and 2 have attack type 1: zan 10 + 20 = 30 and zan hp 100 + 200 = 300. Sai
		// comes from weapon 3 alone.
		Assert.Equal(30, deck.totalZAN);
		Assert.Equal(0, deck.totalTOTSU);
		Assert.Equal(30, deck.totalSAI);
		Assert.Equal(0, deck.totalGEKI);
		Assert.Equal(300, deck.totalZanHp);
		Assert.Equal(0, deck.totalTotsuHp);
		Assert.Equal(300, deck.totalSaiHp);
		Assert.Equal(0, deck.totalGekiHp);
		Assert.Equal(10, deck.leaderAtk);
		// Skill 99 is not in the table, so only 11 and 12 are the leader's.
		Assert.Equal(new int[] { 11, 12 }, deck.leaderSkills.ConvertAll(s => s.id).ToArray());

		// Two limit breaks on p2 (+100%) show in the totals at once; the geki member comes in with slot 3.
		root.data.weaponPocketList.ParseData(new ArrayList { Pocket("p1", 1, 0), Pocket("p2", 2, 2), Pocket("p3", 3, 0), Pocket("p4", 4, 0) });
		deck.subWeaponPocketId2 = "p4";
		// p2's attack becomes 20 * 2 = 40, so zan is 50 and zan hp 100 + 400 = 500. Total hp is
		// 100 + 400 + 300 + 400 = 1200.
		Assert.Equal(50, deck.totalZAN);
		Assert.Equal(500, deck.totalZanHp);
		Assert.Equal(40, deck.totalGEKI);
		Assert.Equal(1200, deck.totalHp);
		Assert.Equal(deck.totalHp, deck.totalZanHp + deck.totalTotsuHp + deck.totalSaiHp + deck.totalGekiHp);
	}
}

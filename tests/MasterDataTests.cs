/*
 * Unit-tests the master and player data parsers without starting the game. Rows are built as
 * Hashtables of longs and strings, passed to ParseData, and then queried through the data objects.
 * Most tests need no scene. The last builds a RootManager GameObject with a fresh DataManager and
 * MasterDataManager after Engine.Reset, because the area and world answers change when only
 * root.data's cleared string is changed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class MasterDataTests
{
	/// <summary>
	/// A weapon row with every numeric column at 0L, six empty messages and the given id and name.
	/// </summary>
	private static Hashtable Weapon(int id, string name)
	{
		Hashtable row = new Hashtable();
		string[] intKeys = { "collection_id", "is_closed", "rarity", "cost", "use_type_id", "atk_type_id", "max_level", "hp", "hp_growth_rate", "atk", "atk_growth_rate", "def", "def_growth_rate", "heal", "heal_growth_rate", "growth_id", "skill0_id", "skill1_id", "skill2_id", "need_exp", "award_exp", "sale_price", "default_leader_art", "default_unit_art", "tag0", "tag1", "tag2", "tag3", "tag4" };
		foreach (string key in intKeys) row[key] = 0L;
		for (int i = 0; i < 6; i++) row["message" + i] = "";
		row["id"] = (long)id;
		row["name"] = name;
		row["description"] = "";
		return row;
	}

	/// <summary>
	/// need_clear_quest_id names the quest that must be cleared first; the tests use 0 for the
	/// first quest.
	/// </summary>
	private static Hashtable Quest(int id, int needClearQuestId)
	{
		Hashtable row = new Hashtable();
		string[] intKeys = { "bg_id", "bgm_id", "battle_count", "award_exp", "award_credit", "award_gacha_point", "cost", "bonus_id", "review_flg", "is_onceflg" };
		foreach (string key in intKeys) row[key] = 0L;
		row["id"] = (long)id;
		row["name"] = "quest" + id;
		row["description"] = "";
		row["need_clear_quest_id"] = (long)needClearQuestId;
		return row;
	}

	/// <summary>
	/// Reads the pairs as key, value, key, value; an odd count reads past the end and throws.
	/// </summary>
	private static Hashtable Row(params object[] pairs)
	{
		Hashtable row = new Hashtable();
		for (int i = 0; i < pairs.Length; i += 2) row[pairs[i]] = pairs[i + 1];
		return row;
	}

	[Fact]
	public void BonusRowsDefaultMissingCountsAndListTheirWeapons()
	{
		BonusMasterData bonus = new BonusMasterData();
		bonus.ParseData(new ArrayList {
			Row("id", 1L, "title", "t", "message", "m", "credit", 1000L, "weapons", "12, 15"),
			Row("id", 2L, "title", "t", "message", "m", "onigiri", 2L, "weapons", ""),
		});
		// Row 1 gives credit and a spaced weapon list; row 2 gives onigiri and an empty list.
		BonusData first = bonus.GetBonusDataById(1);
		Assert.Equal(1000, first.credit);
		// A column missing from the row reads as 0.
		Assert.Equal(0, first.gachaTicket);
		Assert.Equal(new List<int> { 12, 15 }, first.weapons);
		Assert.Equal(2, bonus.GetBonusDataById(2).onigiri);
		// An empty weapons string gives an empty list, and an unknown id gives null.
		Assert.Empty(bonus.GetBonusDataById(2).weapons);
		Assert.Null(bonus.GetBonusDataById(3));
	}

	[Fact]
	public void GrowthCurvesRaiseTheBaseByLevel()
	{
		GrowthData linear = new GrowthData();
		// These checks fit base + third argument * coefficient * (level - 1)^exponent. Level 5
		// gives 100 + 5 * 2 * 4 = 140, and level 1 gives 100. Level 0 also gives 100, not 90, so
		// levels below 1 add nothing.
		linear.ParseData(Row("id", 1L, "coefficient", 2.0, "exponent", 1.0));
		Assert.Equal(100, linear.CalcValue(100, 1, 5));
		Assert.Equal(100, linear.CalcValue(100, 0, 5));
		Assert.Equal(140, linear.CalcValue(100, 5, 5));

		GrowthData curve = new GrowthData();
		curve.ParseData(Row("id", 2L, "coefficient", 1.5, "exponent", 2.0));
		// 10 + 1 * 1.5 * 3^2 = 23.5, truncated.
		Assert.Equal(23, curve.CalcValue(10, 4, 1));
	}

	[Fact]
	public void EnhancementsAreFreshCopiesThatSaveAndFilterByTiming()
	{
		ArtResultData result = new ArtResultData();
		result.ParseData(Row("id", 1L, "type", (long)EnhancementData.EnhancementType.ZanHp, "timing_type", (long)EnhancementData.TimingType.Recovery,
			"target", 0L, "attr", 1L, "ratio", 150L, "sec", 0L, "turn", 3L, "icon_type", 2L, "process_type", 11L));
		// The art type comes from the argument, not from the row.
		EnhancementData e = result.GetEnhancementData(EnhancementData.ArtType.Leader);
		Assert.Equal(EnhancementData.ArtType.Leader, e.artType);
		Assert.Equal(150, e.ratio);
		Assert.Equal(11, e.GetProcessType());
		// Each call builds a new instance.
		Assert.NotSame(e, result.GetEnhancementData(EnhancementData.ArtType.Leader));

		e.pocketId = "p1";
		e.timestamp = 1700000000;
		// Changing the clone's turn leaves the original at 3, while pocketId is carried over.
		EnhancementData clone = e.Clone();
		clone.turn--;
		Assert.Equal(3, e.turn);
		Assert.Equal("p1", clone.pocketId);

		EnhancementData restored = new EnhancementData();
		// A round trip through ToHashtable keeps type, timing, ratio, turn, icon, process type,
		// pocket id and timestamp.
		restored.ParseData(e.ToHashtable());
		Assert.Equal(new object[] { e.type, e.timingType, e.ratio, e.turn, e.iconType, 11, "p1", 1700000000 },
			new object[] { restored.type, restored.timingType, restored.ratio, restored.turn, restored.iconType, restored.GetProcessType(), restored.pocketId, restored.timestamp });

		EnhancementData instant = new EnhancementData() { type = 8016000, timingType = 0 };
		EnemyStatusData enemy = new EnemyStatusData() { id = 61, hp = 300, turn = 2 };
		enemy.AddEnhancementData(e);
		enemy.AddEnhancementData(instant);
		// Only the Recovery-timed entry is returned. Clearing the returned list leaves the enemy's
		// two entries, so the result is a separate list.
		List<EnhancementData> recovery = enemy.GetEnhancementDataListByTiming(EnhancementData.TimingType.Recovery);
		Assert.Single(recovery);
		Assert.Equal(EnhancementData.EnhancementType.ZanHp, recovery[0].type);
		recovery.Clear();
		Assert.Equal(2, enemy.enhancements.Count);

		// The clone has its own enhancement objects, so zeroing its turn leaves the enemy's at 3.
		EnemyStatusData saved = enemy.Clone();
		saved.enhancements[0].turn = 0;
		Assert.Equal(3, enemy.enhancements[0].turn);
		EnemyStatusData parsed = new EnemyStatusData();
		parsed.ParseData(enemy.ToHashtable());
		Assert.Equal(300, parsed.hp);
		Assert.Equal(2, parsed.enhancements.Count);
	}

	[Fact]
	public void EnemiesKeepTheirOwnCopyOfAnArtAndDelayByItsTurns()
	{
		// AddTurn with turn 2 adds 2 to each enemy's turn: a goes from 1 to 3, b from 3 to 5.
		EnhancementData addTurn = new EnhancementData() { type = EnhancementData.EnhancementType.AddTurn, turn = 2, target = 1 };
		EnemyStatusData a = new EnemyStatusData() { turn = 1 };
		EnemyStatusData b = new EnemyStatusData() { turn = 3 };
		a.AddEnhancementData(addTurn);
		b.AddEnhancementData(addTurn);
		Assert.Equal(3, a.turn);
		Assert.Equal(5, b.turn);
		// Each enemy keeps its own copy, so decrementing a's entry leaves b's entry and the source
		// at 2.
		a.enhancements[0].turn--;
		Assert.Equal(2, b.enhancements[0].turn);
		Assert.Equal(2, addTurn.turn);

		// The same effect again replaces the first entry instead of stacking.
		a.AddEnhancementData(addTurn);
		Assert.Single(a.enhancements);
		// The replacement still adds its turns: a goes from 3 to 5.
		Assert.Equal(5, a.turn);
	}

	[Fact]
	public void OpenPlacesAndAreasFollowTheClearedQuests()
	{
		Engine.Reset();
		RootManager root = new GameObject("RootManager").AddComponent<RootManager>();
		root.data = new DataManager();
		root.masterData = new MasterDataManager();
		MasterDataManager master = root.masterData;
		// The quests form a chain 1 → 2 → 3 → 4, and each needs the one before it.
		master.quest.ParseData(new ArrayList { Quest(1, 0), Quest(2, 1), Quest(3, 2), Quest(4, 3) });
		master.place.ParseData(new ArrayList {
			Row("id", 1L, "name", "p1", "quest_list", "1,2"),
			Row("id", 2L, "name", "p2", "quest_list", "3"),
			Row("id", 3L, "name", "p3", "quest_list", "4,99"),
		});
		master.area.ParseData(new ArrayList {
			Row("id", 1L, "name", "a1", "place_list", "1,2"),
			Row("id", 2L, "name", "a2", "place_list", "3,42"),
		});
		master.world.ParseData(new ArrayList { Row("id", 1L, "name", "w1", "description", "", "area_list", "1,2") });
		AreaData area1 = master.area.GetAreaDataById(1);
		AreaData area2 = master.area.GetAreaDataById(2);
		WorldData world = master.world.GetWorldDataById(1);
		// Place 3's quest 99 and area 2's place 42 are missing from the tables and are dropped.
		Assert.Single(area2.placeList);
		Assert.Single(area2.placeList[0].questList);

		// In these cases the character at index n marks quest n as cleared; index 0 is never set.
		root.data.questHistoryData.cleared = "000000";
		// With nothing cleared, only p1 is open, since quest 1 needs none.
		Assert.Equal(new[] { "p1" }, area1.GetCurrentPlaceListByClearedId().ConvertAll(p => p.name).ToArray());
		Assert.True(area1.ContainsClearedQuestId());
		Assert.False(area2.ContainsClearedQuestId());
		Assert.Equal(new[] { area1 }, world.GetCurrentAreaListByClearedId().ToArray());
		Assert.False(area1.isAreaCleared());

		root.data.questHistoryData.cleared = "011000";
		Assert.Equal(2, area1.GetCurrentPlaceListByClearedId().Count);
		Assert.False(area1.isAreaCleared());
		// Clearing quests 1 and 2 opens p2, but area 2 stays closed because quest 4 needs quest 3.
		Assert.Single(world.GetCurrentAreaListByClearedId());

		root.data.questHistoryData.cleared = "011100";
		// Area 1's places hold quests 1 to 3, so clearing 3 clears the area and opens area 2.
		Assert.True(area1.isAreaCleared());
		Assert.Equal(2, world.GetCurrentAreaListByClearedId().Count);
		Assert.False(world.isWorldCleaded());
		root.data.questHistoryData.cleared = "011110";
		Assert.True(world.isWorldCleaded());

		// Area 1 holds quest 3 through p2, and the world holds quest 4 but not quest 5.
		Assert.True(area1.GetAgreeAreaID(3));
		Assert.False(area2.GetAgreeAreaID(3));
		Assert.True(area1.placeList[1].HasClearedQuestId(3));
		Assert.True(world.GetCurrentWorldID(4));
		Assert.False(world.GetCurrentWorldID(5));
	}
}

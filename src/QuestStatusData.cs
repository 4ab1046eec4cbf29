/*
 * Holds the state of a quest battle in progress: the player's hp, rewards, skill counts, the four
 * attack-type point pools and recharge counters, active enhancements and the enemy list. The
 * public fields are the live working values. The underscored mirrors are a snapshot that Save
 * copies from them, deep-cloning the lists, before asking the root manager to persist. ToHashtable
 * serializes that snapshot together with the hp and puzzle-table backing fields. ParseData
 * restores the state from a dictionary and then saves, Initialize seeds a new quest from the
 * current deck, and NextTurnStateChanges advances durations by one turn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuestStatusData
{

	public bool isResume;

	public int retryCount;
	
	private RootManager root;
	
	private DeckData deckData;
	
	private WeaponPocketData leaderPocketData;
	
	public int questType;
	
	public int questId;
	
	public int battleCount;

	public List<BGPosition> bgPositions = new List<BGPosition>();

	public bool isEnemyTurn;

	public bool isCleared;

	public int totalHp;

	public int exp;

	public int credit;

	public int goldDrop;

	public int silverDrop;

	public int bronzeDrop;

	public int skillGreatCount;

	public int skillGoodCount;

	public int skillFinishCount;
	
	/// <summary>
	/// Snapshot fields from here on are written only by Save and read only by ToHashtable, so
	/// serialized output lags the live values until Save runs.
	/// </summary>
	private int _questType;
	
	private int _questId;
	
	private int _battleCount;

	private List<BGPosition> _bgPositions = new List<BGPosition>();

	private bool _isEnemyTurn;

	private bool _isCleared;
	
	/// <summary>
	/// Backing field of hp, which ToHashtable reads directly, so hp changes appear in the
	/// serialized output without a Save.
	/// </summary>
	private int _hp;
	
	private int _exp;
	
	private int _credit;

	private int _goldDrop;

	private int _silverDrop;

	private int _bronzeDrop;

	private int _skillGreatCount;

	private int _skillGoodCount;

	private int _skillFinishCount;

	private int _retryCount;

	/// <summary>
	/// Backing field of puzzleTable; like _hp it is serialized directly rather than copied by Save.
	/// </summary>
	private string _puzzleTable = string.Empty;

	public List<EnhancementData> enhancements = new List<EnhancementData>();

	private List<EnhancementData> _enhancements = new List<EnhancementData>();
	
	public int enemyCount;

	public int enemyID;

	public int enemyRemaining;	

	public List<EnemyStatusData> enemies = new List<EnemyStatusData>();

	private int _enemyCount;

	private int _enemyID;

	private int _enemyRemaining;

	private List<EnemyStatusData> _enemies = new List<EnemyStatusData>();

	public int zanPoint;

	public int totsuPoint;

	public int saiPoint;

	public int gekiPoint;

	public int rechargeTurn1;

	public int rechargeTurn2;

	public int rechargeTurn3;

	public int rechargeTurn4;

	private int _zanPoint;
	
	private int _totsuPoint;
	
	private int _saiPoint;
	
	private int _gekiPoint;
	
	private int _rechargeTurn1;
	
	private int _rechargeTurn2;
	
	private int _rechargeTurn3;
	
	private int _rechargeTurn4;
	
	/// <summary>
	/// Finds the RootManager scene object and caches the current deck and its leader pocket, so
	/// both must exist at construction; the cached deck reference is never refreshed afterwards.
	/// </summary>
	public QuestStatusData()
	{
		root = GameObject.Find("RootManager").GetComponent<RootManager>();

		deckData = root.data.deckList.GetCurrentDeckData();
		leaderPocketData = root.data.weaponPocketList.GetWeaponPocketDataById(deckData.leaderWeaponPocketId);
	}
	
	/// <summary>
	/// The setter clamps into 0..totalHp: with totalHp 1200, assigning 1500 stores 1200 and
	/// assigning -30 stores 0. Because the clamp reads the current totalHp, set totalHp or call
	/// UpdateEnhancement before assigning hp.
	/// </summary>
	public int hp 
	{
		get { return _hp; }
		set { _hp = value > totalHp ? totalHp : ((value < 0) ? 0 : value); }
	}	
	
	public string puzzleTable
	{
		get { return _puzzleTable; }
		set { _puzzleTable = value; }
	}

	/// <summary>
	/// Set only by UpdateEnhancement: 1 when an active recovery-timing enhancement targets this
	/// type, else 0; the three below work the same way.
	/// </summary>
	public int targetZan
	{
		get; private set;
	}
	
	public int targetTotsu
	{
		get; private set;
	}

	public int targetSai
	{
		get; private set;
	}
	
	public int targetGeki
	{
		get; private set;
	}

	/// <summary>
	/// Seconds set by UpdateEnhancement: 4 unless a TimeLimit enhancement supplies a positive
	/// value.
	/// </summary>
	public int timeLimit
	{
		get; private set;
	}
	
	/// <summary>
	/// Appends the leader art's enhancements to whatever the live list already holds, sets each
	/// slot's recharge counter from its pocket's unit art, and recomputes the derived values. It
	/// does not call Save.
	/// </summary>
	public void Initialize()
	{
		if (leaderPocketData.leaderArtData != null)
		{
			List<EnhancementData> enhancements = leaderPocketData.leaderArtData.GetEnhancementDataList();
			for (int i = 0; i < enhancements.Count; i++)
			{
				EnhancementData e = enhancements[i];
				this.enhancements.Add(e);
			}
		}

		// Slot order is leader, sub 0, sub 1, sub 2, matching rechargeTurn1 through rechargeTurn4;
		// a missing pocket or unit art leaves that counter at 0.
		WeaponPocketData zanPocketData = root.data.weaponPocketList.GetWeaponPocketDataById(deckData.leaderWeaponPocketId);
		WeaponPocketData totsuPocketData = root.data.weaponPocketList.GetWeaponPocketDataById(deckData.subWeaponPocketId0);
		WeaponPocketData saiPocketData = root.data.weaponPocketList.GetWeaponPocketDataById(deckData.subWeaponPocketId1);
		WeaponPocketData gekiPocketData = root.data.weaponPocketList.GetWeaponPocketDataById(deckData.subWeaponPocketId2);
		UnitArtData unit1 = zanPocketData != null ? zanPocketData.unitArtData : null;
		UnitArtData unit2 = totsuPocketData != null ? totsuPocketData.unitArtData : null;
		UnitArtData unit3 = saiPocketData != null ? saiPocketData.unitArtData : null;
		UnitArtData unit4 = gekiPocketData != null ? gekiPocketData.unitArtData : null;
		rechargeTurn1 = (unit1 != null) ? unit1.initialRechargeturn : 0;
		rechargeTurn2 = (unit2 != null) ? unit2.initialRechargeturn : 0;
		rechargeTurn3 = (unit3 != null) ? unit3.initialRechargeturn : 0;
		rechargeTurn4 = (unit4 != null) ? unit4.initialRechargeturn : 0;

		UpdateEnhancement();
		UpdateEnemyEnhancement();
	}

	/// <summary>
	/// Resets only the live fields; the snapshot keeps its earlier values until the next Save, so
	/// ToHashtable still returns them apart from hp and puzzle table.
	/// </summary>
	public void Clear()
	{
		questType = 0;
		questId = 0;
		battleCount = 0;
		bgPositions.Clear();
		isEnemyTurn = false;
		isCleared = false;
		hp = 0;
		totalHp = 0;
		exp = 0;
		credit = 0;
		goldDrop = 0;
		silverDrop = 0;
		bronzeDrop = 0;
		skillGreatCount = 0;
		skillGoodCount = 0;
		skillFinishCount = 0;
		retryCount = 0;
		puzzleTable = string.Empty;
		enhancements.Clear();
		enemyCount = 0;
		enemyID = 0;
		enemyRemaining = 0;
		enemies.Clear();
		zanPoint = 0;
		totsuPoint = 0;
		saiPoint = 0;
		gekiPoint = 0;
		rechargeTurn1 = 0;
		rechargeTurn2 = 0;
		rechargeTurn3 = 0;
		rechargeTurn4 = 0;
	}

	/// <summary>
	/// Reads every key except the two enhancement keys without a Contains check, so those keys are
	/// expected to be present. The method ends with Save, so the snapshot and the persisted copy
	/// match what was loaded.
	/// </summary>
	public void ParseData(IDictionary data)
	{
		questType = Convert.ToInt32(data["quest_type"]);
		questId = Convert.ToInt32(data["quest_id"]);
		battleCount = Convert.ToInt32(data["battle_count"]);
		bgPositions = parseBGPositions((IList)data["bg_positions"]);
		isEnemyTurn = Convert.ToBoolean(data["is_enemy_turn"]);
		isCleared = Convert.ToBoolean(data["is_cleared"]);
		exp = Convert.ToInt32(data["exp"]);
		credit = Convert.ToInt32(data["credit"]);
		goldDrop = Convert.ToInt32(data["gold_drop"]);
		silverDrop = Convert.ToInt32(data["silver_drop"]);
		bronzeDrop = Convert.ToInt32(data["bronze_drop"]);
		skillGreatCount = Convert.ToInt32(data["skill_great_count"]);
		skillGoodCount = Convert.ToInt32(data["skill_good_count"]);
		skillFinishCount = Convert.ToInt32(data["skill_finish_count"]);
		retryCount = Convert.ToInt32(data["retry_count"]);
		puzzleTable = Convert.ToString(data["puzzle_table"]);
		// If both keys exist, the list under "enhancements" replaces the one from "state_changes";
		// if neither exists, the current live list is kept.
		if (data.Contains("state_changes"))
		{
			enhancements = parseEnhancements((IList)data["state_changes"]);
		}
		if (data.Contains("enhancements"))
		{
			enhancements = parseEnhancements((IList)data["enhancements"]);
		}
		// Must run before hp is assigned: an HP-ratio enhancement can raise totalHp, and a
		// restored hp above the base total would otherwise be clamped down.
		UpdateEnhancement();
		hp = Convert.ToInt32(data["hp"]);
		enemyCount = Convert.ToInt32(data["enemy_count"]);
		enemyID = Convert.ToInt32(data["enemy_id"]);
		enemyRemaining = Convert.ToInt32(data["enemy_remaining"]);
		enemies = parseEnemies((IList)data["enemies"]);
		zanPoint = Convert.ToInt32(data["zan_point"]);
		totsuPoint = Convert.ToInt32(data["totsu_point"]);
		saiPoint = Convert.ToInt32(data["sai_point"]);
		gekiPoint = Convert.ToInt32(data["geki_point"]);
		rechargeTurn1 = Convert.ToInt32(data["recharge_turn_1"]);
		rechargeTurn2 = Convert.ToInt32(data["recharge_turn_2"]);
		rechargeTurn3 = Convert.ToInt32(data["recharge_turn_3"]);
		rechargeTurn4 = Convert.ToInt32(data["recharge_turn_4"]);
		UpdateEnemyEnhancement();
		Save();
	}

	/// <summary>
	/// Each element must be an IDictionary; order is kept and an empty input gives an empty list.
	/// The two parsers below follow the same pattern.
	/// </summary>
	private List<EnemyStatusData> parseEnemies(IList data)
	{
		List<EnemyStatusData> enemies = new List<EnemyStatusData>();
		for (int i = 0; i < data.Count; i++)
		{
			EnemyStatusData e = new EnemyStatusData();
			e.ParseData((IDictionary)data[i]);
			enemies.Add(e);
		}
		return enemies;
	}

	private List<BGPosition> parseBGPositions(IList data)
	{
		List<BGPosition> bgPositions = new List<BGPosition>();
		for (int i = 0; i < data.Count; i++)
		{
			BGPosition p = new BGPosition();
			p.ParseData((IDictionary)data[i]);
			bgPositions.Add(p);
		}
		return bgPositions;
	}

	private List<EnhancementData> parseEnhancements(IList data)
	{
		List<EnhancementData> enhancements = new List<EnhancementData>();
		for (int i = 0; i < data.Count; i++)
		{
			EnhancementData e = new EnhancementData();
			e.ParseData((IDictionary)data[i]);
			enhancements.Add(e);
		}
		return enhancements;
	}

	/// <summary>
	/// Copies live values into the snapshot, cloning each list element so later in-battle changes,
	/// such as turn counts decremented in NextTurnStateChanges, do not alter it. It then asks the
	/// root manager to persist.
	/// </summary>
	public void Save()
	{
		_questType = questType;
		_questId = questId;
		_battleCount = battleCount;
		_bgPositions = cloneBGPositions();
		_isEnemyTurn = isEnemyTurn;
		_isCleared = isCleared;
		_exp = exp;
		_credit = credit;
		_goldDrop = goldDrop;
		_silverDrop = silverDrop;
		_bronzeDrop = bronzeDrop;
		_skillGreatCount = skillGreatCount;
		_skillGoodCount = skillGoodCount;
		_skillFinishCount = skillFinishCount;
		_retryCount = retryCount;
		_enhancements = cloneEnhancements();
		_enemyCount = enemyCount;
		_enemyID = enemyID;
		_enemyRemaining = enemyRemaining;
		_enemies = cloneEnemies();
		_zanPoint = zanPoint;
		_totsuPoint = totsuPoint;
		_saiPoint = saiPoint;
		_gekiPoint = gekiPoint;
		_rechargeTurn1 = rechargeTurn1;
		_rechargeTurn2 = rechargeTurn2;
		_rechargeTurn3 = rechargeTurn3;
		_rechargeTurn4 = rechargeTurn4;
		root.SaveQuestData();
	}

	/// <summary>
	/// Builds a new list of element clones; the clone helpers below do the same for backgrounds and
	/// enhancements.
	/// </summary>
	private List<EnemyStatusData> cloneEnemies()
	{
		List<EnemyStatusData> enemies = new List<EnemyStatusData>();
		for (int i = 0; i < this.enemies.Count; i++)
		{
			enemies.Add(this.enemies[i].Clone());
		}
		return enemies;
	}

	private List<BGPosition> cloneBGPositions()
	{
		List<BGPosition> bgPositions = new List<BGPosition>();
		for (int i = 0; i < this.bgPositions.Count; i++)
		{
			bgPositions.Add(this.bgPositions[i].Clone());
		}
		return bgPositions;
	}

	private List<EnhancementData> cloneEnhancements()
	{
		List<EnhancementData> enhancements = new List<EnhancementData>();
		for (int i = 0; i < this.enhancements.Count; i++)
		{
			enhancements.Add(this.enhancements[i].Clone());
		}
		return enhancements;
	}

	/// <summary>
	/// Uses the same keys that ParseData reads, with enhancements under "enhancements", so the
	/// output can be parsed back. Each list is written as a Hashtable array, which ParseData's
	/// IList casts accept.
	/// </summary>
	public Hashtable ToHashtable()
	{
		Hashtable hash = new Hashtable();
		hash.Add("quest_type", _questType);
		hash.Add("quest_id", _questId);
		hash.Add("battle_count", _battleCount);
		hash.Add("bg_positions", convertBgPositionToHashtable());
		hash.Add("is_enemy_turn", _isEnemyTurn);
		hash.Add("is_cleared", _isCleared);
		hash.Add("hp", _hp);
		hash.Add("exp", _exp);
		hash.Add("credit", _credit);
		hash.Add("gold_drop", _goldDrop);
		hash.Add("silver_drop", _silverDrop);
		hash.Add("bronze_drop", _bronzeDrop);
		hash.Add("skill_great_count", _skillGreatCount);
		hash.Add("skill_good_count", _skillGoodCount);
		hash.Add("skill_finish_count", _skillFinishCount);
		hash.Add("retry_count", _retryCount);
		hash.Add("puzzle_table", _puzzleTable);
		hash.Add("enhancements", convertEnhancementsToHashtable());
		hash.Add("enemy_count", _enemyCount);
		hash.Add("enemy_id", _enemyID);
		hash.Add("enemy_remaining", _enemyRemaining);
		hash.Add("enemies", convertEnemiesToHashtable());
		hash.Add("zan_point", _zanPoint);
		hash.Add("totsu_point", _totsuPoint);
		hash.Add("sai_point", _saiPoint);
		hash.Add("geki_point", _gekiPoint);
		hash.Add("recharge_turn_1", _rechargeTurn1);
		hash.Add("recharge_turn_2", _rechargeTurn2);
		hash.Add("recharge_turn_3", _rechargeTurn3);
		hash.Add("recharge_turn_4", _rechargeTurn4);
		return hash;
	}

	/// <summary>
	/// Serializes the snapshot lists, not the live ones; an empty list gives a zero-length array.
	/// </summary>
	private Hashtable[] convertEnemiesToHashtable()
	{
		Hashtable[] hashes = new Hashtable[_enemies.Count];
		for (int i = 0; i < _enemies.Count; i++) {
			hashes[i] = _enemies[i].ToHashtable();
		}
		return hashes;
	}

	private Hashtable[] convertBgPositionToHashtable()
	{
		Hashtable[] hashes = new Hashtable[_bgPositions.Count];
		for (int i = 0; i < _bgPositions.Count; i++) {
			hashes[i] = _bgPositions[i].ToHashtable();
		}
		return hashes;
	}

	private Hashtable[] convertEnhancementsToHashtable()
	{
		Hashtable[] hashes = new Hashtable[_enhancements.Count];
		for (int i = 0; i < _enhancements.Count; i++) {
			hashes[i] = _enhancements[i].ToHashtable();
		}
		return hashes;
	}

	/// <summary>
	/// Removes every Leader-art enhancement whose timestamp differs from the new one's, keeps all
	/// other entries, then adds the new one and recomputes. Example: leader entries stamped 100 are
	/// dropped when one stamped 200 arrives, while a second entry stamped 200 keeps the first.
	/// </summary>
	public void AddEnhancementData(EnhancementData enhancement)
	{
		// Matches are collected first and removed afterwards, so the live list is never changed
		// while it is being searched.
		List<EnhancementData> sameArtEvents = enhancements.FindAll((item) => item.artType == EnhancementData.ArtType.Leader && item.timestamp != enhancement.timestamp);
		for (int i = 0; i < sameArtEvents.Count; i++)
		{
			enhancements.Remove(sameArtEvents[i]);
		}
		sameArtEvents.Clear();
		enhancements.Add(enhancement);
		UpdateEnhancement();
	}

	/// <summary>
	/// For the player and then for each enemy, a positive turn count drops by one and every entry
	/// at 0 afterwards is removed: turn 1 becomes 0 and is removed, turn 3 becomes 2. An entry with
	/// a negative count is neither decremented nor removed. Removal is deferred to a second loop so
	/// indices stay valid, and the shared list is cleared between enemies.
	/// </summary>
	public void NextTurnStateChanges()
	{
		List<EnhancementData> none = new List<EnhancementData>();
		for (int i = 0; i < enhancements.Count; i++)
		{
			EnhancementData e = enhancements[i];
			if (e.turn > 0)
			{
				e.turn--;
			}
			if (e.turn == 0)
			{
				none.Add(e);
			}
		}
		for(int i = 0; i < none.Count; i++)
		{
			enhancements.Remove(none[i]);
		}
		none.Clear();
		for (int j = 0; j < enemies.Count; j++)
		{
			EnemyStatusData enemy = enemies[j];
			for (int i = 0; i < enemy.enhancements.Count; i++)
			{
				EnhancementData e = enemy.enhancements[i];
				if (e.turn > 0)
				{
					e.turn--;
				}
				if (e.turn == 0)
				{
					none.Add(e);
				}
			}
			for(int i = 0; i < none.Count; i++)
			{
				enemy.enhancements.Remove(none[i]);
			}
			none.Clear();
		}
		// Each counter drops by one with a floor of 0, so 2 becomes 1 and 0 stays 0.
		rechargeTurn1 = (rechargeTurn1 - 1 < 0) ? 0 : rechargeTurn1 - 1;
		rechargeTurn2 = (rechargeTurn2 - 1 < 0) ? 0 : rechargeTurn2 - 1;
		rechargeTurn3 = (rechargeTurn3 - 1 < 0) ? 0 : rechargeTurn3 - 1;
		rechargeTurn4 = (rechargeTurn4 - 1 < 0) ? 0 : rechargeTurn4 - 1;
		UpdateEnhancement();
		UpdateEnemyEnhancement();
	}
	
	/// <summary>
	/// Considers only Recovery-timing enhancements. An HP ratio replaces that type's base with
	/// base*ratio/100 in integer arithmetic: base 250 at ratio 120 gives 300, and at ratio 33 gives
	/// 82. Several entries of one type do not stack; the last one in the list wins, and the same
	/// holds for the time-limit seconds.
	/// </summary>
	public void UpdateEnhancement()
	{
		List<EnhancementData> enhancements = GetEnhancementDataListByTiming(EnhancementData.TimingType.Recovery);
		int newZanHp = deckData.totalZanHp;
		int newTotsuHp = deckData.totalTotsuHp;
		int newSaiHp = deckData.totalSaiHp;
		int newGekiHp = deckData.totalGekiHp;
		int zan = 0;
		int totsu = 0;
		int sai = 0;
		int geki = 0;
		int zanTotsuSaiGeki = 0;
		foreach (EnhancementData e in enhancements)
		{
			switch(e.type)
			{
			case EnhancementData.EnhancementType.ZanHp :
				newZanHp = (deckData.totalZanHp * e.ratio) / 100;
				break;
			case EnhancementData.EnhancementType.TotsuHp :
				newTotsuHp = (deckData.totalTotsuHp * e.ratio) / 100;
				break;						
			case EnhancementData.EnhancementType.SaiHp :
				newSaiHp = (deckData.totalSaiHp * e.ratio) / 100;
				break;						
			case EnhancementData.EnhancementType.GekiHp :
				newGekiHp = (deckData.totalGekiHp * e.ratio) / 100;
				break;
			case EnhancementData.EnhancementType.TargetZan :
				zan = 1;
				break;
			case EnhancementData.EnhancementType.TargetTotsu :
				totsu = 1;
				break;
			case EnhancementData.EnhancementType.TargetSai :
				sai = 1;
				break;
			case EnhancementData.EnhancementType.TargetGeki :
				geki = 1;
				break;
			case EnhancementData.EnhancementType.TargetZanTotsuSaiGeki :
				zan = 1;
				totsu = 1;
				sai = 1;
				geki = 1;
				break;
			case EnhancementData.EnhancementType.TimeLimit :
				zanTotsuSaiGeki = e.sec;
				break;
			}
		}
		// Only totalHp changes here; the hp setter is not invoked, so hp keeps its value even if
		// it now exceeds totalHp, until it is next assigned.
		totalHp = newZanHp + newTotsuHp + newSaiHp + newGekiHp;
		targetZan = zan;
		targetTotsu = totsu;
		targetSai = sai;
		targetGeki = geki;
		timeLimit = (zanTotsuSaiGeki > 0) ? zanTotsuSaiGeki : 4;
		LogManager.Log(
			"currentZanHp : " + deckData.totalZanHp + " -> " + newZanHp + "\n" +	
			"currentTotsuHp : " + deckData.totalTotsuHp + " -> " + newTotsuHp + "\n" +
			"currentSaiHp : " + deckData.totalSaiHp + " -> " + newSaiHp + "\n" +												
			"currentGekiHp : " + deckData.totalGekiHp + " -> " + newGekiHp + "\n" +
			"currentTotalHp : " + (newZanHp + newTotsuHp + newSaiHp + newGekiHp) + "\n" +
			"currentHp : " + hp + "\n" +	
			"timeLimit : " + timeLimit,
			false
		);
	}

	public void UpdateEnemyEnhancement()
	{
		for (int i = 0; i < enemies.Count; i++)
		{
			EnemyStatusData enemy = enemies[i];
			List<EnhancementData> enhancements = enemy.GetEnhancementDataListByTiming(EnhancementData.TimingType.Recovery);
			for(int j = 0; j < enhancements.Count; j++)
			{
				EnhancementData e = enhancements[j];
				int eventType = e.type;
				continue;
			}
		}
	}
	
	/// <summary>
	/// Returns a new filtered list, so removing items from it leaves the live list unchanged.
	/// </summary>
	public List<EnhancementData> GetEnhancementDataListByTiming(int timing)
	{
		return enhancements.FindAll((item) => item.timingType == timing);
	}

}

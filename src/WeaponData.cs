using UnityEngine;
using System.Collections;

/// <summary>
/// Master weapon record. Base stats grow with level through GrowthData and are then scaled by the
/// rarity's limit-break rate.
/// </summary>
public class WeaponData
{
	/// <summary>
	/// ID
	/// </summary>
	public int id;

	/// <summary>
	/// 名前
	/// </summary>
	public string name;

	/// <summary>
	/// 説明文
	/// </summary>
	public string description;

	/// <summary>
	/// コレクションID　0はコレクションに載らない
	/// </summary>
	public int collectionId;

	/// <summary>
	/// エリア解放クリア済みのアイテム　解放クリアで１になる
	/// </summary>
	public int isClosed;

	/// <summary>
	/// レアリティ
	/// </summary>
	public int rarity;
	/// <summary>
	/// コスト
	/// </summary>
	public int cost;

	/// <summary>
	/// 使用タイプID
	/// </summary>
	public int useTypeId;

	/// <summary>
	/// 属性タイプID
	/// </summary>
	public int atkTypeId;

	/// <summary>
	/// 最大レベル
	/// </summary>
	public int maxLevel;

	/// <summary>
	/// 初期体力
	/// </summary>
	public int hp;
	
	/// <summary>
	/// 体力成長率
	/// </summary>
	public int hpGrowthRate;

	/// <summary>
	/// 初期攻撃
	/// </summary>
	public int atk;

	/// <summary>
	/// 攻撃成長率
	/// </summary>
	public int atkGrowthRate;

	/// <summary>
	/// 初期防御
	/// </summary>
	public int def;

	/// <summary>
	/// 防御成長率
	/// </summary>
	public int defGrowthRate;

	/// <summary>
	/// 初期回復
	/// </summary>
	public int heal;

	/// <summary>
	/// 回復成長率
	/// </summary>
	public int healGrowthRate;

	/// <summary>
	/// 成長データID
	/// </summary>
	public int growthId;

	/// <summary>
	/// 0　初期スキルID
	/// </summary>
	public int skillId0;
	
	/// <summary>
	/// スキルＩＤ１
	/// </summary>
	public int skillId1;

	/// <summary>
	/// スキルＩＤ２
	/// </summary>
	public int skillId2;

	/// <summary>
	/// 必要経験値
	/// </summary>
	public int needExp;
	
	/// <summary>
	/// 与える経験値
	/// </summary>
	public int awardExp;

	/// <summary>
	/// 売却価格
	/// </summary>
	public int salePrice;
	
	/// <summary>
	/// 出撃時メッセージ
	/// </summary>
	public string messageCharactor;
	
	/// <summary>
	/// 初取得時メッセージ
	/// </summary>
	public string messageNewCard;

	/// <summary>
	/// 進化時メッセージ
	/// </summary>
	public string messageEvolution;

	/// <summary>
	/// クエストクリア時メッセージ
	/// </summary>
	public string messageQuest;
	
	/// <summary>
	/// スキル報告時メッセージ
	/// </summary>
	public string messageSkillGreat;
	
	/// <summary>
	/// スキル報告時メッセージ
	/// </summary>
	public string messageSkillGood;


	/// <summary>
	/// デフォルトのリーダーアービター
	/// </summary>
	public int defaultLeaderArt;

	/// <summary>
	/// デフォルトユニットアービター
	/// </summary>
	public int defaultUnitArt;
	
	public int tag0;
	public int tag1;
	public int tag2;
	public int tag3;
	public int tag4;


	public int evoId;

	/// <summary>
	/// Unlike UserStatusData, every key is read without a Contains check, so the server record must
	/// carry all of them.
	/// </summary>
	public void ParseData(IDictionary data)
	{
		this.id = System.Convert.ToInt32 (data ["id"]);
		this.name = System.Convert.ToString (data ["name"]);
		this.description = System.Convert.ToString (data ["description"]);
		this.collectionId = System.Convert.ToInt32 (data ["collection_id"]);
		this.isClosed = System.Convert.ToInt32 (data ["is_closed"]);
		this.rarity = System.Convert.ToInt32 (data ["rarity"]);
		this.cost = System.Convert.ToInt32 (data ["cost"]);
		
		this.useTypeId = System.Convert.ToInt32 (data ["use_type_id"]);
		this.atkTypeId = System.Convert.ToInt32 (data ["atk_type_id"]);
		
		this.maxLevel = System.Convert.ToInt32 (data ["max_level"]);
		this.hp = System.Convert.ToInt32 (data ["hp"]);
		this.hpGrowthRate = System.Convert.ToInt32 (data ["hp_growth_rate"]);
		
		this.atk = System.Convert.ToInt32 (data ["atk"]);
		this.atkGrowthRate = System.Convert.ToInt32 (data ["atk_growth_rate"]);
		
		this.def = System.Convert.ToInt32 (data ["def"]);
		this.defGrowthRate = System.Convert.ToInt32 (data ["def_growth_rate"]);
		
		this.heal = System.Convert.ToInt32 (data ["heal"]);
		this.healGrowthRate = System.Convert.ToInt32 (data ["heal_growth_rate"]);
		
		this.growthId = System.Convert.ToInt32 (data ["growth_id"]);
		
		this.skillId0 = System.Convert.ToInt32 (data ["skill0_id"]);
		this.skillId1 = System.Convert.ToInt32 (data ["skill1_id"]);
		this.skillId2 = System.Convert.ToInt32 (data ["skill2_id"]);

		this.needExp = System.Convert.ToInt32 (data ["need_exp"]);
		this.awardExp = System.Convert.ToInt32 (data ["award_exp"]);
		
		this.salePrice = System.Convert.ToInt32 (data ["sale_price"]);
		
		this.messageCharactor = System.Convert.ToString (data ["message0"]);
		this.messageNewCard = System.Convert.ToString (data ["message1"]);
		this.messageEvolution = System.Convert.ToString (data ["message2"]);
		this.messageQuest = System.Convert.ToString (data ["message3"]);
		this.messageSkillGreat = System.Convert.ToString (data ["message4"]);
		this.messageSkillGood = System.Convert.ToString (data ["message5"]);
			
		this.defaultLeaderArt = System.Convert.ToInt32 (data ["default_leader_art"]);
		this.defaultUnitArt = System.Convert.ToInt32 (data ["default_unit_art"]);
		
		this.tag0 = System.Convert.ToInt32 (data ["tag0"]);
		this.tag1 = System.Convert.ToInt32 (data ["tag1"]);
		this.tag2 = System.Convert.ToInt32 (data ["tag2"]);
		this.tag3 = System.Convert.ToInt32 (data ["tag3"]);
		this.tag4 = System.Convert.ToInt32 (data ["tag4"]);
	}

	/// <summary>
	/// Hp値を取得する。
	/// </summary>
	/// <returns>
	/// The grown hp by level.
	/// </returns>
	/// <param name='level'>
	/// Level.
	/// </param>
	public int GetGrownHpByLevel(int level, int limitBreakCount = 0)
	{
		// Needs a scene object named "RootManager" with loaded growth and limit-break masters. The
		// scene search runs on every stat call.
		RootManager rootManager = GameObject.Find ("RootManager").GetComponent<RootManager>();
		GrowthData growthData = rootManager.masterData.growth.GetGrowthDataById (growthId);
		LimitBreakData lbData = rootManager.masterData.limitBreak.GetLimitBreakDataByRarity (rarity);
		
		// Growth value times (100 + uprate * count) / 100, truncated by the int cast. For example,
		// growth 200, uprate 5 and count 2 give 200 * 110 / 100 = 220. Count 0 returns the growth
		// value unchanged, and WeaponPocketData relies on that to get the bonus.
		return (int)(growthData.CalcValue (hp, level, hpGrowthRate) * (100f + lbData.uprate * limitBreakCount) / 100.0f);
	}
	
	/// <summary>
	/// Atk値を取得します。
	/// </summary>
	/// <returns>
	/// The grown atk by level.
	/// </returns>
	/// <param name='level'>
	/// Level.
	/// </param>
	public int GetGrownAtkByLevel(int level, int limitBreakCount = 0)
	{
		RootManager rootManager = GameObject.Find ("RootManager").GetComponent<RootManager>();
		GrowthData growthData = rootManager.masterData.growth.GetGrowthDataById (growthId);
		LimitBreakData lbData = rootManager.masterData.limitBreak.GetLimitBreakDataByRarity (rarity);
		
		// Same formula as hp. Keep all four in step, because the pocket's limit-break bonus
		// subtracts the count-0 result.
		return (int)(growthData.CalcValue (atk, level, atkGrowthRate) * (100f + lbData.uprate * limitBreakCount) / 100.0f);
	}
	
	/// <summary>
	/// Def値を取得します。
	/// </summary>
	/// <returns>
	/// The grown def by level.
	/// </returns>
	/// <param name='level'>
	/// Level.
	/// </param>
	public int GetGrownDefByLevel(int level, int limitBreakCount = 0)
	{
		RootManager rootManager = GameObject.Find ("RootManager").GetComponent<RootManager>();
		GrowthData growthData = rootManager.masterData.growth.GetGrowthDataById (growthId);
		LimitBreakData lbData = rootManager.masterData.limitBreak.GetLimitBreakDataByRarity (rarity);
		
		// Same formula as hp.
		return (int)(growthData.CalcValue (def, level, defGrowthRate) * (100f + lbData.uprate * limitBreakCount) / 100.0f);
	}
	
	/// <summary>
	/// Heal値を取得します。
	/// </summary>
	/// <returns>
	/// The grown heal by level.
	/// </returns>
	/// <param name='level'>
	/// Level.
	/// </param>
	public int GetGrownHealByLevel(int level, int limitBreakCount = 0)
	{
		RootManager rootManager = GameObject.Find ("RootManager").GetComponent<RootManager>();
		GrowthData growthData = rootManager.masterData.growth.GetGrowthDataById (growthId);
		LimitBreakData lbData = rootManager.masterData.limitBreak.GetLimitBreakDataByRarity (rarity);
		
		// Same formula as hp.
		return (int)(growthData.CalcValue (heal, level, healGrowthRate) * (100f + lbData.uprate * limitBreakCount) / 100.0f);
	}
}

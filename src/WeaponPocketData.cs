/*
 * Represents one weapon the player owns. ParseData reads the server fields and then calls
 * CalcCurrentParams. That method looks up the master WeaponData through RootManager and derives
 * stats, limit-break bonuses, experience totals, prices, evolution and art data from it. The
 * derived properties have private setters, so they change only in CalcCurrentParams. After editing
 * level, exp, limitBreakCount, weaponId or the art ids directly, call CalcCurrentParams again;
 * CalcComposePrice also relies on state that method sets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class WeaponPocketData
{
	public string id;
	public int weaponId;
	public int level;
	public int exp;
	public int getTime;
	public int limitBreakCount;
	public int leaderArtId;  // DBには格納されない
	public int unitArtId;
	public int atkTypeId { get; private set; }
	public int currentHp { get; private set; }
	public int currentAtk { get; private set; }
	public int currentDef { get; private set; }
	public int currentHeal { get; private set; }
	public int cost { get; private set; }

	public int limitBreakHp { get; private set; }
	public int limitBreakAtk { get; private set; }
	public int limitBreakDef { get; private set; }
	public int limitBreakHeal { get; private set; }
	public int maxLimitBreakCount { get; private set; }

	public int totalExp { get; private set; }
	public int currentNeedExp { get; private set; }
	public int currentAwardExp { get; private set; }
	public int currentComposePrice { get; private set; }
	public int currentSalePrice { get; private set; }

	public int displayNeedExp { get; private set; }

	public EvolutionData evolution { get; private set; }

	public LeaderArtData leaderArtData { get; private set; }

	public UnitArtData unitArtData { get; private set; }

	/// <summary>
	/// 合成価格計算用の成長データ
	/// </summary>
	private GrowthComposePriceData composePriceGrowthData;

	public int favorite; // 0:通常 1:お気に入り 2:ロング


	public bool isNew; // サーバーアップ用に追加



	/// <summary>
	/// サーバから取得したDictionaryからパラメータをセット
	/// </summary>
	public void ParseData(IDictionary data)
	{
		// The value is cast directly, so a non-string id throws instead of being converted.
		if(data.Contains("id")) this.id = (string)data["id"];
		if(data.Contains("weapon_id")) this.weaponId = System.Convert.ToInt32 (data ["weapon_id"]);
		// Runs even when the key is absent, so a fresh instance's default 0 becomes 1 before the
		// master lookup.
		if(this.weaponId < 1) this.weaponId = 1;
		if(data.Contains("level")) this.level = System.Convert.ToInt32 (data ["level"]);
		if(data.Contains("exp")) this.exp = System.Convert.ToInt32 (data ["exp"]);
		if(data.Contains("get_time")) this.getTime = System.Convert.ToInt32 (data ["get_time"]);
		if(data.Contains("limit_break_count")) this.limitBreakCount = System.Convert.ToInt32 (data ["limit_break_count"]);
		if(data.Contains("leader_art")) this.leaderArtId = System.Convert.ToInt32(data["leader_art"]);
		if(data.Contains("unit_art")) this.unitArtId = System.Convert.ToInt32(data["unit_art"]);
		
		// Derived values depend on every field read above, so they are computed only after the
		// whole payload is applied.
		this.CalcCurrentParams();
	}


	/// <summary>
	/// 現在のステータスを計算する。
	/// </summary>
	public void CalcCurrentParams()
	{
		// 武器ポケットのデータ取得
		RootManager rootManager = GameObject.Find ("RootManager").GetComponent<RootManager>();
		// Everything computed below reads this master record.
		WeaponData weaponData = rootManager.masterData.weapon.GetWeaponDataById (this.weaponId);

		
		this.atkTypeId = weaponData.atkTypeId;
		this.currentHp  = weaponData.GetGrownHpByLevel (this.level, this.limitBreakCount);
		this.currentAtk = weaponData.GetGrownAtkByLevel (this.level, this.limitBreakCount);
		this.currentDef = weaponData.GetGrownDefByLevel (this.level, this.limitBreakCount);
		this.currentHeal = weaponData.GetGrownHealByLevel (this.level, this.limitBreakCount);

		// Each bonus is the stat at the current limitBreakCount minus the same stat with no
		// breaks. Example: grown hp 1000, uprate 5 and 2 breaks give 1000 * (100 + 10) / 100 =
		// 1100, so limitBreakHp is 100.
		this.limitBreakHp	= this.currentHp - weaponData.GetGrownHpByLevel(this.level, 0);
		this.limitBreakAtk	= this.currentAtk - weaponData.GetGrownAtkByLevel(this.level, 0);
		this.limitBreakDef	= this.currentDef - weaponData.GetGrownDefByLevel(this.level, 0);
		this.limitBreakHeal	= this.currentHeal - weaponData.GetGrownHealByLevel(this.level, 0);
		this.maxLimitBreakCount = rootManager.masterData.limitBreak.GetLimitBreakDataByRarity(weaponData.rarity).maxCount;
		
		this.cost = weaponData.cost;
		
		// 経験値を計算する
		GrowthData growthDataNeedExp = rootManager.masterData.growthNeedExp.GetGrowthDataById (weaponData.rarity);
		// Both experience tables are looked up by the weapon's rarity, not by growthId.
		GrowthData growthDataAwardExp = rootManager.masterData.growthAwardExp.GetGrowthDataById (weaponData.rarity);
		
		this.totalExp = 0;
		// Sums the requirement of each completed level, 1 through level - 1. At level 3 that is
		// levels 1 and 2 plus exp; at level 1 or below the loop is skipped and totalExp equals
		// exp.
		for(int i = 1; i < this.level; ++i)
		{
			totalExp += growthDataNeedExp.CalcValue(weaponData.needExp, i, 1);
		}
		
		this.totalExp += this.exp;
		
		// The requirement to finish the current level, using growth rate 1.
		this.currentNeedExp = growthDataNeedExp.CalcValue (weaponData.needExp, this.level, 1);
		this.currentAwardExp = growthDataAwardExp.CalcValue (weaponData.awardExp, this.level, 1);
		
		// Kept for CalcComposePrice, which reads it on each call.
		this.composePriceGrowthData = rootManager.masterData.growthComposePrice.GetGrowthDataById (weaponData.rarity);
		this.currentSalePrice = weaponData.salePrice;


		this.evolution = rootManager.masterData.evolution.GetEvolutionDataBySrcWeaponId (this.weaponId);

		// At or above maxLevel there is nothing left to earn, so 0 is shown.
		if(this.level < weaponData.maxLevel)
		{
			this.displayNeedExp = this.currentNeedExp;
		}
		else
		{
			this.displayNeedExp = 0;
		}


		// リーダーアービターをセット
		this.leaderArtData = rootManager.masterData.leaderArt.GetLeaderArtDataById(this.leaderArtId);
		// ユニットアービターをセット
		if(this.unitArtId == 0) this.unitArtId = weaponData.defaultUnitArt;
		// A unitArtId of 0 has already been replaced by the weapon's default art id at this point.
		UnitArtData tmpUnitArt = rootManager.masterData.unitArt.GetUnitArtDataById(this.unitArtId);
		if(tmpUnitArt != null)
		{
			// pocketId is written on the object returned by Clone, not on the master lookup
			// result.
			this.unitArtData = tmpUnitArt.Clone();
			this.unitArtData.pocketId = this.id;
		}
		else
		{
			// No art entry exists for the id.
			this.unitArtData = null;
		}
	}

	/// <summary>
	/// 合成で与える経験値計算
	/// </summary>
	/// <returns>The award exp.</returns>
	/// <param name="baseAtkType">Base atk type.</param>
	public int CalcAwardExp(int baseAtkType)
	{
		// A matching attack type doubles the value, for example 150 becomes 300.
		return (atkTypeId == baseAtkType) ? currentAwardExp * 2 : currentAwardExp;
	}

	/// <summary>
	/// 合成金額計算
	/// </summary>
	/// <returns>The compose price.</returns>
	/// <param name="exp">Exp.</param>
	public int CalcComposePrice(int exp)
	{
		// floor(exp * expByValue * (1 + rate * level)). Example: exp 100, expByValue 2, rate 0.1
		// and level 10 give 100 * 2 * 2 = 400.
		return Convert.ToInt32(Math.Floor(exp * this.composePriceGrowthData.expByValue * (1.0f + (float)this.composePriceGrowthData.rate * (float)this.level)));
	}
}

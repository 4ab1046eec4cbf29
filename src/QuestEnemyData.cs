/*
 * Describes one enemy in a quest. ParseData reads the id, level and starting turn, then
 * CalcCurrentParams fills the name, stats and display fields from the enemy master data. Hp,
 * attack and defence are scaled by level through the enemy's growth entry.
 */
using UnityEngine;
using System.Collections;
using Mobage;

public class QuestEnemyData
{
    public int enemyId;
    public int level;
    /// <summary>
    /// Defaults to 1, but ParseData overwrites it with init_turn.
    /// </summary>
    public int initTurn = 1;

    public string name;
    public string description;
    public int atkTypeId;
    public int currentHp;
    public int currentAtk;
    public int currentDef;

    public int turn;
    public int drawTypeId;
    public int sizeId;

    public int awardCredit;
    public int awardExp;

    public void ParseData(IDictionary data)
    {
        this.enemyId = System.Convert.ToInt32(data["enemy_id"]);
        this.level = System.Convert.ToInt32(data["level"]);
        this.initTurn = System.Convert.ToInt32(data["init_turn"]);

        this.CalcCurrentParams();
    }

    /// <summary>
    /// Reads enemyId and level, so both must be set before calling. Calling it again after a level
    /// change recomputes hp, attack and defence from the master values.
    /// </summary>
    public void CalcCurrentParams()
    {
        RootManager mRoot = GameObject.Find("RootManager").GetComponent<RootManager>();
        EnemyData m = mRoot.masterData.enemy.GetEnemyDataById(this.enemyId);
        GrowthData mGrowth = mRoot.masterData.growth.GetGrowthDataById(m.growthId);

        this.name = m.name;
        this.description = m.description;
        this.atkTypeId = m.atkTypeId;
        this.currentHp = mGrowth.CalcValue(m.hp, this.level, m.hpGrowthRate);
        this.currentAtk = mGrowth.CalcValue(m.atk, this.level, m.atkGrowthRate);
        this.currentDef = mGrowth.CalcValue(m.def, this.level, m.defGrowthRate);
        this.turn = m.turn;
        this.drawTypeId = m.drawTypeId;
        this.sizeId = m.sizeId;
    }
}

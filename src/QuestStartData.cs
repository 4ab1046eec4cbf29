/*
 * Builds the client's view of a started quest from the server response. ParseData reads the
 * header, looks up the quest definition for the quest type, and parses each battle into
 * BattleData. Each battle gets its type and a share of the exp and credit, and the drop enemy for
 * each battle is settled. GetAllQuestEnemies flattens every battle's enemies. ToHashtable writes
 * the state back out in the same key layout, including the drop indices.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Mobage;

public class QuestStartData : IResponse
{
    public string questToken = string.Empty;

    public int questType;
    public int id;
    public string name;
    public int battleCount;
    public List<int> dropEnemyIndices = new List<int>();
    public int awardExp;
    public int awardCredit;
    public int awardGachaPoint;

    public List<BattleData> battles = new List<BattleData>();

    public int bgId;
    public int bgmId;

    public void ParseData(IDictionary data)
    {
        if (data.Contains("quest_token"))
        {
            this.questToken = System.Convert.ToString(data["quest_token"]);
        }

        if (data.Contains("quest_type"))
        {
            this.questType = System.Convert.ToInt32(data["quest_type"]);
        }

        if (data.Contains("id"))
        {
            this.id = System.Convert.ToInt32(data["id"]);
        }

        this.battleCount = System.Convert.ToInt32(data["battle_count"]);
        this.awardExp = System.Convert.ToInt32(data["award_exp"]);
        this.awardCredit = System.Convert.ToInt32(data["award_credit"]);
        this.awardGachaPoint = System.Convert.ToInt32(data["award_gacha_point"]);

        // For quest types other than 1 and 2, this stays a freshly made QuestData with default
        // field values.
        QuestData qData = new QuestData();
        switch(this.questType)
        {
        case 1:
            RootManager mRoot = GameObject.Find("RootManager").GetComponent<RootManager>();
            qData = mRoot.masterData.quest.GetQuestDataById(this.id);
            this.name = qData.name;
            break;
        case 2:
            RootManager mRoot2 = GameObject.Find("RootManager").GetComponent<RootManager>();
            qData = mRoot2.masterData.eventQuest.GetQuestDataById(this.id);
            this.name = qData.name;
            break;
        default:
            break;
        }

        // Each share divides by battleCount + 1. For example, awardExp 100 over 3 battles gives 25
        // per battle, and the remainder step below adds 100 - 25*3 = 25 to the last battle, which
        // ends with 50.
        int basicAwardExp = this.awardExp / (this.battleCount + 1);
        int basicAwardCredit = this.awardCredit / (this.battleCount + 1);

        IList battles = (IList)data["battles"];
        for(int i = 0;i < battles.Count;i++)
        {
            IDictionary battle = (IDictionary)battles[i];
            BattleData battleData = new BattleData();
            battleData.ParseData(battle);
            // The quest's battle type list is read by position, so it needs at least as many
            // entries as the response has battles.
            battleData.battleTypeId = qData.battleTypeIdList[i];
            battleData.awardExp = basicAwardExp;
            battleData.awardCredit = basicAwardCredit;
            this.battles.Add(battleData);

            // Without server drop indices, one random enemy index is drawn per battle in battle
            // order. Random.Range with int bounds excludes the upper bound, so each index falls
            // between 0 and enemies.Count - 1.
            if (!data.Contains("drop_enemy_indices"))
            {
                // クエストスタートでドロップ敵を決定する場合はサーバ側にはクエストクリアを送るのでこのタイミングで完全なドロップ順を作る
                this.dropEnemyIndices.Add(Random.Range(0, battleData.enemies.Count));
            }
        }

        if (data.Contains("drop_enemy_indices"))
        {
            // 抽選済み
            this.dropEnemyIndices.Clear();
            // Server-supplied indices are used exactly as listed, one per position, with no range
            // check against each battle's enemies.
            IList drop_enemy_indices = (IList)data["drop_enemy_indices"];
            for (int i = 0; i < drop_enemy_indices.Count; i++)
            {
                this.dropEnemyIndices.Add(System.Convert.ToInt32(drop_enemy_indices[i]));
            }
        }

		//Client側で持つ経験値が小数点以下を切って発生した端数を最後のバトルの経験値に加算する
		this.battles[this.battleCount - 1].awardExp += this.awardExp - basicAwardExp * battles.Count;
		//Client側で持つクレジットが小数点以下を切って発生した端数を最後のバトルのクレジットに加算する
		this.battles[this.battleCount - 1].awardCredit += this.awardCredit - basicAwardCredit * battles.Count;

		// bg and bgm ids from the response take precedence. Otherwise the quest definition's
		// values are used, which are 0 when no definition was looked up.
		bgId = data.Contains("bg_id") ? System.Convert.ToInt32(data["bg_id"]) : qData.bgId;
		bgmId = data.Contains("bgm_id") ? System.Convert.ToInt32(data["bgm_id"]) : qData.bgmId;
    }

    /// <summary>
    /// Enemies come out battle by battle, and in list order within each battle.
    /// </summary>
    public List<QuestEnemyData> GetAllQuestEnemies()
    {
        List<QuestEnemyData> result = new List<QuestEnemyData>();
        foreach (BattleData battle in this.battles)
        {
            foreach (QuestEnemyData enemy in battle.enemies)
            {
                result.Add(enemy);
            }
        }

        Debug.Log(result.Count);

        return result;
    }

    public Hashtable ToHashtable()
    {
        Hashtable result = new Hashtable();

        result.Add("quest_token", this.questToken);
        result.Add("quest_type", this.questType);
        result.Add("id", this.id);
        result.Add("battle_count", this.battleCount);
        result.Add("award_exp", this.awardExp);
        result.Add("award_credit", this.awardCredit);
        result.Add("award_gacha_point", this.awardGachaPoint);
        // Written as an int array in battle order, so the same drop choice can be read back.
        result.Add("drop_enemy_indices", this.dropEnemyIndices.ToArray());

        // Each battle is written with only its drop flags and, per enemy, the id, level and
        // starting turn, which are the keys QuestEnemyData.ParseData reads. Per-battle awards and
        // the quest name are not written.
        Hashtable[] battleHashes = new Hashtable[this.battles.Count];
        int resultBattlesIndex = 0;
        foreach (BattleData battle in this.battles)
        {
            Hashtable battleHash = new Hashtable();
            battleHash.Add("gold_drop", battle.goldDrop);
            battleHash.Add("silver_drop", battle.silverDrop);
            battleHash.Add("bronze_drop", battle.bronzeDrop);

            Hashtable[] enemyHashes = new Hashtable[battle.enemies.Count];
            int resultEnemiesIndex = 0;
            foreach (QuestEnemyData enemy in battle.enemies)
            {
                Hashtable enemyHash = new Hashtable();
                enemyHash.Add("enemy_id", enemy.enemyId);
                enemyHash.Add("level", enemy.level);
                enemyHash.Add("init_turn", enemy.initTurn);
                enemyHashes[resultEnemiesIndex++] = enemyHash;
            }
            battleHash.Add("enemies", enemyHashes);
            battleHashes[resultBattlesIndex++] = battleHash;
        }
        result.Add("battles", battleHashes);
        result.Add("bg_id", this.bgId);
        result.Add("bgm_id", this.bgmId);
        return result;
    }
}

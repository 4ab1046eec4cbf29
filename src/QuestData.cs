/*
 * Holds one quest definition read from a dictionary. ParseData copies the scalar fields, then
 * builds battleTypeIdList from numbered keys, one key per battle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Mobage;

public class QuestData
{
    public int id;
    public string name;
    public string description;
    public int bgId;
    public int bgmId;
    public int battleCount;
    public int awardExp;
    public int awardCredit;
    public int awardGachaPoint;
    public int needClearQuestId;
    public int level;
    public int cost;
    public List<int> battleTypeIdList;
	public int bonusId;
	public int reviewFlg;

	public int isOnceFlg;

	public int panelIdx;

    public void ParseData(IDictionary data)
    {
        this.id = System.Convert.ToInt32(data["id"]);
        this.name = System.Convert.ToString(data["name"]);
        this.description = System.Convert.ToString(data["description"]);
        this.bgId = System.Convert.ToInt32(data["bg_id"]);
        this.bgmId = System.Convert.ToInt32(data["bgm_id"]);
        this.battleCount = System.Convert.ToInt32(data["battle_count"]);
        this.awardExp = System.Convert.ToInt32(data["award_exp"]);
        this.awardCredit = System.Convert.ToInt32(data["award_credit"]);
        this.awardGachaPoint = System.Convert.ToInt32(data["award_gacha_point"]);
        this.needClearQuestId = System.Convert.ToInt32(data["need_clear_quest_id"]);
        this.cost = System.Convert.ToInt32(data["cost"]);
		// level is not read from the data, so every parsed quest starts at 1.
		this.level = 1;
		this.bonusId = System.Convert.ToInt32(data["bonus_id"]);
		this.reviewFlg = System.Convert.ToInt32(data["review_flg"]);
		this.isOnceFlg = System.Convert.ToInt32(data["is_onceflg"]);
		// panel_idx is optional and defaults to 0 when absent. The other keys are read without a
		// presence check.
		this.panelIdx = (data.Contains("panel_idx")) ? System.Convert.ToInt32(data["panel_idx"]) : 0;

        this.battleTypeIdList = new List<int>();
        // battleCount decides how many keys are read. With battleCount 3, the loop reads
        // "battle0_type_id", "battle1_type_id" and "battle2_type_id", so list index i holds the
        // type of battle i. A count of 0 gives an empty list.
        for (int i = 0;i < this.battleCount;i++)
        {
            this.battleTypeIdList.Add(System.Convert.ToInt32(data["battle" + i + "_type_id"]));
        }
    }
}

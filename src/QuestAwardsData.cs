/*
 * Turns a quest reward response into typed data. QuestAwardsData reads exp, credit, gacha point
 * and bonus, and passes each element of "weapons" to QuestAwardWeaponData. That class also asks
 * the weapon history on the RootManager scene object whether the weapon is new.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Mobage;

public class QuestAwardWeaponData
{
    public int src;
    public int weaponId;
    public string pocketId;

    public bool isNew;

    public void ParseData(IDictionary data)
    {
        this.src = System.Convert.ToInt32(data["src"]);
        this.weaponId = System.Convert.ToInt32(data["weapon_id"]);
        this.pocketId = System.Convert.ToString(data["pocket_id"]);

        // The RootManager object is looked up by name on every call, so parsing needs that object
        // in the loaded scene.
        RootManager mRoot = GameObject.Find("RootManager").GetComponent<RootManager>();
        this.isNew = mRoot.data.weaponHistoryData.isNew(this.weaponId);
    }
}

public class QuestAwardsData : IResponse
{
    public int exp;
    public int credit;
    public int gachaPoint;

    public int bonus;

    public int questType;
    public int questId;

    public int result;
    public List<QuestAwardWeaponData> weapons = new List<QuestAwardWeaponData>();

    public void ParseData(IDictionary data)
    {
        this.exp = System.Convert.ToInt32(data["exp"]);
        this.credit = System.Convert.ToInt32(data["credit"]);
        this.gachaPoint = System.Convert.ToInt32(data["gacha_point"]);

        // "weapons" must be a list of dictionaries, and an empty list leaves weapons empty.
        // Entries are appended in response order.
        IList ws = (IList)data["weapons"];
        foreach(IDictionary w in ws)
        {
            QuestAwardWeaponData wData = new QuestAwardWeaponData();
            wData.ParseData(w);
            this.weapons.Add(wData);
        }

        this.bonus = System.Convert.ToInt32(data["bonus"]);
    }
}

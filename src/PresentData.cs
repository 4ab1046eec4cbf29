/*
 * Turns one present entry from a server dictionary into typed objects. PresentData reads the
 * header fields and walks the "attach" dictionary, making one PresentAttachData per key. It hands
 * each weapon entry to PresentWeaponData.ParseData. Counted rewards land in value and weapon
 * rewards in the weapons list. Any other key still yields an attachment with only its type set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Mobage;

public class PresentData
{
    public int id;
    public string sender;
    public string message;
    /// <summary>
    /// Only ParseData fills this list, and it appends without clearing, so parsing twice into one
    /// instance keeps the first call's attachments.
    /// </summary>
    public List<PresentAttachData> attachList = new List<PresentAttachData>();
    public int isImportant;
    public int getTime;

    public void ParseData(IDictionary data)
    {
        id = System.Convert.ToInt32(data["id"]);
        sender = System.Convert.ToString(data["sender"]);
        message = System.Convert.ToString(data["message"]);
        // When "attach" holds something other than a dictionary, no attachments are made, but the
        // fields after this block are still read.
        if(data["attach"] is IDictionary) {
            IDictionary attach = (IDictionary)data["attach"];
            ICollection keys = attach.Keys;
            foreach(string key in keys) {
                PresentAttachData attachData = new PresentAttachData();
                attachData.type = key;
                switch(key) {
                case "CREDIT":
                case "GACHAPOINT":
                case "GACHATICKET":
                case "ONIGIRI":
                case "CONTINUETICKET":
                    attachData.value = System.Convert.ToInt32(attach[key]);
                    break;
                case "WEAPON":
                    // The weapon value must be a list of dictionaries, and each one becomes an
                    // entry in this attachment's weapons. The attachment's value stays 0.
                    IList weapons = (IList)attach[key];
                    foreach(IDictionary weapon in weapons) {
                        PresentWeaponData weaponData = new PresentWeaponData();
                        weaponData.ParseData(weapon);
                        attachData.weapons.Add(weaponData);
                    }
                    break;
                default:
                    break;
                }
                this.attachList.Add(attachData);
            }
        }
        this.isImportant = System.Convert.ToInt32(data["is_important"]);
        this.getTime = System.Convert.ToInt32(data["get_time"]);
    }
}

public class PresentAttachData
{
    public List<PresentWeaponData> weapons = new List<PresentWeaponData>();
    public string type;
    public int value;
}

public class PresentWeaponData
{
    public int weaponId;
    public int level;
    public int exp;

    public void ParseData(IDictionary data)
    {
        this.weaponId = System.Convert.ToInt32(data["weapon_id"]);
        this.level = System.Convert.ToInt32(data["level"]);
        this.exp = System.Convert.ToInt32(data["exp"]);
    }
}

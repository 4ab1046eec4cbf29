/*
 * Holds the player's session state as received from the server: identifiers, profile and status
 * objects, lists of weapons, decks, presents and schedules, and per-quest result data. The two
 * parse methods rebuild the current and the next bonus lists from a dictionary keyed by reward
 * type, and each key produces exactly one PresentAttachData entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DataManager 
{
	public int env; // 送信先サーバ環境
	public string mobageId;
	public string userId;
	public string inviteCode;
	
	public int loginBonus;
	public int inviteCount;
	public List<PresentAttachData> bonus = new List<PresentAttachData>();
	public List<PresentAttachData> nextBonus = new List<PresentAttachData>();
	
	public ProfileData profile = new ProfileData();
	public UserStatusData userStatus = new UserStatusData();
	public WeaponPocketList weaponPocketList = new WeaponPocketList();
	public WeaponHistoryData weaponHistoryData = new WeaponHistoryData();
	public QuestHistoryData questHistoryData = new QuestHistoryData();
	public EventQuestHistoryData eventQuestHistoryData = new EventQuestHistoryData();
	public DeckList deckList = new DeckList();
	public PresentList presentList = new PresentList();
	public GachaScheduleList gachaScheduleList = new GachaScheduleList();
	public EventScheduleList eventScheduleList = new EventScheduleList();
	public TipsDataList tips = new TipsDataList();
	
	/// <summary>
	/// Unlike the collections above, these start null and are assigned elsewhere; NavigationManager
	/// reads questStartData when it enters GameScene.
	/// </summary>
	public QuestStatusData questStatusData;
	public QuestStartData questStartData;
	public QuestAwardsData questAwardsData;
	
	public ComposeAwardData composeAwardData;
	public List<GachaAwardWeaponData> gachaAwardWeaponDataList;
	
	public UIAtlas iconAtlas;
	
	public DataManager()
	{
		
	}
	
	/// <summary>
	/// Clears bonus first, so a null dictionary leaves it empty. Countable reward types store an
	/// integer value, WEAPON expects a list of dictionaries that are each parsed into a
	/// PresentWeaponData, and any other key is still added with only its type set. Example:
	/// {CREDIT: 100, WEAPON: [w1, w2]} yields two entries, one with value 100 and one holding two
	/// weapons.
	/// </summary>
	public void ParseBonusData(IDictionary data)
	{
		bonus.Clear();
		
		if (data != null)
		{
			foreach (string key in data.Keys)
			{
				// This local shadows the bonus field, which is why the add below uses this.bonus.
				PresentAttachData bonus = new PresentAttachData();
				bonus.type = key;
				Debug.Log("DataManager.ParseBonusData : " + key);
				
				switch (key)
				{
				case "CREDIT":
				case "GACHAPOINT":
				case "GACHATICKET":
				case "ONIGIRI":
				case "CONTINUETICKET":
					// Convert.ToInt32 accepts boxed numbers or numeric strings and throws on
					// values that cannot be converted.
					bonus.value = System.Convert.ToInt32(data[key]);
					break;
				case "WEAPON":
					foreach(IDictionary obj in (IList)data[key])
					{
						PresentWeaponData weapon = new PresentWeaponData();
						weapon.ParseData(obj);
						bonus.weapons.Add(weapon);	
					}
					break;
				}
				
				this.bonus.Add(bonus);
				
			}
		}
	}
	
	
	/// <summary>
	/// Same parsing as ParseBonusData, but the results go into nextBonus.
	/// </summary>
	public void ParseNextBonusData(IDictionary data)
	{
		nextBonus.Clear();
		
		if (data != null)
		{
			foreach (string key in data.Keys)
			{
				PresentAttachData bonus = new PresentAttachData();
				bonus.type = key;
				Debug.Log("DataManager.ParseNextBonusData : " + key);
				
				switch (key)
				{
				case "CREDIT":
				case "GACHAPOINT":
				case "GACHATICKET":
				case "ONIGIRI":
				case "CONTINUETICKET":
					bonus.value = System.Convert.ToInt32(data[key]);
					break;
				case "WEAPON":
					foreach(IDictionary obj in (IList)data[key])
					{
						PresentWeaponData weapon = new PresentWeaponData();
						weapon.ParseData(obj);
						bonus.weapons.Add(weapon);	
					}
					break;
				}

				this.nextBonus.Add(bonus);
			}
		}
	}

}

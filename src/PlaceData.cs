using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A place on an area map and the quests played there, in order.
/// </summary>
public class PlaceData
{
	public int id;

	public string name;

	public List<QuestData> questList = new List<QuestData>();

	// JSON: {"id":1,"name":"...","quest_list":"1,2,3"}; quest ids of the quest master, which must
	// be parsed first; unknown ids are skipped.
	public void ParseData(IDictionary data)
	{
		id = Convert.ToInt32(data["id"]);
		name = Convert.ToString(data["name"]);
		RootManager rootManager = GameObject.Find("RootManager").GetComponent<RootManager>();
		questList.Clear();
		foreach (string questId in Convert.ToString(data["quest_list"]).Split(','))
		{
			QuestData quest = (questId.Trim().Length > 0) ? rootManager.masterData.quest.GetQuestDataById(Convert.ToInt32(questId)) : null;
			if (quest != null)
			{
				questList.Add(quest);
			}
		}
	}

	/// <summary>
	/// Whether the quest is one of this place's.
	/// </summary>
	public bool HasClearedQuestId(int questId)
	{
		return questList.Exists(item => item.id == questId);
	}

	/// <summary>
	/// Open once any of its quests can be played, i.e. the quest that quest needs is cleared
	/// (need id 0 is always cleared).
	/// </summary>
	public bool isOpened(QuestHistoryData history)
	{
		return questList.Exists(item => history.isCleared(item.needClearQuestId));
	}

	public bool isCleared(QuestHistoryData history)
	{
		return questList.TrueForAll(item => history.isCleared(item.id));
	}
}

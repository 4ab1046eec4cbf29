using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An area of a world and its places, in order. Which places are open follows the player's
/// cleared quests.
/// </summary>
public class AreaData
{
	public int id;

	public string name;

	public List<PlaceData> placeList = new List<PlaceData>();

	// JSON: {"id":1,"name":"...","place_list":"1,2"}; place ids of the place master, which must be
	// parsed first; unknown ids are skipped.
	public void ParseData(IDictionary data)
	{
		id = Convert.ToInt32(data["id"]);
		name = Convert.ToString(data["name"]);
		RootManager rootManager = GameObject.Find("RootManager").GetComponent<RootManager>();
		placeList.Clear();
		foreach (string placeId in Convert.ToString(data["place_list"]).Split(','))
		{
			PlaceData place = null;
			if (placeId.Trim().Length > 0)
			{
				place = rootManager.masterData.place.list.Find(item => item.id == Convert.ToInt32(placeId));
			}
			if (place != null)
			{
				placeList.Add(place);
			}
		}
	}

	/// <summary>
	/// The places the player can enter: those with a quest whose needed quest is cleared.
	/// </summary>
	public List<PlaceData> GetCurrentPlaceListByClearedId()
	{
		QuestHistoryData history = GetQuestHistory();
		return placeList.FindAll(item => item.isOpened(history));
	}

	/// <summary>
	/// Whether the area is reachable, i.e. has an open place.
	/// </summary>
	public bool ContainsClearedQuestId()
	{
		return GetCurrentPlaceListByClearedId().Count > 0;
	}

	/// <summary>
	/// Every quest of every place cleared; an area without places counts as cleared.
	/// </summary>
	public bool isAreaCleared()
	{
		QuestHistoryData history = GetQuestHistory();
		return placeList.TrueForAll(item => item.isCleared(history));
	}

	/// <summary>
	/// Whether the quest belongs to this area.
	/// </summary>
	public bool GetAgreeAreaID(int questId)
	{
		return placeList.Exists(item => item.HasClearedQuestId(questId));
	}

	private QuestHistoryData GetQuestHistory()
	{
		return GameObject.Find("RootManager").GetComponent<RootManager>().data.questHistoryData;
	}
}

/*
 * Describes a world and its areas. ParseData reads the basic fields and resolves the
 * comma-separated area_list into AreaData records from master data through RootManager. The query
 * methods then filter or scan that list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorldData
{
	public int id;
	public string name;
	public string description;
	/// <summary>
	/// ParseData appends to this list without clearing it.
	/// </summary>
	public List<AreaData> areaList = new List<AreaData>();

	public void ParseData(IDictionary data)
	{
		// パラメータ取得
		id = System.Convert.ToInt32(data["id"]);
		name = System.Convert.ToString(data["name"]);
		description = System.Convert.ToString(data["description"]);

		// リストの取得
		RootManager rootManager = GameObject.Find("RootManager").GetComponent<RootManager>();
		// Example: "3,4,5" splits into three ids, and each one is looked up in order.
		string[] list = System.Convert.ToString(data["area_list"]).Split(","[0]);
		foreach(string areaidStr in list) areaList.Add(rootManager.masterData.area.GetAreaDataById(System.Convert.ToInt32(areaidStr)));
		
	}
	public List<AreaData> GetCurrentAreaListByClearedId()
	{
		return areaList.FindAll(delegate(AreaData item) {
			return item.ContainsClearedQuestId();
		});
	}

	/// <summary>
	/// True when every area reports cleared; an empty list also gives true, because 0 == 0.
	/// </summary>
	public bool isWorldCleaded()
	{
		return areaList.FindAll(delegate(AreaData item) {
			return item.isAreaCleared();
		}).Count == areaList.Count;
	}
	
	
	/// <summary>
	/// Stops at the first area whose GetAgreeAreaID returns true; with no match or no areas it
	/// returns false.
	/// </summary>
	public bool GetCurrentWorldID(int questid)
	{
		bool result = false;
		foreach (AreaData item in  areaList)
		{
			result = item.GetAgreeAreaID(questid);
			if(result)break;
		}
		return result;
	}
}

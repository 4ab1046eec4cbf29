/*
 * Holds a unit art definition. ParseData fills it from a dictionary and resolves its result ids
 * into ArtResultData objects through the root manager's master data. GetEnhancementDataList turns
 * those results into leader enhancements, which the quest status uses as starting buffs. Clone
 * copies the definition for separate use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnitArtData
{
	
	/// <summary>
	/// ParseData does not set this; Clone copies it and GetEnhancementDataList stamps it onto each
	/// enhancement it creates.
	/// </summary>
	public string pocketId;
	
	public int id;
	
	public string name;
	
	public string description;
	
	public int artFamilyId;
	
	public int artRank;
	
	public int resultId0;
	
	public int resultId1;
	
	public int resultId2;
	
	public int resultId3;
	
	public int resultId4;
	
	public int resultId5;
	
	public int resultId6;
	
	public int resultId7;
	
	public int resultId8;
	
	public int resultId9;

	public List<ArtResultData> results = new List<ArtResultData>();
	
	public int artTypeId;
	
	public int level;
	
	public int levelupRate;
	
	public int nextArtId;
	
	public int rechargeTurn;
	
	public int needZanPt;
	
	public int needTotsuPt;
	
	public int needSaiPt;
	
	public int needGekiPt;
	
	public string dispName;
	
	public int initialRechargeturn;
	
	public UnitArtData()
	{
		
	}

	/// <summary>
	/// The point-cost keys map by colour: red to Zan, green to Totsu, blue to Sai and yellow to
	/// Geki. In the display name, each "&lt;br&gt;" becomes a newline.
	/// </summary>
	public void ParseData(IDictionary data)
	{
		id = Convert.ToInt32(data["id"]);
		name = Convert.ToString(data["name"]);
		description = Convert.ToString(data["description"]);
		artFamilyId = Convert.ToInt32(data["art_family_id"]);
		artRank = Convert.ToInt32(data["art_rank"]);
		resultId0 = Convert.ToInt32(data["result_id0"]);
		resultId1 = Convert.ToInt32(data["result_id1"]);
		resultId2 = Convert.ToInt32(data["result_id2"]);
		resultId3 = Convert.ToInt32(data["result_id3"]);
		resultId4 = Convert.ToInt32(data["result_id4"]);
		resultId5 = Convert.ToInt32(data["result_id5"]);
		resultId6 = Convert.ToInt32(data["result_id6"]);
		resultId7 = Convert.ToInt32(data["result_id7"]);
		resultId8 = Convert.ToInt32(data["result_id8"]);
		resultId9 = Convert.ToInt32(data["result_id9"]);
		artTypeId = Convert.ToInt32(data["art_type_id"]);
		level = Convert.ToInt32(data["level"]);
		levelupRate = Convert.ToInt32(data["levelup_rate"]);
		rechargeTurn = Convert.ToInt32(data["recharge_turn"]);
		nextArtId = Convert.ToInt32(data["next_art_id"]);
		needZanPt = Convert.ToInt32(data["need_red_pt"]);
		needTotsuPt = Convert.ToInt32(data["need_green_pt"]);
		needSaiPt = Convert.ToInt32(data["need_blue_pt"]);
		needGekiPt = Convert.ToInt32(data["need_yellow_pt"]);
		dispName = Convert.ToString(data["disp_name"]).Replace("<br>", "\n");
		initialRechargeturn = Convert.ToInt32(data["initial_recharge_turn"]);
		// Requires the RootManager scene object and its master data to be loaded. Each positive
		// result id, checked in order 0 to 9, appends its lookup result to results, and results is
		// not cleared first.
		RootManager root = GameObject.Find("RootManager").GetComponent<RootManager>();
		if (resultId0 > 0) results.Add(root.masterData.artResult.GetArtResultDataById(resultId0));
		if (resultId1 > 0) results.Add(root.masterData.artResult.GetArtResultDataById(resultId1));
		if (resultId2 > 0) results.Add(root.masterData.artResult.GetArtResultDataById(resultId2));
		if (resultId3 > 0) results.Add(root.masterData.artResult.GetArtResultDataById(resultId3));
		if (resultId4 > 0) results.Add(root.masterData.artResult.GetArtResultDataById(resultId4));
		if (resultId5 > 0) results.Add(root.masterData.artResult.GetArtResultDataById(resultId5));
		if (resultId6 > 0) results.Add(root.masterData.artResult.GetArtResultDataById(resultId6));
		if (resultId7 > 0) results.Add(root.masterData.artResult.GetArtResultDataById(resultId7));
		if (resultId8 > 0) results.Add(root.masterData.artResult.GetArtResultDataById(resultId8));
		if (resultId9 > 0) results.Add(root.masterData.artResult.GetArtResultDataById(resultId9));
	}

	/// <summary>
	/// Creates one Leader enhancement per result, tagged with pocketId and the current Unix time in
	/// seconds. Each entry reads the clock separately, so a call that spans a second boundary can
	/// produce different timestamps, which matters to AddEnhancementData's timestamp comparison.
	/// </summary>
	public List<EnhancementData> GetEnhancementDataList()
	{
		List<EnhancementData> enhancements = new List<EnhancementData>();
		foreach (ArtResultData ard in results)
		{
			EnhancementData e = ard.GetEnhancementData(EnhancementData.ArtType.Leader);
			e.pocketId = pocketId;
			e.timestamp = Convert.ToInt32(DateUtil.GetTimeStampSeconds());
			enhancements.Add(e);
		}
		return enhancements;
	}

	/// <summary>
	/// Copies every field; the new results list holds the same ArtResultData objects rather than
	/// copies of them.
	/// </summary>
	public UnitArtData Clone()
	{
		UnitArtData clone = new UnitArtData();
		clone.pocketId = pocketId;
		clone.id = id;
		clone.name = name;
		clone.description = description;
		clone.artFamilyId = artFamilyId;
		clone.artRank = artRank;
		clone.resultId0 = resultId0;
		clone.resultId1 = resultId1;
		clone.resultId2 = resultId2;
		clone.resultId3 = resultId3;
		clone.resultId4 = resultId4;
		clone.resultId5 = resultId5;
		clone.resultId6 = resultId6;
		clone.resultId7 = resultId7;
		clone.resultId8 = resultId8;
		clone.resultId9 = resultId9;
		clone.artTypeId = artTypeId;
		clone.level = level;
		clone.levelupRate = levelupRate;
		clone.rechargeTurn = rechargeTurn;
		clone.nextArtId = nextArtId;
		clone.needZanPt = needZanPt;
		clone.needTotsuPt = needTotsuPt;
		clone.needSaiPt = needSaiPt;
		clone.needGekiPt = needGekiPt;
		clone.dispName = dispName;
		clone.initialRechargeturn = initialRechargeturn;
		for (int i = 0; i < results.Count; i++)
		{
			clone.results.Add(results[i]);
		}
		return clone;
	}

}

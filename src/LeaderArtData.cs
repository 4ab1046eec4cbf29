using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Leader art master record: the effects the deck leader's art gives for a whole quest.
/// </summary>
public class LeaderArtData
{
	public int id;

	public string name;

	public string description;

	public List<ArtResultData> results = new List<ArtResultData>();

	// JSON: {"id":1,"name":"...","description":"...","result_id0":3,...,"result_id9":0}; the
	// result keys are optional; ids of 0 or below, or unknown, are skipped. Needs the art result master.
	public void ParseData(IDictionary data)
	{
		id = Convert.ToInt32(data["id"]);
		name = Convert.ToString(data["name"]);
		description = Convert.ToString(data["description"]);
		RootManager root = GameObject.Find("RootManager").GetComponent<RootManager>();
		for (int i = 0; i < 10; i++)
		{
			string key = "result_id" + i;
			int resultId = data.Contains(key) ? Convert.ToInt32(data[key]) : 0;
			ArtResultData result = (resultId > 0) ? root.masterData.artResult.GetArtResultDataById(resultId) : null;
			if (result != null)
			{
				results.Add(result);
			}
		}
	}

	/// <summary>
	/// New leader entries, one per result, stamped with the current second.
	/// </summary>
	public List<EnhancementData> GetEnhancementDataList()
	{
		List<EnhancementData> enhancements = new List<EnhancementData>();
		int timestamp = Convert.ToInt32(DateUtil.GetTimeStampSeconds());
		foreach (ArtResultData ard in results)
		{
			EnhancementData e = ard.GetEnhancementData(EnhancementData.ArtType.Leader);
			e.timestamp = timestamp;
			enhancements.Add(e);
		}
		return enhancements;
	}
}

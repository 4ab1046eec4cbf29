using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TipsDataList
{
	public List<TipsData> list = new List<TipsData>();

	// [{"id":1,"category":"...","title":"...","message":"..."}, ...]
	public void ParseData(IList data)
	{
		list = new List<TipsData>();
		foreach (IDictionary d in data)
		{
			TipsData tips = new TipsData();
			tips.ParseData(d);
			list.Add(tips);
		}
	}

	/// <summary>
	/// Any one tip, each as likely; null when there are none.
	/// </summary>
	public TipsData GetRandamTips()
	{
		if (list.Count == 0) return null;
		return list[Random.Range(0, list.Count)];
	}
}

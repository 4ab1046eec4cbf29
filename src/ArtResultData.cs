using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One effect of an art, as the master table defines it; GetEnhancementData makes the live entry.
/// </summary>
public class ArtResultData
{
	public int id;

	/// <summary>
	/// Effect code, see EnhancementData.EnhancementType.
	/// </summary>
	public int type;

	public int timingType;

	public int target;

	public int attr;

	public int ratio;

	public int sec;

	public int turn;

	public int iconType;

	public int processType;

	// JSON: {"id":1,"type":1001000,"timing_type":1,"target":0,"attr":1,"ratio":150,"sec":0,"turn":3,
	// "icon_type":2,"process_type":1}
	public void ParseData(IDictionary data)
	{
		id = Convert.ToInt32(data["id"]);
		type = Convert.ToInt32(data["type"]);
		timingType = Convert.ToInt32(data["timing_type"]);
		target = Convert.ToInt32(data["target"]);
		attr = Convert.ToInt32(data["attr"]);
		ratio = Convert.ToInt32(data["ratio"]);
		sec = Convert.ToInt32(data["sec"]);
		turn = Convert.ToInt32(data["turn"]);
		iconType = Convert.ToInt32(data["icon_type"]);
		processType = Convert.ToInt32(data["process_type"]);
	}

	/// <summary>
	/// A new entry each call, so counting its turns down leaves the master row as it is.
	/// </summary>
	public EnhancementData GetEnhancementData(int artType)
	{
		EnhancementData e = new EnhancementData();
		e.artType = artType;
		e.type = type;
		e.timingType = timingType;
		e.target = target;
		e.attr = attr;
		e.ratio = ratio;
		e.sec = sec;
		e.turn = turn;
		e.iconType = iconType;
		e.processType = processType;
		return e;
	}
}

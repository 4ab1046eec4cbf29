using System;
using System.Collections;

/// <summary>
/// One effect of an art, as the master table defines it; GetEnhancementData makes the live entry.
/// </summary>
public class ArtResultData : ArtEffectData
{
	public int id;

	// JSON: {"id":1,"type":1001000,"timing_type":1,"target":0,"attr":1,"ratio":150,"sec":0,"turn":3,
	// "icon_type":2,"process_type":1}
	public void ParseData(IDictionary data)
	{
		id = Convert.ToInt32(data["id"]);
		ParseEffect(data);
	}

	/// <summary>
	/// A new entry each call, so counting its turns down leaves the master row as it is.
	/// </summary>
	public EnhancementData GetEnhancementData(int artType)
	{
		EnhancementData e = new EnhancementData();
		e.artType = artType;
		CopyEffectTo(e);
		return e;
	}
}

using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One effect of a leader or unit art while a quest runs: a buff held by the player or an enemy,
/// counted down by turn, or an action played once. Made by ArtResultData.GetEnhancementData and
/// saved with the quest state.
/// </summary>
public class EnhancementData : ArtEffectData
{
	/// <summary>
	/// Which kind of art made the entry.
	/// </summary>
	public static class ArtType
	{
		public const int Leader = 1;
	}

	/// <summary>
	/// When an entry is applied; Recovery entries are read again whenever the stats are rebuilt.
	/// </summary>
	public static class TimingType
	{
		public const int Recovery = 1;
	}

	/// <summary>
	/// Effect codes of the art result table that the client handles itself.
	/// </summary>
	public static class EnhancementType
	{
		public const int ZanHp = 1001000;
		public const int TotsuHp = 1002000;
		public const int SaiHp = 1003000;
		public const int GekiHp = 1004000;
		public const int TargetZan = 2001000;
		public const int TargetTotsu = 2002000;
		public const int TargetSai = 2003000;
		public const int TargetGeki = 2004000;
		public const int TargetZanTotsuSaiGeki = 2005000;
		public const int TimeLimit = 3001000;
		/// <summary>
		/// Delays an enemy's attack by the entry's turn count.
		/// </summary>
		public const int AddTurn = 7006000;
	}

	public int artType;

	public string pocketId;

	/// <summary>
	/// Second the entry was made; entries made together share it.
	/// </summary>
	public int timestamp;

	public int GetProcessType()
	{
		return processType;
	}

	// JSON: {"art_type":1,"type":1001000,"timing_type":1,"target":0,"attr":1,"ratio":150,"sec":0,
	// "turn":3,"icon_type":2,"process_type":1,"pocket_id":"p1","timestamp":1700000000}
	public void ParseData(IDictionary data)
	{
		artType = Convert.ToInt32(data["art_type"]);
		ParseEffect(data);
		pocketId = data.Contains("pocket_id") ? data["pocket_id"] as string : null;
		timestamp = data.Contains("timestamp") ? Convert.ToInt32(data["timestamp"]) : 0;
	}

	/// <summary>
	/// The keys ParseData reads, so a saved entry parses back equal.
	/// </summary>
	public Hashtable ToHashtable()
	{
		Hashtable hash = new Hashtable();
		hash.Add("art_type", artType);
		hash.Add("type", type);
		hash.Add("timing_type", timingType);
		hash.Add("target", target);
		hash.Add("attr", attr);
		hash.Add("ratio", ratio);
		hash.Add("sec", sec);
		hash.Add("turn", turn);
		hash.Add("icon_type", iconType);
		hash.Add("process_type", processType);
		hash.Add("pocket_id", pocketId);
		hash.Add("timestamp", timestamp);
		return hash;
	}

	public EnhancementData Clone()
	{
		EnhancementData clone = new EnhancementData();
		clone.artType = artType;
		CopyEffectTo(clone);
		clone.pocketId = pocketId;
		clone.timestamp = timestamp;
		return clone;
	}
}

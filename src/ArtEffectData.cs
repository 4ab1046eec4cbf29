using System;
using System.Collections;

/// <summary>
/// The fields of an art effect that an art result row and the live EnhancementData made from it share.
/// </summary>
public class ArtEffectData
{
	/// <summary>
	/// Effect code, see EnhancementData.EnhancementType.
	/// </summary>
	public int type;

	public int timingType;

	/// <summary>
	/// 0: one enemy, 1: all enemies.
	/// </summary>
	public int target;

	/// <summary>
	/// Attribute the effect works on: 1 zan, 2 totsu, 3 sai, 4 geki.
	/// </summary>
	public int attr;

	/// <summary>
	/// Percent, e.g. 150 makes a stat one and a half times its base.
	/// </summary>
	public int ratio;

	public int sec;

	/// <summary>
	/// Turns left; 0 ends the entry at the next turn change.
	/// </summary>
	public int turn;

	public int iconType;

	/// <summary>
	/// How UnitArtComponent runs the entry: 1 keep as buff, 10 play effect, 11 both, 20 play break,
	/// 21 both.
	/// </summary>
	public int processType;

	// JSON: {"type":1001000,"timing_type":1,"target":0,"attr":1,"ratio":150,"sec":0,"turn":3,"icon_type":2,
	// "process_type":1}
	protected void ParseEffect(IDictionary data)
	{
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

	protected void CopyEffectTo(ArtEffectData to)
	{
		to.type = type;
		to.timingType = timingType;
		to.target = target;
		to.attr = attr;
		to.ratio = ratio;
		to.sec = sec;
		to.turn = turn;
		to.iconType = iconType;
		to.processType = processType;
	}
}

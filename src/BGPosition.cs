using System;
using System.Collections;

/// <summary>
/// Scroll offsets of one battle background layer, saved with the quest state.
/// </summary>
public class BGPosition
{
	public float subX1;

	public float subX2;

	// JSON: {"sub_x1":-240,"sub_x2":-959}
	public void ParseData(IDictionary data)
	{
		subX1 = Convert.ToSingle(data["sub_x1"]);
		subX2 = Convert.ToSingle(data["sub_x2"]);
	}

	public Hashtable ToHashtable()
	{
		Hashtable hash = new Hashtable();
		hash.Add("sub_x1", subX1);
		hash.Add("sub_x2", subX2);
		return hash;
	}

	public BGPosition Clone()
	{
		BGPosition clone = new BGPosition();
		clone.subX1 = subX1;
		clone.subX2 = subX2;
		return clone;
	}
}

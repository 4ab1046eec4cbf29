using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One enemy's live state in a quest: hp, turns until it attacks, and the art effects on it.
/// </summary>
public class EnemyStatusData
{
	public int id;

	public int hp;

	/// <summary>
	/// Turns left until the enemy attacks.
	/// </summary>
	public int turn;

	public List<EnhancementData> enhancements = new List<EnhancementData>();

	// JSON: {"id":61,"hp":300,"turn":2,"enhancements":[EnhancementData, ...]}
	public void ParseData(IDictionary data)
	{
		id = Convert.ToInt32(data["id"]);
		hp = Convert.ToInt32(data["hp"]);
		turn = Convert.ToInt32(data["turn"]);
		enhancements.Clear();
		if (data.Contains("enhancements"))
		{
			foreach (IDictionary e in (IList)data["enhancements"])
			{
				EnhancementData enhancement = new EnhancementData();
				enhancement.ParseData(e);
				enhancements.Add(enhancement);
			}
		}
	}

	public Hashtable ToHashtable()
	{
		Hashtable[] hashes = new Hashtable[enhancements.Count];
		for (int i = 0; i < enhancements.Count; i++)
		{
			hashes[i] = enhancements[i].ToHashtable();
		}
		Hashtable hash = new Hashtable();
		hash.Add("id", id);
		hash.Add("hp", hp);
		hash.Add("turn", turn);
		hash.Add("enhancements", hashes);
		return hash;
	}

	/// <summary>
	/// Deep copy: the entries are cloned too.
	/// </summary>
	public EnemyStatusData Clone()
	{
		EnemyStatusData clone = new EnemyStatusData();
		clone.id = id;
		clone.hp = hp;
		clone.turn = turn;
		for (int i = 0; i < enhancements.Count; i++)
		{
			clone.enhancements.Add(enhancements[i].Clone());
		}
		return clone;
	}

	/// <summary>
	/// Keeps its own copy, since one art's entry is given to every enemy and each counts its turns
	/// down on its own; an entry of the same type is replaced rather than stacked. AddTurn delays
	/// the attack by the entry's turns.
	/// </summary>
	public void AddEnhancementData(EnhancementData enhancement)
	{
		EnhancementData e = enhancement.Clone();
		enhancements.RemoveAll(item => item.type == e.type);
		enhancements.Add(e);
		if (e.type == EnhancementData.EnhancementType.AddTurn)
		{
			turn += e.turn;
		}
	}

	/// <summary>
	/// A new list; removing from it leaves enhancements as they are.
	/// </summary>
	public List<EnhancementData> GetEnhancementDataListByTiming(int timing)
	{
		return enhancements.FindAll(item => item.timingType == timing);
	}
}

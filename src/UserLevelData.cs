/*
 * Holds one row of the user-level table: its id, the experience it needs, and the maximum action
 * points and deck cost it allows, all read from a dictionary by ParseData.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class UserLevelData
{
	
	public int id;
	
	public int needExp;
	
	public int maxActPoint;
	
	public int maxDeckCost;
	
	public UserLevelData()
	{
	}
	
	public void ParseData(IDictionary data)
	{
		id = Convert.ToInt32(data["id"]);
		needExp = Convert.ToInt32(data["need_exp"]);
		maxActPoint = Convert.ToInt32(data["max_act_point"]);
		maxDeckCost = Convert.ToInt32(data["max_deck_cost"]);
	}
	
}

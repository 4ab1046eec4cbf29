using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One battle of a started quest: its enemies and the treasure the drop enemy leaves. The battle
/// type and the share of exp and credit are set by QuestStartData, not read here.
/// </summary>
public class BattleData
{
	public int battleTypeId;

	public int awardExp;

	public int awardCredit;

	public int goldDrop;

	public int silverDrop;

	public int bronzeDrop;

	public List<QuestEnemyData> enemies = new List<QuestEnemyData>();

	// JSON: {"gold_drop":0,"silver_drop":1,"bronze_drop":2,"enemies":[{"enemy_id":61,"level":1,"init_turn":2}, ...]}
	public void ParseData(IDictionary data)
	{
		goldDrop = Convert.ToInt32(data["gold_drop"]);
		silverDrop = Convert.ToInt32(data["silver_drop"]);
		bronzeDrop = Convert.ToInt32(data["bronze_drop"]);
		enemies.Clear();
		foreach (IDictionary e in (IList)data["enemies"])
		{
			QuestEnemyData enemy = new QuestEnemyData();
			enemy.ParseData(e);
			enemies.Add(enemy);
		}
	}
}

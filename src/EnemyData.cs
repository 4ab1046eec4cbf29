using System;
using System.Collections;

/// <summary>
/// Enemy master record; QuestEnemyData grows its stats by level through the growth table.
/// </summary>
public class EnemyData
{
	public int id;

	public string name;

	public string description;

	public int atkTypeId;

	public int hp;

	public int hpGrowthRate;

	public int atk;

	public int atkGrowthRate;

	public int def;

	public int defGrowthRate;

	public int growthId;

	/// <summary>
	/// Turns between its attacks.
	/// </summary>
	public int turn;

	/// <summary>
	/// 0: small enemy, 1: boss.
	/// </summary>
	public int drawTypeId;

	public int sizeId;

	// JSON: {"id":61,"name":"...","description":"...","atk_type_id":1,"hp":300,"hp_growth_rate":10,
	// "atk":40,"atk_growth_rate":2,"def":5,"def_growth_rate":1,"growth_id":1,"turn":2,
	// "draw_type_id":0,"size_id":1}
	public void ParseData(IDictionary data)
	{
		id = Convert.ToInt32(data["id"]);
		name = Convert.ToString(data["name"]);
		description = Convert.ToString(data["description"]);
		atkTypeId = Convert.ToInt32(data["atk_type_id"]);
		hp = Convert.ToInt32(data["hp"]);
		hpGrowthRate = Convert.ToInt32(data["hp_growth_rate"]);
		atk = Convert.ToInt32(data["atk"]);
		atkGrowthRate = Convert.ToInt32(data["atk_growth_rate"]);
		def = Convert.ToInt32(data["def"]);
		defGrowthRate = Convert.ToInt32(data["def_growth_rate"]);
		growthId = Convert.ToInt32(data["growth_id"]);
		turn = Convert.ToInt32(data["turn"]);
		drawTypeId = Convert.ToInt32(data["draw_type_id"]);
		sizeId = Convert.ToInt32(data["size_id"]);
	}
}

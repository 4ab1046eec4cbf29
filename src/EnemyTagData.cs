using System;
using System.Collections;

/// <summary>
/// Enemy tag master record.
/// </summary>
public class EnemyTagData
{
	public int id;

	public string name;

	// JSON: {"id":1,"name":"..."}
	public void ParseData(IDictionary data)
	{
		id = Convert.ToInt32(data["id"]);
		name = Convert.ToString(data["name"]);
	}
}

/*
 * Fills a tag's id and name from a dictionary entry.
 */
using UnityEngine;
using System.Collections;

public class WeaponTagData
{
	public int id;
	public string name;

	public void ParseData(IDictionary data)
	{
		id = System.Convert.ToInt32(data["id"]);
		name = (string)data["name"];
	}
}

/*
 * Holds one tip entry; ParseData copies its id, category, title and message from a dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class TipsData
{
	
	public int id;
	
	public string category;
	
	public string title;
	
	public string message;
	
	public TipsData()
	{
	}
	
	public void ParseData(IDictionary data)
	{
		id = Convert.ToInt32(data["id"]);
		category = Convert.ToString(data["category"]);
		title = Convert.ToString(data["title"]);
		message = Convert.ToString(data["message"]);
	}
	
}

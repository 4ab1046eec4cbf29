using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A quest clear bonus: the text of its alert and what it puts into the present box.
/// </summary>
public class BonusData
{
	public int id;

	public string title;

	public string message;

	public int credit;

	public int gachaPoint;

	public int gachaTicket;

	public int onigiri;

	public int continueTicket;

	/// <summary>
	/// Master weapon ids given.
	/// </summary>
	public List<int> weapons = new List<int>();

	// JSON: {"id":1,"title":"...","message":"...","credit":1000,"gacha_point":0,"gacha_ticket":1,
	// "onigiri":0,"continue_ticket":0,"weapons":"12,15"}; missing counts are 0, weapons may be "".
	public void ParseData(IDictionary data)
	{
		id = Convert.ToInt32(data["id"]);
		title = Convert.ToString(data["title"]);
		message = Convert.ToString(data["message"]);
		credit = data.Contains("credit") ? Convert.ToInt32(data["credit"]) : 0;
		gachaPoint = data.Contains("gacha_point") ? Convert.ToInt32(data["gacha_point"]) : 0;
		gachaTicket = data.Contains("gacha_ticket") ? Convert.ToInt32(data["gacha_ticket"]) : 0;
		onigiri = data.Contains("onigiri") ? Convert.ToInt32(data["onigiri"]) : 0;
		continueTicket = data.Contains("continue_ticket") ? Convert.ToInt32(data["continue_ticket"]) : 0;
		weapons.Clear();
		if (data.Contains("weapons"))
		{
			foreach (string weaponId in Convert.ToString(data["weapons"]).Split(','))
			{
				if (weaponId.Trim().Length > 0)
				{
					weapons.Add(Convert.ToInt32(weaponId));
				}
			}
		}
	}
}

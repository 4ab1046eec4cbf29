using System.Collections;

/// <summary>
/// A gacha open for a while, shown as a panel. The enable flags are 1 when that draw (single,
/// 11 or 22 in a row) is offered.
/// </summary>
public class GachaScheduleData
{
	public int id;
	public string name;
	public int panelTypeId;
	public string[] panels = new string[0];
	public string rateHtmlUrl;
	public int enableSingleLot;
	public int enable11SequenceLot;
	public int enable22SequenceLot;

	// {"id":1,"name":"...","panel_type_id":1,"panels":["p1.png"],"rate_html_url":"/gacha/rate1.html","enable_single_lot":1,"enable_11_sequence_lot":1,"enable_22_sequence_lot":0}
	public void ParseData(IDictionary data)
	{
		id = System.Convert.ToInt32(data["id"]);
		name = System.Convert.ToString(data["name"]);
		panelTypeId = System.Convert.ToInt32(data["panel_type_id"]);
		IList p = (IList)data["panels"];
		panels = new string[p.Count];
		for (int i = 0; i < p.Count; i++) panels[i] = System.Convert.ToString(p[i]);
		rateHtmlUrl = System.Convert.ToString(data["rate_html_url"]);
		enableSingleLot = System.Convert.ToInt32(data["enable_single_lot"]);
		enable11SequenceLot = System.Convert.ToInt32(data["enable_11_sequence_lot"]);
		enable22SequenceLot = System.Convert.ToInt32(data["enable_22_sequence_lot"]);
	}
}

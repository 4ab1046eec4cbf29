using System.Collections;

/// <summary>
/// The server's maintenance answer: start and end as unix seconds; isUrgent above 0 means the
/// end is not known.
/// </summary>
public class APIErrorData
{
	public double start;
	public double end;
	public int isUrgent;
	public string message;

	// {"start":1700000000,"end":1700003600,"is_urgent":0,"message":"..."}
	public void ParseData(IDictionary data)
	{
		start = System.Convert.ToDouble(data["start"]);
		end = System.Convert.ToDouble(data["end"]);
		isUrgent = System.Convert.ToInt32(data["is_urgent"]);
		message = System.Convert.ToString(data["message"]);
	}
}

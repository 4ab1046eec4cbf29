/*
 * Two master-data types implement IMasterData, but their list and dictionary ParseData overloads
 * ignore their input and store nothing.
 */
using System.Collections;

public class EventPlaceMasterData : IMasterData
{
	public EventPlaceMasterData ()
	{
	}
	
	public void ParseData(IList data){
	}
	
	public void ParseData(IDictionary data){
	}
}
public class EventScheduleMasterData : IMasterData
{
	public EventScheduleMasterData ()
	{
	}
	
	public void ParseData(IList data){
	}
	
	public void ParseData(IDictionary data){
	}
}

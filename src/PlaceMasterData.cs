using System.Collections;

/// <summary>
/// Place master table. Needs the quest table parsed first.
/// </summary>
public class PlaceMasterData : MasterTable<PlaceData>
{
	protected override PlaceData Parse(IDictionary data)
	{
		PlaceData item = new PlaceData();
		item.ParseData(data);
		return item;
	}

	protected override int Key(PlaceData item)
	{
		return item.id;
	}
}

using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Art result master table: the effects leader and unit arts are made of.
/// </summary>
public class ArtResultMasterData : IMasterData
{
	public List<ArtResultData> list = new List<ArtResultData>();

	// JSON: [row, ...], each row as ArtResultData.ParseData reads it.
	public void ParseData(IList data)
	{
		list.Clear();
		foreach (IDictionary row in data)
		{
			ParseData(row);
		}
	}

	// JSON: one row as ArtResultData.ParseData reads it; a row with the same id is replaced in place.
	public void ParseData(IDictionary data)
	{
		ArtResultData item = new ArtResultData();
		item.ParseData(data);
		int index = list.FindIndex(x => x.id == item.id);
		if (index >= 0)
		{
			list[index] = item;
		}
		else
		{
			list.Add(item);
		}
	}

	/// <summary>
	/// Returns null when no row has that id.
	/// </summary>
	public ArtResultData GetArtResultDataById(int id)
	{
		return list.Find(item => item.id == id);
	}
}

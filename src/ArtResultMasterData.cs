using System.Collections;

/// <summary>
/// Art result master table: the effects leader and unit arts are made of.
/// </summary>
public class ArtResultMasterData : MasterTable<ArtResultData>
{
	protected override ArtResultData Parse(IDictionary data)
	{
		ArtResultData item = new ArtResultData();
		item.ParseData(data);
		return item;
	}

	protected override int Key(ArtResultData item)
	{
		return item.id;
	}

	/// <summary>
	/// Returns null when no row has that id.
	/// </summary>
	public ArtResultData GetArtResultDataById(int id)
	{
		return Find(id);
	}
}

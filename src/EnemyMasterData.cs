using System.Collections;

/// <summary>
/// Enemy master table.
/// </summary>
public class EnemyMasterData : MasterTable<EnemyData>
{
	protected override EnemyData Parse(IDictionary data)
	{
		EnemyData item = new EnemyData();
		item.ParseData(data);
		return item;
	}

	protected override int Key(EnemyData item)
	{
		return item.id;
	}

	/// <summary>
	/// Returns null when no row has that id.
	/// </summary>
	public EnemyData GetEnemyDataById(int id)
	{
		return Find(id);
	}
}

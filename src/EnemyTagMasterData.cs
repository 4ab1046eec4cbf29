/*
 * Parse builds one EnemyTagData from each raw row, and Key hands its id to the MasterTable base.
 */
using System.Collections;

/// <summary>
/// Enemy tag master table.
/// </summary>
public class EnemyTagMasterData : MasterTable<EnemyTagData>
{
	protected override EnemyTagData Parse(IDictionary data)
	{
		EnemyTagData item = new EnemyTagData();
		item.ParseData(data);
		return item;
	}

	protected override int Key(EnemyTagData item)
	{
		return item.id;
	}
}

/*
 * Keys weapon tag rows by id, so reparsing a row replaces the one with that id in place.
 */
using System.Collections;

/// <summary>
/// Weapon tag master table.
/// </summary>
public class WeaponTagMasterData : MasterTable<WeaponTagData>
{
	protected override WeaponTagData Parse(IDictionary data)
	{
		WeaponTagData item = new WeaponTagData();
		item.ParseData(data);
		return item;
	}

	protected override int Key(WeaponTagData item)
	{
		return item.id;
	}
}

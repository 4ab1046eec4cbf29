using System.Collections;

/// <summary>
/// Weapon master table.
/// </summary>
public class WeaponMasterData : MasterTable<WeaponData>
{
	protected override WeaponData Parse(IDictionary data)
	{
		WeaponData item = new WeaponData();
		item.ParseData(data);
		return item;
	}

	protected override int Key(WeaponData item)
	{
		return item.id;
	}

	/// <summary>
	/// Returns null when no row has that id.
	/// </summary>
	public WeaponData GetWeaponDataById(int id)
	{
		return Find(id);
	}
}

using System.Collections;

/// <summary>
/// Evolution master table; one row per weapon that can evolve.
/// </summary>
public class EvolutionMasterData : MasterTable<EvolutionData>
{
	protected override EvolutionData Parse(IDictionary data)
	{
		EvolutionData item = new EvolutionData();
		item.ParseData(data);
		return item;
	}

	protected override int Key(EvolutionData item)
	{
		return item.id;
	}

	/// <summary>
	/// The evolution of a weapon, or null when that weapon cannot evolve.
	/// </summary>
	public EvolutionData GetEvolutionDataBySrcWeaponId(int srcWeaponId)
	{
		return list.Find(item => item.srcWeaponId == srcWeaponId);
	}
}

/*
 * Checks that DataManager.ParseBonusData replaces its bonus list. A null table empties it, and a
 * table yields one entry per key, typed by that key.
 */
using System.Collections;
using System.Collections.Generic;
using Xunit;

public class DataManagerTests
{
	[Fact]
	public void ParseBonusDataRebuildsTheListByKey()
	{
		DataManager data = new DataManager();
		data.bonus.Add(new PresentAttachData());
		data.ParseBonusData(null);
		Assert.Empty(data.bonus);

		Hashtable weapon = new Hashtable { { "weapon_id", 3 }, { "level", 2 }, { "exp", 40 } };
		data.ParseBonusData(new Hashtable {
			{ "CREDIT", 5L },
			{ "WEAPON", new ArrayList { weapon } },
			{ "OTHER", 9 },
		});

		Assert.Equal(3, data.bonus.Count);
		PresentAttachData credit = data.bonus.Find(b => b.type == "CREDIT");
		// The CREDIT value arrives as a long (5L) and is expected back as 5.
		Assert.Equal(5, credit.value);
		PresentAttachData weapons = data.bonus.Find(b => b.type == "WEAPON");
		Assert.Equal(3, weapons.weapons[0].weaponId);
		Assert.Equal(40, weapons.weapons[0].exp);
		PresentAttachData other = data.bonus.Find(b => b.type == "OTHER");
		// OTHER holds a plain int 9, yet its entry is expected with value 0 and no weapons.
		Assert.Equal(0, other.value);
		Assert.Empty(other.weapons);
	}
}

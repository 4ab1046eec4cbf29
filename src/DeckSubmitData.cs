/*
 * Holds the request payloads for deck operations: forming a deck, enhancement fusion, sale and
 * evolution fusion. Each derives from the empty DeckSubmitDataBase and carries session_data,
 * app_version and res_version plus its own weapon pocket ids.
 */
using System;
using UnityEngine;

public class DeckSubmitDataBase : UnityEngine.Object
{
}

public class DeckSubmitDataDeckHensei : DeckSubmitDataBase
{
	public DeckSubmitDataDeckHensei() : base()
	{
	}

	public int session_data;

	public int app_version;

	public int res_version;

	public int deck_id;

	/// <summary>
	/// A deck is given as one leader pocket id and three sub-weapon pocket ids.
	/// </summary>
	public string leader_weapon_pocket_id;

	public string sub_weapon_pocket_id0;

	public string sub_weapon_pocket_id1;

	public string sub_weapon_pocket_id2;
}

public class DeckSubmitDataKyoukaGousei : DeckSubmitDataBase
{
	public DeckSubmitDataKyoukaGousei() : base()
	{
	}

	public int session_data;

	public int app_version;

	public int res_version;

	/// <summary>
	/// This starts as an empty string rather than null, and the material id array starts as null.
	/// </summary>
	public string weapon_pocket_id = string.Empty;

	public string[] mat_weapon_pocket_ids;
}

public class DeckSubmitDataSale : DeckSubmitDataBase
{
	public DeckSubmitDataSale() : base()
	{
	}

	public int session_data;

	public int app_version;

	public int res_version;

	public string[] weapon_pocket_ids;
}

public class DeckSubmitDataSinkaGousei : DeckSubmitDataBase
{
	public DeckSubmitDataSinkaGousei() : base()
	{
	}

	public int session_data;

	public int app_version;

	public int res_version;

	/// <summary>
	/// Only the evolution request carries an evolution id in addition to the target and material
	/// pocket ids.
	/// </summary>
	public int evolution_id;

	public string weapon_pocket_id = string.Empty;

	public string[] mat_weapon_pocket_ids;
}

/*
 * Plain result holders, each extending the empty DeckReceiveDataBase. Each one carries an int
 * session_data plus its own result fields, such as credit or weapon_level.
 */
using UnityEngine;

public class DeckReceiveDataBase : Object{
	
}

public class DeckReceiveDataDeckHensei : DeckReceiveDataBase {
	public int session_data;
}

public class DeckReceiveDataKyoukaGousei : DeckReceiveDataBase {
	public int session_data;
	public int award_exp;
	public int weapon_exp;
	public int weapon_level;
	public int weapon_pocket;
}

public class DeckReceiveDataSinkaGousei : DeckReceiveDataBase {
	public int session_data;
	public int weapon_id;
	public int weapon_pocket;
}

public class DeckReceiveDataSale : DeckReceiveDataBase {
	public int session_data;
	public int credit;
	public int weapon_pocket;
}

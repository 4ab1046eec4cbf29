/*
 * Holds one weapon's master values with placeholder defaults: base hp, atk and heal, each paired
 * with a float growth rate, along with skill slot ids, experience and sale values, and an icon
 * texture name.
 */
using UnityEngine;

public class DeckMasterDataWeapon : Object
{
	public int id = 1;
	public string name = "weapon_1";
	public string description = "hogehoge";
	public int rarity = 1;
	public int cost = 1;
	
	public int use_type_id = 1;
	public int atk_type_id = 1;	//攻撃タイプ
	
	public int max_level = 3;
	
	public int hp = 100;
	public float hp_growth_rate = 1.1f;
	
	public int atk = 1;
	public float atk_growth_rate = 1.1f;
	
	public int heal = 1;
	public float heal_growth_rate = 1.1f;
	
	public int collection_id;
	public bool is_closed;
	
	public int growth_id = 1;
	
	public int skill0_id = 1;
	
	public int skill1_id = -1;
	public int skill2_id = -1;
	
	public int need_exp = 199;
	public int award_exp = 49;
	public int sale_price = 11; //一個で11クレ
	
	public string tex_name = "icon_base";
	
	public int evo_id = -1;
	
	public SkillObject skill;
	
}

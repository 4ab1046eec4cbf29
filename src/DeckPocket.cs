/*
 * Wraps one weapon pocket together with its master weapon, evolution and first skill data, all
 * looked up through DeckMasterDataManagerProxy, plus a SkillObject built for combo display. Static
 * helpers convert boxed dictionary values into ints, strings and lists of ints.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MobageUnity;

public class DeckPocket {

	public WeaponPocketData m_pocket;
	public WeaponData m_weapon;
	public SkillData m_skill;
	public EvolutionData m_sinka;
	
	public SkillObject skill;
	
	public string id = string.Empty;
	
	public int badgenum = -1; //(-1で強制非表示 or empty) > 10 = Leader > 1 = Active1 > 2 = Active2 > 3 = Active3
	
	public void Initialize(string id){
		this.id = id;
		WeaponPocketData pocketdata = DeckMasterDataManagerProxy.GetWeaponPocketData(id);
		// A weapon id below 1 is set to 1 on the returned pocket object before the master lookups,
		// so those lookups never get zero or negative ids. The overload taking a WeaponPocketData
		// does not do this.
		if(pocketdata.weaponId < 1){
			pocketdata.weaponId = 1;
		}
		
		WeaponData weapondata = DeckMasterDataManagerProxy.GetMasterWeaponData(pocketdata.weaponId);
		
		EvolutionData sinkadata = DeckMasterDataManagerProxy.GetMasterSinkaData(pocketdata.weaponId);
		
		m_pocket = pocketdata;
		m_sinka = sinkadata;
		
		m_weapon = weapondata;
		
		SkillData sk = DeckMasterDataManagerProxy.GetMasterSkillData(weapondata.skillId0);
		
		// With no master skill for skillId0, m_skill and skill stay unset. When the skill has no
		// needAtkList, the combo falls back to {1,1,1}, which is three ZAN steps.
		if(sk != null){
			SkillData skilldata = DeckMasterDataManagerProxy.GetMasterSkillData(weapondata.skillId0);
			m_skill = skilldata;
			
			SkillObject so = new SkillObject();
			so.no = 1;
			so.name = skilldata.name;
			if(skilldata.needAtkList != null){
				so.combo = DeckMasterDataSkill.ConvertSkillATKListToComboTypeList(skilldata.needAtkList.ToArray());
			}else{
				so.combo = DeckMasterDataSkill.ConvertSkillATKListToComboTypeList(new int[]{1,1,1});
			}
			
			skill = so;
		}
	}
	
	
	public void Initialize(WeaponPocketData pocket){
		id = id;
		WeaponPocketData pocketdata = pocket;
		WeaponData weapondata = DeckMasterDataManagerProxy.GetMasterWeaponData(pocketdata.weaponId);
		
		EvolutionData sinkadata = DeckMasterDataManagerProxy.GetMasterSinkaData(pocketdata.weaponId);
		
		m_pocket = pocketdata;
		m_sinka = sinkadata;
		
		m_weapon = weapondata;
		
		SkillData sk = DeckMasterDataManagerProxy.GetMasterSkillData(weapondata.skillId0);
		
		if(sk != null){
			SkillData skilldata = DeckMasterDataManagerProxy.GetMasterSkillData(weapondata.skillId0);
			m_skill = skilldata;
			
			SkillObject so = new SkillObject();
			so.no = 1;
			so.name = skilldata.name;
			if(skilldata.needAtkList != null){
				so.combo = DeckMasterDataSkill.ConvertSkillATKListToComboTypeList(skilldata.needAtkList.ToArray());
			}else{
				so.combo = DeckMasterDataSkill.ConvertSkillATKListToComboTypeList(new int[]{1,1,1});
			}
			
			skill = so;
		}
	}
	

	public static int ToINT(System.Collections.IDictionary o, string key){
		// The value must be boxed as a long, or the unbox throws InvalidCastException. In the
		// default unchecked context, the narrowing cast keeps only the low 32 bits.
		long y = (long)o[key];
		return (int)y;
	}
	
	public static string ToSTRING(System.Collections.IDictionary o, string key){
		string x = (string)o[key];
		return x;
	}
	
	public static List<int> ToSINKA_ID(System.Collections.IDictionary o, string key){
		string x = (string)o[key];
		string[] xxx = x.Split(new char[]{','});
		int temp_length = xxx.Length;
		
		List<int> result = new List<int>();
		// A one-character string is parsed directly. Otherwise empty pieces are skipped, so "3,5,"
		// gives [3,5] and an empty string gives an empty list.
		if(x.Length == 1){
			result.Add(int.Parse(x));
		}else{
			for(int i=0;i<temp_length;i++){
				bool xtt = (xxx[i] == string.Empty);
				if(xtt){
					continue;
				}
				int temp = int.Parse(xxx[i]);
				result.Add(temp);
			}
		}
		return result;
	}
	
	public void FromHash(System.Collections.IDictionary o){
	
	}
	
	public Hashtable ToHash () {
		Hashtable result = new Hashtable ();
		
		return result;
	}
}

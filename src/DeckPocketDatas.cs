/*
 * Keeps a static list of DeckPocket objects, one per pocket id from DeckMasterDataManagerProxy,
 * and manages the party slot ids stored on the proxy: four current ids and four _last copies.
 * Initialize, or Refresh later on, rebuilds the list and reads the slot ids from deck data, then
 * UpdatePartyBadges marks each pocket. PreservePartyData commits the current ids to _last,
 * CallPreservedPartyData restores them, and CheckPartyDataDirty compares the two sets. root must
 * be assigned before Initialize or Refresh runs.
 */
using UnityEngine;
using System.Collections.Generic;

using MobageUnity;
public class DeckPocketDatas{

	//rootmanagerの参照用
	public static RootManager root;
	
	public static int pocketlength = 0;
	public static List<DeckPocket> pocketdatas = new List<DeckPocket>();
	
	public static void Initialize(){
		// Only this path initializes the proxy; Refresh reuses whatever state the proxy already
		// holds.
		DeckMasterDataManagerProxy.Initialize();
		string[] pocketids = DeckMasterDataManagerProxy.GetMyPocketIDs();
		pocketlength = pocketids.Length;
		
		
		pocketdatas = new List<DeckPocket>();
			
		for(int i=0; i<pocketlength; i++){
			
			string id = pocketids[i];
			WeaponPocketData wpdata = DeckMasterDataManagerProxy.GetWeaponPocketData(id);
			WeaponData wdata = DeckMasterDataManagerProxy.GetMasterWeaponData(wpdata.weaponId);


			DeckPocket temp = new DeckPocket();
			temp.Initialize(pocketids[i]);
			pocketdatas.Add(temp);
			
		}
		
		
		DeckData deckdata = root.data.deckList.GetCurrentDeckData();
		Debug.Log (deckdata.leaderWeaponPocketId + ":" + deckdata.subWeaponPocketId0 + ":" + deckdata.subWeaponPocketId1 + ":" + deckdata.subWeaponPocketId2);
		
		DeckMasterDataManagerProxy.leader_pocket_id = deckdata.leaderWeaponPocketId;
		DeckMasterDataManagerProxy.sub_pocket_id_0 = deckdata.subWeaponPocketId0;
		DeckMasterDataManagerProxy.sub_pocket_id_1 = deckdata.subWeaponPocketId1;
		DeckMasterDataManagerProxy.sub_pocket_id_2 = deckdata.subWeaponPocketId2;
		
		// Copying into the _last ids makes the freshly loaded party the committed baseline, so
		// CheckPartyDataDirty starts out false.
		DeckMasterDataManagerProxy.leader_pocket_id_last = DeckMasterDataManagerProxy.leader_pocket_id;
		DeckMasterDataManagerProxy.sub_pocket_id_0_last = DeckMasterDataManagerProxy.sub_pocket_id_0;
		DeckMasterDataManagerProxy.sub_pocket_id_1_last = DeckMasterDataManagerProxy.sub_pocket_id_1;
		DeckMasterDataManagerProxy.sub_pocket_id_2_last = DeckMasterDataManagerProxy.sub_pocket_id_2;
		
		UpdatePartyBadges();
	}
	
	public static void Refresh(){
		string[] pocketids = DeckMasterDataManagerProxy.GetMyPocketIDs();
		pocketlength = pocketids.Length;
		
		
		pocketdatas = new List<DeckPocket>();
			
		for(int i=0; i<pocketlength; i++){
			
			string id = pocketids[i];
			WeaponPocketData wpdata = DeckMasterDataManagerProxy.GetWeaponPocketData(id);
			WeaponData wdata = DeckMasterDataManagerProxy.GetMasterWeaponData(wpdata.weaponId);
			
			DeckPocket temp = new DeckPocket();
			temp.Initialize(pocketids[i]);
			pocketdatas.Add(temp);
			
		}
		
		// Unlike Initialize, this reads the first deck in the list rather than the current deck.
		// It also leaves the _last ids untouched, so later dirtiness compares list[0]'s slots with
		// the last committed party.
		DeckData deckdata = root.data.deckList.list[0];
		
		DeckMasterDataManagerProxy.leader_pocket_id = deckdata.leaderWeaponPocketId;
		DeckMasterDataManagerProxy.sub_pocket_id_0 = deckdata.subWeaponPocketId0;
		DeckMasterDataManagerProxy.sub_pocket_id_1 = deckdata.subWeaponPocketId1;
		DeckMasterDataManagerProxy.sub_pocket_id_2 = deckdata.subWeaponPocketId2;
		
		UpdatePartyBadges();
	}
	
	public static void UpdatePartyBadges(){
		int len = pocketdatas.Count;
		// Every badge is reset to -1 first, and the else-if chain gives each pocket only one
		// badge, with the leader checked first. A pocket id sitting in both the leader slot and
		// sub_pocket_id_0 gets 10, not 1.
		for(int i=0; i<len; i++){
			DeckPocket temp = pocketdatas[i];
			temp.badgenum = -1;
			if(temp.m_pocket.id == DeckMasterDataManagerProxy.leader_pocket_id){
				temp.badgenum = 10;
			}else if(temp.m_pocket.id == DeckMasterDataManagerProxy.sub_pocket_id_0){
				temp.badgenum = 1;
			}else if(temp.m_pocket.id == DeckMasterDataManagerProxy.sub_pocket_id_1){
				temp.badgenum = 2;
			}else if(temp.m_pocket.id == DeckMasterDataManagerProxy.sub_pocket_id_2){
				temp.badgenum = 3;
			}
		}
	}
	
	public static void PreservePartyData(){
		Debug.Log("PreservePartyData");
		DeckMasterDataManagerProxy.leader_pocket_id_last = DeckMasterDataManagerProxy.leader_pocket_id;
		DeckMasterDataManagerProxy.sub_pocket_id_0_last = DeckMasterDataManagerProxy.sub_pocket_id_0;
		DeckMasterDataManagerProxy.sub_pocket_id_1_last = DeckMasterDataManagerProxy.sub_pocket_id_1;
		DeckMasterDataManagerProxy.sub_pocket_id_2_last = DeckMasterDataManagerProxy.sub_pocket_id_2;
	}
	
	public static void CallPreservedPartyData(){
		Debug.Log("CallPreservedPartyData");
		DeckMasterDataManagerProxy.leader_pocket_id = DeckMasterDataManagerProxy.leader_pocket_id_last;
		DeckMasterDataManagerProxy.sub_pocket_id_0 = DeckMasterDataManagerProxy.sub_pocket_id_0_last;
		DeckMasterDataManagerProxy.sub_pocket_id_1 = DeckMasterDataManagerProxy.sub_pocket_id_1_last;
		DeckMasterDataManagerProxy.sub_pocket_id_2 = DeckMasterDataManagerProxy.sub_pocket_id_2_last;
	}
	
	/// <summary>
	/// Applying just commits the current slot ids as the new baseline.
	/// </summary>
	public static void ApplyPartyData(){
		PreservePartyData();
	}
	
	public static void RemoveFromPartyAtID(string id){
		// Each slot is checked separately, so an id held in several slots is cleared from all of
		// them. "0" marks an empty slot, and CheckPartyDataDirty treats an empty leader specially.
		if(id == DeckMasterDataManagerProxy.leader_pocket_id){
			DeckMasterDataManagerProxy.leader_pocket_id = "0";
		}
		if(id == DeckMasterDataManagerProxy.sub_pocket_id_0){
			DeckMasterDataManagerProxy.sub_pocket_id_0 = "0";
		}
		if(id == DeckMasterDataManagerProxy.sub_pocket_id_1){
			DeckMasterDataManagerProxy.sub_pocket_id_1 = "0";
		}
		if(id == DeckMasterDataManagerProxy.sub_pocket_id_2){
			DeckMasterDataManagerProxy.sub_pocket_id_2 = "0";
		}
	}
	
	public static bool CheckPartyDataDirty(){
		// An empty leader slot reports not dirty even when sub slots changed. Otherwise any
		// differing slot counts: sub_pocket_id_0 "7" against a last value of "0" gives true.
		if(DeckMasterDataManagerProxy.leader_pocket_id == "0") return false;
		return (DeckMasterDataManagerProxy.leader_pocket_id != DeckMasterDataManagerProxy.leader_pocket_id_last
			|| DeckMasterDataManagerProxy.sub_pocket_id_0 != DeckMasterDataManagerProxy.sub_pocket_id_0_last
			|| DeckMasterDataManagerProxy.sub_pocket_id_1 != DeckMasterDataManagerProxy.sub_pocket_id_1_last
			|| DeckMasterDataManagerProxy.sub_pocket_id_2 != DeckMasterDataManagerProxy.sub_pocket_id_2_last);
	}
	
	public static DeckPocket GetDataAtIndexOf(int index){
		// Throws ArgumentOutOfRangeException for an index outside 0 to pocketlength - 1.
		return pocketdatas[index];
	}
}

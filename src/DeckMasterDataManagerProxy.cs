using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The deck screen's access to the player's pockets, the master data, the working party (pocket
/// ids, "0" for an empty slot, with "_last" copies of the party as last applied), the sort and
/// favourites kept in prefs, and the four server operations of the deck screen.
/// </summary>
public static class DeckMasterDataManagerProxy
{
	public static RootManager root;
	public static bool initialized = false;

	public static string leader_pocket_id = "0";
	public static string sub_pocket_id_0 = "0";
	public static string sub_pocket_id_1 = "0";
	public static string sub_pocket_id_2 = "0";

	public static string leader_pocket_id_last = "0";
	public static string sub_pocket_id_0_last = "0";
	public static string sub_pocket_id_1_last = "0";
	public static string sub_pocket_id_2_last = "0";

	public delegate void OnCompleteDelegate();
	public static event OnCompleteDelegate OnCompleteHenseiEvent;
	public static event OnCompleteDelegate OnCompleteKyoukaGouseiEvent;
	public static event OnCompleteDelegate OnCompleteSinkaGouseiEvent;
	public static event OnCompleteDelegate OnCompleteSaleEvent;

	private const string FAVORITE_KEY = "DeckFavoriteIDKey";
	private const string SORT_KEY = "DeckSortNumKey";

	// The tutorial's sample pockets (client only, negative ids) while a compose or evolution
	// tutorial shows them.
	private static List<WeaponPocketData> tutorialPockets = new List<WeaponPocketData>();

	public static void Initialize()
	{
		if (root == null) root = GameObject.Find("RootManager").GetComponent<RootManager>();
		initialized = true;
	}

	public static void Refresh()
	{
		DeckPocketDatas.Refresh();
	}

	// ---------------------------------------------------------------- look-ups

	public static string[] GetMyPocketIDs()
	{
		List<WeaponPocketData> list = ShowingTutorialPockets() ? tutorialPockets : root.data.weaponPocketList.list;
		string[] ids = new string[list.Count];
		for (int i = 0; i < ids.Length; i++) ids[i] = list[i].id;
		return ids;
	}

	public static WeaponPocketData GetWeaponPocketData(string id)
	{
		WeaponPocketData p = root.data.weaponPocketList.GetWeaponPocketDataById(id);
		if (p == null) p = tutorialPockets.Find(x => x.id == id);
		return p;
	}

	public static WeaponData GetMasterWeaponData(int weaponId)
	{
		return root.masterData.weapon.GetWeaponDataById(weaponId);
	}

	public static SkillData GetMasterSkillData(int skillId)
	{
		return root.masterData.skill.GetSkillDataById(skillId);
	}

	/// <summary>
	/// The evolution of that weapon, null when it cannot evolve.
	/// </summary>
	public static EvolutionData GetMasterSinkaData(int weaponId)
	{
		return root.masterData.evolution.GetEvolutionDataBySrcWeaponId(weaponId);
	}

	/// <summary>
	/// The number in the weapon's art names: "card_" / "body_" + four digits.
	/// </summary>
	public static string Get_TexNameFromWeaponID(int weaponId)
	{
		return NumberUtil.StepDegits(weaponId, 4);
	}

	// ---------------------------------------------------------------- tutorial pockets

	public static void RefreshMyPocketDataForKyoukaTutorial()
	{
		tutorialIsCompose = true;
		SetTutorialPockets(root.tutorial.composePocketList);
	}

	public static void RefreshMyPocketDataForSinkaTutorial()
	{
		tutorialIsCompose = false;
		SetTutorialPockets(root.tutorial.evolutionPocketList);
	}

	private static bool tutorialIsCompose;

	// While the deck screen leads that tutorial, until it is cleared, the pages' own refreshes list the sample pockets.
	private static bool ShowingTutorialPockets()
	{
		DeckViewController deck = DeckViewController.instance;
		if (tutorialPockets.Count == 0 || deck == null || deck.isPlayingTut != (tutorialIsCompose ? 3 : 4)) return false;
		return tutorialIsCompose ? !root.composeTutorialFinished : !root.evolutionTutorialFinished;
	}

	// The sample pockets become the deck's pocket list, oldest first (the order the tutorial
	// pages point into).
	private static void SetTutorialPockets(WeaponPocketList sample)
	{
		tutorialPockets = new List<WeaponPocketData>(sample.list);
		tutorialPockets.Sort((a, b) => a.getTime.CompareTo(b.getTime));
		List<DeckPocket> pockets = new List<DeckPocket>();
		foreach (WeaponPocketData p in tutorialPockets)
		{
			DeckPocket dp = new DeckPocket();
			dp.id = p.id;
			dp.Initialize(p);
			pockets.Add(dp);
		}
		DeckPocketDatas.pocketdatas = pockets;
		DeckPocketDatas.pocketlength = pockets.Count;
	}

	// ---------------------------------------------------------------- party

	/// <summary>
	/// 0 for the leader, 1 to 3 for the subs, -1 when the pocket is not in the party.
	/// </summary>
	public static int isInPartyID(string id)
	{
		if (string.IsNullOrEmpty(id)) return -1;
		if (id == leader_pocket_id) return 0;
		if (id == sub_pocket_id_0) return 1;
		if (id == sub_pocket_id_1) return 2;
		if (id == sub_pocket_id_2) return 3;
		return -1;
	}

	public static void RemoveIDFromParty(string id)
	{
		if (id == leader_pocket_id) leader_pocket_id = "0";
		if (id == sub_pocket_id_0) sub_pocket_id_0 = "0";
		if (id == sub_pocket_id_1) sub_pocket_id_1 = "0";
		if (id == sub_pocket_id_2) sub_pocket_id_2 = "0";
	}

	/// <summary>
	/// The badge of the icon's pocket from the party: 10 leader, 1 to 3 subs, -1 none.
	/// </summary>
	public static void SetBtnBadgeNum(DeckIconBtnControllerData btn)
	{
		int n = isInPartyID(btn.pocketdata.m_pocket.id);
		int badge = (n == 0) ? 10 : (n > 0 ? n : -1);
		btn.pocketdata.badgenum = badge;
		btn.badgenum = badge;
	}

	// ---------------------------------------------------------------- prefs

	public static int GetSavedSortNum()
	{
		return EncryptedPlayerPrefs.HasKey(SORT_KEY) ? EncryptedPlayerPrefs.GetInt(SORT_KEY) : 0;
	}

	public static void SaveLastSortNum(int sortnum)
	{
		EncryptedPlayerPrefs.SetInt(SORT_KEY, sortnum);
	}

	public static string[] GetSavedFavoriteID()
	{
		if (!EncryptedPlayerPrefs.HasKey(FAVORITE_KEY)) return new string[0];
		return EncryptedPlayerPrefs.GetString(FAVORITE_KEY).Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
	}

	public static bool IsFavoriteID(string id)
	{
		return System.Array.IndexOf(GetSavedFavoriteID(), id) >= 0;
	}

	public static void AddToSavedFavoriteID(string id)
	{
		List<string> ids = new List<string>(GetSavedFavoriteID());
		if (ids.Contains(id)) return;
		ids.Add(id);
		EncryptedPlayerPrefs.SetString(FAVORITE_KEY, string.Join(",", ids.ToArray()));
	}

	public static void RemoveFromSavedFavoriteID(string id)
	{
		List<string> ids = new List<string>(GetSavedFavoriteID());
		if (!ids.Remove(id)) return;
		EncryptedPlayerPrefs.SetString(FAVORITE_KEY, string.Join(",", ids.ToArray()));
	}

	public static void ClearSavedFavorite()
	{
		EncryptedPlayerPrefs.SetString(FAVORITE_KEY, string.Empty);
	}

	// ---------------------------------------------------------------- server operations

	/// <summary>
	/// Saves the party as the current deck. The answer fills the returned record when it comes;
	/// then OnCompleteHenseiEvent, or onCancel when the server refuses.
	/// </summary>
	public static DeckReceiveDataDeckHensei DoDeckHensei(System.Action onCancel, string leader, string sub0, string sub1, string sub2)
	{
		DeckSubmitDataDeckHensei submit = new DeckSubmitDataDeckHensei();
		DeckData deck = root.data.deckList.GetCurrentDeckData();
		submit.deck_id = (deck != null) ? deck.id : 1;
		submit.leader_weapon_pocket_id = leader;
		submit.sub_weapon_pocket_id0 = sub0;
		submit.sub_weapon_pocket_id1 = sub1;
		submit.sub_weapon_pocket_id2 = sub2;
		DeckReceiveDataDeckHensei receive = new DeckReceiveDataDeckHensei();

		APIManager api = root.api;
		APIManager.onCompleteDelegate done = null;
		done = () => {
			api.onCompleteSetDeck -= done;
			if (OnCompleteHenseiEvent != null) OnCompleteHenseiEvent();
		};
		api.onCompleteSetDeck += done;
		api.SetDeck(submit, receive, () => {
			api.onCompleteSetDeck -= done;
			if (onCancel != null) onCancel();
		});
		return receive;
	}

	/// <summary>
	/// Enhances the base pocket with the material pockets (they are consumed).
	/// </summary>
	public static DeckReceiveDataKyoukaGousei DoKyoukaGousei(System.Action onCancel, string weaponPocketId, string[] matWeaponPocketIds)
	{
		DeckSubmitDataKyoukaGousei submit = new DeckSubmitDataKyoukaGousei();
		submit.weapon_pocket_id = weaponPocketId;
		submit.mat_weapon_pocket_ids = matWeaponPocketIds;
		DeckReceiveDataKyoukaGousei receive = new DeckReceiveDataKyoukaGousei();

		APIManager api = root.api;
		APIManager.onCompleteDelegate done = null;
		done = () => {
			api.onCompleteComposeWeapon -= done;
			if (OnCompleteKyoukaGouseiEvent != null) OnCompleteKyoukaGouseiEvent();
		};
		api.onCompleteComposeWeapon += done;
		api.ComposeWeapon(submit, receive, () => {
			api.onCompleteComposeWeapon -= done;
			if (onCancel != null) onCancel();
		});
		return receive;
	}

	/// <summary>
	/// Evolves the pocket by that evolution, consuming the needed pockets.
	/// </summary>
	public static DeckReceiveDataSinkaGousei DoSinkaGousei(System.Action onCancel, string weaponPocketId, string[] matWeaponPocketIds, int evolutionId)
	{
		DeckSubmitDataSinkaGousei submit = new DeckSubmitDataSinkaGousei();
		submit.weapon_pocket_id = weaponPocketId;
		submit.mat_weapon_pocket_ids = matWeaponPocketIds;
		submit.evolution_id = evolutionId;
		DeckReceiveDataSinkaGousei receive = new DeckReceiveDataSinkaGousei();

		APIManager api = root.api;
		APIManager.onCompleteDelegate done = null;
		done = () => {
			api.onCompleteEvolveWeapon -= done;
			if (OnCompleteSinkaGouseiEvent != null) OnCompleteSinkaGouseiEvent();
		};
		api.onCompleteEvolveWeapon += done;
		api.EvolveWeapon(submit, receive, () => {
			api.onCompleteEvolveWeapon -= done;
			if (onCancel != null) onCancel();
		});
		return receive;
	}

	/// <summary>
	/// Sells the pockets for their sale price.
	/// </summary>
	public static DeckReceiveDataSale DoSale(System.Action onCancel, string[] weaponPocketIds)
	{
		DeckSubmitDataSale submit = new DeckSubmitDataSale();
		submit.weapon_pocket_ids = weaponPocketIds;
		DeckReceiveDataSale receive = new DeckReceiveDataSale();

		APIManager api = root.api;
		APIManager.onCompleteDelegate done = null;
		done = () => {
			api.onCompleteSellWeapon -= done;
			if (OnCompleteSaleEvent != null) OnCompleteSaleEvent();
		};
		api.onCompleteSellWeapon += done;
		api.SellWeapon(submit, receive, () => {
			api.onCompleteSellWeapon -= done;
			if (onCancel != null) onCancel();
		});
		return receive;
	}
}

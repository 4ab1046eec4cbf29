using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One deck on the formation page: its four slots (leader, then subs 0 to 2) filled from the
/// working party's pocket ids, and the party's totals: cost against the player's max cost, life,
/// attack by kind and heal.
/// </summary>
public class DeckDeckInfoVIewController : MonoBehaviour
{
	public List<DeckDropAreaController> dropareas = new List<DeckDropAreaController>();

	public UILabel label_costCurrent;
	public UILabel label_costMax;
	public UILabel label_param_hp;
	public UILabel label_param_zan;
	public UILabel label_param_totu;
	public UILabel label_param_sai;
	public UILabel label_param_geki;
	public UILabel label_param_mei;
	public UILabel label_leader_name;

	/// <summary>
	/// Empties the slots and the texts.
	/// </summary>
	public void Reset()
	{
		foreach (DeckDropAreaController area in dropareas)
		{
			area.SetIconData();
		}
		foreach (UILabel label in Labels())
		{
			if (label != null) label.text = string.Empty;
		}
	}

	/// <summary>
	/// Puts in each slot the icon whose pocket the party holds there, leaves the others empty, and
	/// updates the leader and the totals.
	/// </summary>
	public void RefreshDropAreasAndIconBtnList(List<DeckIconBtnControllerData> iconbtns)
	{
		string[] ids = PartyIds();
		DeckPocket leader = null;
		for (int i = 0; i < dropareas.Count; i++)
		{
			string id = (i < ids.Length) ? ids[i] : null;
			DeckIconBtnControllerData btn = iconbtns.Find(b => b.pocketdata != null && b.pocketdata.m_pocket.id == id);
			dropareas[i].SetIconData(btn);
			if (i == 0 && btn != null) leader = btn.pocketdata;
		}
		if (leader != null) ShowLeaderData(leader);
		else if (label_leader_name != null) label_leader_name.text = string.Empty;
		UpdaTexts();
	}

	public void ShowLeaderData(DeckPocket pocket)
	{
		if (label_leader_name != null && pocket != null && pocket.m_weapon != null)
		{
			label_leader_name.text = pocket.m_weapon.name;
		}
	}

	/// <summary>
	/// The totals of the party as it is being formed (not yet saved).
	/// </summary>
	public void UpdaTexts()
	{
		string[] ids = PartyIds();
		DeckData party = new DeckData();
		party.leaderWeaponPocketId = ids[0];
		party.subWeaponPocketId0 = ids[1];
		party.subWeaponPocketId1 = ids[2];
		party.subWeaponPocketId2 = ids[3];
		SetText(label_costCurrent, party.totalCost);
		SetText(label_costMax, DeckMasterDataManagerProxy.root.data.userStatus.maxDeckCost);
		SetText(label_param_hp, party.totalHp);
		SetText(label_param_zan, party.totalZAN);
		SetText(label_param_totu, party.totalTOTSU);
		SetText(label_param_sai, party.totalSAI);
		SetText(label_param_geki, party.totalGEKI);
		SetText(label_param_mei, party.totalHeal);
	}

	private static string[] PartyIds()
	{
		return new string[] {
			DeckMasterDataManagerProxy.leader_pocket_id,
			DeckMasterDataManagerProxy.sub_pocket_id_0,
			DeckMasterDataManagerProxy.sub_pocket_id_1,
			DeckMasterDataManagerProxy.sub_pocket_id_2 };
	}

	private static void SetText(UILabel label, int value)
	{
		if (label != null) label.text = string.Empty + value;
	}

	private UILabel[] Labels()
	{
		return new UILabel[] { label_costCurrent, label_costMax, label_param_hp, label_param_zan, label_param_totu,
			label_param_sai, label_param_geki, label_param_mei, label_leader_name };
	}
}

/*
 * Holds the player's status counters and notifies listeners when they change. ParseData copies
 * each known key from a parsed dictionary into its field, converting with Convert.ToInt32, and
 * then raises onUpdate. Update raises the same event without touching any data, and Destroy
 * removes every subscriber. Keys that are absent leave their fields unchanged, so partial payloads
 * merge into the current state.
 */
using UnityEngine;
using System.Collections;

public class UserStatusData
{
	public delegate void onUpdateDelegate();
	/// <summary>
	/// Raised at the end of each ParseData call and by Update; Destroy is the only place that
	/// clears its subscribers.
	/// </summary>
	public event onUpdateDelegate onUpdate;

	public int level;
	public int exp;
	public int credit;
	public int gachaPoint;
	public int actpoint;
	public int actpointLinetime;
	public int clearedQuestId;
	public int maxWeaponPocket;
	public int maxDeck;
	public int maxDeckCost;
	public int maxActpoint;
	public int actState;
	public int tutorialState;
	public int onigiri;
	public int gachaTicket;
	public int gachaTicket2;
	public int continueTicket;
	public int flowTutorialState;
	public int composeTutorialState;
	public int evolutionTutorialState;

	/// <summary>
	/// Set together with actpoint whenever ParseData receives "actpoint", so any local change is
	/// overwritten by the next payload that carries that key.
	/// </summary>
	public int actpointLocal;

	public int presentNum;


	/// <summary>
	/// Starts at 2, and ParseData never assigns it.
	/// </summary>
	public int charId = 2;

	public int loginCount;
	public int lastLogin;

	/// <summary>
	/// A missing key keeps the previous value, and a null value converts to 0. A value
	/// Convert.ToInt32 cannot handle throws partway through, so earlier fields are already updated
	/// and onUpdate does not fire.
	/// </summary>
	public void ParseData(IDictionary data)
	{
		if (data.Contains("level")) this.level = System.Convert.ToInt32(data["level"]);
		if (data.Contains("exp")) this.exp = System.Convert.ToInt32(data["exp"]);
		if (data.Contains("credit")) this.credit = System.Convert.ToInt32(data["credit"]);
		if (data.Contains("gacha_point")) this.gachaPoint = System.Convert.ToInt32(data["gacha_point"]);
		if (data.Contains("actpoint")) this.actpointLocal = this.actpoint = System.Convert.ToInt32(data["actpoint"]);
		if (data.Contains("actpoint_linetime")) this.actpointLinetime = System.Convert.ToInt32(data["actpoint_linetime"]);
		if (data.Contains("cleared_quest_id")) this.clearedQuestId = System.Convert.ToInt32(data["cleared_quest_id"]);
		if (data.Contains("max_weapon_pocket")) this.maxWeaponPocket = System.Convert.ToInt32(data["max_weapon_pocket"]);
		if (data.Contains("max_deck")) this.maxDeck = System.Convert.ToInt32(data["max_deck"]);
		if (data.Contains("max_deck_cost")) this.maxDeckCost = System.Convert.ToInt32(data["max_deck_cost"]);
		if (data.Contains("max_actpoint")) this.maxActpoint = System.Convert.ToInt32(data["max_actpoint"]);
		if (data.Contains("act_state")) this.actState = System.Convert.ToInt32(data["act_state"]);
		if (data.Contains("tutorial_state")) this.tutorialState = System.Convert.ToInt32(data["tutorial_state"]);
		if (data.Contains("onigiri")) this.onigiri = System.Convert.ToInt32(data["onigiri"]);
		if (data.Contains("gacha_ticket")) this.gachaTicket = System.Convert.ToInt32(data["gacha_ticket"]);
		if (data.Contains("gacha_ticket2")) this.gachaTicket2 = System.Convert.ToInt32(data["gacha_ticket2"]);
		if (data.Contains("continue_ticket")) this.continueTicket = System.Convert.ToInt32(data["continue_ticket"]);
		if (data.Contains("flow_tutorial_state")) this.flowTutorialState = System.Convert.ToInt32(data["flow_tutorial_state"]);
		if (data.Contains("compose_tutorial_state")) this.composeTutorialState = System.Convert.ToInt32(data["compose_tutorial_state"]);
		if (data.Contains("evolution_tutorial_state")) this.evolutionTutorialState = System.Convert.ToInt32(data["evolution_tutorial_state"]);
		if (data.Contains("present_num")) this.presentNum = System.Convert.ToInt32(data["present_num"]);

		if (data.Contains("login_count")) this.loginCount = System.Convert.ToInt32(data["login_count"]);
		if (data.Contains("last_login")) this.lastLogin = System.Convert.ToInt32(data["last_login"]);

		// Fires after every field is written, so handlers see the whole payload, and it fires even
		// when no key matched.
		if (onUpdate != null) onUpdate();
		Debug.Log("UserStatusData.ParseData : " + actpointLinetime);
	}

	/// <summary>
	/// Use this after changing fields directly, so listeners refresh the same way they do after a
	/// parse.
	/// </summary>
	public void Update()
	{
		if (onUpdate != null) onUpdate();
	}

	public void Destroy()
	{
		// Later ParseData calls still update the fields but notify nobody.
		onUpdate = null;
	}
}

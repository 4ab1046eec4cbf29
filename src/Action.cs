/*
 * Declares an empty base action and a combo action holding counts and flags.
 */
using UnityEngine;

public class Action {
	
	public Action () {
	}
}

public class ComboAction : Action {

	public int dropCount = 3;
	public int comboCount;
	public ActionType comboActionType;
	public bool isPlus;
	public int isPlusNum;
	public string current = "combo";
}

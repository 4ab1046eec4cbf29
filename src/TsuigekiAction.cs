/*
 * Action subtype that adds only a skill bonus type.
 */
using UnityEngine;

public class TsuigekiAction : Action {
	public int skillBonusType;
}

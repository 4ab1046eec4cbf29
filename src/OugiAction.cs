/*
 * Action subtype that adds only a hit count.
 */
using UnityEngine;

public class OugiAction : Action {
	public int hitCount;
}

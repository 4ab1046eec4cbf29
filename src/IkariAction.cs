/*
 * An action variant that records a flick count.
 */
using UnityEngine;

public class IkariAction : Action {

	public int flickCount;
}

using UnityEngine;

/// <summary>
/// Simple script that sets the active state of the specified target to 'true' when the button is clicked.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	/// <summary>
	/// Sets the target to state, so a false state hides it. A missing target is ignored.
	/// </summary>
	void OnClick ()
	{
        if (target != null) NGUITools.SetActive(target, state);
	}
}

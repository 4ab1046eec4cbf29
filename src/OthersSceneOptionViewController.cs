/*
 * Holds three toggle flags, true by default; Show refreshes them through UpdateToggleView.
 */
using UnityEngine;

public class OthersSceneOptionViewController : MonoBehaviour
{
	public bool toggleA = true;
	public bool toggleB = true;
	public bool toggleC = true;

	public void Show()
	{
		UpdateToggleView();
	}
	
	public void UpdateToggleView()
	{
	}
	
	public void Hide()
	{

	}
}

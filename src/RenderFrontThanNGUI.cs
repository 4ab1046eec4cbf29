using UnityEngine;

/// <summary>
/// Moves this renderer and its direct children to a fixed render queue, 4000 by default, so they
/// draw in front of NGUI. Every direct child must have a renderer.
/// </summary>
public class RenderFrontThanNGUI : MonoBehaviour 
{
	[SerializeField]
	private int _RenderQueue = 4000; // NGUI RenderQueue Define
	
	// Use this for initialization
	void Start () 
	{
		renderer.material.renderQueue = _RenderQueue;
			
		// child all change
		Transform child = transform;
		for(int i = 0 ; i < child.childCount; i++)
		{
            child.GetChild(i).gameObject.renderer.material.renderQueue = _RenderQueue;
		}
	}
}

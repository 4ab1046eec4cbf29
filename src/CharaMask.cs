/*
 * At Awake, sets the render queue of the renderer's i-th material to m_quees[i], stopping at the
 * shorter of the two arrays.
 */
using UnityEngine;
 
[AddComponentMenu("Rendering/SetenderQueue")]
public class CharaMask : MonoBehaviour
{
    [SerializeField]protected int[] m_quees = new int[]{3000};
 
    protected void Awake ()
    {
       	Material[] mats = renderer.materials;
 		
		for(int i = 0; i < mats.Length && i < m_quees.Length; i++)
		{
   			// マテリアルの描画キューを切り替える
    		mats[i].renderQueue = m_quees[i];
   		}
    }
}

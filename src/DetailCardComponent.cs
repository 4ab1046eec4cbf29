/*
 * Destroys every child of its object; Destroy is deferred, so indexed GetChild stays valid through
 * the loop.
 */
using UnityEngine;

public class DetailCardComponent : MonoBehaviour
{

	void Start () 
	{	
		
	}
	
	void Update () 
	{
		
	}
	
	public void DeleteAssetBundle()
	{
		print ("カード詳細削除");
		int cnt = this.transform.childCount;
		for( int i=0; i<cnt; i++ )
		{
			GameObject g = this.transform.GetChild(i).transform.gameObject;
			Destroy (g);
		}
	}
}

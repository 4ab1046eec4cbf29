/*
 * On Start, scales this object to 1.1 for tall layouts and 1.0 otherwise, reading the layout size
 * from RootManager.
 */
using UnityEngine;

public class TsuigekiDisplayScale : MonoBehaviour
{
    //一番大きい端末（iPhone５）にあわせて大きくする
  	// Use this for initialization
	void Awake ()
	{
	}
	
	// Useこの関数はStartです for initialization
	void Start ()
	{
        Resize();
	}

	public void Resize()
	{
		RootManager rootmgr = GameObject.Find("RootManager").GetComponent<RootManager>();
		int Mywidth = rootmgr.navigation.UIRootScale.manualWidth;
		int Myheigh = rootmgr.navigation.UIRoot.manualHeight;
		
		//縦横の割合
		float float_ratio = Myheigh / (float)Mywidth;
		
		// 320 wide by 568 high gives 1.775 and scale 1.1; 320 by 480 gives exactly 1.5, which is
		// not above the limit, so the scale stays 1.0.
		if(float_ratio > 1.5f)
		{
			gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
		}
		else
		{
			gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}
	}
	
   
	// 毎フレーム呼び出される
	void Update ()
	{
	}
}

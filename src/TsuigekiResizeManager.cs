/*
 * On Start, finds the RootManager and divides the UIRoot manual height by the UIRootScale manual
 * width. ObjectDestroy clears its two object references.
 */
using UnityEngine;

public class TsuigekiResizeManager : MonoBehaviour
{
	public GameObject bg;
	public GameObject white;
	
	public TsuigekiResizeManager()
	{
	}
	
	private void Awake()
	{
	}
	
	void  Start()
	{
		Resize();
	}
	
	void  Resize()
	{
		RootManager r = GameObject.Find("RootManager").GetComponent<RootManager>();
		
		// 補正後の表示サイズを想定垂直スケールから逆算する.
		int standardScaleWidth = r.navigation.UIRootScale.manualWidth;
		int resizeHeight = r.navigation.UIRoot.manualHeight;
		
		// For example, a height of 1136 and a width of 640 give a ratio of 1.775.
		float ratio = (float)resizeHeight / (float)standardScaleWidth;
	}
	
	public void  ObjectDestroy()
	{
		bg = null;
		white = null;
	}
}

/*
 * Full-screen white flash. Initialize sizes the sprite to 320 by 568 and hides it, and FlashAppear
 * fades it up to 0.7 alpha after the given delay. Its completion hands off to FlashDisappear,
 * which fades it back to 0 over 0.06 s.
 */
using UnityEngine;
using System.Collections;

public class White : MonoBehaviour 
{
	private UISprite uisprite;

	//-------------------------------------- 更新.
	// 一度、瞬間的に呼ばれる（Uo関数の前）
	public White()
	{

    }

	// 一度、瞬間的に呼ばれる（Uo関数の前）
    void Awake()
	{
   	
    }

	// Use この関数はStartです for initialization
	void Start () 
	{
	
	}

   
	// 毎フレーム呼び出される
	void Update ()
	{
	}

	public void Initialize()
	{
		uisprite = gameObject.GetComponent<UISprite>();

		//大きさを規定
		uisprite.width = 320;
		uisprite.height = 568;
		uisprite.alpha = 0;
	}

	public void FlashAppear(double time, double delay)
	{
		Hashtable A = iTween.Hash("from", 0, "to", 0.7f, "time", time,
		                               "onstart", "SetArrowWay", "onupdate", "FadeUpdate",
		                               "oncomplete", "FlashDisappear", "easeType", iTween.EaseType.easeOutExpo,"delay",delay);
		// iTween delivers onupdate and oncomplete as messages to this GameObject, which is how the
		// private FadeUpdate and FlashDisappear receive them.
		iTween.ValueTo( gameObject, A);
	}
	
	void FlashDisappear()
	{
		Hashtable A = iTween.Hash("from", 0.7f, "to", 0, "time", 0.06f,
		                               "onstart", "SetArrowWay", "onupdate", "FadeUpdate",
		                               "oncomplete", "FlashAnimationEnd", "easeType", iTween.EaseType.easeInExpo,"delay", 0.0);
		iTween.ValueTo( gameObject, A);
	}
	
	void FadeUpdate( float val )
	{
		uisprite.alpha = val;
	}
	
	void FlashAnimationEnd()
	{
		}

	}

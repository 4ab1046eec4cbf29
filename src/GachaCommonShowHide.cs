/*
 * Fades a whole UI hierarchy in and out by setting alpha on every UISprite, UILabel and UITexture
 * under this object, the object itself included. InitSetting caches the sprite. ReSetting zeroes
 * alpha and deactivates. FadeIn activates the object and tweens 0 to 1. FadeOut tweens 1 to 0 and
 * deactivates when done. iTween calls the private callbacks by name on this object, so renaming
 * them stops the fade.
 */
using UnityEngine;
using System.Collections;

//
// 他で使われているGachaComponentBaseの独自の代用バージョン
//
public class GachaCommonShowHide : MonoBehaviour 
{
	public delegate void onCompleteDelegate();
	public event onCompleteDelegate onCompleteDidFadeIn;
	public event onCompleteDelegate onCompleteDidFadeOut;
	
	private UISprite uisprite;
	private Vector3 target_vec;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void InitSetting()
	{
		target_vec = new Vector3 (gameObject.transform.localPosition.x,gameObject.transform.localPosition.y,gameObject.transform.localPosition.z);
		uisprite = gameObject.GetComponent<UISprite>();
	}

	public void ReSetting()
	{
		// GetComponentsInChildren includes this object but skips inactive children by default, so
		// their alpha is left as it was.
		Transform[] children = gameObject.GetComponentsInChildren<Transform>();
		foreach(Transform child in children)
		{
			GameObject func = child.gameObject;
			if (func.GetComponent<UISprite>() != null) 
			{
				func.GetComponent<UISprite>().alpha = 0.0f;
			}
			if (func.GetComponent<UILabel>() != null) 
			{
				func.GetComponent<UILabel>().alpha = 0.0f;
			}	
			if (func.GetComponent<UITexture>() != null) 
			{
				func.GetComponent<UITexture>().alpha = 0.0f;
			}			
		}

		gameObject.SetActive( false );
	}

	public void ObjectDestory()
	{
		uisprite = null;
		onCompleteDidFadeIn = null ;
		onCompleteDidFadeOut = null;
		Destroy (this);
	}
	
	// フェードイン
	public void FadeIn(double time,double delay)
	{
		print (" !! GachaCommonShowHide !! ");
		
		// Activated before the tween starts, because a tween on an inactive object would not
		// update.
		gameObject.SetActive( true );
		Hashtable args = iTween.Hash("from",0, "to",1,"time",time, "onupdate","FadeUpdate", "oncomplete","FadeInOnComplete", "delay",delay);
		iTween.ValueTo(gameObject,args);
	}
	
	// フェードイン完了時のコールバック
	private void FadeInOnComplete()
	{
		if( onCompleteDidFadeIn != null ){
			onCompleteDidFadeIn();
		}
	}
	
	// フェードアウト
	public void FadeOut(double time,double delay)
	{
		Hashtable args = iTween.Hash("from",1,"to",0,"time",time, "onupdate", "FadeUpdate", "oncomplete","FadeOutOnComplete", "delay",delay);
		iTween.ValueTo(gameObject, args);
	}
	
	// フェードアウト完了時のコールバック
	private void FadeOutOnComplete()
	{
		if( onCompleteDidFadeOut != null ){
			onCompleteDidFadeOut();
		}
		
		// The event runs first, then the object is deactivated.
		gameObject.SetActive(false);
	}
	
	// フェード更新時のコールバック
	private void FadeUpdate(float val)
	{
		Transform[] children = gameObject.GetComponentsInChildren<Transform>();
		
		foreach(Transform child in children)
		{
			GameObject func = child.gameObject;
			// Objects named Area keep their alpha during fades, though ReSetting still zeroes
			// them.
			if (func.name != "Area") 
			{
				if (func.GetComponent<UISprite>() != null) 
				{
					func.GetComponent<UISprite>().alpha = val;
				}
				if (func.GetComponent<UILabel>() != null) 
				{
					func.GetComponent<UILabel>().alpha = val;
				}
				if (func.GetComponent<UITexture>() != null) 
				{
					func.GetComponent<UITexture>().alpha = val;
				}
			}
		}
		
	}
}

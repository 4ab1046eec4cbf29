/*
 * Fades a separate target object and its descendants, while the iTween tween runs on this
 * component's own object, which receives the FadeUpdate and completion callbacks by name.
 * InitSetting must run first to store the target and hide it, and it needs a UISprite on the
 * target. FadeIn activates the target and tweens alpha from 0.3 to 1. FadeOut tweens 1 to 0 and
 * then deactivates the target, and ReSetting hides it at once. Only UISprite and UILabel alpha
 * change here.
 */
using UnityEngine;
using System.Collections;

public class GachaComponentBase : MonoBehaviour 
{
	public delegate void onCompleteDelegate();
	public event onCompleteDelegate onCompleteDidFadeIn;
	public event onCompleteDelegate onCompleteDidFadeOut;
	
	public UISprite uisprite;
	private Vector3 target_vec;
	public GameObject targetobject;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void InitSetting(GameObject gameobject)
	{
		targetobject = gameobject;
		target_vec = new Vector3 (targetobject.transform.localPosition.x,targetobject.transform.localPosition.y,targetobject.transform.localPosition.z);
		// GetComponent returns null when the target has no UISprite, and the next line would then
		// throw.
		uisprite = targetobject.GetComponent<UISprite>();
		uisprite.alpha = 0.0f;
		
		Transform[] children = targetobject.GetComponentsInChildren<Transform>();
		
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
		}
	}
	
	
	public void ReSetting()
	{
		targetobject.GetComponent<UISprite>().alpha = 0.0f;
		
		Transform[] children = targetobject.GetComponentsInChildren<Transform>();
		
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
		}
		
		targetobject.SetActive( false );
	}
	
	// フェードイン
	public void FadeIn(double time,double delay)
	{
		targetobject.SetActive( true );
		// After ReSetting the alpha is 0, so once the delay ends the first update jumps it to 0.3;
		// it then climbs the remaining 0.7 over time seconds.
		Hashtable args = iTween.Hash("from",0.3,"to",1,"time",time, "onupdate","FadeUpdate", "oncomplete","FadeInOnComplete", "delay",delay);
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
		print (" || FadeOUT || ");
		
		Hashtable args = iTween.Hash("from",1,"to",0,"time",time, "onupdate", "FadeUpdate", "oncomplete","FadeOutOnComplete", "delay",delay);
		iTween.ValueTo(gameObject, args);
	}
	
	// フェードアウト完了時のコールバック
	private void FadeOutOnComplete()
	{
		if( onCompleteDidFadeOut != null ){
			onCompleteDidFadeOut();
		}
		
		// Listeners run while the target is still active.
		targetobject.SetActive(false);
	}
	
	// フェード更新時のコールバック
	private void FadeUpdate(float val)
	{
		Transform[] children = targetobject.GetComponentsInChildren<Transform>();
		
		foreach(Transform child in children)
		{
			GameObject func = child.gameObject;
			if (func.GetComponent<UISprite>() != null) 
			{
				func.GetComponent<UISprite>().alpha = val;
			}
			if (func.GetComponent<UILabel>() != null) 
			{
				func.GetComponent<UILabel>().alpha = val;
			}
		}
		
	}
}

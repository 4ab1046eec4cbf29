/*
 * Animates a card sprite in and out with iTween and enables its button only once the fade-in ends.
 * Initialize must run first, because it caches the UISprite that Reset and the FadeUpdate callback
 * write to. FadeIn tweens alpha from 0 to 1 while growing the scale to 1.5. FadeOut only tweens
 * alpha back to 0 and then deactivates the object, and both ends are reported through the two
 * events.
 */
using UnityEngine;
using System.Collections;

public class CardComponent : MonoBehaviour 
{
    public delegate void onCompleteDelegate();
    public event onCompleteDelegate onCompleteDidFadeIn;
    public event onCompleteDelegate onCompleteDidFadeOut;

    private UISprite uisprite;

	void Start () 
	{
	
	}
	
	void Update () 
	{

	}

	// 初期設定
	public void Initialize (GameObject _gachaviewcontroller)
	{
		uisprite = gameObject.GetComponent<UISprite>();
		gameObject.GetComponent<UIButtonMessage>().target = _gachaviewcontroller;
		// Starts the card hidden at alpha 0 and scale 1, so a later FadeIn grows it from 1 to 1.5.
		Reset();
	}
	
	// リセット
	public void Reset()
	{
		uisprite.alpha = 0.0f;
		transform.localScale = new Vector3(1.0f,1.0f,1.0f);
	}
	
	// フェードイン
	public virtual void FadeIn(double time,double delay)
	{
		print ("Card : Fade In");
		gameObject.SetActive( true );
		// iTween calls FadeUpdate by name with each interpolated value, so the sprite alpha
		// follows the tween.
		Hashtable args = iTween.Hash("from",0,
									 "to",1,
									 "time",time,
					                 "onupdate","FadeUpdate",
					                 "oncomplete","FadeInOnComplete",
					                 "delay",delay);
		iTween.ValueTo(gameObject,args);
		
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1.5f, "y", 1.5f,
				"time", time,
				"delay", delay,
				"easetype", iTween.EaseType.easeInOutQuad,
				"oncomplete", "FadeInOnComplete",
				"islocal", true));	
	}
	
	// フェードイン完了時のコールバック
	private void FadeInOnComplete()
	{
		SetBtn( true );												// ボタン設定
		if( onCompleteDidFadeIn != null ){
			onCompleteDidFadeIn();
		}
	}
	
	// フェードアウト
	public virtual void FadeOut(double time,double delay)
	{
		Hashtable args = iTween.Hash("from",1,
									 "to",0,
									 "time",time,
					                 "onupdate", "FadeUpdate",
					                 "oncomplete","FadeOutOnComplete",
					                 "delay",delay);
		iTween.ValueTo(gameObject, args);
	}
	
	// フェードアウト完了時のコールバック
	private void FadeOutOnComplete()
	{
		if( onCompleteDidFadeOut != null ){
			onCompleteDidFadeOut();
		}
		// The event is raised before deactivation, so listeners still see the object active.
		gameObject.SetActive(false);
	}

	// フェード更新時のコールバック
	private void FadeUpdate(float val)
	{
		uisprite.alpha = val;
	}

	public void SetBtn(bool type)
	{
		if (type) 
		{
			print("card : ボタン設定");
			gameObject.GetComponent<UIButtonMessage>().enabled = true;				// ボタン設定
		}
		else
		{
			gameObject.GetComponent<UIButtonMessage>().enabled = false;				// ボタン設定
		}
		
	}
	

	
	public void DeleteAssetBundle()
	{
		print ("削除");
		int cnt = this.transform.childCount;
		// Destroy is deferred to the end of the frame, so GetChild(i) still finds each child while
		// the loop runs over the count taken beforehand.
		for( int i=0; i<cnt; i++ )
		{
			GameObject g = this.transform.GetChild(i).transform.gameObject;
			Destroy (g);
			Debug.Log("対象オブジェクトは" + transform.GetChild(i).name);
		}
	}
}

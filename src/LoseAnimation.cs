/*
 * Plays a numbered sprite sequence once and then reports completion. StartAnimation reaches the
 * Draw coroutine through a zero-delay Invoke, and Draw shows one frame per rendered frame. Draw
 * then calls Counter, whose 0.5 s iTween value tween serves only as a wait. After that wait,
 * CountComplete rewinds to the first frame and raises onCompleteAnimation.
 */
using UnityEngine;
using System.Collections;

public class LoseAnimation : MonoBehaviour
{

	//コールバック用のデレゲート作ります
	public delegate void onCompleteDelegate();
	
	////ここで使うコールバック処理
	
	//カウント完了
	public event onCompleteDelegate onCompleteAnimation;

	private string sprite_name1 = "tsuigeki_lose000";
	private string sprite_index2 = "0";
	
	private UISprite sprite;
	
	private string sprite_name2;
	private int sprite_index;
	
	private int cnt;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void Initialize()
	{
	}

	public void Reset()
	{
		sprite_index =0;
		sprite_index2 = "0" +0;
		sprite.spriteName = sprite_name1 + sprite_index2;
	}
	
	public void StartAnimation()
	{
		Debug.Log("Lose Draw!");
		Invoke ("DrawStart",0.0f);
	}

	//ディレイしてからアニメーションスタート
	private void DrawStart()
	{
		StartCoroutine("Draw");
	}
	
	private IEnumerator Draw()
	{
		sprite_index = 0;
		sprite_index2 = "0" + 0;
		sprite.spriteName = sprite_name1 + sprite_index2;

		while (sprite_index < 23 )
		{
				cnt++;
				// cnt is always 1 at this check, so the index advances on every frame.
				if(cnt>0)
				{
			cnt = 0;
						sprite_index++;
				}
			
				// Indices below 10 get a leading zero so every suffix has two digits, for example
				// 5 gives "05" and 12 gives "12"; the loop ends after showing 23.
				if(sprite_index < 10)
				{
							sprite_index2 = "0"+sprite_index;
				}else
				{
							sprite_index2 = string.Empty + sprite_index;
				}
				
				sprite.spriteName = sprite_name1 + sprite_index2;
				yield return 0;
		}
		Counter(0.5f);
	}
	
	public void Counter(double time=0.00)
	{
		Hashtable A = iTween.Hash( "from", 0f, "to", 2f, "time", time,
		                                 "onupdate", "FadeUpdate",
		                                 "oncomplete", "CountComplete" );
		
		//渡して描画を開始。
		iTween.ValueTo( this.gameObject, A);
		
	}
	
	void FadeUpdate( float val )
	{
	}
	
	void CountComplete()
	{
		Debug.Log("CountComplete Complete !!");
		Reset();
		
		if( onCompleteAnimation != null )
		{
						onCompleteAnimation();
		}
	}
	
	
}

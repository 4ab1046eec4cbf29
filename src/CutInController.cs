/*
 * Plays a bonus cut-in. Initialize records the rest positions laid out in the scene, then hides
 * the character, its two additive flash copies and both bonus labels, and collapses the text
 * backing. FadeIn opens the backing and slides and fades the character in. The move's completion
 * triggers the two flash copies, and the alpha tween's completion moves on to FadeInNext, which
 * fades in one label and raises onCompleteDidFadeIn. FadeOut slides the character out while fading
 * it and the label, and FadeOutNext restores the start pose through Reset before raising
 * onCompleteDidFadeOut. Only the backing tween uses FadeIn's time argument; the other timings are
 * fixed.
 */
using UnityEngine;

/**
 * スキルボーナスカットインを管理
 **/

public class CutInController : MonoBehaviour
{
	//カットインパーツ
	public GameObject CutInChara;				//カットインチャラ
	/// <summary>
	/// Each flash copy starts enlarged (1.2 here, 1.4 for the second). DelayAdapt1 or DelayAdapt2
	/// shows it and shrinks it to scale 1, and then it is hidden again.
	/// </summary>
	public GameObject CutInCharaAdd;			//カットイン加算１回目＋ディレイ０．１２５秒差
	public GameObject CutInCharaAdd2;			//カットイン加算２回目
	public GameObject bonusText1;				//ボーナスタータイプ１のテキスト
	public GameObject bonusText2;				//ボーナスタータイプ２のテキスト
	public GameObject textbg;					//テキストバック

	//カットインパーツの表示位置を指定
	private Vector3 chara_vec;
	/// <summary>
	/// The entry start point and this exit point are offsets from chara_vec, so Initialize must run
	/// before Reset, FadeIn or FadeOut.
	/// </summary>
	private Vector3 chara_dis_vec;
	private Vector3 text1_vec;
	private Vector3 text2_vec;

	//スキルタイプボーナス
	public int skillBonustype{get;set;}

	//FadeIn終了後のコールバック
	public delegate void onCompleteDelegate();

	//フェードイン
	public event onCompleteDelegate onCompleteDidFadeIn;

	//フェードアウト
	public event onCompleteDelegate onCompleteDidFadeOut;

	/// <summary>
	/// Set only in FadeInNext and read by TextFadeUpdate, so FadeOut's text fade expects an earlier
	/// FadeIn to have reached FadeInNext.
	/// </summary>
	private UILabel textuisprite;

	//テキストオブジェ
	private GameObject textobj;

	//-------------------------------------- 更新.
	// Useこの関数はStartです for initialization
	void Start ()
	{
    }
	
	// 毎フレーム呼び出される
	void Update ()
	{

    }

 	//カットインのイニシャライズ
	public void Initialize()
	{
		//カットイン素材
		//カットインチャラ
		chara_vec = new Vector3(CutInChara.transform.localPosition.x, CutInChara.transform.localPosition.y, CutInChara.transform.localPosition.z);
		// Example: a rest position of (0, 0) gives an entry start of (-127, -32) and an exit point
		// of (133, 36); both force z to 1.
		chara_dis_vec = new Vector3(chara_vec.x + 133f, chara_vec.y + 36f, 1);
		
		//カットインテキスト
		text1_vec = new Vector3(bonusText1.transform.localPosition.x, bonusText1.transform.localPosition.y, bonusText1.transform.localPosition.z);
		text2_vec = new Vector3(bonusText2.transform.localPosition.x, bonusText2.transform.localPosition.y, bonusText2.transform.localPosition.z);
		
		//カットイン前位置にセットしておく
		CutInChara.transform.localPosition = new Vector3(chara_vec.x - 127f, chara_vec.y - 32f, 1);

		//ここでのイニシャライズでは、カットインチャラのテクスチャ一枚をセットしておく
		//カットインチャラのα値を消しておく
		CutInChara.GetComponent<UITexture>().alpha = 0;

		//カットイン加算素材
		CutInCharaAdd.GetComponent<UITexture>().alpha = 0;
		CutInCharaAdd2.GetComponent<UITexture>().alpha = 0;
		CutInCharaAdd.transform.localScale = new Vector3(1.2f, 1.2f, 1);
		CutInCharaAdd2.transform.localScale = new Vector3(1.4f, 1.4f, 1);
		
		//ボーナステキスト
		bonusText1.transform.localScale = new Vector3(1.5f, 1.5f);
		// Both labels start at scale 1.5 and alpha 0; FadeInNext brings only the one chosen by
		// skillBonustype down to scale 1 and up to full alpha.
		bonusText1.GetComponent<UILabel>().alpha = 0;

		bonusText2.transform.localScale = new Vector3(1.5f, 1.5f);
		bonusText2.GetComponent<UILabel>().alpha = 0;

		//テキストバックのサイズ
		textbg.transform.localScale = new Vector3(1,0 );
	}
	
	//リセット時
	public void Reset()
	{
		//カットインチャラの位置をあらかじめずらす
		CutInChara.transform.localPosition = new Vector3(chara_vec.x - 127f, chara_vec.y - 32f, 1);

		//ここでのイニシャライズでは、カットインチャラのテクスチャ一枚をセットしておく
		//カットインチャラのα値を消しておく
		CutInChara.GetComponent<UITexture>().alpha = 0;

		//カットイン加算
		CutInCharaAdd.GetComponent<UITexture>().alpha = 0;
		CutInCharaAdd2.GetComponent<UITexture>().alpha = 0;
		CutInCharaAdd.transform.localScale = new Vector3(1.2f, 1.2f, 1);
		CutInCharaAdd2.transform.localScale = new Vector3(1.4f, 1.4f, 1);
		
		//ボーナステキスト
		bonusText1.transform.localScale = new Vector3(1.5f, 1.5f);
		bonusText1.GetComponent<UILabel>().alpha = 0;

		bonusText2.transform.localScale = new Vector3(1.5f, 1.5f);
		bonusText2.GetComponent<UILabel>().alpha = 0;

		//テキストバックのサイズ
		textbg.transform.localScale = new Vector3(1,0 );
	}

	//カットイン破棄時
	public void Destroy()
	{
	}
	
	//カットインフェードイン
	public void FadeIn(double time, double delay)
	{
		//テキストバックがまずは開く
		iTween.ScaleTo(textbg, iTween.Hash("y", 1.0f, "time", time
		                                        ,"delay",delay+0.1f
		                                        ,"easetype", iTween.EaseType.easeInExpo, "islocal", true));
		
		//カットインキャラクターFadeIn動き
		//指定のUITexture
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.3f, "delay", 0.2f, "easetype", iTween.EaseType.easeInCubic
		                                , "onupdate", "CharaFadeUpdate"
		                                , "oncomplete", "FadeInNext"));
		
		//EaseはなめらかでないほうがOKらしいです。
		iTween.MoveTo(CutInChara, iTween.Hash("x", chara_vec.x, "y", chara_vec.y, "time", 0.3f, "delay", 0.2f, "easetype", iTween.EaseType.easeInCirc, "oncompletetarget",gameObject, "islocal", true
		                                      , "oncomplete", "CharamoveEnd"));

	}

	//留まってから加算エフェクト
	private void CharamoveEnd()
	{
		//２度デレイアタック
		Invoke("DelayAdapt1",0.05f);
		// The two flashes start 0.05 s and 0.15 s after the character settles, so they land 0.1 s
		// apart.
		Invoke("DelayAdapt2",0.15f);
	}

	private void DelayAdapt1()
	{
		CutInCharaAdd.GetComponent<UITexture>().alpha = 0.8f;
		// Without oncompletetarget, iTween would send the completion message to CutInCharaAdd.
		// Pointing it at this object lets AddEffectEnd1 hide the copy after its 0.15 s shrink.
		iTween.ScaleTo(CutInCharaAdd, iTween.Hash("x", 1.0f, "y", 1.0f, "time", 0.15f, "delay", 0.0f, "easetype", iTween.EaseType.easeInSine, "islocal", true
		                                          ,"oncompletetarget",gameObject
		                                          , "oncomplete", "AddEffectEnd1"));
	}

	private void DelayAdapt2()
	{
		CutInCharaAdd2.GetComponent<UITexture>().alpha = 0.5f;
		iTween.ScaleTo(CutInCharaAdd2, iTween.Hash("x", 1.0f, "y", 1.0f, "time", 0.15f, "delay", 0.0f, "easetype", iTween.EaseType.easeInSine, "islocal", true
		                                           ,"oncompletetarget",gameObject
		                                           , "oncomplete", "AddEffectEnd2"));
	}

	private void AddEffectEnd1()
	{
		CutInCharaAdd.GetComponent<UITexture>().alpha = 0;
	}

	private void AddEffectEnd2()
	{
		CutInCharaAdd2.GetComponent<UITexture>().alpha = 0;
	}
	
	//背面とキャラ出現後に文字を細かくフェード
	private void FadeInNext()
	{
		// A value of 1 picks bonusText1; any other value, including the default 0, picks
		// bonusText2.
		if(skillBonustype ==1)
		{
			//テキストコンポーネント
			textuisprite = bonusText1.GetComponent<UILabel>();

			//テキストオブジェ
			textobj = bonusText1;
		}
		else
		{
			//テキストコンポーネント
			textuisprite = bonusText2.GetComponent<UILabel>();
			
			//テキストオブジェ
			textobj = bonusText2;
		}

		//bonusText1
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.1f, "delay", 0.28f, "easetype", iTween.EaseType.easeInCubic
		                                , "onupdate", "TextFadeUpdate"));
		
		// The fade (0.28 s delay plus 0.1 s) and this shrink (0.33 s plus 0.05 s) both end 0.38 s
		// after FadeInNext starts, and this tween's completion raises the fade-in event.
		iTween.ScaleTo(textobj, iTween.Hash("x", 1, "y", 1, "time", 0.05f, "delay", 0.33f, "easetype", iTween.EaseType.easeInExpo, "islocal", true
		                                       , "oncompletetarget",gameObject
		                                       , "oncomplete", "FadeInComplete"));
	}

	//フェードインが完了したら通知
	private void FadeInComplete()
	{
		// The event is null while nothing is subscribed, so it is only invoked when a listener
		// exists.
		if( onCompleteDidFadeIn != null )
		{
			onCompleteDidFadeIn();
		}
	}
	
	//カットインフェードアウト
	public void FadeOut(double time, double delay)
	{
		//カットインキャラクターFadeOut
		//原作はこちらのほうが動きは良い。
		iTween.MoveTo(CutInChara, iTween.Hash("x", chara_dis_vec.x, "y", chara_dis_vec.y, "time", time, "delay", delay, "easetype", iTween.EaseType.easeInCirc
		                                         ,"oncompletetarget",gameObject, "oncomplete", "FadeOutNext", "islocal", true));
		
		
		//カットインキャラFadeOut
		iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", time, "delay", delay, "easetype", iTween.EaseType.easeInCubic
		                                , "onupdate", "CharaFadeUpdate"));
		
		//カットインテキストFadeOut
		iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", time, "delay", delay, "easetype", iTween.EaseType.easeInCubic
		                                , "onupdate", "TextFadeUpdate"));
		
		//テキストバックは「ボッボンッ」という格好で閉じます。
		//こちらはeaseがなめらかのほうが納得できる。
		//遅延がないとぶくぶくと遅延で見てて気持ち悪い
		iTween.ScaleTo(textbg, iTween.Hash("y", 0, "time", time
		                                        ,"delay",delay+0.15f
		                                        ,"easetype", iTween.EaseType.easeInExpo, "islocal", true));
		
	}
	
	
	//フェードアウトした際のイニシャライズ

	//ここのDelegateとEventは複雑なのですが、厳選しかつギリギリわかるレベルでまとめました。
	//(OnComplete...だから、何かが終わったら勝手に呼ばれる。発火機能だと思うとわかりやすいかもです)
	private void FadeOutNext()
	{
		// Reset runs before the event is raised, so a listener that starts another FadeIn begins
		// from the hidden, offset start pose.
		Reset();
		//フェードアウトが完了したら通知
		if( onCompleteDidFadeOut != null )
		{
			onCompleteDidFadeOut();
		}
	}
	
	//テクスチャ時間差更新
	private void CharaFadeUpdate(float val)
	{
		// Receives 0 to 1 during FadeIn and 1 to 0 during FadeOut, both sent by iTween value
		// tweens on this GameObject.
		CutInChara.GetComponent<UITexture>().alpha = val;
	}
		
	private void TextFadeUpdate(float val)
	{
		textuisprite.GetComponent<UILabel>().alpha = val;
	}
	

}

/*
 * Text sprite that zooms down from a large scale while its alpha fades in, with separate sizes for
 * texttype 1 and for every other type. After the zoom for the other type finishes, a coroutine
 * waits 0.75 s and then sends NextCut to the control object. Fading out resets the sprite through
 * Initialize, using the type passed with the tween.
 */
using UnityEngine;
using System.Collections;

public class IkariText : MonoBehaviour
{
	public GameObject	ikaricomponent;		// 制御用
	private	UISprite	uisprite;			// テクスチャ制御用
	private int			texttype;			// どのテキストか

	void Awake()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	

	// 初期化
	public void Initialize(int texttype)
	{
		uisprite = gameObject.GetComponent<UISprite>();	// スプライト取得
		uisprite.alpha = 0;								// 透明化
		// スケール変更
		if(texttype == 1)
		{
			gameObject.transform.localScale = new Vector3(237,420,1);
		}else{
			gameObject.transform.localScale = new Vector3(228,552,1);
		}
	}

	// フェードイン
	public void FadeIn(double time, double delay, int texttype)
	{
		// フェードさせる
		Hashtable hash = iTween.Hash("from", 0, "to", 1, "time", time, "onupdate","FadeUpdate", "delay",delay);
		iTween.ValueTo(gameObject, hash);
		// スケール変更
		if(texttype == 1)
		{
			iTween.ScaleTo(gameObject, iTween.Hash("x",79,"y",140,"time",0.2f,"delay",delay,"easeType",iTween.EaseType.easeOutExpo));
		}else{
			// Only this branch sets FadeInEnd, so a type 1 fade-in never triggers NextCut.
			iTween.ScaleTo(gameObject, iTween.Hash("x",76,"y",184,"time",0.2f,"delay",delay,"easeType",iTween.EaseType.easeOutExpo,"oncomplete","FadeInEnd"));
		}
	}
	// フェードアウト
	public void FadeOut(double time, double delay,int type)
	{
		// The type travels as oncompleteparams, so FadeOutEnd can reinitialise with the matching
		// scale.
		Hashtable hash = iTween.Hash("from", 1, "to", 0, "time", time, "onupdate", "FadeUpdate", "delay", delay, "oncomplete", "FadeOutEnd","oncompleteparams", type);
		iTween.ValueTo(gameObject, hash);
	}

	// フェード中
	void FadeUpdate(float val)
	{
		uisprite.alpha = val;
	}

	// イベント
	// フェードイン終了時
	void FadeInEnd()
	{
		
		Debug.Log("★★★");

		object[] obs = {ikaricomponent, "NextCut",1};			// オプション
		object[] obs2 = {1,"AAAA"};

		// After 0.75 s, Counter sends NextCut to ikaricomponent with obs2 as its single argument.
		StartCoroutine(Counter(0.75f, obs, obs2));
		
	}

	// フェードアウト終了時
	void FadeOutEnd(int type)
	{
		Initialize(type);
	}

	void Cut1End()
	{

	}

	IEnumerator Counter(float time, object[] args, object[] args2)
	{
		yield return new WaitForSeconds(time);
		// args[0] must be a GameObject and args[1] a string, or these casts throw.
		GameObject target = (GameObject)args[0];
		target.SendMessage((string)args[1], args2);
	}


}

/*
 * Runs a timed flick-cutting sequence. Initialize picks touch or mouse input from the OS name and
 * resets the counters and every child effect. Show plays the intro, NextCut fades the intro out
 * and the flick backgrounds and second character in, and RengekiMode starts the timer. While the
 * timer runs, Update counts each release whose drag spans at least 50 pixels on either axis, turns
 * and replays the wave along the drag, shows the count at the pointer and flashes the screen.
 * After waitingTime seconds it calls RengekiModeEnd, and IkariEnd hands the count to gameManager
 * before reinitializing.
 */
using UnityEngine;

public class OugiManager : MonoBehaviour {

	public GameManager gameManager;

	public GameObject chara1;		//キャラ１

	public GameObject chara2;		//キャラ２

	public GameObject text1;		//効果テキスト

	public GameObject text2;		//効果テキスト

	public GameObject bg;			//背景

	public GameObject white;		//エフェクト

	public GameObject up;

	public GameObject down;

	public GameObject zancnt;		//残カット数

	public GameObject wave;			//波動

	public GameObject slider;		//タイマー


	string ostype;					//端末OS

	private Vector2 inputPosition;

	private Vector2 outPutPosition;

	private float flickDistanceX;

	private float flickDistanceY;

	private double radian;

	private float radian2;

	private float timer;

	private bool trail_state;

	private bool inputflg;

	private bool timer_state;

	private int slashcnt;

	/// <summary>
	/// At the slider factor of 71.2 per second, 4.5 s gives 320.4, just past the bar's 320 range,
	/// so the bar is empty when the mode ends.
	/// </summary>
	private float waitingTime = 4.5f;			//入力待ち時間
	
	// Use this for initialization
	public OugiManager()
	{

	}

	// アニメーションが再生される度に呼び出されます
	public void Show( )
	{
		Debug.Log( "Ougi call Show!!" );
		FadeIn( );
	}

	public void Hide( )
	{
		Debug.Log( "Ougi call Hide!" );
	}

	public void Initialize()
	{
		print("奥義 : Initialize");

		//使用端末のOSを判断
		if (SystemInfo.operatingSystem.Contains("Windows"))
		{
			ostype = "windows";
		}

		else if (SystemInfo.operatingSystem.Contains("Mac"))
		{
			ostype = "mac";
		}

		else if (SystemInfo.operatingSystem.Contains("Android"))
		{
			ostype = "Android";
		}

		else if (SystemInfo.operatingSystem.Contains("iPhone"))
		{
			ostype = "iOS";
		}

		else if (SystemInfo.operatingSystem.Contains("iPad"))
		{
			ostype = "iOS";
		}

		// When no OS name matched above, ostype keeps its earlier value (null at first), which
		// sends Update down the mouse branch.
		timer = 0f;
		slashcnt = 0;
		bg.GetComponent<Bg>().Initialize();
		wave.GetComponent<WaveAnimation>().Initialize();
		text1.GetComponent<IkariText>().Initialize(1);
		text2.GetComponent<IkariText>().Initialize(2);
		white.GetComponent<White>().Initialize();
		up.GetComponent<FlickBG>().Initialize(1);
		down.GetComponent<FlickBG>().Initialize(2);
		chara1.GetComponent<Chara1>().Initialize();
		chara2.GetComponent<Chara2>().Initialize();
		zancnt.GetComponent<ZanCount>().Initialize();
		slider.GetComponent<TimeBarControl>().Initialize();
	}

	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		//スマートフォンで遊んでいる場合
		if (ostype == "Android" || ostype == "iOS")
	 	{
	
		// Nothing is read or timed until RengekiMode sets timer_state, and the flag is cleared
		// when the time runs out.
		if(timer_state)
		{
		timer += Time.deltaTime;
		slider.GetComponent<TimeBarControl>().SetSlideValue( timer * 71.2f);

		//スワイプ
		if (Input.touchCount == 1)
		{
			Debug.Log( "TouchPhase.Ended = "+TouchPhase.Ended );
			// Only single-touch frames are handled; with two or more fingers down, neither a press
			// nor a release is recorded.
			Touch touch = Input.touches[0];      // Get the single touch event

			//フリックされた時の座標（元の座標）
			if(touch.phase ==TouchPhase.Began)
			{
				Debug.Log( "touch Start = "+touch.phase );
				inputPosition = touch.position;
				inputflg = true;
				trail_state = true;
			}
			
			//スワイプが開きれた時の座標
			if(touch.phase ==TouchPhase.Ended)
			{
				Debug.Log( "touch End = "+touch.phase );
				trail_state = false;

				// inputflg is set only by a press seen during the timed mode, so a release without
				// one leaves the distances at 0 and counts no slash.
				if(inputflg ==true)
				{
					//タップ終了した時の座標　フリック先
					outPutPosition = Input.mousePosition;
						
					//フリックされた方向を計算
					float px = outPutPosition.x - inputPosition.x;
					float py = outPutPosition.y - inputPosition.y;            
															
					// Atan2 takes y first: a drag from (100, 100) to (200, 200) gives 45 degrees,
					// and a straight leftward drag gives 180.
					radian = Mathf.Atan2(py, px); // ラジアン
					radian = radian * Mathf.Rad2Deg;

					flickDistanceX = Mathf.Abs(inputPosition.x - outPutPosition.x);
					flickDistanceY = Mathf.Abs(inputPosition.y - outPutPosition.y);

					Debug.Log( " -- flickDistanceX = "+flickDistanceX);
					Debug.Log( " -- flickDistanceY = "+flickDistanceY);

					// Hiding the count here resets its scale to 2, so SetSlashCount below replays
					// the zoom from 2 to 1.
					zancnt.GetComponent<ZanCount>().KillCount();
			
				}

				// Either axis alone can qualify: a 60-pixel horizontal drag with no vertical
				// movement counts, but a 40 by 40 diagonal does not.
				if(flickDistanceX >= 50 || flickDistanceY >= 50)
				{
					slashcnt = slashcnt + 1;
				}

				inputflg = false;

				flickDistanceX = 0;
				flickDistanceY = 0;
				
				// The wave and flash play on every release; without a fresh press, radian still
				// holds the previous drag's angle.
				radian2 = (float)radian;
				wave.transform.rotation = Quaternion.Euler(0, 0, radian2);
				wave.GetComponent<WaveAnimation>().StartAnimation();

				zancnt.GetComponent<ZanCount>().SetSlashCount(slashcnt);
				white.GetComponent<White>().FlashAppear(0.05f,0.00);
			}
		}
		
		if (timer >= waitingTime)
		{
				timer_state = false;
				RengekiModeEnd();
		}
		}
		}
		//PC上で遊んでいる場合
		else
		{
		// Same flow as the touch branch, driven by the left mouse button.
		if(timer_state)
		{
		timer += Time.deltaTime;
		slider.GetComponent<TimeBarControl>().SetSlideValue( timer * 71.2f);

		if (Input.GetMouseButtonDown(0))
		{
				inputPosition = Input.mousePosition;
				inputflg = true;
				trail_state = true;
		}
		
		//スワイプが開きれた時の座標
		if (Input.GetMouseButtonUp(0))
		{
				trail_state = false;

				if(inputflg ==true)
				{
					//タップ終了した時の座標　フリック先
					outPutPosition = Input.mousePosition;
						
					//フリックされた方向を計算
					float px = outPutPosition.x - inputPosition.x;
					float py = outPutPosition.y - inputPosition.y;            
															
					radian = Mathf.Atan2(py, px); // ラジアン
					radian = radian * Mathf.Rad2Deg;

					flickDistanceX = Mathf.Abs(inputPosition.x - outPutPosition.x);
					flickDistanceY = Mathf.Abs(inputPosition.y - outPutPosition.y);

					Debug.Log( " -- flickDistanceX = "+flickDistanceX);
					Debug.Log( " -- flickDistanceY = "+flickDistanceY);

					zancnt.GetComponent<ZanCount>().KillCount();

				}

				if(flickDistanceX >= 50 || flickDistanceY >= 50)
				{
					slashcnt = slashcnt + 1;
				}

				flickDistanceX = 0;
				flickDistanceY = 0;

				inputflg = false;
				
				radian2 = (float)radian;
				wave.transform.rotation = Quaternion.Euler(0, 0, radian2);
				wave.GetComponent<WaveAnimation>().StartAnimation();

				zancnt.GetComponent<ZanCount>().SetSlashCount(slashcnt);
				white.GetComponent<White>().FlashAppear(0.05f,0.00);
		}
		
		if (timer >= waitingTime)
		{
				Debug.Log("★★★Slash CNT = "+ slashcnt);
				timer_state = false;
				RengekiModeEnd();
		}

		}
		
		}

	}

	//出現アニメーション
	private void FadeIn( )
	{
		Debug.Log( "★FadeIn" );

		//背景のFadeIn
		bg.GetComponent<Bg>().FadeIn(0.5f, 0.0f);

		//エフェクト
		white.GetComponent<White>().FlashAppear(0.05f,0.5f);

		//奥義の絵FadeINはディレイを０.５だけ入れる
		chara1.GetComponent<Chara1>().FadeIn(0.5f,0.50f);
		
		//テキストのFadeIN
		text1.GetComponent<IkariText>().FadeIn(0.25f, 0.9f, 1);
		text2.GetComponent<IkariText>().FadeIn(0.25f, 0.95f, 2);
	}

	//１層次カット　文字消してエフェクト
	public void NextCut(object[] args)
	{
		white.GetComponent<White>().FlashAppear(0.05f,0.0f);

		//奥義絵FadeOut
		chara1.GetComponent<Chara1>().FadeOut(0.2f,0);

		//テキストFadeOut
		text1.GetComponent<IkariText>().FadeOut(0.2f, 0, 1);
		text2.GetComponent<IkariText>().FadeOut(0.2f, 0, 2);

		//フリックBg
		up.GetComponent<FlickBG>().FadeIn(0.3f,0.3f,1);
		down.GetComponent<FlickBG>().FadeIn(0.3f,0.3f,2);

		//盗賊絵出現
		chara2.GetComponent<Chara2>().FadeIn(0.3f,0.3f);

	}


	//奥義怒りモード開始
	public void RengekiMode()
	{
		//フラグtrue タイマーを回す
		timer_state = true;
	}
		

	//２層目　フリックで終了させる
	public void RengekiModeEnd()
	{
		//残カット数を消す
		zancnt.GetComponent<ZanCount>().KillCount();
		
		//盗賊絵消す
		chara2.GetComponent<Chara2>().FadeOut(0.6f,0);

		//フリックエフェクト
		up.GetComponent<FlickBG>().FadeOut(0.3f,0,1);
		down.GetComponent<FlickBG>().FadeOut(0.3f,0,2);

		//エフェクト
		white.GetComponent<White>().FlashAppear(0.05f,0.3f);
	}

	//背景のフェードアウト
	public void FadeOut()
	{
		bg.GetComponent<Bg>().FadeOut(0.30f, 0);
	}

	//ゲームマネージャへ終了を伝える
	public void IkariEnd()
	{
		// A Unity object converts to false when unassigned or destroyed, so without a gameManager
		// the count is dropped and only the reset runs.
		if(gameManager)
		{
			gameManager.SetIkariResultWithInvoke(slashcnt);
		}

		// Initialize zeroes slashcnt, so it has to come after the count is handed over.
		Initialize();
	}
}

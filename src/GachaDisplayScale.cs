/*
 * Scales gacha screen parts by the screen's height-to-width ratio, running Resize in Awake, in
 * Start and whenever something moves the view's x scale away from 1.
 */
using UnityEngine;

public class GachaDisplayScale : MonoBehaviour 
{
	public GameObject btnblock_obj;
	public GameObject gachaareabtn_obj;
	public GameObject stageblack_obj;
	public GameObject getanimeeffect_obj;
	public GameObject carddetail_obj;
	public GameObject dummyTop_obj;
	public GameObject gachamultistagingeffect_obj;
	public GameObject view;

	// Use this for initialization
	void Awake () 
	{
		Resize();
	}
	
	void Start () 
	{
		Resize();
	}
	
	public void Resize()
	{
		int GWidth = (int)Screen.width;
		int GHeight = (int)Screen.height;
		// A 1080 by 1920 portrait screen gives 1920 / 1080 ≈ 1.78, above both thresholds, so the
		// card goes to 1.1 and the other blocks to 1.2.
		float ratio =( (float)GHeight / (float)GWidth );
		Debug.Log (" ガチャ : height = " + (float)GHeight + " wedth = " + (float)GWidth + " ratio = " + ratio );
		
		view.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f ); 	
		// The card and block thresholds differ: a ratio of 1.58 leaves the card at 1.0 but scales
		// the blocks to 1.2.
		if (ratio > 1.6f) 
		{
			carddetail_obj.transform.localScale = new Vector3( 1.1f, 1.1f, 1.1f ); 					// カードのサイズ調整
		} 
		else 
		{
			carddetail_obj.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f ); 					// カードのサイズ調整
		}

		if (ratio > 1.56f) 
		{
			Debug.Log (" ガチャDisplayScale 1.2f");
			btnblock_obj.transform.localScale 				= 	new Vector3( 1.2f, 1.2f, 1.2f);		// エリアの調整										
			gachaareabtn_obj.transform.localScale 				= 	new Vector3( 1.2f, 1.2f, 1.2f);		// ガチャトップに戻るボタン
			stageblack_obj.transform.localScale 				= 	new Vector3( 1.2f, 1.2f, 1.2f);		// ステージ背景
			
			getanimeeffect_obj.transform.localScale 			= 	new Vector3( 1.1f, 1.1f, 1.1f); 	// getanimeeffectのサイズ調整(光)
			
			// Only the y axis is stretched here.
			dummyTop_obj.transform.localScale 					= 	new Vector3( 1.0f, 1.2f, 1.0f); 	// カード演出で使う空白のダミーオブジェクト
		} 
		else 
		{
			Debug.Log (" ガチャDisplayScale 1.1f");
			btnblock_obj.transform.localScale 				= 	new Vector3(1.0f, 1.0f, 1.0f);		// エリアの調整										
			gachaareabtn_obj.transform.localScale 				= 	new Vector3( 1.0f, 1.0f, 1.0f);		// ガチャトップに戻るボタン
			stageblack_obj.transform.localScale 				= 	new Vector3( 1.0f, 1.0f, 1.0f);		// ステージ背景
			
			getanimeeffect_obj.transform.localScale 			= 	new Vector3( 1.0f, 1.0f, 1.0f); 	// getanimeeffectのサイズ調整(光)
			
			dummyTop_obj.transform.localScale 					= 	new Vector3( 1.0f, 1.0f, 1.0f); 	// カード演出で使う空白のダミーオブジェクト
		}
	}
	
	// Update is called once per frame
	void Update () 
	{		
		// Resize sets the view back to 1, so this runs once per outside change rather than every
		// frame.
		if( view.transform.localScale.x != 1.0f ) 
		{
			Resize();
		}
	}
}

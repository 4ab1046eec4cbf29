/*
 * Shows the running cut count at the pointer. Initialize hides it at scale 2, and SetSlashCount
 * moves it to the pointer, sets the number and zooms it down to scale 1. KillCount hides it and
 * restores scale 2 so the next zoom replays.
 */
using UnityEngine;

/**
 * 奥義時の残カット数の管理
 * */

public class ZanCount : MonoBehaviour {

	public GameObject zan;
	public GameObject num;

	//-------------------------------------- 更新.
	// 一度、瞬間的に呼ばれる（Uo関数の前）
	public ZanCount()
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

	//テクスチャのイニシャライズ
	public void Initialize()
	{
		//数のUILabel
		num.GetComponent<UILabel>().text = "0";
		gameObject.SetActive(false);
		zan.GetComponent<UISprite>().width = 45;
		zan.GetComponent<UISprite>().height = 39;
		gameObject.transform.localScale = new Vector3(2.0f,2.0f,1.0f);
	}

	//スラッシュの回数更新
	public void SetSlashCount(int cnt)
	{
		//「41」と「25」とかのときの数のポジション調節
		if(cnt > 9)
		{
			// Counts of 10 or more shift the number left to x = -9.
			num.transform.localPosition = new Vector3(-9,-0.01078534f,0);
		}

		//マウスのスクリーン座標をワールド座標に変換して、
		//その位置に表示する。
		Vector3 Pos = Input.mousePosition;
		Pos.z = -0.005f;

		// The camera is looked up by name on every call, and the count is placed at the pointer's
		// world position as seen through it.
		GameObject obj = GameObject.Find("IkariCamera");
		Vector3 WorldPos = obj.camera.ScreenToWorldPoint(Pos);
		Vector3 MovePos = new Vector3(WorldPos.x, WorldPos.y, WorldPos.z);
		
		gameObject.transform.position = MovePos;
		
		gameObject.SetActive(true);
		
		//数の更新
		num.GetComponent<UILabel>().text = cnt.ToString();
		//ズームアニメーション
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1.0f, "y", 1.0f, "time",0.15f,"delay",0,"islocal", true));
	}


	//カウント表示を消す。
	public void KillCount()
	{
		gameObject.SetActive(false);
		gameObject.transform.localScale = new Vector3(2.0f,2.0f,1.0f);
	}

}

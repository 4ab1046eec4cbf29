/*
 * Builds a horizontal row of page-marker sprites under this object, one per world, and highlights
 * one of them by index. CreatePage instantiates and places them, SetWorldPage switches sprite
 * names, and ObjectDestroy removes them and resets isFirst.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldIndex : MonoBehaviour
{
	public GameObject page_prefub;
	List<UISprite> pageindex_list = new List<UISprite> ();

	int margin = 22;

	public bool isFirst {
		get;
		private set;
	}
	
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	//この時点での世界の数
	//自動配置

	//! ワールドインデックスの生成
	public void CreatePage (int worldnum)
	{
			
		Debug.Log ("!!!!!!  worldnum = " + worldnum);
		isFirst = true;
		GameObject PageObj;

		// Row is centred on the parent: 4 worlds give length 88 and start -44 + 7 = -37, so
		// markers sit at x -37, -15, 7 and 29. A single world hides the whole row.
		float length = margin * worldnum;
		Debug.Log ("長さ = " + length);

		float start_posx = -(length / 2) + 7;
		Debug.Log ("開始位置 = " + start_posx);

		for (int i = 0; i < worldnum; i ++) {
			PageObj = (GameObject)Instantiate (page_prefub, Vector3.zero, Quaternion.identity);
			UISprite page = PageObj.GetComponent<UISprite> ();

			page.transform.parent = this.gameObject.transform;

			//ボタン間のマージンは22
			float posx = start_posx + i * 22;

			page.transform.localPosition = new Vector3 (posx, 0, 1);
			page.transform.localScale = Vector3.one;

			pageindex_list.Add (page);
		}

		//世界が１つの時は非表示
		if (worldnum == 1) {
			this.gameObject.SetActive (false);
		}
	}

	//! 生成したものを破棄する
	public void ObjectDestroy ()
	{
		foreach (UISprite page in pageindex_list) {
			Destroy (page.gameObject);
		}
		pageindex_list.Clear ();
			
		isFirst = false;
	}

	//! 渡されたインデックスに該当するページの画像をセットする
	public void SetWorldPage (int currentWorldNum)
	{
		foreach (UISprite page in pageindex_list) {
			page.spriteName = "test_img2";
		}

		Debug.Log ("####  currentWorldNum = " + currentWorldNum);
		// currentWorldNum is a zero-based index into the created markers, so it must be below the
		// count given to CreatePage.
		UISprite current_panel = pageindex_list [currentWorldNum];

		current_panel.spriteName = "test_img1";
	}
}

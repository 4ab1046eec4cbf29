/*
 * A debug viewer that shows different bundle content depending on the category label. For
 * "enemies" it shows either a SpriteStudio boss driven by DebugBossController or an NGUI atlas
 * sprite for ordinary enemies. For "battles" it shows a background atlas whose sprites can be
 * stepped through, and for any other category it shows a single texture. The navigation methods
 * choose a number and a name, destroy the previously instantiated boss if there is one, and call
 * load(), which picks the folder and starts load2. load() sets isBoss to true and load2 clears it
 * for non-boss content, while isfirst records that a boss child now exists under bosscontroller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CheckEnemyAssetbundleTest : MonoBehaviour {

	//次のアセットボタン
	public GameObject nextButton;
	
	//前のアセットボタン
	public GameObject backButton;
	
	//アセットリロードボタン
	public GameObject loadButton;

	//背景の次へボタン
	public GameObject bgnextButton;

	public GameObject bgprevButton;
	

	//モーションコントローラーのボタン郡
	public GameObject animationButtons;
	
	//デバッグログのラベル
	public UILabel debuglog;
	
	//アセットファイル名のラベル
	public UILabel inputName;
	
	//アセットの番号のラベル
	public UILabel inputNumber;
	
	//アセットの最大値
	public UILabel inputMAXNumber;

	//カテゴリ名
	public UILabel inputCategory;

	public UISprite enemy_sprite;

	public UISprite bg_sprite;

	private UITexture texture;

	public DebugBossController bosscontroller;

	SsAssetDatabase ssAssetDatabase;

	private string assetname;
	
	/// アセット管理している配列の順番.
	private int count;
	
	/// <summary>
	/// Set to true by load2 when it instantiates a boss under bosscontroller. The next navigation
	/// call reads it to destroy that child.
	/// </summary>
	private bool isfirst = false;

	/// <summary>
	/// load2 adds the SsSprite of each boss motion here. This class only adds to the list and never
	/// removes from it.
	/// </summary>
	public List<SsSprite> motions = new List<SsSprite>();
	/// <summary>
	/// Background sprite index, kept in the range 1..8 by SpriteNext and SpritePrev and reset to 1
	/// by load().
	/// </summary>
	private int spritecount = 1;

	private bool isBoss = true;

	public delegate void OnCompleteDelegate();
	/// <summary>
	/// ロード終了通知
	/// </summary>
	public event OnCompleteDelegate onCompleteEvent;


	/// ロードルート.	
	private string resourcePath = string.Empty;
	/// <summary>
	/// ファイルパス
	/// </summary>
	private string filepath = string.Empty;

	// Use this for initialization
	void Start () {
		
		texture = this.gameObject.GetComponent<UITexture>();

		inputName.text = string.Empty;
		inputNumber.text = "1";
		inputMAXNumber.text = "0";
		inputCategory.text = string.Empty;
	}

	
	/// <summary>
	/// 次のテクスチャの表示
	/// </summary>
	public void NextAsset(){

		texture.mainTexture = null;
			
		// Same wrap rule as BackAsset: the number cycles from 1 up to the value in the maximum
		// label, so at the maximum the next number is 1.
		int num = System.Convert.ToInt32(inputMAXNumber.text);
		
		if(count >= num){
			count = 0;
		}

		//番号の増加
		count++;
		
		// The digit width depends on the category: 3 for maps, 2 for gacha and 4 otherwise. For
		// example, with maps and count 7 the name is inputName + "_" + StepDegits(7, 3).
		if(inputCategory.text=="maps")
		{
			assetname = inputName.text + "_" + NumberUtil.StepDegits(count, 3);
		}
		else if(inputCategory.text == "gacha")
		{
			assetname = inputName.text + "_" + NumberUtil.StepDegits(count, 2);
		}
		else
		{
			assetname = inputName.text + "_" + NumberUtil.StepDegits(count, 4);
		}
		
		debuglog.text = assetname;
		inputNumber.text = count.ToString();

		// Destroys the first child of bosscontroller only when a boss was instantiated by the last
		// load. That child is taken to be the boss instance.
		if(isBoss && isfirst)
		{
			isfirst=false;
			GameObject oldobj = bosscontroller.transform.GetChild (0).gameObject;
			Destroy(oldobj);
		}

		this.load();
	}

	
	/// <summary>
	/// 前のテクスチャの表示
	/// </summary>
	public void BackAsset(){

		texture.mainTexture = null;

		//番号の減少
		count--;
		
		//並んだアセットの配列数
		int max_number = System.Convert.ToInt32(inputMAXNumber.text);
		
		print(count);
		if(count <= 0){
			//初期化
			count = max_number;
		}
		
		if(inputCategory.text=="maps")
		{
			assetname = inputName.text + "_" + NumberUtil.StepDegits(count, 3);
		}
		else if(inputCategory.text == "gacha")
		{
			assetname = inputName.text + "_" + NumberUtil.StepDegits(count, 2);
		}
		else
		{
			assetname = inputName.text + "_" + NumberUtil.StepDegits(count, 4);
		}

		debuglog.text = assetname;
		inputNumber.text = count.ToString();

		if(isBoss && isfirst)
		{
			isfirst=false;
			GameObject oldobj = bosscontroller.transform.GetChild (0).gameObject;
			Destroy(oldobj);
		}

		this.load();
	}

	/// <summary>
	/// 入力された番号のテクスチャの表示
	/// </summary>
	public void LoadAsset(){
		//削除
		texture.mainTexture = null;
		
		int now_number = System.Convert.ToInt32(inputNumber.text);
		
		if(inputCategory.text=="maps")
		{
			assetname = inputName.text + "_" + NumberUtil.StepDegits(now_number, 3);
		}
		else if(inputCategory.text == "gacha")
		{
			assetname = inputName.text + "_" + NumberUtil.StepDegits(now_number, 2);
		}
		else
		{
			assetname = inputName.text + "_" + NumberUtil.StepDegits(now_number, 4);
		}

		debuglog.text = assetname;
		
		count = now_number;

		if(isBoss && isfirst)
		{
			isfirst=false;
			GameObject oldobj = bosscontroller.transform.GetChild (0).gameObject;
			Destroy(oldobj);
		}
		
		this.load();
	}

	private void SpriteNext()
	{
		if(inputCategory.text == "battles")
		{
			// Stops at 8, so pressing next on bg8 shows bg8 again.
			if(spritecount<8)
			{
				spritecount++;
			}
			bg_sprite.spriteName = "bg" + spritecount;
			Debug.Log(" sprite_name = "+bg_sprite.spriteName);
		}		
	}

	private void SpritePrev()
	{
		if(inputCategory.text == "battles")
		{
			// Stops at 1, so pressing previous on bg1 shows bg1 again.
			if(spritecount>1)
			{
				spritecount--;
			}
			bg_sprite.spriteName = "bg" + spritecount;
			Debug.Log(" sprite_name = "+bg_sprite.spriteName);
		}
	}

	void die()
	{
		// die, idle, attack and damage each pass their motion name to bosscontroller.Action with
		// no delay.
		bosscontroller.Action("die", 0);
	}
	
	void idle()
	{
		bosscontroller.Action("idle", 0);
	}
	
	void attack()
	{
		bosscontroller.Action("attack", 0);
	}
	
	void damage()
	{
		bosscontroller.Action("damage", 0);
	}

	public void load(){
		resourcePath = Application.temporaryCachePath + "/Imported";

		//ボスであるというフラグを立てます。
		isBoss = true;

		//ファイルパス
		if(inputCategory.text=="enemies" || inputCategory.text == "battles" || inputCategory.text=="maps" || inputCategory.text=="gacha")
		{
			//カテゴリによって背景か、敵かボスかを切り替えます。


			spritecount=1;

			filepath = "file://" + resourcePath + "/" + inputCategory.text  + "/" + assetname + ".bin";
		}
		else
		{
			// Any other category, including an empty one, is read from the weapons folder.
			filepath = "file://" + resourcePath + "/weapons/" + assetname + ".bin";
		}
		
		Debug.Log( " filepath = "+filepath);
		StartCoroutine ("load2");
	}
	
	private IEnumerator load2() {
		WWW www = new WWW(filepath);
		yield return www;

		// A failed read still raises the completion event and releases the download before it
		// throws.
		if (www.error != null)
		{
			if (onCompleteEvent != null) {
				onCompleteEvent();
			}
			www.Dispose();
			throw new System.Exception("WWWダウンロードにエラーがありました:" + www.error);
		}
		
		Debug.Log( " loadComplete! = "+assetname);
		AssetBundle bundle = www.assetBundle;
		GameObject o = null;
		GameObject bossobj = null;



		
		if(inputCategory.text == "enemies"){
			Debug.Log( "敵雑魚の読み込み");
			
			bg_sprite.gameObject.SetActive(false);
			bgnextButton.SetActive(false);
			bgprevButton.SetActive(false);

			// Walks every object in the bundle. The first GameObject that carries an SsSprite is
			// instantiated under bosscontroller at the local origin with scale (2, 2, 1). Each
			// SsSprite found is registered with SsAssetDatabase so that DebugBossController can
			// look up animations by name.
			UnityEngine.Object[] list = bundle.LoadAll();
			foreach (Object obj in list) {
				o = obj as GameObject;
				Debug.Log( " o = "+ o);
				
				if(o != null)
				{
					SsSprite sssprite = o.GetComponent<SsSprite>();
					
					if(sssprite!=null)
					{
						Debug.Log( " sssprite = "+ sssprite);
						if(!isfirst){
							isfirst = true;
							bossobj = Instantiate(o, new Vector3(0,0,0), Quaternion.identity) as GameObject;
							bossobj.transform.parent = bosscontroller.gameObject.transform ;
							
							Vector3 vecP1 = new Vector3(0, 0, 0);
							Vector3 vecE1 = new Vector3(0, 0, 0);
							Vector3 vecS1 = new Vector3(2, 2, 1);
							
							bossobj.transform.localPosition = vecP1;
							bossobj.transform.localEulerAngles = vecE1;
							bossobj.transform.localScale = vecS1;
						}	
						
						sssprite.enabled = true;
						sssprite.PlayAtStart = false;
						motions.Add(sssprite);	
						SsAssetDatabase.Instance.AddAnime(sssprite.Animation);
					}
					else
					{
						//boss特有のアクションデータがここで取れないので、一般的なアクションが出た時点でループを抜ける
						Debug.Log( " ボスデータではない");
						// A GameObject without an SsSprite marks the bundle as an ordinary enemy
						// and ends the scan. Motions already registered stay in the list.
						isBoss = false;
						break;
					}
				}
			}

			if(isBoss)
			{
				enemy_sprite.gameObject.SetActive(false);
				bosscontroller.gameObject.SetActive(true);
				animationButtons.SetActive(true);
				
				// int.Parse throws on a non-number. Initialize builds its animation names from
				// this id, so the id must match the bundle's motion names.
				bosscontroller.id = int.Parse(inputNumber.text);
				bosscontroller.Initialize();
			}
			else
			{
				enemy_sprite.gameObject.SetActive(true);
				bosscontroller.gameObject.SetActive(false);
				animationButtons.SetActive(false);

				// For an ordinary enemy, the object named "enemyZakoAtlas" is instantiated and its
				// UIAtlas supplies the sprite "zako1".
				o = Instantiate(bundle.Load("enemyZakoAtlas") , new Vector3(0,0,0), Quaternion.identity) as GameObject;
				enemy_sprite.atlas = o.GetComponent<UIAtlas>();
				enemy_sprite.spriteName = "zako1";
			}
			
		}
		else if(inputCategory.text == "battles"){
			
			Debug.Log( "背景の読み込み");
			
			bg_sprite.gameObject.SetActive(true);
			enemy_sprite.gameObject.SetActive(false);
			bgnextButton.SetActive(true);
			bgprevButton.SetActive(true);

			enemy_sprite.gameObject.SetActive(false);
			bosscontroller.gameObject.SetActive(false);
			animationButtons.SetActive(false);
			isBoss = false;

			// For battles, the instantiated "backgroundAtlas" object supplies the sprites, and the
			// display starts at bg1 to match spritecount.
			o = Instantiate(bundle.Load("backgroundAtlas") ,new Vector3(0,0,0), Quaternion.identity) as GameObject;
			bg_sprite.atlas = o.GetComponent<UIAtlas>();
			bg_sprite.spriteName = "bg1";
		}
		else
		{
			
			Debug.Log( "カード関連の読み込み = "+assetname);
			
			bg_sprite.gameObject.SetActive(false);
			enemy_sprite.gameObject.SetActive(false);
			bgnextButton.SetActive(false);
			bgprevButton.SetActive(false);
			
			enemy_sprite.gameObject.SetActive(false);
			bosscontroller.gameObject.SetActive(false);
			animationButtons.SetActive(false);
			isBoss = false;
			
			// For other categories, the bundle is expected to hold a Texture2D with the same name
			// as the file.
			Texture2D maintex = bundle.Load(assetname) as Texture2D;
			texture.mainTexture = maintex;
			texture.MakePixelPerfect();
		}

		if (onCompleteEvent != null) {
			onCompleteEvent();
		}
		// Passing false frees the bundle while keeping the instantiated and loaded objects in use.
		bundle.Unload(false);
		www.Dispose();
	}
}

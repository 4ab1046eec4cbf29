/*
 * A boss-only viewer that loads Imported/<category>/<name>_<number>.bin, starting from category
 * "enemies", name "enemy" and numbers 1..175. Every navigation call clears isfirst and destroys
 * bosscontroller's first child, if there is one, before calling load(). load2 stops early on a
 * read error or a missing bundle, but still raises onCompleteEvent. Only for the "enemies"
 * category does it instantiate the bundle's first GameObject under bosscontroller, register the
 * SsSprites with SsAssetDatabase, and initialise the controller when the content turns out to be a
 * boss.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CheckEnemyBossAssetbundleTest : MonoBehaviour {

	//次のアセットボタン
	public GameObject nextButton;
	
	//前のアセットボタン
	public GameObject backButton;
	
	//アセットリロードボタン
	public GameObject loadButton;

	//アクションのボタン
	public GameObject dieButton;
	
	//アクションのボタン
	public GameObject idleButton;
	
	//アクションのボタン
	public GameObject attackButton;
	
	//アクションのボタン
	public GameObject damageButton;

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
	
	public UISprite boss_sprite;

	public DebugBossController bosscontroller;

	private UITexture texture;

	private bool isfirst;

	private string assetname;

	/// アセット管理している配列の順番.
	private int count;

	SsAssetDatabase ssAssetDatabase;
	SsSprite ssSprite;


	private bool isBoss = true;

	public List<SsSprite> motions = new List<SsSprite>();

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

		inputName.text = "enemy";
		inputNumber.text = "1";
		inputMAXNumber.text = "175";
		inputCategory.text = "enemies";
	}

	
	/// <summary>
	/// 次のテクスチャの表示
	/// </summary>
	public void NextAsset(){
		//削除
		texture.mainTexture = null;
		
		int max_number = System.Convert.ToInt32(inputMAXNumber.text);
		
		if(count >= max_number){
			//初期化
			count = 0; 
		}
		
		//番号の増加
		count++;

		assetname = inputName.text + "_" + NumberUtil.StepDegits(count, 4);
			
		debuglog.text = assetname;
		inputNumber.text = count.ToString();
		
		isfirst=false;
		
		// The childCount check avoids calling GetChild on an empty transform when no boss was
		// loaded yet.
		if(bosscontroller.transform.childCount > 0){
			GameObject oldobj = bosscontroller.transform.GetChild (0).gameObject;
			Destroy(oldobj);
		}
		
		this.load();
	}

	
	/// <summary>
	/// 前のテクスチャの表示
	/// </summary>
	public void BackAsset(){
		//削除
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

		assetname = inputName.text + "_" + NumberUtil.StepDegits(count, 4);

		debuglog.text = assetname;
		inputNumber.text = count.ToString();
		
		// Clearing isfirst lets load2 instantiate the new bundle's first GameObject.
		isfirst=false;
		
		if(bosscontroller.transform.childCount > 0){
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

		assetname = inputName.text + "_" + NumberUtil.StepDegits(now_number, 4);

		debuglog.text = assetname;
			
		count = now_number;
		
		isfirst=false;
		
		if(bosscontroller.transform.childCount > 0){
			Destroy(bosscontroller.transform.GetChild (0).gameObject);
		}
			
		this.load();
	}

	void die()
	{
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
			filepath = "file://" + resourcePath + "/" + inputCategory.text  + "/" + assetname + ".bin";
		
		Debug.Log( " filepath = "+filepath);
		StartCoroutine ("load2");
	}
	
	private IEnumerator load2() {
		WWW www = new WWW(filepath);
		yield return www;
		
		Debug.Log( " loadComplete! = "+assetname);
			
		// Covers both a failed read and a file that is not an asset bundle. yield break skips the
		// rest, so no Unload happens on this path.
		if(!string.IsNullOrEmpty(www.error) || www.assetBundle == null){
			Debug.Log( " load error = "+www.error);
			if (this.onCompleteEvent != null) {
			    this.onCompleteEvent();
			}
			www.Dispose();
			yield break;
		}
		
		AssetBundle bundle = www.assetBundle;
		
			// Other categories load nothing from the bundle, but still raise the completion event
			// and unload.
			if(inputCategory.text == "enemies"){
				Debug.Log(" enemyAssetを取り出す1");
				UnityEngine.Object[] list = bundle.LoadAll();
				
				 foreach (Object obj in list) {
					 GameObject o = obj as GameObject;
					 GameObject bossobj = null;
					Debug.Log( " o = "+ o);
					
					if(o != null)
					{
						// Unlike the enemy viewer, this class instantiates the first GameObject
						// before checking for an SsSprite, so a non-boss object is also placed
						// under bosscontroller.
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
						
						SsSprite sssprite = o.GetComponent<SsSprite>();
						
						if(sssprite!=null)
						{
							Debug.Log( " sssprite = "+ sssprite);
							sssprite.enabled = true;
							sssprite.PlayAtStart = false;
							motions.Add(sssprite);	
							SsAssetDatabase.Instance.AddAnime(sssprite.Animation);
						}
						else
						{
							//boss特有のアクションデータがここで取れないので、一般的なアクションが出た時点でループを抜ける
							Debug.Log( " ボスデータではない");
							// Stops at the first GameObject without an SsSprite. Sprites
							// registered before that point stay in motions and in SsAssetDatabase.
							isBoss = false;
							break;
						}
					}
				}

				if(isBoss)
				{
					// The controller id comes from the number label, which NextAsset and BackAsset
					// keep in step with count. int.Parse throws on a non-number.
					bosscontroller.id = int.Parse(inputNumber.text);
					bosscontroller.Initialize();
				}
			}

		if (this.onCompleteEvent != null) {
		    this.onCompleteEvent();
		}
		bundle.Unload(false);
		www.Dispose();
	}
}

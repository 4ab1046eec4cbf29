/*
 * Shows the results of one multi-pull gacha. Initialize builds a reusable pool of 22 thumbnails,
 * 22 result icons and 25 grid frames. SetMultiGachaData fills that pool from the shared result
 * list, then loads one main SpriteStudio bundle and up to four rarity-specific acquisition
 * bundles, raising onComplete once all are ready. StartStaging plays the main animation and flies
 * the thumbnails in shuffled order. Its finish callback shows the icon grid and starts a timed
 * loop through Wait, KatanaAppear and NextIcon that reveals one icon at a time, with first-time
 * weapons taking a detour through the acquisition animation and a skip path that reveals
 * everything left at once. Calls must run in the order Initialize, SetMultiGachaData, onComplete,
 * StartStaging; Reset readies the instance for another pull and ObjectDestroy tears it down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// All per-pull progress lives in instance fields, so one instance presents one pull at a time and
/// Reset must run before it is reused.
/// </summary>
public class GachaMultiStaging : MonoBehaviour {
	
	#region public member
	
	//-- public オブジェクト変数 ----------------------
	public UILabel gachaname; 	         //-- 武器の名前 
	public UILabel charatext;            //-- メッセージエリアに表示するテキスト
	public UISprite returnbtn;           //-- 戻るボタン
	public GetAnimeEffect geteffect;     //-- 新規取得演出用アニメーション
	public GameObject btnblock;          //-- カードの詳細表示ボタンブロック
	public GameObject multiareaBtn;      //-- 詳細領域表示ボタン
	public GameObject skipBtn;           //-- スキップボタン
	public GameObject mycamera_obj;      //-- 自身のカメラオブジェクト
	public GameObject mycamera2_obj;     //-- 新規取得演出用カメラ
	public CardDetailComponent carddetailcomponent; //-- カード詳細コンポーネント
	public GachaViewController gachaviewcontroller; //-- ガチャ進行制御
	
	//-- public テスト用変数 ----------------------
	public int debugrarity;

	#endregion public member

	#region member

	//-- 他スクリプトの参照管理 ----------------------
	private RootManager root;                         //-- キャッシュ用ルートマネージャー
	/// <summary>
	/// Set by the SpriteStudioLoad callback and cleared in RenzokuStagingEnd, so StartStaging may
	/// only run after that callback and once per load.
	/// </summary>
	private SsSprite targetSsSprite;                  //-- 再生対象
	/// <summary>
	/// Picked per icon in GetAnimationStart from getanimesprite_list by rarity; SkipIconAnime
	/// pauses it when it is set.
	/// </summary>
	private SsSprite getanimeSsSprite;                //-- 再生対象 新規者取得時のアニメーション
	/// <summary>
	/// Holds the part whose user-data key event was subscribed, so GetCardDetailAppear and Reset
	/// can unsubscribe from that same instance.
	/// </summary>
	private SsPart sspart;                            //-- 取得演出用のパーツ

	//-- Multistaging用イベント
	public delegate void onCompleteDelegate();
	/// <summary>
	/// Raised from LoadGetAnimeStart once all four acquisition slots have been walked, which
	/// happens inside the main bundle's load callback; with no listener nothing is signalled.
	/// </summary>
	public event onCompleteDelegate onComplete;

	//-- 刀剣管理 ----------------------
	private List<UISprite> katanathumb_list = new List<UISprite>();              //-- 刀剣ロゴ管理リスト
	/// <summary>
	/// Entry i corresponds to entry i of root.data.gachaAwardWeaponDataList once SetMultiGachaData
	/// has run.
	/// </summary>
	private List<GameObject> katanaicon_list = new List<GameObject>();           //-- 刀剣アイコン管理リスト
	private List<UISprite> iconframe_list = new List<UISprite>();                //-- 刀剣アイコン枠管理リスト
	/// <summary>
	/// Weapon ids that have already played the first-acquisition animation in this pull; Reset
	/// clears it.
	/// </summary>
	private List<int> weaponhistry_list = new List<int>();             //-- 刀剣の新規者履歴  履歴に残っているものは表示しない
	
	
	//-- 空オブジェクト管理 演出用素材の読み込んだオブジェクトを格納 ----------------------
	private GameObject load_spriteobj;                


	//-- Spritestudio管理 ----------------------
	public static UIAtlas atlas_iconlist;                        //-- アイオン一覧のアトラスを格納

	//-- ガチャ演出管理 ----------------------

	public UISprite katanathumb;        //-- 表示する刀剣ロゴ
	public GameObject katanaicon;      		 //-- 表示する刀剣アイコン
	public UISprite iconframe;          //-- 表示するアイコン枠
	
	/// <summary>
	/// 0 selects the normal animation set and any other value selects the paid sets.
	/// </summary>
	private int gachatype;            //-- 進行ボタンの取得
	/// <summary>
	/// Result count for this pull; per-pull loops stop at this count, not at the 22 pooled objects.
	/// </summary>
	private int gachaplaycount;           //-- アイテムの作成個数
	
	/// <summary>
	/// Grid origin; each cell step is 80 plus the gap, so columns sit 113 apart and rows 119 apart.
	/// </summary>
	private int icon_stX = -223;            //-- アイコンの配置X起点
	private int icon_stY = 318;             //-- アイコンの配置Y起点
	private int icon_spaceX = 33;           //-- アイコンのX軸のスペース
	private int icon_spaceY = 39;           //-- アイコンのY軸のスペース
	/// <summary>
	/// Index of the icon being revealed; only NextIcon advances it and Reset returns it to 0.
	/// </summary>
	private int iconapp_cnt = 0;          //-- アイコンの表示の管理カウント
	
	/// <summary>
	/// Filled by KatanaAppear from the weapon's message and written to charatext by
	/// GetAnimationFinish.
	/// </summary>
	private string charactortext;          //-- 新規所得した場合のキャプション
	
	/// <summary>
	/// Read by SpriteStudioLoad to build the main bundle path.
	/// </summary>
	private string filename = string.Empty;            //-- 演出アニメ関連
	private string assetname = string.Empty;           //-- 演出アニメ関連
	 
	//-- 演出イベント管理 ------
	private bool newcardcomplete;         //-- 新規取得演出完了したのは否か
	private bool skipstate;               //-- スキップ状態

	//-- 取得アニメ用
	private List<string> getanimeasset_list = new List<string>(){string.Empty,string.Empty,string.Empty,string.Empty};              //-- ゲットアニメアセットを格納するリスト
	/// <summary>
	/// Four slots grouped by rarity: 0 for rarity 1, 1 for 2 and 3, 2 for 4, 3 for 5 and 6. A slot
	/// that already holds a sprite is not loaded again until Reset destroys it.
	/// </summary>
	private List<SsSprite> getanimesprite_list = new List<SsSprite>(){null,null,null,null};            //-- Spritestudioのオブジェクトを格納するリスト
	/// <summary>
	/// Next slot to handle in the load chain; the chain ends when this reaches 4.
	/// </summary>
	private int getanime_loadcnt = 0;      //-- ゲットアニメを読み込んだ数を格納するカウント

	//-- スキップ用
	private bool skipfirst = false;        //-- 一度スキップを行ったの否か
	
	
	#endregion member

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}

	#region public method

	//  ガチャマルチ初期化処理 -------------------------------------------
	public void Initialize () {
		
		//-- ルートマネージャー、Atlasを保持
		root = GameObject.Find("RootManager").GetComponent<RootManager>();         //-- RootManagerを格納
		// Every later method reaches data, sound and api through root, so it must be found here;
		// without a RootManager object, Find returns null and GetComponent throws.
		atlas_iconlist = root.data.iconAtlas;                                      //-- RootManegerにあるアトラスを格納


		//-- ガチャ一覧のテキスト:描画しない
		gachaname.gameObject.SetActive(false);
		
		//-- 領域表示ボタン 押せない状態:表示しない
		multiareaBtn.SetActive(false);
		
		//-- 戻るボタンは押せない状態:表示しない        
		this.returnbtn.GetComponent<UIImageButton>().isEnabled = false;
		// The button is disabled as well as hidden, so it stays inert until NextIcon or SeticonBtn
		// enables it again.
		this.returnbtn.gameObject.SetActive(false);
		
		//-- スキップは押せない状態:表示しない
		this.skipBtn.GetComponent<UIImageButton>().isEnabled = false;
		this.skipBtn.gameObject.SetActive(false);
		
		//-- カードの取得演出アニメの初期化
		geteffect.Initialize();                                

		//-- カードの取得演出アニメをリセット
		geteffect.Reset();                                     
		
		//-- アイコン枠組みの作成ループ ------
		UISprite katana;                            //-- 刀剣ロゴ格納用
		// This local hides the katanaicon prefab field, so the loop reaches the prefab through
		// this.katanaicon.
		GameObject katanaicon;          			//-- 刀剣アイコン格納用
		UISprite frame; 						//-- 刀剣アイコン枠用
		
		float fposX = 0f;                         //-- レイアウト用X位置
		float fposY = 0f;                         //-- レイアウト用Y位置
		
		float iposX = 0f;                         //-- アイコン表示位置X
		float iposY = 0f;                         //-- アイコン表示位置Y
		
		int xpos = 0;                             //-- Xの格子位置
		int ypos = 0;                             //-- Yの格子位置


		//-- 11連ガチャ分で窯の破風の形レイアウトを作成
		for (int i = 0; i < 22; i++) {
			
			//-- 刀剣ロゴ
			katana = Instantiate(katanathumb, Vector3.zero, Quaternion.identity) as UISprite;

			
			//-- 窯の破風作成ループ
			float rad = 0.628318548f * (float)i + 0.017453292f;
			// Each step adds about 0.628 rad, so ten steps make one full turn and thumbnails i,
			// i+10 and i+20 land on almost the same point of a 300-unit circle centred at x 1250.
			// For i = 0, rad ≈ 0.01745, which gives x ≈ 1549.95 and y ≈ 5.24.
			fposX = Mathf.Cos(rad) * 300.0f + 1250;
			fposY = Mathf.Sin(rad) * 300.0f;
			
			// SetPosition parents the object under this one and resets its local scale and
			// position.
			SetPosition(katana.gameObject, fposX, fposY);

			//-- 中心位置を確定
			katana.GetComponent<KatanaThumbnail>().PostionInit();
			
			//-- そして先に無効にしておいて Initialize時に配置
			katana.gameObject.SetActive(false);
			
			//-- リストに追加 
			katanathumb_list.Add(katana);
			
			
			//-- 刀剣アイコン
			katanaicon = Instantiate(this.katanaicon, Vector3.zero, Quaternion.identity) as GameObject;
			
			//-- 1行に5個作成 ＋ 11連の余りがでて改行
			xpos = ((i % 5));
			// For i = 7 this gives xpos 2 and ypos 1, so x = -223 + 2 × 113 = 3 and y = 318 − 119
			// = 199; indices 20 and 21 begin a fifth row.
			ypos = ((int)i / 5);
			
			iposX = (float)icon_stX + (xpos * (80 + icon_spaceX));
			iposY = (float)icon_stY - (ypos * (80 + icon_spaceY));

			// Icons are created inactive, and SetMultiGachaData activates only the first
			// gachaplaycount of them.
			SetPosition(katanaicon, iposX, iposY);

			//-- 中心位置を確定
			katanaicon.GetComponent<KatanaIcon>().NewMarkInitialize();
			
			//-- そして先に無効にしておいて Initialize時に配置
			katanaicon.SetActive(false);
			
			//-- リストに追加 
			katanaicon_list.Add(katanaicon);
			
		}
		
		//-- アイコン枠を5列×5行で作成
		for (int i = 0; i < 25; i++) {
			
			// Frames use the same five-column formula but fill all 25 cells, which covers the 22
			// icon positions plus three extra cells in the last row.
			frame = Instantiate(iconframe, Vector3.zero, Quaternion.identity) as UISprite;

			xpos = ((i % 5));
			ypos = ((int)i / 5);
			
			iposX = (float)icon_stX + (xpos * (80 + icon_spaceX));
			iposY = (float)icon_stY - (ypos * (80 + icon_spaceY));

			SetPosition(frame.gameObject, iposX, iposY);

			// Frames start invisible; SetIconVisible and Reset switch them through alpha, not
			// through the active state.
			frame.alpha = 0;

			//-- リストに追加 
			iconframe_list.Add(frame);
		
		}
		
	}
	
	//  アニメ情報設定 -------------------------------------------
	public void SetMultiGachaData (int gachatype) {
		
		//-- カウントの設定
		this.skipstate = false;             	//-- スキップの有無を設定
		// Both skip flags start each pull unset, so KatanaAppear reveals icons again and
		// SkipIconAnime can run its one-time work.
		this.skipfirst = false;

		//-- ガチャの結果を格納
		//-- ※新バージョン対応
		List<GachaAwardWeaponData> weaponlist = root.data.gachaAwardWeaponDataList;
		
		//-- ガチャの結果は当確にガチャ数を保持する
		this.gachaplaycount = weaponlist.Count;

        //-- ガチャの種類を保持
		this.gachatype = gachatype;


		//--  ガチャ結果からレアリティ情報を取り出し+カードのセット
		int weaporarity = 0;
		// The pool holds 22 objects, so a result list longer than that would index past it. Each
		// result sets its rarity group's name in getanimeasset_list; groups with no result keep
		// whatever Reset left.
		for (int i = 0; i < this.gachaplaycount; i++) {
			
			// Rarity comes from master data by weapon id. After the loop, weaporarity holds the
			// last result's rarity, and that value alone picks the main animation below; with no
			// results it stays 0.
			weaporarity = root.masterData.weapon.GetWeaponDataById(root.data.gachaAwardWeaponDataList[i].weaponId).rarity;
			
			//-- レア度によって連取得用演出用の素材名を変更
			switch (weaporarity) {

				//-- NORMAL
				case 1:
					getanimeasset_list[0] = "get_normal";
					break;
					
					//-- RED
				case 2:
					getanimeasset_list[1] = "get_red";
					break;
				case 3:
					getanimeasset_list[1] = "get_red";
					break;
					
					//-- RARE+
				case 4:
					getanimeasset_list[2] = "get_rare";
					break;
					
					//--虹
				case 5:
					getanimeasset_list[3] = "get_super";
					break;
				case 6:
					getanimeasset_list[3] = "get_super";
					break;
					
			}
			
			//-- 刀剣ロゴ
			UISprite katana = katanathumb_list[i];
			
			//-- 刀剣ロゴを表示アイコン
			katana.gameObject.SetActive(true);
			// The thumbnail is activated and set up here, and StartStaging activates it again when
			// its fly-in starts.
			katana.GetComponent<KatanaThumbnail>().Initialize(weaporarity);
			
			//-- 刀剣アイコンを表示
			GameObject icon = katanaicon_list[i];
			icon.SetActive(true);
			
			//-- アイコンクラスからイメージボタンも呼び出し 
			UISprite chara_icon = icon.GetComponent<KatanaIcon>().charaicon;
			chara_icon.atlas = atlas_iconlist;

			//-- アイコンの設定
			IconManager.SetIconAt(chara_icon, root.data.gachaAwardWeaponDataList[i].weaponId, false);

			// Passes the rarity, the result's isNew flag and its index; SetIconNewMark later reads
			// isNew back from the icon.
			icon.GetComponent<KatanaIcon>().Initialize(weaporarity, root.data.gachaAwardWeaponDataList[i].isNew, i);
			
			//-- アイコン・フレーム・テキストを非表示
			SetIconVisible (false);
		}
		
		
		//-- ガチャタイプのよってスプライトデータセットする場所を変更
		if (this.gachatype == 0) {
			// Examples: gachatype 0 with a last rarity of 3 gives 11_rare; a paid 11-pull ending
			// on rarity 5 gives 11_super; a paid pull of any other count ending on rarity 4 gives
			// 22_rareplus.
			SetNormalGachaAnimation(weaporarity);    //-- ノーマルガチャ演出アニメーションの設定
		} else {
			if (this.gachaplaycount == 11) {
				SetPaid11renGachaAnime(weaporarity); //-- 有料11連ガチャ演出アニメーションの設定
			} else {
				SetPaid22renGachaAnime(weaporarity); //-- 有料22連ガチャ演出アニメーションの設定
			}
		}
		
		//-- カードの取得結果のレアリティに沿った演出をロードする
		SpriteStudioLoad();
		
	}
	#endregion public method
	
	#region private method
	
	//-- アイコン表示などの 父を設定、スケールを1へ、ローカルポジションを0へ処理 ------
	void SetPosition(GameObject obj, float tgtX, float tgtY) {
		
		// Assigning transform.parent keeps the world transform and recomputes local scale and
		// position, so both are overwritten afterwards to lay the object out in this object's
		// local space.
		obj.transform.parent = gameObject.transform;                     //-- 親を設定
		obj.transform.localScale = Vector3.one; 		                 //-- スケールを戻す
		obj.transform.localPosition = new Vector3(tgtX, tgtY, 0.0f);     //-- ローカルポジションを0
		
	}
	
	//-- 刀剣アイコンを初取得したアニメーションデータ呼び出し 
	void SpriteStudioLoad() {
		
		//-- 演出データファイル名 Assebundleを取得
		
		//-- 基本素材の呼び出し
		string asspath = "/effects/" + filename + ".bin";
		
		// With filename 11_rare the path is /effects/11_rare.bin; the api coroutine calls the
		// delegate with the loaded bundle.
		Debug.Log("-- SpriteStudio Assetpath = " + asspath);

		//-- Bandleのロードを行う ※通常演出用：SpriteStudio　
		StartCoroutine(root.api.LoadAssetBundle(asspath, delegate(AssetBundle bundle) { 
			
			// Kept in the field so RenzokuStagingEnd can destroy it when playback ends.
			load_spriteobj = Instantiate(bundle.mainAsset, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
			
			int screenwidth = Screen.width;
			int screenheight = Screen.height;
			
			// Height divided by width. A screen 640 wide and 1136 high gives 1.775, above 1.57, so
			// the scale is 1.2; 640 by 960 gives 1.5, so the scale is 1.
			float aspect = (float)screenheight / (float)screenwidth;
			
			load_spriteobj.transform.parent = gameObject.transform;	        	 //-- 親を設定
			load_spriteobj.transform.localPosition = new Vector3(1200, 0, 0);    //-- ローカルポジションを0
			
			//-- アスペクト比からSprtespriteStudioのサイズを調整する
			//-- 3:2
			if (aspect > 1.57f) {
				
				load_spriteobj.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);        //-- スケールを戻す
				
				Debug.Log(" Sprite Studio 拡大 ");
				
				//-- 5:3
			} else {
				
				load_spriteobj.transform.localScale = Vector3.one;        //-- スケールを戻す
				
				Debug.Log(" Sprite Studio そのまま ");
			}
			
			//-- 再生対象を格納
			targetSsSprite = load_spriteobj.GetComponent<SsSprite>();
			// Autoplay is off so the animation waits for StartStaging, which zeroes the frames and
			// calls Play.
			targetSsSprite.PlayAtStart = false;         //-- 初期再生自動再生を否にする
			targetSsSprite.PlayCount = 1;               //-- 再生は1回のみ
			targetSsSprite.AnimFrame = 0;               //-- 開始フレームを0へ・・・これがないと動かないとか怒られる

			//-- 連続ガチャのデータを取得時の演出データをロード
			LoadGetAnimeStart();

			// Unload(false) frees the bundle but keeps the instantiated object. The acquisition
			// chain has already started above, so when no acquisition bundle needs loading,
			// onComplete fires before this cleanup runs.
			bundle.Unload(false);                        //-- Bundleをアンロード
			bundle = null;                               //-- Bundleをnull
			Resources.UnloadUnusedAssets();              //-- キャッシュアンロード
			System.GC.Collect();                         //－メモリー初期化
			
			Debug.Log(" ||| 連続演出用 Assetの読み込み終了");
			
		}));
		
	}
	
	
	//-- ノーマルガチャ演出アニメーションの設定--------
	void SetNormalGachaAnimation(int rarity) {
		
		//-- レアリティによって必要な基本演出素材の切り替え
		switch (rarity) {
			
			//-- Normal
			case 1:
				// Values outside 1 to 6 match no case and leave filename unchanged.
				filename = "11_normal";
				break;
				
			//-- Normal   ※赤があるが、11枚ガチャ演出で必ずNormalが出るので そこらへんでつじつま合わせとく
			case 2:  
				filename = "11_normal";
				break;

			//-- rare
			case 3:
				filename = "11_rare";
				break;
				
			//-- rare+
			case 4:
				filename = "11_rareplus";
				break;
				
			//-- super
			case 5:
				filename = "11_super";
				break;
				
			//-- super
			case 6:
				filename = "11_super";
				break;
				
		}
	} 
	
	//-- 有料ガチャの11連演出アニメーションの設定 ----
	void SetPaid11renGachaAnime(int rarity) {
		
		//-- レアリティによって必要な基本演出素材の切り替え
		switch (rarity) {
			
			//-- rare
			case 2:
				// Rarity 1 and values above 6 have no case here, so filename keeps its previous
				// value.
				filename = "11_rare";
				break;
				
			//-- rare
			case 3:
				filename = "11_rare";
				break;
				
			//-- rare+
			case 4:
				filename = "11_rareplus";
				break;
				
			//-- super
			case 5:
				filename = "11_super";
				break;
				
			//-- super
			case 6:
				filename = "11_super";
				break;
				
		}
		
	}
	
	//-- 有料ガチャの22連演出アニメーションの設定 ----
	void SetPaid22renGachaAnime(int rarity) {
		
		//-- レアリティによって必要な基本演出素材の切り替え
		switch (rarity) {
			
			//-- rare
			case 2:
				// Uses the same rarity grouping as the 11-pull version, with the 22_ asset prefix.
				filename = "22_rare";
				break;
				
			//-- rare
			case 3:
				filename = "22_rare";
				break;
				
			//-- rare+
			case 4:
				filename = "22_rareplus";
				break;
				
			//-- super
			case 5:
				filename = "22_super";
				break;
				
			//-- super
			case 6:
				filename = "22_super";
				break;
		}
		
	}
	
	//-- 剣取得時のアニメーションを設定 ------
	void LoadGetAnimeStart() {
		
		//-- 取得アニメ読み込みカウントが４回目になったら連続ガチャ準備完了
		if (getanime_loadcnt < 4) {
			
			//-- １度のみ存在する演出
			LoadGetAnimeAsset();
			
		} else {
			
			// Reached only after LoadGetAnimeAsset has loaded or passed over every one of the four
			// slots.
			if(onComplete != null){
				onComplete();
			}
			
		}
		
	}
	
	
	//-- 取得アニメの演出素材のロードを行う 
	void LoadGetAnimeAsset() {
		
		//-- もし取得アニメ演出が存在するなら
		if (getanimeasset_list[getanime_loadcnt] != string.Empty && getanimesprite_list[getanime_loadcnt] == null) {
			
			//-- 基本素材の呼び出し
			string asspath = "/effects/" + getanimeasset_list[getanime_loadcnt] + ".bin";
			
			// A slot is fetched only if it has a name and no sprite; slot 2 named get_rare gives
			// /effects/get_rare.bin. Loads run one after another because each next load starts
			// from the previous callback.
			Debug.Log("-- GetAnime Assetpath = " + asspath);
			
			//-- Bandleのロードを行う ※通常演出用：SpriteStudio　
			StartCoroutine(root.api.LoadAssetBundle(asspath, delegate(AssetBundle bundle) { 
				
				// This local hides the load_spriteobj field, so the main animation object stored
				// there is not affected.
				GameObject load_spriteobj = Instantiate(bundle.mainAsset, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
				
				int screenwidth = Screen.width;
				int screenheight = Screen.height;
				
				float aspect = (float)screenheight / (float)screenwidth;
				
				load_spriteobj.transform.parent = this.gameObject.transform;	        //-- 親を設定
				load_spriteobj.transform.localPosition = new Vector3(1200, 0, 0);     //-- ローカルポジションを0
				
				
				//-- アスペクト比からSprtespriteStudioのサイズを調整する
				//-- 3:2
				if (aspect > 1.56f) {
					
					// The threshold here is 1.56, not 1.57 as in SpriteStudioLoad, so an aspect of
					// 1.5625 (1024 wide, 1600 high) gives this object scale 1.2 while the main
					// animation stays at 1.
					load_spriteobj.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);        //-- スケールを戻す
					
					//-- 5:3
				} else  {
					
					load_spriteobj.transform.localScale = Vector3.one;        //-- スケールを戻す
					
				}
				
				// The slot is chosen by reading getanime_loadcnt when this callback runs, so the
				// counter must not change while a load is pending; it advances just below.
				SsSprite targetSpr = load_spriteobj.GetComponent<SsSprite>();
				targetSpr.PlayAtStart = false;         //-- 初期再生自動再生を否にする
				targetSpr.PlayCount = 1;               //-- 再生は1回のみ
				targetSpr.AnimFrame = 0;               //-- 開始フレームを0へ・・・これがないと動かないとか怒られる
				
				//-- after 取得アニメ ※新規取得の場合アニメを一度のみ再生
				getanimesprite_list[getanime_loadcnt] = targetSpr;        //-- アニメデータリスト／通常演出他　
				
				bundle.Unload(false);                        //-- Bundleをアンロード
				bundle = null;                               //-- Bundleをnull
				Resources.UnloadUnusedAssets();              //-- キャッシュアンロード
				System.GC.Collect();                         //－メモリー初期化
				
				//-- 連取得カウントを進める
				getanime_loadcnt++;
				
				//-- 読み込みの開始
				LoadGetAnimeStart();
				
				Debug.Log(" ||| Get用 Assetの読み込み終了");
				
			}));
			
			//-- そうでないなら
		} else {

			//-- 取得アニメの連続ガチャ用カウントを進める
			getanime_loadcnt++;
			//-- その演出開始
			LoadGetAnimeStart();

		}
		
	}
	
	
	//  連続ガチャ演出の開始 -------------------------------------------
	public void StartStaging() {
		
		// targetSsSprite is dereferenced here, so the main bundle callback must have run first;
		// onComplete marks that point.
		Debug.Log(" 連続ガチャ演出開始 ");

		//-- 連獄ガチャ演出に移行するので　ローディング演出を終了させる
		root.popup.LoadingViewWillDisappear();

		//-- 演出カメラを有効に
		mycamera_obj.camera.enabled = true;

		//-- SpriteStudioの開始
		targetSsSprite.gameObject.SetActive(true);      //-- SS演出を描画
		// Both frames are zeroed before Play so playback starts from the first frame;
		// RenzokuStagingEnd runs when it finishes.
		targetSsSprite.AnimFrame = 0;                   //-- 開始フレームを0
		targetSsSprite.StartFrame = 0;                  //-- 演出の開始フレームも0

		//-- アニメーション終了のコールバックの設定
		targetSsSprite.AnimationFinished = RenzokuStagingEnd;
		targetSsSprite.Play();                          //-- 演出再生
		
		//-- 手打ちカウント
		int playcnt = this.gachaplaycount;
		
		//-- 剣カードのフェードイン順序設定
		List<int> list_next = new List<int>();             //-- 次に設定する値を格納するリスト
		List<int> list_befor = new List<int>();            //-- 元のリスト
		int randnum = 0;                                   //-- ランダム値格納変数
		
		//-- 剣カードのフェードイン順でリストの作成 ※11か22でならんだ数値をランダムに拾って新規列を作成
		for (int i = 0; i < playcnt; i++) {
			//-- 元リストの作成
			list_befor.Add(i);
		}  
		
		// Each pass moves one randomly chosen remaining index from list_befor into list_next, so
		// every thumbnail appears exactly once in shuffled order. With three results, picking
		// positions 1, 0, 0 gives 1, 0, 2.
		while (list_befor.Count > 0) {
			//-- ランダムで新規リストに入れる要素を作成
			randnum = UnityEngine.Random.Range(0, (list_befor.Count));
			//-- 新規リストを作成
			list_next.Add(list_befor[randnum]);
			//-- 元リストから要素を消去
			list_befor.Remove(list_befor[randnum]);
		}

		
		//--- 各刀剣ロゴを表示
		
		//-- 刀剣ロゴ移動時間 ※ SSLvel + (基本時間 + customfaderandomtime)
		float katanaSSlevel = 0.4f;   //-- SpriteStudioの演出レベル
		float katanacustomfaderandomtime = 0.28f;
		//-- 順序のために対数が増えるたびに delayに時間を足す必要がある
		double katanadelay = 2;       //-- 基本ディレイ
		// The delay grows by this much per thumbnail. An 11-pull runs from 2 to 2 + 10 × 0.17 =
		// 3.7 seconds; a 22-pull, set below, runs from 2.3 to 2.3 + 21 × 0.23 = 7.13.
		float katanaaddtime = 0.17f;  //-- 追加時間 ※ カード１枚のそのディレイの増加数
		
		//-- 22連ガチャの場合は、設定を変える
		if (this.gachaplaycount > 11) {
			// Any count above 11 uses the slower 22-pull spacing.
			katanadelay = 2.3f;         //-- 基本ディレイ
			katanaaddtime = 0.23f;  //-- 追加時間 ※ カード１枚のそのディレイの増加数
		}
		
		//-- 各刀剣ロゴ移動
		UISprite katana;
		for (int i = 0; i < playcnt; i++) {
			//-- 刀剣ロゴ
			katana = katanathumb_list[list_next[i]];
			
			//-- 刀剣ロゴを表示アイコン
			katana.gameObject.SetActive(true);
			// Thumbnails are visited in shuffled order, so the shortest delay goes to a random
			// card rather than to index 0.
			katana.GetComponent<KatanaThumbnail>().Move(katanaSSlevel, katanadelay, katanacustomfaderandomtime, katanadelay);
			katanadelay = katanadelay + katanaaddtime;
		}
		
	}
	
	//-- 連続ガチャ演出終了時のコールバック ----------------------
	void RenzokuStagingEnd (SsSprite ssSprite)
	{
		
		// Registered as AnimationFinished in StartStaging; it releases the main animation and
		// hands over to the icon reveal.
		Debug.Log(" 連続ガチャSSアニメ終了 | アイコンの設定 ");
		
		//-- サウンド設定
		root.sound.PlaySE("me_game_result_get");
		root.sound.PlayBGM("bgm_menu_intro", "bgm_menu_loop");
		
		//-- 通常の演出アニメーションのゲームオブジェクト情報をnullへ
		targetSsSprite = null;
		
		//-- 演出終了時のオブジェクト削除
		Destroy(ssSprite.gameObject);
		// targetSsSprite was cleared above, so this animation cannot be replayed until a new load
		// sets it again.
		Destroy(load_spriteobj);
		
		//-- メモリのアンロード
		System.GC.Collect();
		
		//-- ガチャ演出の終了サウンド
		root.sound.PlaySE("me_gacha_get");
		
		//-- ボタンブロックを解除
		btnblock.SetActive(false);
		
		//-- スキップボタンの表示
		this.skipBtn.GetComponent<UIImageButton>().isEnabled = true;
		// Skip becomes available as soon as the grid is shown.
		this.skipBtn.SetActive(true);
		
		Debug.Log("スキップ表示1");
		
		//-- 刀剣演出カメラを非表示
		mycamera_obj.camera.enabled = false;
		
		//-- 各刀剣のフレームを描画
		SetIconVisible (true);
		
		//-- 新規者に対してNewマークの設定
		SetIconNewMark();
		
		//-- 新規アイコン取得時の演出
		if (!this.skipstate) {
			// Wait is started by name and reveals icon iconapp_cnt after 2 seconds; if skip was
			// already pressed, the reveal loop is not started.
			StartCoroutine("Wait", 2.0f);          //--データの読み込み待機
		}
		
	}

	//-- 一定時間処理が停止するメソッド　--
	private IEnumerator Wait(float delaytime)
	{
		//-- スケールが元に戻るまで待つ
		yield return new WaitForSeconds(delaytime);
		
		// The first reveal (after 2 seconds) and each later one (after 1 second, from NextIcon)
		// both pass through here.
		KatanaAppear();
	}
	
	//-- 刀剣アイコンの排出 ----------------------
	void KatanaAppear () {
		
		//-- スキップでなければ
		if (!this.skipstate) {

			//-- スキップボタンの表示
			this.skipBtn.GetComponent<UIImageButton>().isEnabled = true;
			this.skipBtn.SetActive(true);
			
			Debug.Log("スキップ表示2");

			//-- しょり中の刀剣アイコン番号からデータに初取得かなどを判断
			KatanaIcon kasuri_katana = katanaicon_list[iconapp_cnt].GetComponent<KatanaIcon>();
			
			//-- 最初のアイコンでなければ
			if (iconapp_cnt >= 1) {
				//-- 現在処理している刀剣アイコン以前の表示で、既に取得していたなら 
				for (int i = 0, il = weaponhistry_list.Count; i < il; i++) {
					//--履歴リストのキャラIDと現在処理中の刀剣アイコンのキャラが一緒なら
					if (this.weaponhistry_list[i] == root.data.gachaAwardWeaponDataList[iconapp_cnt].weaponId) {
						// Example: for results A (new), B, A (new), index 2 finds A in the history
						// recorded at index 0, so the repeat path runs and the acquisition
						// animation plays only once per weapon id.
						Debug.Log (" 連続ガチャ: このカードは既に取得してます ");
						this.newcardcomplete = true;
					}
				}
			}
			
			Debug.Log("★アイコン : " + this.iconapp_cnt + " の結果データの取得状況 = " + root.data.weaponHistoryData.isNew(root.data.gachaAwardWeaponDataList[iconapp_cnt].weaponId) + " icon自身の取得状況 : " + kasuri_katana.isNew + " この処理での取得状況 = " + this.newcardcomplete );
			//-- 取得刀剣アイコンが初取得かつ、補間処理がおこなわれていないなら
			if (root.data.gachaAwardWeaponDataList[iconapp_cnt].isNew  && this.newcardcomplete != true) {
				
				// The id is recorded before the animation starts, so later duplicates in this pull
				// are caught by the check above.
				Debug.Log("初取得!!");
				
				//-- 初取得で更にidが剣確認リストになければ剣リストに追加
				this.weaponhistry_list.Add(root.data.gachaAwardWeaponDataList[iconapp_cnt].weaponId);                      //-- 現在確認中の剣IDを履歴に代入
				
				//-- 新規取得処理へ
				kasuri_katana.onCompleteCharaDidApp += this.GetAnimationStart;
				// GetAnimationStart is subscribed before AppearCharaIcon and unsubscribes itself,
				// so it handles this one appearance only.
				kasuri_katana.AppearCharaIcon(0.15, 1d, false);
				
			} else {
				
				// Repeat and duplicate weapons go straight to CompleteIconAppear, which moves the
				// loop on through NextIcon.
				Debug.Log("2回目取得!!");
				
				//-- 既に取得している場合
				kasuri_katana.onCompleteCharaDidApp += this.CompleteIconAppear;
				
				//-- スキップの場合は名前以外を表示しない
				kasuri_katana.SkipAppearCharaIcon(0.15, 0d);
				
			}


			//-- メッセージを取得
			WeaponData weapon = root.masterData.weapon.GetWeaponDataById(root.data.gachaAwardWeaponDataList[iconapp_cnt].weaponId);

			// Stored now and shown by GetAnimationFinish once the acquisition effect ends.
			charactortext = weapon.messageNewCard;
			
			
		} else {
			//-- スキップすることになったら
			SkipIconAnime();
		}
		
	}
	
	
	//-- 剣アイコンの取得アニメーションの開始 ----------------------
	void GetAnimationStart () {
		
		// Entered from the icon's onCompleteCharaDidApp event; it unsubscribes first so the same
		// icon cannot trigger it again.
		Debug.Log(" 取得アニメーションの開始 ");
		
		KatanaIcon katanaicon = katanaicon_list[iconapp_cnt].GetComponent<KatanaIcon>();
		katanaicon.onCompleteCharaDidApp -= this.GetAnimationStart;
		
		if (!skipstate) {
			
			//-- スキップも一時的にできないようにする
			this.skipBtn.GetComponent<UIImageButton>().isEnabled = false;
			this.skipBtn.SetActive(false);
			
			//-- ガチャReward情報から剣の演出データの参照 ※属性の問題解決のため　マルチは属性5なので　属性判定をしない
			int rarity = root.masterData.weapon.GetWeaponDataById(root.data.gachaAwardWeaponDataList[iconapp_cnt].weaponId).rarity;
			switch (rarity) {
				
				//-- NORMAL
				case 1:
					getanimeSsSprite = getanimesprite_list[0];
					break;
					
				//-- 赤
				case 2:
					getanimeSsSprite = getanimesprite_list[1];
					break;
				case 3:
					getanimeSsSprite = getanimesprite_list[1];
					break;
					
				//-- RARE+
				case 4:
					getanimeSsSprite = getanimesprite_list[2];
					break;
					
				//-- 虹
				case 5:
					getanimeSsSprite = getanimesprite_list[3];
					break;
				case 6:
					getanimeSsSprite = getanimesprite_list[3];
					break;
					
			}
			
			//-- アラートカメラを無効に
			root.alert.camera.enabled = false;	
			
			//-- 演出カメラを有効に
			mycamera2_obj.camera.enabled = true;

			//-- アニメーション演出で配置するカードの設定
			geteffect.rarity = rarity;
			
			geteffect.SetCardTexture(root.data.gachaAwardWeaponDataList[iconapp_cnt].weaponId);     //-- その場で取得した剣カードをセットへ
			
			//-- アニメーションを再生
			//-- もし取得処理を実行した場合最後から２番めの処理なら skipを押せなくして、コールバックで終了させる
			if (this.iconapp_cnt == this.gachaplaycount - 2) {
				
				// Example: in an 11-pull this applies at index 9, the second-to-last icon.
				this.skipBtn.GetComponent<UIImageButton>().isEnabled = false;
				this.skipBtn.SetActive(false);
				
			} 
			
			//-- 存在するならアニメーション処理を実行
			if (getanimeSsSprite != null) {	

				getanimeSsSprite.gameObject.SetActive(true);

				//-- キャラクター追加の同期情報を受け取りたいのでリスナーを登録
				sspart = getanimeSsSprite.GetPart("user_data_appear");
				// The user-data key on part user_data_appear marks when to show the card;
				// GetCardDetailAppear removes this handler when it fires.
				sspart.OnUserDataKey += GetCardDetailAppear;
				
				getanimeSsSprite.AnimFrame = 0;               //-- 開始フレームを0へ・・・これがないと動かないとか怒られる	
				getanimeSsSprite.StartFrame = 0;              //-- 演出の開始フレームも0	

				//-- 再生対象を格納
				//-- アニメーション終了のコールバックの設定
				getanimeSsSprite.AnimationFinished = CompleteGetAnimation;
				// CompleteGetAnimation runs when playback ends; with a null slot,
				// CompleteIconAppear is called directly instead.
				getanimeSsSprite.Play();                       //-- 演出再生
			
			} else {
				//-- もしも対象が存在しないなら剣アニメーションをもどして次へ
				CompleteIconAppear();
			}

		} else {
			//-- スキップが押されて居たらアイコンを順に排出
			SkipIconAnime();
		}
	}
	
	//-- 剣データの取得アニメーションが完了時 ------
	void CompleteGetAnimation (SsSprite ssSprite) {
		
		//-- 表示していた剣アニメをリセットして新規者／通常登場アニメAへ
		KatanaIcon katanaicon = katanaicon_list[iconapp_cnt].GetComponent<KatanaIcon>();
		
		//-- 演出カメラを無効に
		mycamera2_obj.camera.enabled = false;
		
		//-- 剣アイコンアニメをリセットして次の再生へ
		katanaicon.SetIcon();
		
	}
	
	//-- 取得演出時のキャラクター詳細情報の登場情報表示 -----
	void GetCardDetailAppear(SsPart part, SsAttrValueInterface value) { 
		
		// Fires from the part's user-data key partway through the acquisition animation.
		Debug.Log(" || 連続ガチャ : キャラクター表示 || ");
		
		// Turns back on the staging camera that RenzokuStagingEnd switched off.
		mycamera_obj.camera.enabled = true;

		//-- 登場はここからこの処理を排除
		this.sspart.OnUserDataKey -= this.GetCardDetailAppear;
		
		//-- 取得演出のエフェクトを始める
		Invoke("DelayEffectStart", 0f);
		
	}
	
	//-- 取得アニメーションのエフェクト部分 --------
	void DelayEffectStart () {
		
		//-- 取得アニメーションのエフェクトを始める
		geteffect.onCompleteAnimeEnd += this.GetAnimationFinish;
		// GetAnimationFinish is subscribed before Play and removes itself when called.
		geteffect.Play();
		
		//-- 終了効果音
		root.sound.PlaySE("me_game_result_get");
		
	}
	
	//-- GetAnimetionFinish ※GetAnimationのコールバック -------
	public void GetAnimationFinish () {    
		
		Debug.Log ("連続 キャラクターアニメーション完了");
		
		//-- 取得アニメーションのコールバックを削除
		geteffect.onCompleteAnimeEnd -= this.GetAnimationFinish;
		
		// Scale is set back to 1 before the new-card message is written.
		charatext.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		charatext.text = charactortext;
		
		// Within this class, the reveal loop resumes from here through DisappearCardEffect, which
		// calls NextIcon.
		this.btnblock.SetActive(false);
		this.multiareaBtn.SetActive(true);
		
	}
	
	//-- 刀剣アイコン表示が終了時 ----------------------
	public void CompleteIconAppear () {
		
		// The handler added in KatanaAppear is removed before NextIcon, so each appearance
		// advances the loop only once.
		KatanaIcon katanaicon = katanaicon_list[iconapp_cnt].GetComponent<KatanaIcon>();
		katanaicon.onCompleteCharaDidApp -= this.CompleteIconAppear;
		
		NextIcon();
	}
	
	//-- 取得時演出の後処理 ----------------------
	void DisappearCardEffect () {
		
		//-- アニメを戻す
		geteffect.Reset();
		// Undoes the acquisition view: resets the effect, shows the grid again, clears the message
		// and turns off the staging camera before advancing.
		SetIconVisible(true);
		
		//-- テキスト非表示
		charatext.text = string.Empty;

		mycamera_obj.camera.enabled = false;
		
		//-- ボタン有効化
		this.multiareaBtn.SetActive(false);
		
		//-- スキップできるように
		this.skipBtn.GetComponent<UIImageButton>().isEnabled = true;
		this.skipBtn.SetActive(true);
		
		Debug.Log("スキップ表示3");
		
		//-- 次の刀剣へ
		NextIcon();
		
	}
	
	//-- 演出が終了時に次のアイコンに進める処理 
	public void NextIcon () {
		
		// Cleared so the duplicate check in KatanaAppear starts fresh for the next icon.
		newcardcomplete = false;
		// Example: with 11 results, indices 0 to 9 advance and wait 1 second each; at index 10 the
		// else branch finishes the sequence.
		if (iconapp_cnt < (gachaplaycount-1)) {

			//-- 現在表示中のアイコンからエフェクトを消す処理
			katanaicon_list[(iconapp_cnt)].GetComponent<KatanaIcon>().SetEffect(false);
			
			//-- 次のアイコンに映るように
			iconapp_cnt++;

			Debug.Log("アイコン表示処理終了!!!!!!!!!!!!!!!!!!!!!! = " + iconapp_cnt);

			
			//-- アラートカメラ表示
			root.alert.camera.enabled = true;

			//-- 次のアイコン表示まで待機
			StartCoroutine("Wait",1.0f);

		} else {
			
			Debug.Log ("アイコン表示処理終了!!!!!!!!!!!!!!!!!!!!!!"); 
			
			//-- テキストのキャプションを空に
			charatext.text = string.Empty;
			
			//-- 剣アイコンをタップできる状態に ※ボタン押下後、自身を削除する
			for (int i = 0, il = gachaplaycount; i < il; i++) {
				GameObject icon = katanaicon_list[i];
				// Once the last icon is done, every icon in this pull becomes tappable and loses
				// its effect.
				icon.GetComponent<KatanaIcon>().SetBtn(true);
				icon.GetComponent<KatanaIcon>().SetEffect(false);
			}
			
			//-- アラートカメラ表示
			root.alert.camera.enabled = true;
			
			//-- 領域ブログを非表示
			multiareaBtn.SetActive(false);
			
			//-- スキップボタンを反映
			this.skipBtn.GetComponent<UIImageButton>().isEnabled = false;
			this.skipBtn.SetActive(false);
			
			//-- 戻るボタンを有効に
			this.returnbtn.GetComponent<UIImageButton>().isEnabled = true;
			this.returnbtn.gameObject.SetActive(true);
			
		}
		
	}
	
	//-- カード詳細を出す処理 ※StopListener playeffect_appear -------
	void CardDetailAppear (int iconindex) {
		
		// iconindex indexes the result list, and the detail is looked up by that result's
		// pocketId; the grid and return button stay hidden while it shows.
		Debug.Log("カード詳細表示開始");
		
		SetIconVisible (false);
		
		//-- 戻るボタンも無効に
		this.returnbtn.gameObject.SetActive(false);
		
		//-- カード詳細情報
		carddetailcomponent.SetCardDetailInfo(root.data.weaponPocketList.GetWeaponPocketDataById(root.data.gachaAwardWeaponDataList[iconindex].pocketId), root);
		
		carddetailcomponent.FadeIn2();
		
	}
	
	//-- リストに戻る処理 -------
	void ReturntoList () {
		
		// CardDetailEnd is subscribed before FadeOut and removes itself, so it runs once per
		// return.
		carddetailcomponent.onCompleteDidFadeOut += CardDetailEnd;
		carddetailcomponent.FadeOut();
		
	}
	
	//-- カードルームの戻るがもう一度出るように処理を終了する
	void CardDetailEnd () {
		
		carddetailcomponent.onCompleteDidFadeOut -= CardDetailEnd;
		
		SetIconVisible(true);
		
		// Brings back the grid and return button hidden by CardDetailAppear.
		this.returnbtn.gameObject.SetActive(true);
	}
	
	//-- New!マークの出現管理	カテゴリによってNew処理を行う
	void SetIconNewMark() {
		
		// Checks only the first gachaplaycount icons, using each icon's own isNew.
		for (int i = 0, il = gachaplaycount; i < il; i++) {
			GameObject icon = katanaicon_list[i];
			
			//-- 新規取得のアイコンなら
			if (icon.GetComponent<KatanaIcon>().isNew) {
				
				icon.GetComponent<KatanaIcon>().NewMarkAppear();
			}
		}
	}
	
	//-- 剣のアイコンとNEWマークの表示、非表示を設定する
	void SetIconVisible (bool type) {
		
		//-- テキストは表示不可能、レイヤーは表示可能※ガチャTOPで表示を戻す
		gachaname.gameObject.SetActive(type);
		
		//-- アイコンを表示
		for (int i = 0,il = gachaplaycount;i < il;i++) {
			// Icons fade through their UIPanel alpha and only this pull's count is touched, while
			// the loop below sets all 25 frames whatever the count.
			GameObject icon = katanaicon_list[i];	
			
			if (type) {
				icon.GetComponent<UIPanel>().alpha = 1;
			} else {
				icon.GetComponent<UIPanel>().alpha = 0;
			}
		}
		
		//-- アイコンフレームを表示
		for (int i = 0, il = iconframe_list.Count; i < il; i++) {
			UISprite frame = iconframe_list[i];	
			
			if (type) {
				frame.alpha = 1;
			} else {
				frame.alpha = 0;
			}
		}
		
	}
	
	//-- スキップを押したときの処理 ------
	void SkipIconAnime () {
		
		// skipstate is set on every entry, which stops KatanaAppear and GetAnimationStart from
		// starting further reveals.
		this.skipstate = true;
		this.skipBtn.SetActive(false);
		this.multiareaBtn.SetActive(false);

		// skipfirst lets the rest of this method run only once per pull, even if it is entered
		// again from KatanaAppear or GetAnimationStart.
		if (!this.skipfirst) {

			//-- スキッピングの切り替え ※連打対策
			this.root.sound.PlaySE("se_button_tap_1");
			this.skipfirst = true;
			this.skipBtn.GetComponent<UIImageButton>().isEnabled = false;   //-- ボタン処理を無効に
			this.skipBtn.SetActive(false);
			
			//-- アニメーション演出のリセット
			if (getanimeSsSprite != null) {
				getanimeSsSprite.Pause();                                     //-- アニメーション終了
			}

			geteffect.Reset();

			//-- 説明テキストのリセット
			charatext.text = string.Empty;
			
			//-- 演出カメラの無効化　※RootManager.alertへ
			mycamera_obj.camera.enabled = false;             //-- 演出カメラを無効に
			mycamera2_obj.camera.enabled = false;            //-- 演出カメラを無効に
			
			//-- 残りのアイコン表示
			double delaycnt = 0.0f;
			// Example: an 11-pull skipped at iconapp_cnt 3 reveals indices 3 to 10 with delays of
			// 0, 0.1 … 0.7 seconds, and SeticonBtn is scheduled for 0.1 × 8 = 0.8 seconds.
			for (int i = iconapp_cnt, il = this.gachaplaycount; i < il; i++) {
				// The handler is removed first so these skipped appearances do not call
				// CompleteIconAppear and restart the loop.
				KatanaIcon kasuri_katana = katanaicon_list[i].GetComponent<KatanaIcon>();
				//-- スキップ時は処理コールバックから解除
				kasuri_katana.onCompleteCharaDidApp -= this.CompleteIconAppear;
				
				//-- スキップ時は演出を無効に
				kasuri_katana.effectstate = false;
				
				//-- アニメ表示
				kasuri_katana.SkipAppearCharaIcon(0.1, delaycnt);
				
				delaycnt += 0.1f;
			}
			
			float excuteDelaytime = 0.1f * (gachaplaycount - iconapp_cnt);

			Invoke("SeticonBtn", excuteDelaytime);

		}

	}
	
	//-- 全ての演出を無効化する ※最速処理用コール ---- 
	void SeticonBtn () {
		
		//-- 全ての剣ロゴにボタン処理を加える
		for (int i = 0; i < gachaplaycount; i++) {
			// Runs after the staggered skip reveals; it unsubscribes every icon again before
			// enabling taps and the return button.
			GameObject icon = katanaicon_list[i];
			
			//-- スキップ時は処理コールバックから解除
			icon.GetComponent<KatanaIcon>().onCompleteCharaDidApp -= this.CompleteIconAppear;
			icon.GetComponent<KatanaIcon>().SetBtn(true);
		}
		
		//-- 戻るボタンを押下可能に
		this.returnbtn.GetComponent<UIImageButton>().isEnabled = true;
		this.returnbtn.gameObject.SetActive(true);
		
	}
	
	#endregion private method
	
	#region reset
	
	//-- 初期の消す演出用 ------  
	public void Reset () {
		
		//-- 作成したオブジェクトを破棄
		this.gachaname.gameObject.SetActive(false);
		// Readies the instance for another SetMultiGachaData call and depends on the 22 pooled
		// objects from Initialize still existing.
		this.returnbtn.gameObject.SetActive(false);
		this.multiareaBtn.SetActive(false);
		this.skipBtn.SetActive(false);
		
		//-- カメラは非アクティブ
		mycamera_obj.camera.enabled = false;
		mycamera2_obj.camera.enabled = false;
		
		//-- 取得演出用の演出オブジェクトをリセット
		geteffect.Initialize();
		geteffect.Reset();
		
		//-- 連続ガチャ演出アニメの削除
		this.targetSsSprite = null;
		// Unsubscribing here covers a reset that happens before the user-data key fired.
		if (sspart != null) {
				this.sspart.OnUserDataKey -= this.GetCardDetailAppear;
				this.sspart = null;
		}
		
		getanimeSsSprite = null;
		// Destroying the acquisition sprites and emptying their names makes the next pull reload
		// only the slots its results need.
		for (int i = 0; i < 4; i++) {
			if (this.getanimesprite_list[(i)] != null) {
				this.getanimesprite_list[(i)].gameObject.SetActive(true);  //-- アクティブ状態でDestory
				Destroy(this.getanimesprite_list[(i)].gameObject);         //-- Destory
				this.getanimesprite_list[(i)] = null;                      //-- 中身をnullへ
			}
			//-- 完全リセットが取れないので名前でごまかす
			getanimeasset_list[(i)] = string.Empty;
		}
		
		//-- 取得アニメーションの素材を読み込んだ回数をゼロにする
		getanime_loadcnt = 0;
		
		//-- ロゴとアイコンをリセット
		for (int i = 0; i < 22; i++) {
			//-- 刀剣ロゴ
			UISprite kasuriname = katanathumb_list[i];
			kasuriname.GetComponent<KatanaThumbnail>().Reset();
			
			//-- 刀剣アイコン
			GameObject kasuriicon = katanaicon_list[i];
			kasuriicon.GetComponent<KatanaIcon>().Reset();
		}
		
		//-- アイコン枠を非表示
		for (int i = 0, il = iconframe_list.Count; i < il; i++) {
			//-- 刀剣アイコン枠
			UISprite frame = iconframe_list[i];
			frame.alpha = 0;
		}
		
		// The reveal counter, result count, duplicate flag and history return to their starting
		// values.
		iconapp_cnt = 0;
		gachaplaycount = 0;
		newcardcomplete = false;
		weaponhistry_list.Clear();
		System.GC.Collect();
		Debug.Log(" weaponhistry_list | count = " + weaponhistry_list.Count);
		
	}
	
	#endregion reset
	
	#region object destroy
	
	//-- ゲームオブジェクトの初期化 ※ガチャトップへ　ガチャシーン自体は削除しない
	public void ObjectDestroy () {
		
		// Tears down the pool, then this component and its GameObject; nothing may be called on
		// this instance afterwards, because root and the lists are null.
		for (int i = 0; i < 22; i++) {
			//-- 刀剣ロゴ
			UISprite katana = katanathumb_list[i];
			Destroy(katana);
			
			//-- 刀剣アイコン
			GameObject katanaicon = katanaicon_list[i];
			katanaicon.GetComponent<KatanaIcon>().ObjectDestroy();
		}
		
		katanathumb_list.Clear();
		katanaicon_list.Clear();
		
		//-- アイコン枠を破棄
		for (int i = 0, il = iconframe_list.Count; i < il; i++) {
			//-- 刀剣アイコン
			UISprite frame = iconframe_list[i];
			Destroy(frame.gameObject);                   
		}
		iconframe_list.Clear();
		
		btnblock = null;
		multiareaBtn = null;
		
		mycamera_obj = null;
		mycamera2_obj = null;
		carddetailcomponent = null;
		gachaviewcontroller = null;
		
		root = null;
		targetSsSprite = null;
		sspart = null;
		
		katanathumb_list = null;
		katanaicon_list = null;
		
		// The field is static, so this also clears the atlas reference for every other instance.
		atlas_iconlist = null;
		
		katanathumb = null;
		
		katanaicon = null;
		
		//-- 演出に使うSSオブジェクトを削除
		for (int i = 0; i < 4; i++) {
			if (this.getanimesprite_list[(i)] != null) {
				this.getanimesprite_list[(i)].gameObject.SetActive(true);  //-- アクティブ状態でDestory
				Destroy(this.getanimesprite_list[(i)].gameObject);         //-- Destory
			}
			//-- 完全リセットが取れないので名前でごまかす
			getanimeasset_list[(i)] = string.Empty;
		}
		
		Destroy (gachaname);                               //-- 武器の名前 
		Destroy (charatext);                               //-- メッセージエリアに表示するテキスト
		Destroy (returnbtn);                               //-- 戻るボタン
		Destroy (geteffect);                               //-- 新規取得演出用アニメーション
		
		
		//-- 演出に使うオブジェクトの解放
		//-- リセット
		getanimeasset_list.Clear();                        //-- リストのclear
		getanimesprite_list.Clear();                       //-- リストのclear
		
		// Destroy takes effect at the end of the frame, so the statements above still run on live
		// objects.
		Destroy(this);
		Destroy(gameObject);
		
	}
	
	#endregion object destroy

	#region debug

	//-- デバック用 ------ スプライトのアニメ設定
	public void Debug_setanime (int animetype) {
		
		// Overrides filename, which SpriteStudioLoad reads to build the bundle path; values
		// outside 1 to 10 change nothing.
		Debug.Log(" デバックアニメ設定 = " + animetype);
		
		//-- ここの関数で再生するスプライトデータを切り替える
		switch (animetype) {
			
			//-- 通常の演出アニメーションのパターン ※ ノーマルガチャ（全て流用）
		case 1:
			
			filename = "normal_normal";
			assetname = "_11ren_normal_normal_ssa";
			
			break;
			
		case 2:
			
			filename = "normal_rare";
			assetname = "_11ren_normal_rare_ssa";
			
			break;
			
			
		case 3:
			
			filename = "normal_rareplus";
			assetname = "_11ren_normal_rareplus_ssa";
			
			break;
			
			
		case 4:
			
			filename = "normal_super";
			assetname = "_11ren_normal_super_ssa";
			
			break;
			
			//-- 有料ガチャの11連の場合 武器入手状態で変わる
		case 5:
			
			filename = "11_rare";
			assetname = "_11ren_rare_ssa";
			
			break;
			
		case 6:
			
			filename = "11_rareplus";
			assetname = "_11ren_rareplus_ssa";
			
			break;
			
		case 7:
			
			filename = "11_super";
			assetname = "_11ren_super_ssa";
			
			break;
			
			//-- 有料ガチャの22連の場合 武器入手状態で変わる
		case 8:
			
			filename = "22_rare";
			assetname = "_11ren_22ren_rare_ssa";
			
			break;
			
		case 9:
			
			filename = "22_rareplus";
			assetname = "_11ren_22ren_rareplus_ssa";
			
			break;
			
		case 10:
			
			filename = "22_super";
			assetname = "_11ren_22ren_super_ssa";
			
			break; 
			
			
		}
	}
	
	#endregion debug
}

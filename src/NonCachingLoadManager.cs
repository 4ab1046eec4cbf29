/*
 * Loads one asset bundle from a local file path that depends on assetType, instantiates an object
 * from it and wires that object into the battle scene. StartDownload stores the file name and
 * starts the LoadAssetBundle coroutine. The coroutine waits for Caching.ready, then waits for the
 * download. For backgrounds and enemy atlases it hands the object to target's UISprite. For skills
 * it registers a hidden effect with assetManager. The bundle is then unloaded without destroying
 * what was created, and assetManager.nextLoadAssetBundle is called to move to the next load.
 * AssetName, spriteName, target, assetManager and assetType must be set before StartDownload.
 */
using UnityEngine;
using System.Collections;

public class NonCachingLoadManager : MonoBehaviour 
{
    // キャッシング不使用のアセットバンドルロードマネージャー
    // 背景＆テンプレ用
    

	// LoadFromCacheOrDownloadの引数用変数のフィールド（インスペクタ表示用）
	private string BundleURL;  // ダウンロード取得URL
	/// <summary>
	/// Used only by the BG, FG and EnemyZakoAtras cases; BOSS and SKILL take the bundle's mainAsset
	/// instead.
	/// </summary>
	public string AssetName; // アセット名
	public int version;  // キャッシュ用バージョンだが、今回はシーン毎に読み込みに制限しているので無意味
	public GameObject target; // リンク付けを行うオブジェクト
    public string spriteName; // アトラス内スプライト名

    public AssetManager assetManager;
    public AssetTypes assetType; // アセットタイプ

    string fileName; // ファイル名

    // Use this for initialization
    void Start()
    {

    }

    // ダウンロード開始命令
    public void StartDownload(string f)
    {
        fileName  = f;
        // An empty name returns without starting the coroutine, so nextLoadAssetBundle is not
        // called for it; a null name is not equal to string.Empty and goes on to load.
        if(fileName == string.Empty) {
            return;
        }
		// Starting by name lets the coroutine be stopped later with
		// StopCoroutine("LoadAssetBundle").
		StartCoroutine("LoadAssetBundle");
    }

    // ダウンロード処理本体
    IEnumerator LoadAssetBundle()
    {
        // URL取得内容
        switch(assetType) {
            case AssetTypes.BG :
            BundleURL = "file://" + assetManager.paramManager.root.api.resourcePath +"/battles/" + fileName + ".bin";
            break;
            case AssetTypes.FG :
            BundleURL = "file://" + assetManager.paramManager.root.api.resourcePath +"/battles/" + fileName + ".bin";
            break;
            case AssetTypes.BOSS :
            BundleURL = "file://" + assetManager.paramManager.root.api.resourcePath +"/enemies/" + fileName + ".bin";
            break;
            case AssetTypes.EnemyZakoAtras :
            BundleURL = "file://" + assetManager.paramManager.root.api.resourcePath +"/enemies/" + fileName + ".bin";
            break;
            case AssetTypes.SKILL :
            BundleURL = "file://" + assetManager.paramManager.root.api.resourcePath +"/skills/" + fileName + ".bin";
            break;
        }
        
        // Starts download
        while (!Caching.ready)
            yield return null;
        // The using block disposes www even when the error throw below leaves the coroutine early;
        // in that case nextLoadAssetBundle is called just before the throw.
        using (WWW www = WWW.LoadFromCacheOrDownload(BundleURL, version))
        {
            // Suspends the coroutine until the WWW request has finished, successfully or not.
            yield return www;
            
            // Checks if there is an error
            if (www.error != null)
            {
                assetManager.nextLoadAssetBundle();
                throw new System.Exception("WWWダウンロードにエラーがありました:" + www.error);
            }
            
            // アセットバンドル取得
            AssetBundle bundle = www.assetBundle;
            GameObject o = null;

            switch(assetType) {
                case AssetTypes.BG : 
                    // The as-cast gives null when the loaded asset is not a GameObject, which
                    // skips the whole setting block below.
                    o = Instantiate(bundle.Load(AssetName), new Vector3(0,0,0), Quaternion.identity) as GameObject;
                    // BG and FG write the same field, so whichever of them finishes last is the
                    // one kept.
                    assetManager.backgroundAtlas = o;
                break;
                case AssetTypes.FG : 
                    o = Instantiate(bundle.Load(AssetName), new Vector3(0,0,0), Quaternion.identity) as GameObject;
                    assetManager.backgroundAtlas = o;
                break;
                case AssetTypes.BOSS : 
                    o = Instantiate(bundle.mainAsset, new Vector3(0,0,0), Quaternion.identity) as GameObject;
                break;
                case AssetTypes.EnemyZakoAtras : 
                    o = Instantiate(bundle.Load(AssetName), new Vector3(0,0,0), Quaternion.identity) as GameObject;
                    assetManager.zakoAtlases.Add(o);
                break;
                case AssetTypes.SKILL : 
                    o = Instantiate(bundle.mainAsset, new Vector3(0,0,0), Quaternion.identity) as GameObject;
                break;
            }

            // Setting

            if(o != null) {
                
                TimeStampLog.trace(o.name);
                // The parent is set before the local transform is reset, so the zero position,
                // zero rotation and unit scale apply relative to target.
                o.transform.parent = target.transform; // ターゲットの子にする
                Vector3 vecP = new Vector3(0,0,0);
                Vector3 vecE = new Vector3(0,0,0);
                Vector3 vecS = new Vector3(1,1,1);
                
                // リソースのアトラス貼り付け
                if(assetType == AssetTypes.BG || assetType == AssetTypes.FG) {
                    target.GetComponent<UISprite>().atlas = o.GetComponent<UIAtlas>();
                    target.GetComponent<UISprite>().spriteName = spriteName;
                    // The sprite is assigned first and target is hidden afterwards, so it shows
                    // the right sprite once something activates it again.
                    target.SetActive(false); // スプライト貼った後にMeterオブジェクトを非表示化
                }
                if(assetType == AssetTypes.EnemyZakoAtras) {
                    target.GetComponent<UISprite>().atlas = o.GetComponent<UIAtlas>();
                    target.GetComponent<UISprite>().spriteName = spriteName;
                    // MakePixelPerfect sizes the sprite from its source, then the fixed 85 by 100
                    // below overrides that size.
                    target.GetComponent<UISprite>().MakePixelPerfect();
                    target.GetComponent<UISprite>().width = 85;
                    target.GetComponent<UISprite>().height = 100;
                }
                if(assetType == AssetTypes.SKILL) {
                    SsSprite sssprite = o.GetComponent<SsSprite>();
                    sssprite.PlayAtStart = false;
                    sssprite.PlayCount = 1;
                    // Skill effects are stored hidden and set to play only once, without playing
                    // on start, so battleEffectController decides when to show and play them.
                    o.SetActive(false);
                    assetManager.battleEffectController.ef_skills.Add(o);
                }

                if(o != null) {
                    o.transform.localPosition = vecP;
                    o.transform.localEulerAngles = vecE;
                    o.transform.localScale = vecS;

                    Resize(o); // per width
                }
            }

            // Set on every path that reaches here, whatever the type and even when o is null.
            assetManager.isOneceBg = true;
            // Unloading with false frees the bundle's data but keeps the instantiated objects and
            // the loaded assets alive.
            bundle.Unload(false);
            bundle = null;
            // 20131112 fix
            www.Dispose();
            assetManager.nextLoadAssetBundle();
        }
        

    } // IEnumerator LoadAssetBundle()  
    
    
    
	
	private void Resize(GameObject o)
    {
        float height = Screen.height;
        float width = Screen.width;
        // For a 640 by 1136 screen the ratio is 1136 / 640 = 1.775, which meets the threshold; 640
        // by 960 gives 1.5 and changes nothing.
        float ratio = height / width;
        // iPhone5は 1136 / 640 
        //   : 1.775f
        if (ratio >= 1.775f)
        {
            resize1136(o);
        }
    }

    private void resize1136(GameObject o)
    {
        // Only zako atlases are affected, and it is target, not the loaded object, that is scaled
        // by 1.1.
        if(assetType == AssetTypes.EnemyZakoAtras)
            target.transform.localScale = new Vector3(1.1f, 1.1f, 1);
    }

    public void Destroy()
    {
        // Drops the manager reference; the public name Destroy is not a Unity lifecycle callback
        // and must be called explicitly.
        assetManager = null;
    }
}

/*
 * Steps through numbered texture asset bundles on disk and shows each one on the UITexture that
 * sits on the same GameObject. NextAsset, BackAsset and LoadAsset each pick a number, build a name
 * from the name label, an underscore and NumberUtil.StepDegits(number, 4), and then call load().
 * load() builds a file URL under the temporary cache's Imported/weapons folder and starts load2,
 * which reads the bundle, puts the texture on screen, raises onCompleteEvent and unloads the
 * bundle. The count field carries the current number between calls, and Start must run first
 * because it fetches the texture component.
 */
using UnityEngine;
using System.Collections;

public class CheckAssetbundleTest : MonoBehaviour {

	//次のアセットボタン
	public GameObject nextButton;

	//前のアセットボタン
	public GameObject backButton;

	//アセットリロードボタン
	public GameObject loadButton;

	//デバッグログのラベル
	public UILabel debuglog;

	//アセットファイル名のラベル
	public UILabel inputName;

	//アセットの番号のラベル
	public UILabel inputNumber;

	//アセットの最大値
	public UILabel inputMAXNumber;

	private UITexture texture;

	private string assetname;

	/// アセット管理している配列の順番.	
	private int count;
	
	public delegate void OnCompleteDelegate();
	/// <summary>
	/// ロード終了通知
	/// </summary>
	public event OnCompleteDelegate onCompleteEvent;


	private string resourcePath = string.Empty;
	/// <summary>
	/// ファイルパス
	/// </summary>
	private string filepath = string.Empty;

	// Use this for initialization
	void Start () {
	
		texture = this.gameObject.GetComponent<UITexture>();

		inputName.text = "body";
		inputNumber.text = "1";
		inputMAXNumber.text = "175";
	}


	/// <summary>
	/// 次のテクスチャの表示
	/// </summary>
	public void NextAsset(){
		//削除
		texture.mainTexture = null;
		
		// Convert.ToInt32 throws on label text that is not a number, so the maximum label must
		// always hold digits.
		int max_number = System.Convert.ToInt32(inputMAXNumber.text);
		
		// Keeps count in the range 1..max. For example, with max 175 and count 175, count is reset
		// to 0 and then incremented to 1.
		if(count >= max_number){
			//初期化
			count = 0; 
		}
		
		//番号の増加
		count++;

		assetname = inputName.text + "_" + NumberUtil.StepDegits(count, 4);
		debuglog.text = assetname;
		inputNumber.text = count.ToString();
		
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
		// Wraps backwards. For example, count 1 becomes 0 here and is then set to the maximum,
		// such as 175.
		if(count <= 0){
			//初期化
			count = max_number;
		}
		assetname = inputName.text + "_" + NumberUtil.StepDegits(count, 4);
		debuglog.text = assetname;
		inputNumber.text = count.ToString();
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
			
		// Syncs count to the typed number so that later Next and Back presses continue from it.
		count = now_number;
			
		this.load();
	}


	public void load(){
		resourcePath = Application.temporaryCachePath + "/Imported";
		filepath = "file://" + resourcePath + "/weapons/" + assetname + ".bin";
		
		StartCoroutine ("load2");
	}
	
	private IEnumerator load2() {
			WWW www = new WWW(filepath);
			yield return www;
			AssetBundle bundle = www.assetBundle;
			// The texture inside the bundle must have the same name as the bundle file.
			Texture2D maintex = bundle.Load(assetname) as Texture2D;
			texture.mainTexture = maintex;
			
			texture.MakePixelPerfect();
			
			if (onCompleteEvent != null) {
			    onCompleteEvent();
			}
			
			// Passing false frees the bundle but keeps the loaded texture on screen.
			bundle.Unload(false);
			www.Dispose();
  }

}

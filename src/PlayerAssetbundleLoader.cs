/*
 * Loads one player's SpriteStudio motion set from Imported/players/player_<name>.bin in the
 * temporary cache folder. load(name) sets the paths and starts load2. load2 collects the SsSprite
 * of every GameObject in the bundle into motions with autoplay turned off, raises onCompleteEvent,
 * then unloads the bundle while keeping the assets. load1 reads a fixed file instead, loading each
 * name from motionnames_f asynchronously one at a time. TimeStampLog marks the start and end of
 * each load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerAssetbundleLoader : MonoBehaviour {
	
	public delegate void OnCompleteDelegate();
	/// <summary>
	/// ロード終了通知
	/// </summary>
	public event OnCompleteDelegate onCompleteEvent;
	
	/// <summary>
	/// ファイルパス
	/// </summary>
	public string filepath = string.Empty;
	/// ロードルート.	
	public string resourcePath = string.Empty;
	/// <summary>
	/// Filled by load2 or load1 and cleared on destroy. Listeners read it when onCompleteEvent
	/// fires.
	/// </summary>
	public List<SsSprite> motions = new List<SsSprite>();
	
	/// <summary>
	/// The motion asset names that load1 asks for, in this order.
	/// </summary>
	private string[] motionnames_f = new string[]{"f_idle_f_idle_ssa"
												 ,"f_henshin_f_henshin_ssa"
												 ,"f_damage_f_damage_ssa"
												 ,"f_die_f_die_ssa"
												 ,"f_geki_1_f_geki_1_ssa"
												 ,"f_geki_2_f_geki_2_ssa"
												 ,"f_geki_3_f_geki_3_ssa"
												 ,"f_geki_4_f_geki_4_ssa"
												 ,"f_kaifuku_f_kaifuku_ssa"
												 ,"f_katana_kazasu_f_katana_kazasu_ssa"
												 ,"f_katana_tsukitateru_f_katana_tsukitateru_ssa"
												 ,"f_run_f_run_ssa"
												 ,"f_sai_1_f_sai_1_ssa"
												 ,"f_sai_2_f_sai_2_ssa"
												 ,"f_sai_3_f_sai_3_ssa"
												 ,"f_sai_4_f_sai_4_ssa"
												 ,"f_throw_f_throw_ssa"
												 ,"f_totsu_1_f_totsu_1_ssa"
												 ,"f_totsu_2_f_totsu_2_ssa"
												 ,"f_totsu_3_f_totsu_3_ssa"
												 ,"f_totsu_4_f_totsu_4_ssa"
												 ,"f_zan_1_f_zan_1_ssa"
												 ,"f_zan_2_f_zan_2_ssa"
												 ,"f_zan_3_f_zan_3_ssa"
												 ,"f_zan_4_f_zan_4_ssa"};
	
	private string[] motionnames_a = new string[]{"a_idle_a_idle_ssa"
												 ,"a_henshin_a_henshin_ssa"
												 ,"a_damage_a_damage_ssa"
												 ,"a_die_a_die_ssa"
												 ,"a_geki_1_a_geki_1_ssa"
												 ,"a_geki_2_a_geki_2_ssa"
												 ,"a_geki_3_a_geki_3_ssa"
												 ,"a_geki_4_a_geki_4_ssa"
												 ,"a_kaifuku_a_kaifuku_ssa"
												 ,"a_katana_kazasu_a_katana_kazasu_ssa"
												 ,"a_katana_tsukitateru_a_katana_tsukitateru_ssa"
											     ,"a_run_a_run_ssa"
											     ,"a_sai_1_a_sai_1_ssa"
											     ,"a_sai_2_a_sai_2_ssa"
											     ,"a_sai_3_a_sai_3_ssa"
											     ,"a_sai_4_a_sai_4_ssa"
											     ,"a_throw_a_throw_ssa"
											     ,"a_totsu_1_a_totsu_1_ssa"
											     ,"a_totsu_2_a_totsu_2_ssa"
											     ,"a_totsu_3_a_totsu_3_ssa"
											     ,"a_totsu_4_a_totsu_4_ssa"
											     ,"a_zan_1_a_zan_1_ssa"
											     ,"a_zan_2_a_zan_2_ssa"
											     ,"a_zan_3_a_zan_3_ssa"
											     ,"a_zan_4_a_zan_4_ssa"};
	
	// Use this for initialization
	void Start () {
	}
	
	public void load(string playername){
		resourcePath = Application.temporaryCachePath + "/Imported";
		filepath = "file://" + resourcePath + "/players/player_" + playername + ".bin";
		StartCoroutine ("load2");
	}
	
	private IEnumerator load2() {
		TimeStampLog.trace("PlayerAssetbundleLoader.load start");
		WWW www = new WWW(filepath);
		yield return www;
		
		TimeStampLog.trace("PlayerAssetbundleLoader.load complete");
			
		AssetBundle bundle = www.assetBundle;
		UnityEngine.Object[] list = bundle.LoadAll();
		foreach (Object obj in list) {
			GameObject o = obj as GameObject;
			if(o != null)
			{
				// Every GameObject in the bundle is expected to carry an SsSprite; one without it
				// makes the next line throw.
				SsSprite sssprite = o.GetComponent<SsSprite>();
				sssprite.PlayAtStart = false;
				motions.Add(sssprite);	
			}
		}

		// Raised before Unload so that listeners see the full motions list.
		if (this.onCompleteEvent != null) {
			this.onCompleteEvent();
		}	
		
		TimeStampLog.trace("PlayerAssetbundleLoader.finished");
		// Passing false keeps the motion objects referenced in motions usable after the bundle is
		// freed.
		bundle.Unload(false);
		www.Dispose();
	}
	
	private IEnumerator load1() {
			TimeStampLog.trace("load start");
			WWW www = new WWW("file://" + resourcePath + "/players/fubuki_a.bin");
			yield return www;
			TimeStampLog.trace("load complete");
			AssetBundle bundle = www.assetBundle;
			foreach(string s in motionnames_f)
			{
				// Logs whether the bundle contains each name before loading it.
				TimeStampLog.trace(s + ":" + bundle.Contains(s) + string.Empty);
				AssetBundleRequest request = bundle.LoadAsync(s, typeof(GameObject));
				// Waiting on each request in turn spreads the loads over frames instead of loading
				// them all at once.
				yield return request;
				GameObject o = request.asset as GameObject;
				
				SsSprite sssprite = o.GetComponent<SsSprite>();
				sssprite.PlayAtStart = false;
				motions.Add(sssprite);				
			}
			TimeStampLog.trace("finished");
			bundle.Unload(false);
			www.Dispose();
	}
	
	void OnDestroy () {
		// The null check lets this run safely even when motions was already cleared and set to
		// null.
		if(motions != null) {
			motions.Clear();
			motions = null;
		}
	}
}

/*
 * Loads the bundle for one player character and gathers the SsSprite animations from every
 * GameObject in it. load resolves the character name from the ID, builds a local file URL and
 * starts the load1 coroutine. load1 waits for the cache and the download, then fills motions. It
 * raises onCompleteEvent and finally unloads the bundle while keeping the loaded assets. Handlers
 * should read motions only after the event fires.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayersAssetbundleLoader : MonoBehaviour 
{
    /// <summary>
    /// Filled by load just before the coroutine starts.
    /// </summary>
    public string filepath = string.Empty;
    public string resourcePath = string.Empty;
    /// <summary>
    /// Holds components on assets loaded from the bundle, not instantiated copies, in the order
    /// LoadAll returns them.
    /// </summary>
    public List<SsSprite> motions = new List<SsSprite>();
    string[] motionnames_f = {"f_idle_f_idle_ssa",
    "f_henshin_f_henshin_ssa",
    "f_damage_f_damage_ssa",
    "f_die_f_die_ssa",
    "f_geki_1_f_geki_1_ssa",
    "f_geki_2_f_geki_2_ssa",
    "f_geki_3_f_geki_3_ssa",
    "f_geki_4_f_geki_4_ssa",
    "f_kaifuku_f_kaifuku_ssa",
    "f_katana_kazasu_f_katana_kazasu_ssa",
    "f_katana_tsukitateru_f_katana_tsukitateru_ssa",
    "f_run_f_run_ssa",
    "f_sai_1_f_sai_1_ssa",
    "f_sai_2_f_sai_2_ssa",
    "f_sai_3_f_sai_3_ssa",
    "f_sai_4_f_sai_4_ssa",
    "f_throw_f_throw_ssa",
    "f_totsu_1_f_totsu_1_ssa",
    "f_totsu_2_f_totsu_2_ssa",
    "f_totsu_3_f_totsu_3_ssa",
    "f_totsu_4_f_totsu_4_ssa",
    "f_zan_1_f_zan_1_ssa",
    "f_zan_2_f_zan_2_ssa",
    "f_zan_3_f_zan_3_ssa",
    "f_zan_4_f_zan_4_ssa"};
    string[] motionnames_a = {"a_idle_a_idle_ssa",
    "a_henshin_a_henshin_ssa",
    "a_damage_a_damage_ssa",
    "a_die_a_die_ssa",
    "a_geki_1_a_geki_1_ssa",
    "a_geki_2_a_geki_2_ssa",
    "a_geki_3_a_geki_3_ssa",
    "a_geki_4_a_geki_4_ssa",
    "a_kaifuku_a_kaifuku_ssa",
    "a_katana_kazasu_a_katana_kazasu_ssa",
    "a_katana_tsukitateru_a_katana_tsukitateru_ssa",
    "a_run_a_run_ssa",
    "a_sai_1_a_sai_1_ssa",
    "a_sai_2_a_sai_2_ssa",
    "a_sai_3_a_sai_3_ssa",
    "a_sai_4_a_sai_4_ssa",
    "a_throw_a_throw_ssa",
    "a_totsu_1_a_totsu_1_ssa",
    "a_totsu_2_a_totsu_2_ssa",
    "a_totsu_3_a_totsu_3_ssa",
    "a_totsu_4_a_totsu_4_ssa",
    "a_zan_1_a_zan_1_ssa",
    "a_zan_2_a_zan_2_ssa",
    "a_zan_3_a_zan_3_ssa",
    "a_zan_4_a_zan_4_ssa"};

    public delegate void OnCompleteDelegate();
    public event OnCompleteDelegate onCompleteEvent;

    public void load(int charaID) {
        // Requires a scene object named exactly "RootManager" that carries a RootManager
        // component.
        RootManager root = GameObject.Find("RootManager").GetComponent<RootManager>();
        // Any ID other than 2 falls back to "arashi"; for example, ID 2 gives
        // ".../players/player_fubuki.bin".
        string chara = "arashi";
        if (charaID == 1)
        {
            chara = "arashi";
        }
        else if (charaID == 2)
        {
            chara = "fubuki";
        }

        filepath = "file://" + root.api.resourcePath + "/players/player_" + chara + ".bin";

        StartCoroutine("load1");
    }

    IEnumerator load1() {
        TimeStampLog.trace("PlayerAssetbundleLoader.load start");

        while (!Caching.ready)
            yield return null;
        // Version 0 is passed for every load.
        using (WWW www = WWW.LoadFromCacheOrDownload(filepath, 0))
        {
            yield return www;
            
            // Checks if there is an error
            if (www.error != null)
                throw new System.Exception("WWWダウンロードにエラーがありました:" + www.error);
            
            // アセットバンドル取得
            AssetBundle bundle = www.assetBundle;

            Object[] list = bundle.LoadAll();
            foreach(Object o in list) {
                // Non-GameObject assets in the bundle are skipped by the as-cast.
                GameObject oo = o as GameObject;
                if(oo != null) {
                    // Each GameObject in the bundle is expected to carry an SsSprite, because its
                    // settings are changed straight away.
                    SsSprite sssprite = oo.GetComponent<SsSprite>();
                    sssprite.PlayAtStart = false;
                    motions.Add(sssprite);
                }
            }
            
            
            // The event fires before the bundle is unloaded, so handlers run while the bundle is
            // still loaded; the null check covers the case with no subscribers.
            if(onCompleteEvent != null) {
                onCompleteEvent();
            }

            TimeStampLog.trace("PlayerAssetbundleLoader.finished");

            bundle.Unload(false);
            bundle = null;
            // 20131112 fix
            www.Dispose();
        }
    }

	void Start()
	{
	}

    void OnDestroy()
    {
        // Clearing and nulling the list releases the sprite references when the loader is
        // destroyed.
        if(motions != null) {
            motions.Clear();
            motions = null;
        }
    }
}

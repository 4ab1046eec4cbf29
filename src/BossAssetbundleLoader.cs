/*
 * Loads a boss asset bundle from the resource path and collects the SpriteStudio sprite of each
 * GameObject in it. The sprites are set not to play at start and are stored in motions before
 * onCompleteEvent is raised. Callers should subscribe before calling load and read motions in the
 * handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossAssetbundleLoader : MonoBehaviour {

	public delegate void OnCompleteDelegate();
	public event OnCompleteDelegate onCompleteEvent;
	
	public string filepath = string.Empty;
	public string resourcePath = string.Empty;
	public List<SsSprite> motions = new List<SsSprite>();
	
	public void load(string id){
		RootManager m = GameObject.Find ("RootManager").GetComponent<RootManager>();
		this.filepath = "file://" + m.api.resourcePath + "/enemies/enemy_" + id + ".bin";
		// The coroutine is started by name, so it must keep the name load1.
		StartCoroutine("load1");
	}
	
	IEnumerator load1()
	{
		
		TimeStampLog.trace ("BossAssetbundleLoader.load start");	
		
		// LoadFromCacheOrDownload needs the cache to be ready, so the coroutine waits a frame at a
		// time until it is.
		while(!Caching.ready)
			yield return null;
		
		using(WWW www=WWW.LoadFromCacheOrDownload(this.filepath, 0)){
			
			yield return www;
			
			if (www.error != null){
				// Throwing ends the coroutine, so motions stays empty and onCompleteEvent is never
				// raised.
				throw new System.Exception("WWWダウンロードにエラーがありました:" + www.error);	
			}

			AssetBundle bundle = www.assetBundle;
			UnityEngine.Object[] list = bundle.LoadAll();
			foreach(UnityEngine.Object o in list) {
				GameObject go = o as GameObject;
				if(go != null) {
					// Every GameObject in the bundle is expected to carry an SsSprite. One without
					// it makes the next line throw.
					SsSprite sssprite = go.GetComponent<SsSprite>();
					sssprite.PlayAtStart = false;
					motions.Add(sssprite);
				}
			}
			if(onCompleteEvent != null) {
				onCompleteEvent();
			}
			TimeStampLog.trace ("BossAssetbundleLoader.finished");
			// Unload(false) frees the bundle but keeps the objects already loaded, so the sprites
			// in motions stay usable.
			bundle.Unload(false);
			bundle = null;
			www.Dispose();
		}
	}
	
	
	void Start () {
		
	}
	
	public void OnDestroy () {
		if(motions != null) {
			motions.Clear();
			motions = null;
		}
	}
	
}

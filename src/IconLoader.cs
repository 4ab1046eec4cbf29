/*
 * Loads the weapon icon asset bundle through the RootManager's api and hands the atlas prefabs
 * found in it to IconManager. Load starts the coroutine. The callback given to LoadAssetBundle
 * receives the bundle, fills the atlases, unloads the bundle, runs onComplete and then removes
 * this component.
 */
using UnityEngine;
using System.Collections;
using System;

public class IconLoader : MonoBehaviour {

    void OnDestroy()
    {
      
    }


    public void Load(System.Action onComplete)
    {
        StartCoroutine(_Load(onComplete));
    }

    public IEnumerator _Load(System.Action onComplete)
    {
        RootManager root = GameObject.Find("RootManager").GetComponent<RootManager>();
        yield return StartCoroutine(
            root.api.LoadAssetBundle(
                "/weapons/icons_0001.bin",
                (bundle) =>
                {
                    var prefabs = bundle.LoadAll();
                    int prefabsSize = prefabs.Length;
                    print(prefabsSize);
                    int index = 0;
                    for (int i = 0; i < prefabsSize; i++)
                    {
                        GameObject prefab = prefabs[i] as GameObject;
                        print(prefabs[i].name);
                        // Only the first two prefabs whose names contain "Atlas" are kept, in
                        // LoadAll order. Later matches are ignored, and if there is no second
                        // match atlas_2 stays as it was.
                        if (prefab != null && prefab.name.IndexOf("Atlas") >= 0)
                        {
                            if(index == 0)
                            {
                                IconManager.atlas_1 = prefab.GetComponent<UIAtlas>();
                                index++;
                            }
                            else if (index == 1)
                            {
                                IconManager.atlas_2 = prefab.GetComponent<UIAtlas>();
                                index++;
                            }
                        }
                    }
                    // Unload(false) drops the bundle but keeps the loaded assets, so the atlases
                    // stay usable.
                    bundle.Unload(false);
                    bundle = null;
                    onComplete();
                    Destroy(this);
                } )
                );
    }

}

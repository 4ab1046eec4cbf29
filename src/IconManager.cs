/*
 * Holds the two icon atlases shared by icon sprites, plus gray copies of them, and maps weapon ids
 * to sprites. Load must finish before SetIconAt is given usegray, since the gray atlases are built
 * only in Load's completion step.
 */
using UnityEngine;
using System;


public class IconManager :UnityEngine.Object {

    public static UIAtlas atlas_1;
    public static UIAtlas atlas_2;
    public static UIAtlas atlas_1_gray;
    public static UIAtlas atlas_2_gray;

    public static int max = 226;
    public static void Load(System.Action onComplete)
    {
        IconLoader loader;
        GameObject go = GameObject.Find("RootManager");
        if (go == null)
        {
            GameObject go2 = GameObject.Find("GameObject");
            loader = go2.AddComponent<IconLoader>();
        }
        else
        {
            loader = go.AddComponent<IconLoader>();
        }
        // Runs after the loader has filled atlas_1 and atlas_2. Each gray atlas is a clone whose
        // material uses the grayscale shader over the original texture, and onComplete fires only
        // once both exist.
        System.Action complete = () =>
        {
            loader = null;
            Material grayMat_1 = new Material(Shader.Find("Custom/Unlit-Transparent-GrayScale (SoftClip)"));
            Material grayMat_2 = new Material(Shader.Find("Custom/Unlit-Transparent-GrayScale (SoftClip)"));
            atlas_1_gray = Instantiate(atlas_1) as UIAtlas;
            atlas_2_gray = Instantiate(atlas_2) as UIAtlas;
            grayMat_1.mainTexture = atlas_1.texture;
            grayMat_2.mainTexture = atlas_2.texture;
            atlas_1_gray.spriteMaterial = grayMat_1;
            atlas_2_gray.spriteMaterial = grayMat_2;
            onComplete();
            Debug.Log("IconManager.atlas_1:" + atlas_1);
            Debug.Log("IconManager.atlas_2:" + atlas_2);
        };
        loader.Load(complete);
    }
    public static void SetIconAt(UISprite s ,int weaponID,bool usegray = false)
    {
        if (weaponID < 1)
        {
            weaponID = 1;
        }
        // Ids below 1 are clamped to 1. Ids 1 to 225 use the first atlas and 226 or more use the
        // second; for example, 0 becomes 1 in atlas_1, and 226 goes to atlas_2.
        if (weaponID < 226)
        {
            s.atlas = usegray ? atlas_1_gray : atlas_1;
        }
        else
        {
            s.atlas = usegray ? atlas_2_gray : atlas_2;
        }
        string key = "icon_" + NumberUtil.StepDegits(weaponID,4);
        s.spriteName = key;
    }
}

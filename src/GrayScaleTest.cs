/*
 * Gives the test sprite a copy of the source atlas whose material is a clone of grayMaterial over
 * the same texture, leaving the original atlas unchanged.
 */
using UnityEngine;

public class GrayScaleTest : MonoBehaviour {

    public UISprite testsprite;
    public UISprite sourcesprite;
    public Material grayMaterial;
    // Use this for initialization
    void Start () {
        UIAtlas clone = Instantiate(sourcesprite.atlas)as UIAtlas;
        Material mat = Instantiate(grayMaterial) as Material;
        mat.mainTexture = sourcesprite.atlas.texture;
        clone.spriteMaterial = mat;
        testsprite.atlas = clone;
    }
}

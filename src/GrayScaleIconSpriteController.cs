/*
 * Shows one weapon icon as two stacked sprites of the same size: a gray-atlas copy underneath and
 * the normal-atlas source one depth above. The source is faded by the grayscale amount so the two
 * blend.
 */
using UnityEngine;
using System;

[Serializable]
[ExecuteInEditMode]
public class GrayScaleIconSpriteController : MonoBehaviour {
    [SerializeField]
    private int _depth = 0;

    public UISprite gray;
    public UISprite source;

    [SerializeField]
    private float _grayscale = 1f;
    [SerializeField]
    private float _alpha = 1f;
    [SerializeField]
    private int _size = 100;

    public void SetIconAt(int weaponID) {
        IconManager.SetIconAt(source, weaponID);
        IconManager.SetIconAt(gray, weaponID, true);
        // These self-assignments run the setters, so the stored alpha and grayscale are pushed
        // onto the newly assigned sprites.
        this.grayscale = this.grayscale;
        this.alpha = this.alpha;
    }

    public float grayscale {
        get {
            return _grayscale;
        }
            
        set {
            _grayscale = value;
            // Gray gets the plain alpha and the source gets alpha × (1 − grayscale); alpha 1 with
            // grayscale 0.25 gives 0.75, and grayscale 1 hides the source.
            gray.alpha = _alpha * 1f;
            source.alpha = _alpha * (1f - _grayscale);
        }
    }
    public float alpha {
        get {
            return _alpha;
        }
            
        set {
            _alpha = value;
            gray.alpha = _alpha * 1f;
            source.alpha = _alpha * (1f - _grayscale);
        }
    }
    public int depth {
        get {
            return _depth;
        }
            
        set {
            _depth = value;
            gray.depth = _depth;
            source.depth = _depth + 1;
        }
    }
    public int size {
        get {
            return _size;
        }
            
        set {
            _size = value;
            gray.width = _size;
            gray.height = _size;
            source.width = _size;
            source.height = _size;
        }
    }

}

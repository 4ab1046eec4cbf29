/*
 * Semi-transparent white overlay. show sets alpha 0.6 and enables its box collider, and hide sets
 * alpha 0 and disables the collider. Initialize caches both components and must run before
 * anything else.
 */
using UnityEngine;

public class WhiteController : MonoBehaviour {

	private UISprite spriteWhite;
	private BoxCollider bc;

	public void Initialize() {
		spriteWhite = GetComponent<UISprite>();
		bc = gameObject.GetComponent<BoxCollider>();
		bc.enabled = false;
		gameObject.SetActive(true);
		spriteWhite.alpha = 0.0f;
	}

	private int _zPosition;
	/// <summary>
	/// Setting zPosition writes the sprite depth straight away, so it needs Initialize to have run.
	/// </summary>
	public int zPosition {
		get { return _zPosition; }
		set {
			_zPosition = value;
			spriteWhite.depth = _zPosition;
		}
	}

	public void show() {
		bc.enabled = true;
		spriteWhite.alpha = 0.6f;
	}

	public void hide() {
		bc.enabled = false;
		spriteWhite.alpha = 0.0f;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Destroy() {
		spriteWhite = null;
	}
}

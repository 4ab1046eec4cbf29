/*
 * Spawns an effect prefab as a child of target, plays its SsSprite animation once, and raises
 * onUAEffectComplete when the animation ends. SetEffect stores one of the five prefabs, chosen by
 * name, in g. ShowEffect takes the object to spawn and a character ID, and the ID sets the
 * horizontal offset.
 */
using UnityEngine;
using System.Collections.Generic;

public class UAEffectController : MonoBehaviour {
	public delegate void onCompleteDelegate();
	public event onCompleteDelegate onUAEffectComplete;

	public string effectPosition { get; private set; }
	public BattleParamManager paramManager;
	private SsSprite ssSprite;
	public GameObject target;

	public GameObject US_down_DOWN;
	public GameObject US_FULL_FULL;
	public GameObject US_FULL_loop_loop;
	public GameObject US_OTHER_OTHER;
	public GameObject US_UP_UP;

	private GameObject _g;
	private static Dictionary<string,int> wo;

	// Use this for initialization

	public void Initialize() {

	}

	public GameObject g {
		get {
			return _g;
		}
		set {
			_g = value;
		}
	}

	public void SetEffect(string name)
	{
		// An unrecognised name leaves the current selection unchanged.
		switch (name) {
		case "US_down_DOWN":
			_g = US_down_DOWN;
			break;
		case "US_FULL_FULL":
			_g = US_FULL_FULL;
			break;
		case "US_FULL_loop_loop":
			_g = US_FULL_loop_loop;
			break;
		case "US_OTHER_OTHER":
			_g = US_OTHER_OTHER;
			break;
		case "US_UP_UP":
			_g = US_UP_UP;
			break;
		default:
			break;
		}
	}
	
	public void ShowEffect(GameObject g, int charaID) {
		GameObject target2	= Instantiate (g, new Vector3 (0f, 0f, 0f), Quaternion.identity) as GameObject;
		target2.transform.parent = target.transform;

		// A charaID of 0 gives x 90, 1 gives x -50, and any other ID keeps the default of 90.
		int xpos = 90;

		if (charaID == 0) {
			xpos = 90;
		} else if (charaID == 1) {
			xpos = -50;
		} 
		ssSprite = target2.gameObject.GetComponent<SsSprite>();
		// A PlayCount of 1 with the frame reset to 0 plays the animation once from its start, so
		// the finished callback fires once per spawn.
		ssSprite.PlayCount = 1;
		ssSprite.AnimFrame = 0f;
		ssSprite.AnimationFinished = UAEffectAnimationFinished;
		target2.transform.localPosition = new Vector3(xpos,0f,-200f);
		target2.transform.localScale = new Vector3(1f,1f, 1f);
	}

	void UAEffectAnimationFinished(SsSprite sprite) {
		// Raising the event with no subscribers throws, so a handler must be attached before the
		// animation ends.
		onUAEffectComplete();
	}

	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Clears the inspector references; _g and the event subscribers are left as they are.
	/// </summary>
	public void Destroy() {
		paramManager = null;
		target = null;

		US_down_DOWN = null;
		US_FULL_FULL = null;
		US_FULL_loop_loop = null;
		US_OTHER_OTHER = null;
		US_UP_UP = null;
	}
	
}

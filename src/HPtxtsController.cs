/*
 * Spawns a floating damage number at a given x position, which pops in large and shrinks to a
 * fixed size while shaking. It places the number with a small random offset and raises it higher
 * for later hits in a chain.
 */
using UnityEngine;

public class HPtxtsController : MonoBehaviour {

	public SamuraiController samuraiController;
	public GameObject attackTxt;
	public UILabel attackTxtLabel;
	
	public void Initialize() {
	}

	/// <summary>
	/// 被ダメ表示
	/// </summary>
	/// <param name="p">x</param>
	/// <param name="val">表示数値</param>
	public void ShowAttackTxt(float p, int val, int consecutiveCount = 0) {

		GameObject obj4 = (GameObject) GameObject.Instantiate(attackTxt, new Vector3(0, 0, 0), Quaternion.identity);
		obj4.transform.parent = gameObject.transform;
		
		attackTxtLabel = obj4.GetComponent <UILabel>();
		attackTxtLabel.text = string.Empty;
		
		// Random.Range on ints leaves out the top value, so the jitter is -10 to 9 on x and -5 to
		// 4 on y.
		int num = Random.Range (-10, 10);
		int num2 = Random.Range (-5, 5);
	
		float num3 = 50;
		// The height is 50 for a single hit; a chain count c gives 20*c+40, so 1 gives 60 and 2
		// gives 80.
		if ( consecutiveCount != 0 ) {
			num3 = 20 * consecutiveCount + 40;
		}
				
		attackTxtLabel.text = val.ToString();
		obj4.transform.localPosition = new Vector3(p + num, num2 + num3, 0);
		// Starts at scale 3 and eases to 1.5 over 0.2 seconds, shaking for 0.3 seconds.
		obj4.transform.localScale = new Vector3(3, 3, 1);
		iTween.ScaleTo(obj4, iTween.Hash("x", 1.5, "y", 1.5, "time", 0.2f, "isLocal", true));
		iTween.ShakePosition(obj4, iTween.Hash("x", 0.02f, "y", 0.02f, "time", 0.3f));
	}

	void Start () {	
	}
	
	void Update () {
	}

	/// <summary>
	/// Releases inspector references; the spawned labels stay in place.
	/// </summary>
	public void Destroy () {

		samuraiController = null;
		attackTxt = null;
		attackTxtLabel = null;
	}
}

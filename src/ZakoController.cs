/*
 * Controls one minor enemy sprite: taps that toggle it as the chosen target, move tweens for
 * appearing and attacking, a red flash on damage and a fade-out on death. Initialize caches the
 * sprite that the tween callbacks write to. setBattleManagerComponent finds the managers by scene
 * path. Both must run before taps or tweens arrive.
 */
using UnityEngine;
using System.Collections;

public class ZakoController : MonoBehaviour {
	public delegate void onCompleteDelegate();
	public event onCompleteDelegate onDieComplete;

	public BattleStateManager stateManager;
	public BattleParamManager paramManager;
	public EnemyManager enemyManager;

	private UISprite spriteZako;

	public int attackMaxCount { get; set; }
	public int attackCount { get; set; }
	private bool _isDie;
	public bool isDie {
		get { return _isDie; }
		set { _isDie = value; }
	}

	private bool _isDieBefore;
	public bool isDieBefore {
		get { return _isDieBefore; }
		set { _isDieBefore = value; }
	}


	private int _enemyID;
	public int enemyID {
		get { return _enemyID; }
		set { _enemyID = value; }
	}
	private int _enemyIDbattle;
	public int enemyIDbattle {
		get { return _enemyIDbattle; }
		set { _enemyIDbattle = value; }
	}

	private bool _targetIcon;
	public bool targetIcon {
		get { return _targetIcon; }
		set { _targetIcon = value; }
	}



	public int power { get; set; }

	// Use this for initialization
	public void Initialize() {
		spriteZako = GetComponent<UISprite>();
	}

	public void setBattleManagerComponent () {
		// Both the state and the parameter managers are taken from the same root object.
		stateManager = GameObject.Find("UI Root (2D)Battle").GetComponent<BattleStateManager>();
		paramManager = GameObject.Find("UI Root (2D)Battle").GetComponent<BattleParamManager>();
		enemyManager = GameObject.Find("PanelBattleBG/EnemyManager").GetComponent<EnemyManager>();
	}

	void OnPressZako() {
        // Taps are ignored during a hissatsu turn, before the quest tutorial has finished, or once
        // power is 0 or less.
        if (paramManager.isHissatsuTurn) return;
        if (paramManager.root.questTutorialFinished) {
		    if (power <= 0) {
			    return;
		    }

		    // A second tap on the current target hides the icon, clears the flag and calls
		    // SetYoungEnemyID; otherwise this enemy's ID becomes the selection.
		    if (_targetIcon) {
			    stateManager.targetIconController.Hide();
			    _targetIcon = false;
			    enemyManager.SetYoungEnemyID();
		    } else {
			    stateManager.enemyManager.SetEnemyID(_enemyID);
			    _targetIcon = true;
            }
	    }
    }

	public void MoveApper(float x, float y) {
		this.gameObject.SetActive(true);
		iTween.MoveTo(this.gameObject, iTween.Hash("x", x, "y", y, "time", 0.4f, "delay",0.0f, "oncomplete", "CompleteMoveApper",  "isLocal", true));
	}

	void CompleteMoveApper() {
		this.gameObject.SetActive(true);
	}

	public void changeDepth(int depth) {
		this.gameObject.GetComponent<UISprite>().depth = depth;
	}

	public void ResetAttckCount () {
		// A living enemy whose count has reached 0 is refilled to attackMaxCount, a nonzero count
		// is left alone, and a dead enemy is held at 0.
		if (!_isDie) {
			if (attackCount == 0) {
				attackCount = attackMaxCount;
			}
		} else {
			attackCount = 0;
		}
	}

	public void Atack (float delay) {
		// The enemy lunges 50 units right in 0.1 s; the second tween, delayed by a further 0.1 s,
		// returns it to the start x over 0.2 s.
		float nowX =  gameObject.transform.localPosition.x;
		iTween.MoveTo(gameObject, iTween.Hash("x", nowX + 50f, "time", 0.1f, "delay", delay, "isLocal", true));
		iTween.MoveTo(gameObject, iTween.Hash("x", nowX, "time", 0.2f, "delay", delay + 0.1f, "isLocal", true));
	}

	public void Damage() {
		iTween.ShakePosition(this.gameObject, iTween.Hash( "x", 0.01 ));
		// Green and blue fall from 1 to 0 over 0.3 s, which tints the sprite red; CompleteDamage
		// then tweens them back to 1.
		Hashtable hash = iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.3f, "onupdate", "UpdateSpriteZako", "oncomplete", "CompleteDamage", "easeType", iTween.EaseType.linear, "delay", 0.0f);
		iTween.ValueTo(this.gameObject, hash);
	}

	void UpdateSpriteZako(float val) {
		spriteZako.color = new Color(1.0f, val, val, 1.0f);
	}

	void CompleteDamage() {
		Hashtable hash = iTween.Hash("from", 0.0f, "to", 1.0f, "time", 0.3f, "onupdate", "UpdateSpriteZakoBack", "easeType", iTween.EaseType.linear,  "delay", 0.0f);
		iTween.ValueTo(this.gameObject, hash);
	}

	void UpdateSpriteZakoBack(float val) {
	    spriteZako.color = new Color(1.0f, val, val, 1.0f);
	}

	public void Die() {
        // Clearing the flag means a later tap on this enemy selects it again instead of clearing
        // the target.
        _targetIcon = false;
		// Alpha fades out over 1.5 s, then CompleteDie deactivates the object; show restores alpha
		// to 1 but does not reactivate it.
		Hashtable hash = iTween.Hash("from", 1.0f, "to", 0.0f, "time", 1.5f, "onupdate", "UpdateSpriteZakoDie", "oncomplete", "CompleteDie", "easeType", iTween.EaseType.linear, "delay", 0.0f);
		iTween.ValueTo(this.gameObject, hash);
	}

	void UpdateSpriteZakoDie(float val) {
		spriteZako.alpha = val;
	}

	void CompleteDie() {
		this.gameObject.SetActive(false);
	}

	public void show() {
		spriteZako.alpha = 1.0f;
	}

	void DamageComplete() {

	}

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}

	public void Destroy() {
		stateManager = null;
		paramManager = null;
		enemyManager = null;
	}
}

/*
 * Drives a SpriteStudio boss sprite that must be the first child of this object. Initialize must
 * be called after that child is attached. It resets X, finds the SsAssetDatabase on the object
 * named "SpriteStudioDatabase", and starts the looping idle animation, with every animation looked
 * up as "boss_" + id + "_<action>_<action>_ssa". Action maps a motion name to a private method
 * that Unity's Invoke runs by name after the given delay. The one-shot attack and damage motions
 * set PlayCount to 1 and install a finish callback that returns to the looping idle motion
 * (PlayCount 0).
 */
using UnityEngine;

public class DebugBossController : MonoBehaviour
{

	public delegate void onCompleteDelegate();

	public event onCompleteDelegate onDieComplete;
	
	SsSprite ssSprite;
	SsAssetDatabase ssAssetDatabase;
	
	private int count;

	//ボスを中心に考える場合
	public int id{get; set;}
	
	//ユーザーのターンのときはfalse. 敵とボスのターンの場合はtrueとする
	public bool isBossTurn = false; // if false hide

	//アクション中はtrue
	public bool isAction;

	//残りの攻撃回数
	public int attackMaxCount{get; set;}
	
	//残りの攻撃回数print
	public int attackCount{get; set;}
	
	//攻撃力
	public int power{get;set;}
	
	//生きている時はfalse
	private bool _isDie;

	//死亡したらtrue
	public bool isDie
	{
		get { 
			return _isDie; 
		}
		set { 
			_isDie = value; 
		}
	}
	
	//キャラクターを区別するためのID. zakoの場合は１バトル中同じIDになる可能性があります。
	private int _enemyID;
	public int enemyID
	{
		get { 
			return _enemyID; 
		}
		set { 
			_enemyID = value; 
		}
	}

	//ターンが戻る場合、攻撃回数を戻してあげる場合に呼ばれる軽症
	public void ResetAttckCount()
	{
		// Refills only a living boss whose count is used up. For example, with attackMaxCount 3
		// and attackCount 0, the count becomes 3; a count of 2 is left as is; a dead boss always
		// gets 0.
		if(!_isDie)
		{
			if(attackCount == 0)
			{
				attackCount = attackMaxCount;
			}			
		}
		else
		{
			attackCount = 0;
		}
	}
	
	void Update()
	{
	}

	public void Initialize()
	{
		//初期化の時のみ、X軸を基準位置に戻します。
		gameObject.transform.localPosition = new Vector3(0, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
		
		ssAssetDatabase = GameObject.Find("SpriteStudioDatabase").GetComponent<SsAssetDatabase>();
		// Throws if this object has no child yet, so the boss instance must be attached before
		// this call.
		ssSprite = gameObject.transform.GetChild(0).GetComponent<SsSprite>();
		Debug.Log("Initialize ssSprite = "+ssSprite);
		
		ssSprite.PlayAtStart = true;
		ssSprite.Animation = ssAssetDatabase.GetAnime("boss_" + id + "_idle_idle_ssa");
		// Starts the idle animation at frame 10 rather than at its first frame.
		ssSprite.AnimFrame = 10;
		ssSprite.PlayCount = 0;
	}

	//攻撃時にカットインする
	public void Show()
	{
		ssSprite.PlayAtStart = true;
		ssSprite.Animation = ssAssetDatabase.GetAnime("boss_" + id + "_attack_attack_ssa");
		Debug.Log("Show ssSprite.Animation = "+ ssSprite.Animation);
	
		ssSprite.PlayCount = 0;
		
		// Slides this object to local x -60 over 0.6 seconds while the attack animation plays.
		iTween.MoveTo(this.gameObject, iTween.Hash("x", -60f, "time", 0.6f, "delay", 0.0f, "isLocal", true));
	}
	
	public void Destroy()
	{
	}

	//ステータスが変更されるときに呼ぶ
	public void Action(string actiontype = "idle", float time = 0)
	{
		Debug.Log(" Action = "+actiontype);
		// A null name becomes "idle". Names not listed below match no case and do nothing, and
		// "jump" reaches an empty method.
		if (actiontype == null)
		{
			actiontype = "idle";
		}
		switch (actiontype)
		{
		case "idle":
			// Invoke finds the target by its string name, so renaming Idle, Attack, Damage or Die
			// breaks the dispatch without a compile error.
			Invoke("Idle", time);
			break;
		case "jump":
			Invoke("Jump", time);
			break;
		case "attack":
			Invoke("Attack", time);
			break;
		case "damage":
			Invoke("Damage", time);
			break;
		case "die":
			Invoke("Die", time);
			break;	
		case "walk":
			Invoke("Walk", time);
			break;
		}
	}

	private void Jump()
	{	
	}
	
	private void Idle()
	{
		Debug.Log(" Idle ");
		ssSprite.Animation = ssAssetDatabase.GetAnime("boss_" + id + "_idle_idle_ssa");
		ssSprite.PlayCount = 0;
		ssSprite.Play();
	}
	
	private void Damage()
	{
		iTween.ShakePosition(this.gameObject, iTween.Hash("x", 0.01));
		
		ssSprite.Animation = ssAssetDatabase.GetAnime("boss_" + id + "_damage_damage_ssa");
		ssSprite.PlayCount = 1;
		
		// Assigning the callback replaces any earlier one, so only the latest one-shot motion's
		// finish handler runs.
		ssSprite.AnimationFinished = DamageAnimationFinished;
	}
	
	private void DamageAnimationFinished(SsSprite sprite) //SsSprite.AnimationCallback
	{
		ssSprite.Animation = ssAssetDatabase.GetAnime("boss_" + id + "_idle_idle_ssa");	
		ssSprite.PlayCount = 0;
	}

	//アクションによってAnimationが切り替わるので、終了時は待機モードに戻してやる
	private void Attack()
	{
		Debug.Log("Attack ");
		ssSprite.Animation = ssAssetDatabase.GetAnime("boss_" + id + "_attack_attack_ssa");
		Debug.Log("Attack "+ ssSprite.Animation);
		ssSprite.PlayCount = 1;
		ssSprite.AnimationFinished = AttackAnimationFinished;
	}
	
	private void AttackAnimationFinished(SsSprite sprite) //SsSprite.AnimationCallback
	{
		ssSprite.Animation = ssAssetDatabase.GetAnime("boss_" + id + "_idle_idle_ssa");
		ssSprite.PlayCount = 0;
	}
	
	private void Die()
	{
		// Marks the boss dead before the animation starts, so ResetAttckCount sets attackCount to
		// 0 from then on.
		_isDie = true;
		
		ssSprite.Animation = ssAssetDatabase.GetAnime("boss_" + id + "_die_die_ssa");
		ssSprite.PlayCount = 1;
		ssSprite.AnimationFinished = DieAnimationFinished;
	}
	
	private void DieAnimationFinished(SsSprite sprite)
	{
	}

	public void Pause()
	{
	}
	
	public void Resume()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
	}
}

/*
 * Drives one boss sprite. Initialize hides it at x −400 and loads its idle animation. Show
 * activates it and slides it to x −60 over 0.6 seconds. Action runs a named move after a delay
 * through Invoke. Damage and attack play once and then return to idle with play count 0. Die sets
 * isDie and raises onDieComplete when its animation ends.
 */
using UnityEngine;

public class BossController : MonoBehaviour {
	
	SsSprite ssSprite;
	
	SsAssetDatabase ssAssetDatabase;
	
	public delegate void onCompleteDelegate();
	
	// イベント。ハンドラを登録できる。
	public event onCompleteDelegate onDieComplete;
	
	int count = 0;
	
	public bool isBossTurn = false;
	
	public int id{set;get;}
	public int attackMaxCount{set;get;}
	
	public int attackCount{set;get;}
	public int power{set;get;}
	
	public bool isAction = false;
	bool _isDie = false;
	public bool isDie{
		set{
			_isDie = value;
		}
		get{
			return _isDie;
		}}

	int _enemyID = 0;
	public int enemyID{
		set{
			_enemyID = value;
		}
		get{
			return _enemyID;
		}}

	/// <summary>
	/// A living boss refills only after its count reaches 0. With attackMaxCount 3, a count of 0
	/// becomes 3 and a count of 1 stays 1. A dead boss is forced to 0.
	/// </summary>
	public void ResetAttckCount(){
		if(!_isDie){
			if(attackCount == 0){
				attackCount = attackMaxCount;
			}
		} else {
			attackCount = 0;
		}
	}
	
	void Update () {
		
		
	}
	
	
	public void Initialize() {
		
		this.gameObject.SetActive(false);
		this.gameObject.transform.localPosition = new Vector3(-400 , this.gameObject.transform.localPosition.y,this.gameObject.transform.localPosition.z );
		
		
		// Needs a RootManager object with a SpriteStudioDatabase child in the scene, and the
		// sprite must be on the first child.
		ssAssetDatabase = GameObject.Find("RootManager/SpriteStudioDatabase").GetComponent<SsAssetDatabase>();
		ssSprite = this.gameObject.transform.GetChild(0).GetComponent<SsSprite>();
		ssSprite.PlayAtStart =  false;
		ssSprite.Animation = ssAssetDatabase.GetAnime ( "boss" + id + "_idle_idle_ssa");
		ssSprite.AnimFrame = 0;
		
		
	}
	
	public void Show(){
		
		this.gameObject.SetActive(true);
		
		ssSprite.PlayAtStart = true;
		ssSprite.Animation = ssAssetDatabase.GetAnime("boss_" + id + "_idle_idle_ssa");
		ssSprite.PlayCount = 0;
		
		iTween.MoveTo (this.gameObject, iTween.Hash( "x" , -60f , "time", 0.6f , "delay", 0f,  "isLocal", true));

	}
	
	public void Destroy(){
	}
	
	/// <summary>
	/// A null actiontype runs idle. Names outside the six cases do nothing, and "jump" calls an
	/// empty method. time is the delay in seconds before the move runs.
	/// </summary>
	public void Action ( string actiontype= "idle",float time = 0){
		if(actiontype == null){
			actiontype = "idle";
		}
		switch(actiontype){
			case "idle":Invoke("Idle", time); break;
			case "jump":Invoke("Jump",time); break;
			case "attack":Invoke("Attack",time); break;
			case "damage":Invoke("Damage",time); break;
			case "die":Invoke("Die",time); break;
			case "walk":Invoke("Walk",time); break;
		}
		
	}
	
	void Jump(){
	}
	
	private void Idle() {
		ssSprite.Play();
	}
	
	private void Damage() {
		ssSprite.Animation = ssAssetDatabase.GetAnime("boss_" + id + "_damage_damage_ssa");
		ssSprite.PlayCount = 1;
		ssSprite.AnimationFinished = DamageAnimationFinished;
		
		
		// Adds a small horizontal shake while the damage animation plays.
		iTween.ShakePosition(this.gameObject,iTween.Hash("x",0.01));

	}
	
	private void DamageAnimationFinished(SsSprite sprite) {
		ssSprite.Animation = ssAssetDatabase.GetAnime("boss_" + id +"_idle_idle_ssa");
		ssSprite.PlayCount = 0;
	}
	
	private void Attack() {
		ssSprite.Animation = ssAssetDatabase.GetAnime("boss_" + id +"_attack_attack_ssa");
		ssSprite.PlayCount = 1;
		ssSprite.AnimationFinished = AttackAnimationFinished;
		
	}
	
	private void AttackAnimationFinished(SsSprite sprite) {
		ssSprite.Animation = ssAssetDatabase.GetAnime("boss_" + id +"_idle_idle_ssa");
		ssSprite.PlayCount = 0;
	}
	
	private void Die() {
		
		_isDie = true;
		
		ssSprite.Animation = ssAssetDatabase.GetAnime("boss_" + id +"_die_die_ssa");
		ssSprite.PlayCount = 1;
		// isDie is already true here, so ResetAttckCount zeroes the count even before the
		// animation finishes.
		ssSprite.AnimationFinished = DieAnimationFinished;
	}

	private void DieAnimationFinished(SsSprite sprite) {
		
		
		// Called directly, so a handler must be registered before Die runs.
		onDieComplete();
	}
	
	public void Pause(){
	
	}
	
	public void Resume(){
	
	}
	
	
	// Use this for initialization
	void Start () {
		
	}
}

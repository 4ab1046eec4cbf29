/*
 * Chooses and spawns the attack effect, voice and sound for a player strike, and drives the
 * special-move animation through keyframe callbacks. Initialize fills the move-name lists from the
 * character ID. SetEffect matches a name against those lists and stores the chosen prefab in _g,
 * which a caller can read through g and pass to showEffect. A special move runs in two stages.
 * GetHissatsuPosition shows the skill object after a delay and waits for its position key, which
 * raises onHissatsuAction. ShowHissatsuEffect then plays the same ssSprite, calculates damage on
 * its hit key, and raises onHissatsuEffectComplete when it ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class BattleEffectController : MonoBehaviour {
	/// <summary>
	/// Set by DelayHissatsuAction and reused by ShowHissatsuEffect and the key handlers, so the
	/// position stage must run before the play stage.
	/// </summary>
	SsSprite ssSprite;
	SsPart ssPart;

	public delegate void onCompleteDelegate();
	// イベント。ハンドラを登録できる。
	
	public event onCompleteDelegate onHissatsuEffectComplete;
	public event onCompleteDelegate onHissatsuAction;
	
	public BattleParamManager paramManager;
	public EnemyManager enemyManager;
	
	// 枠
	public GameObject target;
	
	// エフェクト
	public GameObject ef_totu1;
	public GameObject ef_totu_strong;
	public GameObject ef_zan1;
	public GameObject ef_zan2;
	public GameObject ef_zan3;
	public GameObject ef_zan_storong;
	public GameObject ef_sai1;
	public GameObject ef_sai_storong;
	public GameObject ef_geki1;
	public GameObject ef_geki_storong;
	public GameObject ef_hixtusatu_attention;
	public GameObject ef_hixtusatu_hit;
	public GameObject ef_tsuigeki;
	public List<GameObject> ef_skills= new List<GameObject>();
	public GameObject ef_mei;
	public GameObject ef_damage;
	
	
	/// <summary>
	/// Remembered by ShowHissatsuEffect so HissatsuAnimationFinished hides the same skill object it
	/// started.
	/// </summary>
	int skillID;
	
	/// <summary>
	/// Holds the string from the animation's position key, read by onHissatsuAction handlers.
	/// </summary>
	public  string effectPosition{ get; private set; }
	
	// 技名称
	public List<string> totunames;
	public List<string> zannames;
	public List<string> sainames;
	public List<string> gekinames;
	public List<string> meinames;
	public string tsuigekiname;
	
	
	
	// 初期化
	public void Initialize(){

		string aid = paramManager.GetCharaID();

		// Builds four names per attack kind for i = 1..4. For aid "c01" the first thrust name is
		// "c01_totsu_1_c01_totsu_1_ssa". meinames alternates the kaifuku name (odd i) and the
		// katana_kazasu name (even i), giving four entries. The lists are appended to and not
		// reset, so calling this twice adds duplicates after the first four.
		for(int i=1;i<=4;++i){
			totunames.Add(aid + "_totsu_" + i + "_" + aid+"_totsu_"+ i +"_ssa");
			zannames.Add(aid + "_zan_" + i + "_"+ aid +"_zan_" + i + "_ssa");
			sainames.Add(aid + "_sai_" + i + "_" + aid +"_sai_" + i + "_ssa");
			gekinames.Add(aid + "_geki_" + i + "_" + aid +"_geki_" + i + "_ssa");
			if(i%2 == 0){
				meinames.Add(aid + "_katana_kazasu_" + aid +"_katana_kazasu_ssa");
			}
			if(i%2 == 1){
				meinames.Add(aid + "_kaifuku_" + aid +"_kaifuku_ssa");
			}

		}
		
		// Same string as totunames[0].
		tsuigekiname = aid + "_totsu_" + 1 + "_" + aid + "_totsu_" + 1 + "_ssa";
				
	}
	
	/// <summary>
	/// Prefab chosen by the latest SetEffect call. It is left unchanged when a weak-attack name
	/// matches nothing.
	/// </summary>
	GameObject _g;
	public GameObject g{
		set{ _g = value; }
		get{ return _g;}
	}
	
	// エフェクトを設定する。攻撃パターン
	public void SetEffect(bool isStrongAttack,  string name){
				
		// 強攻撃
		if(isStrongAttack){
			// Takes the characters at index 2 and 3, so name must have at least four characters.
			// For example "xxtotsu" gives "to".
			string str = name.Substring(2,2);
			switch(str){
				// 突攻撃
				
				case "to": 
					paramManager.root.sound.PlayPlayerVoiceById(11);
					paramManager.root.sound.PlaySE("se_game_atk_totsu_2");
					_g = ef_totu_strong;
					break;
					
				// 斬攻撃
				case "za": 
					paramManager.root.sound.PlayPlayerVoiceById(9);
					paramManager.root.sound.PlaySE("se_game_atk_zan_2");
					_g = ef_zan_storong;
					break;
					
				// 斉攻撃
				case "sa": 
					paramManager.root.sound.PlayPlayerVoiceById(13);
					paramManager.root.sound.PlaySE("se_game_atk_sai_2");
					_g = ef_sai_storong;
					break;
					
				// 撃攻撃
				case "ge": 
					paramManager.root.sound.PlayPlayerVoiceById(15);
					paramManager.root.sound.PlaySE("se_game_atk_geki_2");
					_g = ef_geki_storong;
					break;
				// Any unrecognised pair falls back to the strong thrust voice, sound and effect.
				default:
					paramManager.root.sound.PlayPlayerVoiceById(11);
					paramManager.root.sound.PlaySE("se_game_atk_totsu_2");
					_g = ef_totu_strong;
					break;
			}
		// 弱攻撃			
		} else {
						
			// 突攻撃
			if(name == totunames[0]){
				paramManager.root.sound.PlayPlayerVoiceById(10);
				paramManager.root.sound.PlaySE("se_game_atk_totsu_1");
				_g = ef_totu1;
			}
			else if(name == totunames[1]){
				paramManager.root.sound.PlayPlayerVoiceById(10);
				paramManager.root.sound.PlaySE("se_game_atk_totsu_1");
				_g = ef_totu1;
			}
			else if(name == totunames[2]){
				paramManager.root.sound.PlayPlayerVoiceById(10);
				paramManager.root.sound.PlaySE("se_game_atk_totsu_1");
				_g = ef_totu1;
			}
			else if(name == totunames[3]){
				paramManager.root.sound.PlayPlayerVoiceById(10);
				paramManager.root.sound.PlaySE("se_game_atk_totsu_1");
				_g = ef_totu1;
			}
			
			// 斬攻撃
			else if(name == zannames[0]){
				paramManager.root.sound.PlayPlayerVoiceById(8);
				paramManager.root.sound.PlaySE("se_game_atk_zan_1");
				_g = ef_zan1;
			}
			else if(name == zannames[1]){
				paramManager.root.sound.PlayPlayerVoiceById(8);
				paramManager.root.sound.PlaySE("se_game_atk_zan_1");
				// Slash index 1 and index 3 both use ef_zan2, and index 2 uses ef_zan3.
				_g = ef_zan2;
			}
			else if(name == zannames[2]){
				paramManager.root.sound.PlayPlayerVoiceById(8);
				paramManager.root.sound.PlaySE("se_game_atk_zan_1");
				_g = ef_zan3;
			}
			else if(name == zannames[3]){
				paramManager.root.sound.PlayPlayerVoiceById(8);
				paramManager.root.sound.PlaySE("se_game_atk_zan_1");
				_g = ef_zan2;
			}
			
			// 斉攻撃
			else if(name == sainames[0]){
				paramManager.root.sound.PlayPlayerVoiceById(12);
				paramManager.root.sound.PlaySE("se_game_atk_sai_1");
				_g = ef_sai1;
			}
			else if(name == sainames[1]){
				paramManager.root.sound.PlayPlayerVoiceById(12);
				paramManager.root.sound.PlaySE("se_game_atk_sai_1");
				_g = ef_sai1;
			}
			else if(name == sainames[2]){
				paramManager.root.sound.PlayPlayerVoiceById(12);
				paramManager.root.sound.PlaySE("se_game_atk_sai_1");
				_g = ef_sai1;
			}
			else if(name == sainames[3]){
				paramManager.root.sound.PlayPlayerVoiceById(12);
				paramManager.root.sound.PlaySE("se_game_atk_sai_1");
				_g = ef_sai1;
			}
			
			// 撃攻撃
			else if(name == gekinames[0]){
				paramManager.root.sound.PlayPlayerVoiceById(14);
				paramManager.root.sound.PlaySE("se_game_atk_geki_1");
				_g = ef_geki1;
			}
			else if(name == gekinames[1]){
				paramManager.root.sound.PlayPlayerVoiceById(14);
				paramManager.root.sound.PlaySE("se_game_atk_geki_1");
				_g = ef_geki1;
			}
			else if(name == gekinames[2]){
				paramManager.root.sound.PlayPlayerVoiceById(14);
				paramManager.root.sound.PlaySE("se_game_atk_geki_1");
				_g = ef_geki1;
			}
			else if(name == gekinames[3]){
				paramManager.root.sound.PlayPlayerVoiceById(14);
				paramManager.root.sound.PlaySE("se_game_atk_geki_1");
				_g = ef_geki1;
			}
		}
		
	}
	
	
	
	/// <summary>
	/// Places the copy relative to the current enemy's layout point, offset by +60 x and −40 y. An
	/// enemy at (−50, 37) puts the effect at (10, −3, −200). The attention effect ignores the enemy
	/// and uses (fn, 0).
	/// </summary>
	public void showEffect(GameObject g, int fn = 0){
		
		GameObject ef = Instantiate(g, new Vector3(0,0,0), Quaternion.identity)  as GameObject;
		// Parenting to the target frame makes the localPosition set below relative to that frame.
		ef.transform.parent = target.transform;
				
		int px = (int)enemyManager.enemyLayoutDatas[enemyManager.enemyID].x + 60;
		int py = (int)enemyManager.enemyLayoutDatas[enemyManager.enemyID].y -40;
		if(g == ef_hixtusatu_attention){
			
			px = fn;
			py = 0;
		}
		
		ef.transform.localPosition = new Vector3(px, py, -200);
		ef.transform.localScale = new Vector3(1,1,1);
	}
	
	
	public void GetHissatsuPosition(int id){
		// The skill object becomes visible 0.3 seconds after this call.
		StartCoroutine(DelayHissatsuAction(0.3f, id));
	}
	
	IEnumerator DelayHissatsuAction(float delay,  int id) {
		yield return new WaitForSeconds (delay);
		ef_skills[id].SetActive(true);
		
		ssSprite = ef_skills[id].gameObject.GetComponent<SsSprite>();
		// Restarts from frame 0 with one play. The key handler is attached here, before
		// ShowHissatsuEffect calls Play.
		ssSprite.PlayCount = 1;
		ssSprite.AnimFrame = 0;
		ssSprite.GetPart("user_data_position").OnUserDataKey += new SsPart.KeyframeCallback (PositionAnimationEvent);
	}
	
	private void PositionAnimationEvent(SsPart ssPart, SsAttrValueInterface value) {
		// Detaches itself first, so the position is reported once per attachment. onHissatsuAction
		// is called directly, so a handler must already be registered.
		ssSprite.GetPart("user_data_position").OnUserDataKey -= new SsPart.KeyframeCallback (PositionAnimationEvent);
		SsUserDataKeyValue userData = value as SsUserDataKeyValue;
		effectPosition = userData.String;
		onHissatsuAction();
	}
	
	public void ShowHissatsuEffect(int id){
		ssSprite.Play();
		// Attaches the hit handler and the finish handler before the frames that fire them can
		// play.
		ssSprite.GetPart("user_data_hit").OnUserDataKey += new SsPart.KeyframeCallback (HitAnimationEvent);
		ssSprite.AnimationFinished = HissatsuAnimationFinished;
		
		// Special moves sit at a fixed (0, 90) in the frame rather than at an enemy position.
		ef_skills[id].transform.localPosition = new Vector3(0, 90, -200);
		ef_skills[id].transform.localScale = new Vector3(1,1,1);
		skillID = id;
		paramManager.root.sound.PlayPlayerVoiceById(21);
	}
	
	private void HitAnimationEvent(SsPart ssPart, SsAttrValueInterface value) {
		paramManager.root.sound.PlaySE("se_skill_" + NumberUtil.StepDegits(paramManager.aid, 3));
		// Detaching after the first hit key means CalcHissatsuAttack runs once per play.
		ssSprite.GetPart("user_data_hit").OnUserDataKey -= new SsPart.KeyframeCallback (HitAnimationEvent);
		paramManager.CalcHissatsuAttack();
	}
	
	private void HissatsuAnimationFinished(SsSprite sprite) {
		ef_skills[skillID].SetActive(false);
		// Called directly, so a completion handler must be registered.
		onHissatsuEffectComplete();
	}
	
	
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	
	/// <summary>
	/// Empties the name lists and drops every reference. Effects cannot be chosen or shown again
	/// until they are reassigned and Initialize is called.
	/// </summary>
	public void Destroy(){
		
		ef_skills.Clear();
		totunames.Clear();
		zannames.Clear();
		sainames.Clear();
		gekinames.Clear();
		meinames.Clear();
		tsuigekiname=null;
		
		paramManager=null;
		enemyManager=null;
		target=null;
		ef_totu1=null;
		ef_totu_strong=null;
		ef_zan1=null;
		ef_zan2=null;
		ef_zan3=null;
		ef_zan_storong=null;
		ef_sai1=null;
		ef_sai_storong=null;
		ef_geki1=null;
		ef_geki_storong=null;
		ef_hixtusatu_attention=null;
		ef_tsuigeki=null;
		ef_hixtusatu_hit=null;
		ef_mei=null;
		ef_damage=null;
	}
}

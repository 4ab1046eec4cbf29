/*
 * Holds the data and controllers of one quest battle and turns queued player actions into battle
 * states. Initialize loads the deck, quest and enemy list, then CompleteLoadAssetTo prepares the
 * controllers and music, and JadgeResume either restores saved progress or writes a fresh save.
 * During play, AddAction appends PlayerActionType entries and the combo list, while
 * CreateBattleState reads them one per call and can queue follow-up actions. The Calc methods
 * apply damage, healing and turn changes to the life bar, enemy controllers and
 * root.data.questStatusData, which SaveResume persists.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleParamManager : MonoBehaviour {
	/// <summary>
	/// Set to "add" by AddAction(ComboAction) and back to "idle" by ResetIdle.
	/// </summary>
	public string id = "idle";

	public bool debug;
	public BattleCountController battleCountController;
	public LifeBarController lifeBarController;
	public RecoveryTxtController recoveryTxtController;
	public HPtxtsController hptxtsController;
	public SamuraiController samuraiController;
	public BattleEffectController battleEffectController;
	public BattleHeaderController battleHeaderController;
	public BGController bgController;
	
	public EnemyManager enemyManager;
	public RootManager root;
	public BattleStateManager stateManager;
	public DeckData deckdata;
	public QuestStartData questStartData;
	public GetSkill gs;

	/// <summary>
	/// comboActions and comboActionTypes grow together, and only for "combo" entries, so the same
	/// index matches in both lists.
	/// </summary>
	public List<ComboAction> comboActions = new List<ComboAction> ();
	public List<ActionType> comboActionTypes = new List<ActionType> ();

	/// <summary>
	/// Queue of pending actions, read in order from actionIndex by CreateBattleState; it can grow
	/// while it is being read.
	/// </summary>
	public List<PlayerActionType> playerActions = new List<PlayerActionType>();
	
	public int aid;
	public QuestData questData {
		get;
		set;
	}
	
	public List<QuestEnemyData> questEnemies {
		get;
		set;
	}
	
	public int hissatuID;
	public int battleMaxCount;
	/// <summary>
	/// Stored by AddAction(TsuigekiAction) and handed to the next TsuigekiPlayerActionBattleState.
	/// </summary>
	private TsuigekiAction tsuigekiAction;
	
	public int slashCount;
	/// <summary>
	/// Last computed attack value. CalcTsuigekiAttack and the just-died branches show it without
	/// computing it again.
	/// </summary>
	public int attack;
	public bool isChangeIdle;
	public bool isHissatsuTurn;
	
	void Start () {
	}
	
	void Update () {
	}

	/// <summary>
	/// Must run before the other methods because it sets root, stateManager, questData and
	/// questEnemies. questType 2 reads the event quest table, and every other type reads the normal
	/// quest table.
	/// </summary>
	public void Initialize() {
		root = GameObject.Find("RootManager").GetComponent<RootManager>();
		stateManager = this.gameObject.GetComponent<BattleStateManager>();
		deckdata = root.data.deckList.GetCurrentDeckData();
		questStartData = root.data.questStartData;
		if (questStartData.questType == 1) {
			questData = root.masterData.quest.GetQuestDataById(questStartData.id);
		} else if(questStartData.questType == 2){
			questData = root.masterData.eventQuest.GetQuestDataById(questStartData.id);
		}else{
			questData = root.masterData.quest.GetQuestDataById(questStartData.id);
		}
		questEnemies = questStartData.GetAllQuestEnemies();
	}

	public void CompleteLoadAssetTo() {
		TimeStampLog.trace("CompleteLoadAssetTo");
		battleMaxCount = questStartData.battleCount;
		battleCountController.Initialize ();
		battleEffectController.Initialize();
		lifeBarController.Initialize ();
		gs = new GetSkill();
		gs.Initialize(root);
		// A saved battleCount is 1-based, so battle 2 reads battles[1] to choose the stage BGM
		// (type 1) or the boss BGM.
		if (root.data.questStatusData.battleCount > 0) {
			int battleType = questStartData.battles[root.data.questStatusData.battleCount - 1].battleTypeId;
			if (battleType == 1) {
				root.sound.PlayBGM ("bgm_stage_" + NumberUtil.StepDegits (questStartData.bgmId, 3));
			} else {
				SetBossBGM ();
			}
		} else {
			root.sound.PlayBGM ("bgm_stage_" + NumberUtil.StepDegits (questStartData.bgmId, 3));
		}
	}
	public string GetCharaID() {
		string charaID = string.Empty;
		// charId 1 gives "a" and 2 gives "f"; any other value returns an empty string.
		switch(root.data.profile.charId) {
		case 1: charaID = "a"; break;
		case 2: charaID = "f"; break;
		default:
			break;
		}
		return charaID;
	}

	public void SetBossBGM() {
		// Only questType 2 gets the second boss track; every other type falls back to the first.
		switch (questStartData.questType) {
		case 1:
			root.sound.PlayBGM ("bgm_boss_001");
			break;
		case 2:
			root.sound.PlayBGM ("bgm_boss_002");
			break;
		default:
			root.sound.PlayBGM ("bgm_boss_001");
			break;
		}
	}

	/// <summary>
	/// A battleCount above zero means a saved quest is in progress, so it is restored; otherwise a
	/// fresh save is made and the life bar filled to totalHp.
	/// </summary>
	public void JadgeResume() {
		if (root.data.questStatusData.battleCount > 0) {
			print("レジュームあり ◯");
			SetResume();
		} else {
			print("レジュームなし X");
			SetFirstResume();
			lifeBarController.SetMaxLifeValue(root.data.questStatusData.totalHp);
			lifeBarController.SetLifeValue( root.data.questStatusData.totalHp);
		}
	}

	public void ShowEnemy() {
		battleCountController.ShowBattleCount (root.data.questStatusData.battleCount, battleMaxCount);
		enemyManager.SetEnemies(root.data.questStatusData.battleCount);
		// drawTypeId 1 takes the single-life-bar path that uses bossController elsewhere; 0 uses
		// the per-slot zakoControllers.
		if(questEnemies[enemyManager.enemyCount].drawTypeId == 1){
			enemyManager.SetEnemyLifeBar();
		}else{
			enemyManager.ShowEnemyZako();
		}
	}

	private void SetFirstResume() {
		root.data.questStatusData.hp = root.data.questStatusData.totalHp;
		root.data.questStatusData.battleCount = 1;
		// Adds one status entry per quest enemy in the same order, so questEnemies[i] and
		// enemies[i] refer to the same enemy.
		for (int i = 0; i < questEnemies.Count; i++) {
			root.data.questStatusData.enemies.Add(new EnemyStatusData() {
				id = questEnemies[i].enemyId, hp = questEnemies[i].currentHp, turn = questEnemies[i].initTurn
			});
		}
		root.data.questStatusData.bgPositions = new List<BGPosition>() {
			new BGPosition() {
				subX1 = -240f,
				subX2 = -959f
			},
			new BGPosition() {
				subX1 = -240f,
				subX2 = -959f
			},
			new BGPosition() {
				subX1 = -240f,
				subX2 = -959f
			},
			new BGPosition() {
				subX1 = -240f,
				subX2 = -959f
			}
		};
		this.bgController.SetResume ();
		root.data.questStatusData.Save ();
	}

	private void SetResume() {
		lifeBarController.SetMaxLifeValue(root.data.questStatusData.totalHp);
		lifeBarController.SetLifeValue( root.data.questStatusData.hp);
		// Input is locked when the saved player is already at zero HP or the save was taken during
		// the enemy turn.
		if (root.data.questStatusData.hp <= 0 && this.stateManager.gameManager != null) {
			this.stateManager.gameManager.Lock();
		}
		if (root.data.questStatusData.isEnemyTurn && this.stateManager.gameManager != null) {
			this.stateManager.gameManager.Lock();
		}
		battleHeaderController.coin = root.data.questStatusData.credit;
		// The header treasure count is the sum of gold, silver and bronze drops.
		battleHeaderController.takara = root.data.questStatusData.goldDrop + root.data.questStatusData.silverDrop + root.data.questStatusData.bronzeDrop;
		bgController.SetResume ();
		enemyManager.enemyCount = root.data.questStatusData.enemyCount;
		print("enemyManager.enemyCount 0                  "+ enemyManager.enemyCount);
		enemyManager.enemyID = root.data.questStatusData.enemyID;
	}

	public void SaveResume(bool isGameTurn) {
		root.data.questStatusData.hp = lifeBarController.GetLifeValue ();
		// enemyCount is only saved on the game-turn path (from IDLE); the ART_EFFECT save passes
		// false and keeps the stored value.
		if (isGameTurn) {
			print("enemyManager.enemyCount 1                   "+ enemyManager.enemyCount);
			root.data.questStatusData.enemyCount = enemyManager.enemyCount;
		}
		root.data.questStatusData.enemyID = enemyManager.enemyID;
		this.bgController.SaveBgPositions ();
		print("||||                                                                          レジューム SAVE      "+ enemyManager.enemyCount);
		if (this.stateManager.gameManager != null) {
			this.stateManager.gameManager.SaveBlockTableData();
		}
		root.data.questStatusData.Save ();
	}
	// HP 回復実行、HPバーの更新
	public void CalcRecovery(ComboAction currentComboAction) {
		// Heal depends on the action's position in comboActions, and the same sum is written to
		// the bar and to the saved hp.
		int heal = BattleFormula.CalcHeal (this.comboActions.IndexOf(currentComboAction),this.comboActions);
		int currentLifeValue = lifeBarController.GetLifeValue ();
		lifeBarController.SetLifeValue (currentLifeValue + heal);
		recoveryTxtController.ShowRecoveryTxt (heal);
		root.data.questStatusData.hp = currentLifeValue + heal;
	}

	// 攻撃力のコンボを表示
	public void CalcNomalAttack(ComboAction currentComboAction) {
		// enemyRemaining holds the enemies of finished battles, so slot plus offset indexes the
		// quest-wide lists; with 3 enemies already defeated, slot 1 is index 4.
		int enemyID = root.data.questStatusData.enemyRemaining + enemyManager.enemyID; 
		attack = BattleFormula.CalcAttack (this.comboActions.IndexOf(currentComboAction),this.comboActions, questEnemies[enemyID], root.data.questStatusData.enemies[enemyID]);
		enemyManager.ShowAttackTxt (attack, false, false);
	}
	
	public void CalcNomalAttackAll(ComboAction currentComboAction) {
		// drawTypeId 0 handles every slot: living ones get a fresh attack and a new target, while
		// slots that just died show the previous attack value again.
		if(questEnemies[enemyManager.enemyCount].drawTypeId == 0){
			for(int ii =0;enemyManager.enemySum > ii ;ii ++){
				if(!enemyManager.zakoControllers[ii].isDie){
					enemyManager.enemyID = ii;
					
					int enemyID = root.data.questStatusData.enemyRemaining + enemyManager.enemyID;
					attack = BattleFormula.CalcAttack(this.comboActions.IndexOf(currentComboAction), this.comboActions, questEnemies[enemyID], root.data.questStatusData.enemies[enemyID]);
					enemyManager.ShowAttackTxt (attack, true, false);
					enemyManager.SetYoungEnemyID();
					enemyManager.SearchTargetIcon();
				}else if(enemyManager.zakoControllers[ii].isDieBefore){
					enemyManager.ShowAttackTxt (attack, true, false);
				}
			}
		}else{
			int enemyID = root.data.questStatusData.enemyRemaining + enemyManager.enemyID; 
			attack = BattleFormula.CalcAttack (this.comboActions.IndexOf(currentComboAction),this.comboActions, questEnemies[enemyID], root.data.questStatusData.enemies[enemyID]);
			enemyManager.ShowAttackTxt (attack, true, false);
		}
	}
	// 必殺攻撃力計算
	public void CalcHissatsuAttack () {
		// Damage comes from the skill's param0 and reflectRate, the leader's attack and
		// comboIndex, the count of combo actions already turned into states. The same value is
		// shown on every target.
		attack = BattleFormula.CalcSkill (root.masterData.skill.GetSkillDataById (hissatuID).param0, deckdata.leaderAtk, root.masterData.skill.GetSkillDataById (hissatuID).reflectRate, comboIndex);
		if(questEnemies[enemyManager.enemyCount].drawTypeId == 0){
			for(int ii =0;enemyManager.enemySum > ii ;ii ++){
				if(!enemyManager.zakoControllers[ii].isDie){
					enemyManager.enemyID = ii;
					battleEffectController.showEffect(battleEffectController.ef_hixtusatu_hit, 0);
					enemyManager.ShowAttackTxt (attack, true, true);
				}else if(enemyManager.zakoControllers[ii].isDieBefore){
					battleEffectController.showEffect(battleEffectController.ef_hixtusatu_hit, 0);
					enemyManager.ShowAttackTxt (attack, true, true);
				}
			}
		}else{
			battleEffectController.showEffect(battleEffectController.ef_hixtusatu_hit, 0);
			enemyManager.ShowAttackTxt (attack, true, true);
		}
	}
	// 追撃攻撃力計算
	public void CalcTsuigekiAttack () {
		
		// No calculation here: the stored attack value is shown on each target.
		if(questEnemies[enemyManager.enemyCount].drawTypeId == 0){
			for(int ii =0;enemyManager.enemySum > ii ;ii ++){
				if(!enemyManager.zakoControllers[ii].isDie){
					enemyManager.enemyID = ii;
					enemyManager.ShowAttackTxt (attack, true, false);
					enemyManager.SetYoungEnemyID();
					enemyManager.SearchTargetIcon();
				}else if(enemyManager.zakoControllers[ii].isDieBefore){
					enemyManager.ShowAttackTxt (attack, true, false);
				}
			}
		}else{
			enemyManager.ShowAttackTxt (attack, true, false);
		}

	}
	
	public void CalcDamage(int enemyID = 0) {
		// Without per-slot enemies the last quest enemy attacks; in the drawTypeId 0 case the
		// caller's enemyID is used directly as the index.
		int currentEnemyCount = questEnemies.Count-1;
		if(questEnemies[enemyManager.enemyCount].drawTypeId == 0){
			currentEnemyCount = enemyID;
		}
		int damage = BattleFormula.CalcDamage (questEnemies[currentEnemyCount], root.data.questStatusData.enemies[currentEnemyCount]);
		int lifeValue = lifeBarController.GetLifeValue ();
		int result = lifeValue - damage;
		// Until the quest tutorial is finished, HP never drops below 1; at 50 HP an 80-point hit
		// leaves 1 instead of -30.
		if (!root.questTutorialFinished) {
			if (result <= 0) {
				result = 1;
			}
		}

		lifeBarController.SetLifeValue (result);
		samuraiController.Damage ();
		hptxtsController.ShowAttackTxt (80f, damage, enemyManager.continuityEnemyAttackCount);
		root.data.questStatusData.hp = result;

		// Only the last enemy of a chain decides the result: death ends the battle, otherwise
		// enemy turns are reset.
		if (!enemyManager.isLastEnemyAttack()) return;

		if (result <= 0) {
			this.stateManager.isActiveBattle = false;
			samuraiController.isDie = true;
			enemyManager.AttackComplete();
		} else {
			enemyManager.ResetEnemyTurn();
			enemyManager.AttackComplete();
		}
	}

	// 気力回復計算、気力バーの更新
	public int CalcArtEffectRecovery() {
		int heal = BattleFormula.AutoHeal (this.comboActions);
		// A zero heal returns early with no sound or effect, and ArtEffectBattleState then skips
		// its recovery animation.
		if (heal == 0) {
			return heal;
		}
		int currentLifeValue = lifeBarController.GetLifeValue ();
		lifeBarController.SetLifeValue (currentLifeValue + heal);
		recoveryTxtController.ShowRecoveryTxt (heal);
		root.data.questStatusData.hp = currentLifeValue + heal;
		root.sound.PlaySE ("se_game_heal");
		//必殺気力回復エフェクト
		battleEffectController.showEffect(battleEffectController.ef_mei, 0);
		return heal;
	}
	
	// 攻撃力のコンボを表示
	public void CalcArtEffectAttack() {
		// Shows a fixed value and changes no enemy status.
		int attack = 40000; 
		// アートエフェクト
		enemyManager.ShowAttackTxt (attack, false, false);
	}

	public void CalcArtEffectUnitRecovery(EnhancementData d) {
		// Unlike CalcArtEffectRecovery, there is no zero check, so the sound and effect always
		// play.
		int heal = BattleFormula.CalcUnitArtHeal(d);

		int currentLifeValue = lifeBarController.GetLifeValue ();
		lifeBarController.SetLifeValue (currentLifeValue + heal);
		recoveryTxtController.ShowRecoveryTxt (heal);
		root.data.questStatusData.hp = currentLifeValue + heal;
		root.sound.PlaySE ("se_game_heal");
		//必殺気力回復エフェクト
		battleEffectController.showEffect(battleEffectController.ef_mei, 0);
	}
	
	// 攻撃力のコンボを表示
	public void CalcArtEffectUnitAttack(EnhancementData d, string attackID, bool isStrong=true) {
		int enemyID = root.data.questStatusData.enemyRemaining + enemyManager.enemyID; 
		int attack = BattleFormula.CalcUnitArtAttack(d, questEnemies[enemyID], root.data.questStatusData.enemies[enemyID]);
		// アートエフェクト
		enemyManager.ShowAttackTxt (attack, false, false);
		// The effect chosen by isStrong and attackID is set before the shared effect g is shown.
		battleEffectController.SetEffect(isStrong, attackID);
		battleEffectController.showEffect(battleEffectController.g, 0);
	}
	
	// 攻撃力のコンボを表示
	public void CalcArtEffectUnitAttackAll(EnhancementData d, string attackID, bool isStrong=true) {
		if(questEnemies[enemyManager.enemyCount].drawTypeId == 0){
			for(int ii =0;enemyManager.enemySum > ii ;ii ++){
				int enemyID = root.data.questStatusData.enemyRemaining + ii; 
				// Attack is computed for every slot, but only living or just-died slots show it.
				int attack = BattleFormula.CalcUnitArtAttack(d, questEnemies[enemyID], root.data.questStatusData.enemies[enemyID]);
				if(!enemyManager.zakoControllers[ii].isDie){
					enemyManager.enemyID = ii;
					enemyManager.ShowAttackTxt (attack, true, false);
					battleEffectController.SetEffect(isStrong, attackID);
					battleEffectController.showEffect(battleEffectController.g, 0);
					enemyManager.SetYoungEnemyID();
					enemyManager.SearchTargetIcon();
				}else if(enemyManager.zakoControllers[ii].isDieBefore){
					enemyManager.ShowAttackTxt (attack, true, false);
					battleEffectController.SetEffect(isStrong, attackID);
					battleEffectController.showEffect(battleEffectController.g, 0);
				}
			}
		}else{
			int enemyID = root.data.questStatusData.enemyRemaining + enemyManager.enemyID; 
			int attack = BattleFormula.CalcUnitArtAttack(d, questEnemies[enemyID], root.data.questStatusData.enemies[enemyID]);
			enemyManager.ShowAttackTxt (attack, true, false);
			battleEffectController.SetEffect(isStrong, attackID);
			battleEffectController.showEffect(battleEffectController.g, 0);
		}
	}
	public void CalcArtEffectUnitAddTurn(EnhancementData e) {
		int enemyID = root.data.questStatusData.enemyRemaining + enemyManager.enemyID; 
		// The enhancement changes the enemy's saved turn, which is then copied to the controller
		// and its counter display.
		root.data.questStatusData.enemies[enemyID].AddEnhancementData(e);
		if(questEnemies[enemyManager.enemyCount].drawTypeId == 0){
			enemyManager.zakoControllers[enemyManager.enemyID].attackCount = root.data.questStatusData.enemies[enemyID].turn;
			enemyManager.enemyLifeBarControllers[enemyManager.enemyID].SetCounterValue (enemyManager.zakoControllers[enemyManager.enemyID].attackCount);
		}else{
			enemyManager.bossController.attackCount = root.data.questStatusData.enemies[enemyID].turn;
			enemyManager.enemyLifeBarControllers[0].SetCounterValue (enemyManager.bossController.attackCount);
		}
	}
	public void CalcArtEffectUnitAddTurnAll(EnhancementData e) {
		if(questEnemies[enemyManager.enemyCount].drawTypeId == 0){
			for(int ii =0;enemyManager.enemySum > ii ;ii ++){
				if(!enemyManager.zakoControllers[ii].isDie){
					// Only living slots are changed, each at the slot plus the enemyRemaining
					// offset; the boss branch uses the offset itself.
					root.data.questStatusData.enemies[ii + root.data.questStatusData.enemyRemaining].AddEnhancementData(e);
					enemyManager.zakoControllers[ii].attackCount = root.data.questStatusData.enemies[ii + root.data.questStatusData.enemyRemaining].turn;
					enemyManager.enemyLifeBarControllers[ii].SetCounterValue (enemyManager.zakoControllers[ii].attackCount);
				}
			}
		}else{
			root.data.questStatusData.enemies[root.data.questStatusData.enemyRemaining].AddEnhancementData(e);
			enemyManager.bossController.attackCount = root.data.questStatusData.enemies[root.data.questStatusData.enemyRemaining].turn;
			enemyManager.enemyLifeBarControllers[0].SetCounterValue (enemyManager.bossController.attackCount);
		}
	}
	public void CalcArtEffectUnitDamage(EnhancementData d) {
		// Unlike CalcDamage, there is no tutorial floor, death check or turn reset.
		int damage = BattleFormula.CalcUnitArtDamage(d);
		int lifeValue = lifeBarController.GetLifeValue ();
		int result = lifeValue - damage;
		lifeBarController.SetLifeValue (result);
		samuraiController.Damage ();
		hptxtsController.ShowAttackTxt (80f, damage, enemyManager.continuityEnemyAttackCount);

		root.data.questStatusData.hp = result;
	}

	public void ResetIdle() {
		// Full restart of the current battle: queues cleared, HP refilled, samurai revived and
		// enemy attack counters reset, with the new counters written back to the save.
		id = "idle";
		ClearBattle ();
		lifeBarController.SetMaxLifeValue(root.data.questStatusData.totalHp);
		lifeBarController.SetLifeValue (root.data.questStatusData.totalHp);
		root.data.questStatusData.hp = root.data.questStatusData.totalHp;
		samuraiController.isDie = false;
		this.isChangeIdle = false;
		enemyManager.ResetEnemyTurn();
		if(questEnemies[enemyManager.enemyCount].drawTypeId == 1){
			enemyManager.bossController.ResetAttckCount();
			enemyManager.enemyLifeBarControllers[0].SetCounterValue (enemyManager.bossController.attackCount);
			root.data.questStatusData.enemies[enemyManager.enemyCount].turn = enemyManager.bossController.attackCount;
		}else{
			for(int ii =0;enemyManager.enemySum > ii ;ii ++){
				if(!enemyManager.zakoControllers[ii].isDie){
					enemyManager.zakoControllers[ii].ResetAttckCount();
					enemyManager.enemyLifeBarControllers[ii].SetCounterValue (enemyManager.zakoControllers[ii].attackCount);
					// Indexed by slot plus the enemyRemaining offset, like the attack methods.
					root.data.questStatusData.enemies[ii + root.data.questStatusData.enemyRemaining].turn = enemyManager.zakoControllers[ii].attackCount;
				}
			}
		}
	}
	
	public void AddAction (TsuigekiAction comboAction = null) {
		// Also queues TSUIGEKI_ATK, whose state later reads this stored action.
		tsuigekiAction = comboAction;
		this.playerActions.Add (PlayerActionType.TSUIGEKI_ATK);
	}
	
	public void AddAction (ComboAction comboAction = null) {
		id = "add";
		// Only "combo" feeds the combo lists; unknown strings queue nothing.
		switch (comboAction.current) {
		case "combo":
			this.comboActions.Add (comboAction);
			this.comboActionTypes.Add(comboAction.comboActionType);
			this.playerActions.Add (PlayerActionType.NORMAL);
			break;
		case "combo_end":
			this.playerActions.Add (PlayerActionType.COMBO_END);
			break;
		case "enemy_atack":
			this.playerActions.Add (PlayerActionType.ENEMY_ATK);
			break;
		case "lose":
			this.playerActions.Add (PlayerActionType.LOSE);
			break;
		case "win":
			this.playerActions.Add (PlayerActionType.WIN);
			break;
		case "move":
			this.playerActions.Add (PlayerActionType.MOVE);
			break;
		case "next_turn":
			this.playerActions.Add (PlayerActionType.NEXT_TURN);
			break;
		case "art_effet":
			this.playerActions.Add (PlayerActionType.ART_EFFECT);
			break;
		default:break;
		}
	}
	
	#region Create AbstractBattleState.
	
	/// <summary>
	/// Read position in playerActions; entries before it have already produced states.
	/// </summary>
	private int actionIndex = 0;
	
	/// <summary>
	/// Next comboActions entry for a NORMAL state; CalcHissatsuAttack also uses it as the combo
	/// count.
	/// </summary>
	public int comboIndex = 0;
	
	public AbstractBattleState CreateBattleState() {
		
		
		// Returns null once the queue is used up, because NONE produces no state.
		PlayerActionType currentAction = actionIndex < this.playerActions.Count ? this.playerActions[actionIndex++] : PlayerActionType.NONE;
		
		AbstractBattleState nextState = null;
		
		switch(currentAction) {
		case PlayerActionType.NONE: break;		
		case PlayerActionType.NORMAL: 
			nextState = new NormalPlayerActionBattleState() { paramManager=this, currentComboAction = this.comboActions[comboIndex++] }; 
			break;
		case PlayerActionType.COMBO_END: 
			// A recognized combo queues HISSATSU and TSUIGEKI_SHOW, anything else IDLE; the
			// recursive call then returns the first of them. For [NORMAL, NORMAL, COMBO_END], the
			// third call returns the Hissatsu state.
			if (this.gs.GetCombo(this.comboActionTypes.ToArray()) == null) {
				this.playerActions.Add(PlayerActionType.IDLE);
			} else {
				this.playerActions.Add (PlayerActionType.HISSATSU);
				this.playerActions.Add (PlayerActionType.TSUIGEKI_SHOW);
			}
			nextState = this.CreateBattleState();	
			break;
		case PlayerActionType.HISSATSU: 
			nextState = new HissatsuPlayerActionBattleState() { paramManager=this, stateManager=stateManager }; 
			break;
		case PlayerActionType.TSUIGEKI_SHOW:
			nextState = new  TsuigekiShowBattleState() { paramManager=this, stateManager=stateManager };
			break;
		case PlayerActionType.TSUIGEKI_ATK:
			nextState = new TsuigekiPlayerActionBattleState() { paramManager=this, stateManager=stateManager, tsuigekiAction=tsuigekiAction };
			this.playerActions.Add (PlayerActionType.IDLE);
			break;
		case PlayerActionType.IDLE: 
			nextState = new IdlePlayerActionBattleState() { paramManager=this };
			// With the boss dead nothing is queued. With no enemies left, the battle count and
			// offset advance, progress is saved, and NEXT_TURN then NEXT_BATTLE follow. Otherwise
			// the next target is chosen and ART_EFFECT follows.
			if (!enemyManager.bossController.isDie) {
				//敵が全部しんでたら
				if (enemyManager.enemyRemaining == 0) {
					//いっきレジューム
					root.data.questStatusData.battleCount++;
					root.data.questStatusData.enemyRemaining = root.data.questStatusData.enemyRemaining + enemyManager.enemySum;
					print("save 3");
					this.SaveResume (true);
					this.playerActions.Add(PlayerActionType.NEXT_TURN);
					this.playerActions.Add(PlayerActionType.NEXT_BATTLE);
				} else {
					enemyManager.FindNextEnemyID();
					this.playerActions.Add(PlayerActionType.ART_EFFECT);
				}
			}
			break;
		case PlayerActionType.ENEMY_ATK: 
			nextState = new EnemyActionBattleState() { paramManager=this, stateManager=stateManager }; 
			break;
		case PlayerActionType.LOSE: 
			nextState = new LoseBattleState() { paramManager=this }; 
			break;
		case PlayerActionType.WIN: 
			nextState = new WinBattleState() { paramManager=this }; 
			break;
		case PlayerActionType.MOVE: 
			nextState  = new MovePlayerActionBattleState() { paramManager=this }; 
			this.playerActions.Add (PlayerActionType.IDLE);
			break;
		case PlayerActionType.NEXT_TURN: 
			nextState = new NextTurnBattleState() { paramManager=this }; 
			// ClearTrun keeps playerActions and actionIndex, so an already queued NEXT_BATTLE is
			// still read.
			ClearTrun();
			root.data.questStatusData.isEnemyTurn = false;
			break;
		case PlayerActionType.NEXT_BATTLE:
			nextState = new NextBattleState() { paramManager=this };
			// Clears everything, including the read position, for the next battle.
			ClearBattle();
			break;
		case PlayerActionType.ART_EFFECT:
			nextState = new ArtEffectBattleState() { paramManager=this };
			// The flag is saved, so a resume during the enemy attack locks input; ENEMY_ATK is
			// only queued while enemies remain.
			root.data.questStatusData.isEnemyTurn = true;
			if(enemyManager.enemyRemaining > 0){
				int enemyID = enemyManager.FindNextEnemyID();
				print("save  00");
				this.SaveResume (false);
				this.playerActions.Add(PlayerActionType.ENEMY_ATK);
			}
			break;
		default: nextState = null; break;
		}

		return nextState;
	}
	/** バトル終了に合わせて初期化暑 */
	private void ClearBattle() {
		this.comboActions.Clear ();
		this.comboActionTypes.Clear ();
		this.playerActions.Clear ();
		this.actionIndex = 0;
		this.comboIndex = 0;
	}
	/** ターン終了に合わせて初期化 */
	private void ClearTrun() {
		this.comboActions.Clear ();
		this.comboActionTypes.Clear ();
		this.comboIndex = 0;
	}
	#endregion
	
	public void Destroy() {
		// Removes every shared animation entry whose name starts with "boss", stepping the index
		// back after each removal so the shifted entry is not skipped.
		var animeList = SsAssetDatabase.Instance.animeList;
		var count = animeList.Count;
		for (var i = 0; i < count; i++) {
			if(animeList[i].name.Substring(0,4) == "boss"){
				animeList.Remove(animeList[i]);
				count = animeList.Count;
				i--;
			}
		}
		this.battleCountController.Destroy ();
		this.battleCountController = null;
		this.lifeBarController.Destroy ();
		this.lifeBarController = null;
		this.recoveryTxtController.Destroy ();
		this.recoveryTxtController = null;
		this.hptxtsController.Destroy ();
		this.hptxtsController = null;
		this.samuraiController.Destroy ();
		this.samuraiController = null;
		this.battleEffectController.Destroy ();
		this.battleEffectController = null;
		this.battleHeaderController.Destroy ();
		this.battleHeaderController = null;
		// bgController is only released, not destroyed.
		this.bgController = null;
		this.root = null;
		this.stateManager = null;
		this.enemyManager.Destory ();
		this.enemyManager = null;
	}
}

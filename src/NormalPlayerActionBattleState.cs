/*
 * Battle state for one player combo action. It can run the samurai forward, plays the attack and
 * effect named by the action type, and applies damage or healing through paramManager. It advances
 * only when the attack animation reports completion. Start hooks onAttackComplete before it plays
 * the attack, and the handler unhooks itself before calling base.Start, so each Start subscribes
 * once.
 */
using UnityEngine;

public class NormalPlayerActionBattleState : AbstractBattleState {
	public ComboAction currentComboAction;
	private SamuraiController samuraiController;
	private BattleEffectController battleEffectController;
	private int deckDataTotalAttack;

	/// <summary>
	/// The samurai and effect controllers are looked up by scene path at construction, so those
	/// objects must already exist.
	/// </summary>
	public NormalPlayerActionBattleState() {
		samuraiController = GameObject.Find("PanelBattle/samurai").GetComponent<SamuraiController>();
		battleEffectController = GameObject.Find("EFCamera/BattleEffect").GetComponent<BattleEffectController>();
	}

	public override void Initialize() {
		samuraiController.UnEnablePressPlayer();
		// Only the first action of a combo (comboIndex 1) runs forward 70 units, and
		// base.Initialize waits until RunFinished fires.
		if (paramManager.comboIndex == 1) {
			samuraiController.onRunComplete += RunFinished;
			samuraiController.Run(70f, 0.2f, 0.0f);
		} else {
			base.Initialize();
		}
	}

	void RunFinished() {
		// Unsubscribing stops later runs from calling back into this state.
		samuraiController.onRunComplete -= RunFinished;
		base.Initialize();
	}

	public override void Start() {
		samuraiController.onAttackComplete += AttackAnimationFinished;

		string zanname = string.Empty;

		// A NONE action plays no attack, so it finishes at once and the base state moves on.
		switch (currentComboAction.comboActionType) {
		case ActionType.NONE:
			AttackAnimationFinished();
			return;
		// 通常攻撃 (斬刺撃)
		case ActionType.ZAN:
			// slashCount, which cycles from 0 to 3 further down, picks which of the effect names
			// is used.
			zanname = battleEffectController.zannames[paramManager.slashCount];
			deckDataTotalAttack = paramManager.deckdata.totalZAN;
			// A target flag of 0 hits one enemy; any other value hits all enemies.
			if (paramManager.root.data.questStatusData.targetZan == 0) {
				NomalAttack();
			} else {
				NomalAttackAll();
			}
			break;
		case ActionType.TOTSU:
			zanname = battleEffectController.totunames[paramManager.slashCount];
			deckDataTotalAttack = paramManager.deckdata.totalTOTSU;
			if (paramManager.root.data.questStatusData.targetTotsu == 0) {
				NomalAttack();
			} else {
				NomalAttackAll();
			}
			break;
		case ActionType.SAI:
			zanname = battleEffectController.sainames[paramManager.slashCount];
			deckDataTotalAttack = paramManager.deckdata.totalSAI;
			if (paramManager.root.data.questStatusData.targetSai == 0) {
				NomalAttack();
			} else {
				NomalAttackAll();
			}
			break;
		case ActionType.GEKI:
			zanname = battleEffectController.gekinames[paramManager.slashCount];
			deckDataTotalAttack = paramManager.deckdata.totalGEKI;
			if (paramManager.root.data.questStatusData.targetGeki == 0) {
				NomalAttack();
			} else {
				NomalAttackAll();
			}
			break;
		// 回復
		case ActionType.MEI:
			zanname = battleEffectController.meinames[paramManager.slashCount];
			// MEI heals instead of attacking, so deckDataTotalAttack keeps whatever value it held
			// before.
			paramManager.CalcRecovery(currentComboAction);
			break;
		default:
			break;
		}

		// Example: a slashCount of 3 becomes 4, which exceeds 3 and wraps to 0, so the next action
		// uses name index 0.
		paramManager.slashCount += 1;
		if (paramManager.slashCount > 3) {
			paramManager.slashCount = 0;
		}
		// For a type outside the listed cases, zanname is still empty here.
		samuraiController.Attack(zanname);

		//滅の場合は、回復の音を再生してエフェクトを出す
		if (currentComboAction.comboActionType == ActionType.MEI) {
			paramManager.root.sound.PlaySE("se_game_heal");
			battleEffectController.showEffect(battleEffectController.ef_mei, 0);
		} else {
			// Actions with 5 or more drops get the combo variant of the effect.
			bool iscombo = false;
			//5連鎖以上か？
			if(currentComboAction.dropCount >= 5)
			{
				iscombo = true;
			}
			battleEffectController.SetEffect(iscombo,zanname);
			battleEffectController.showEffect(battleEffectController.g, 0);
		}
	}

	void NomalAttack() {
		paramManager.root.sound.PlaySE(8);
		paramManager.CalcNomalAttack(currentComboAction);
	}

	void NomalAttackAll() {
		paramManager.root.sound.PlaySE(8);
		paramManager.CalcNomalAttackAll(currentComboAction);
	}

	/// <summary>
	/// Reached from the samurai controller, or directly for NONE; unsubscribing first keeps this to
	/// one call per Start.
	/// </summary>
	void AttackAnimationFinished() {
		samuraiController.onAttackComplete -= AttackAnimationFinished;

		base.Start();
	}

	public override void End() {
		base.End();
	}

	public override void Destroy() {
		currentComboAction = null;
		samuraiController = null;
		battleEffectController = null;
		
		base.Destroy();
	}
}

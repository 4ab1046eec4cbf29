/*
 * Battle state for a follow-up attack. Initialize picks a sound and scales paramManager.attack by
 * skillBonusType. Start plays the follow-up animation and calculates damage. The state moves on
 * when the attack animation finishes.
 */
using UnityEngine;

public class TsuigekiPlayerActionBattleState : AbstractBattleState {
	private SamuraiController samuraiController;
	private BattleEffectController battleEffectController;

	public ComboAction currentComboAction;
	public TsuigekiAction tsuigekiAction;

	public TsuigekiPlayerActionBattleState() {
		samuraiController = GameObject.Find("PanelBattle/samurai").GetComponent<SamuraiController>();
		battleEffectController = GameObject.Find("EFCamera/BattleEffect").GetComponent<BattleEffectController>();
	}

	public override void Initialize() {
		// Type 1 halves attack and type 2 keeps 80%, both truncated, so 125 becomes 62 or 100;
		// type 0 and unknown types set attack to 1.
		switch (tsuigekiAction.skillBonusType) {
		case 0:
			paramManager.root.sound.PlaySE("se_game_atk_2");
			paramManager.attack = 1;
			break;
		case 1:
			paramManager.root.sound.PlaySE("se_game_tsuigeki");
			paramManager.attack = (int)(paramManager.attack * 0.5);
			break;
		case 2:
			paramManager.root.sound.PlaySE("se_game_tsuigeki");
			paramManager.attack = (int)(paramManager.attack * 0.8);		
			break;
		default:
			paramManager.root.sound.PlaySE("se_game_atk_2");
			paramManager.attack = 1;
			break;
		}
		base.Initialize();
	}

	public override void Start() {
		samuraiController.onAttackComplete += AttackAnimationFinished;

		string zanname = battleEffectController.tsuigekiname;
		samuraiController.Attack(zanname);

		// Type 0 skips the voice and the follow-up effect.
		if(tsuigekiAction.skillBonusType != 0)
		{
			paramManager.root.sound.PlayPlayerVoiceById(15);
			battleEffectController.showEffect(battleEffectController.ef_tsuigeki,0);
		}
		// Damage is calculated right after the animation starts, using the attack value set in
		// Initialize.
		paramManager.CalcTsuigekiAttack();
	}

	void AttackAnimationFinished() {
		samuraiController.onAttackComplete -= AttackAnimationFinished;

		base.Start();
	}

	public override void End() {
		// Clears the hissatsu flag, which ZakoController checks to ignore enemy taps.
		paramManager.isHissatsuTurn = false;
		base.End();
	}

	public override void Destroy() {
		currentComboAction = null;
		samuraiController = null;
		battleEffectController = null;
		
		base.Destroy();
	}
}

/*
 * Runs the enemy's turn as a battle state. Start subscribes to the enemy manager's attack
 * completion and calls AttackOrIdle, and finishes starting only when that attack completes. End is
 * called when the next state replaces this one. It queues "lose" after the death animation if the
 * samurai has died, or "next_turn" otherwise.
 */
using UnityEngine;

public class EnemyActionBattleState : AbstractBattleState {
	
	public EnemyActionBattleState() {
		this.enemyManager = GameObject.Find("PanelBattleBG/EnemyManager").GetComponent<EnemyManager>();
		this.samuraiController = GameObject.Find("PanelBattle/samurai").GetComponent<SamuraiController>();
	}
	
	public override void Initialize() {
		base.Initialize();
	}
	
	public override void Start() {
		this.enemyManager.onAttackComplete += this.AttackFinished;
		this.enemyManager.AttackOrIdle();
	}
	
	private void AttackFinished() {
		this.enemyManager.onAttackComplete -= this.AttackFinished;
		base.Start();
	}
	
	public override void End() {
		// The death animation must finish before "lose" is queued and base.End runs, so the end is
		// deferred to DieFinished.
		if(this.samuraiController.isDie) {
			this.samuraiController.onDieComplete += this.DieFinished;
			this.samuraiController.Die();
		}else {
			ComboAction comboAction = new ComboAction();
			comboAction.current = "next_turn";
			this.stateManager.AddAction(comboAction);
			base.End();
		}
	}
	
	private void DieFinished() {
		this.samuraiController.onDieComplete -= this.DieFinished;
		ComboAction comboAction = new ComboAction();
		comboAction.current = "lose";
		this.stateManager.AddAction(comboAction);
		base.End();
	}

	public override void Destroy() {
		this.currentComboAction = null;
		this.enemyManager = null;
		this.samuraiController = null;
		base.Destroy();
	}
#region public
	public ComboAction currentComboAction;
#endregion
#region private
	private EnemyManager	enemyManager;
	private SamuraiController	samuraiController;
#endregion
}

/*
 * Returns the samurai to idle as a battle state: Initialize sets paramManager.id to "idle", and
 * Start resets the idle animation, finishing its start only when onResetIdleComplete fires.
 */
using UnityEngine;

public class IdlePlayerActionBattleState : AbstractBattleState {

	public IdlePlayerActionBattleState() {
		this.samuraiController = GameObject.Find("PanelBattle/samurai").GetComponent<SamuraiController>();
		this.enemyManager = GameObject.Find("PanelBattleBG/EnemyManager").GetComponent<EnemyManager>();
	}
	
	public override void Initialize() {
		this.paramManager.id = "idle";
		base.Initialize();
	}
	
	public override void Start() {
		// Subscribed before ResetIdle is called, and ResetIdleFinished unsubscribes so no handler
		// is left behind.
		this.samuraiController.onResetIdleComplete += this.ResetIdleFinished;
		this.samuraiController.ResetIdle();
	}
	
	private void ResetIdleFinished() {
		this.samuraiController.onResetIdleComplete -= this.ResetIdleFinished;
		base.Start();
	}
	
	public override void End() {
		base.End();
	}
	
	public override void Destroy() {
		
		this.currentComboAction = null;
		this.samuraiController = null;
		
		base.Destroy();
	}

#region public
	public ComboAction currentComboAction;
#endregion
#region private
	private SamuraiController	samuraiController;
	private EnemyManager	enemyManager;
#endregion
}

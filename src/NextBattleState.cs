/*
 * Moves on to the next enemy and completes its start immediately; End only logs before ending.
 */
using UnityEngine;


public class NextBattleState : AbstractBattleState {

	public NextBattleState() {
		this.enemyManager = GameObject.Find("PanelBattleBG/EnemyManager").GetComponent<EnemyManager>();
	}
	
	public override void Initialize() {
		base.Initialize();
	}
	
	public override void Start() {
		// NextEnemy is called without waiting for any completion event.
		this.enemyManager.NextEnemy();
		base.Start();
	}
	
	public override void End() {
		Debug.Log("nextbattle:**********************************************************************");
		base.End();
	}

	public override void Destroy() {
		this.currentComboAction = null;
		this.enemyManager = null;
		base.Destroy();
	}
#region public
	public ComboAction currentComboAction;
#endregion
#region private
	private EnemyManager	enemyManager;
#endregion
}

/*
 * Hands control to the next turn when this state is replaced. End branches on the quest tutorial.
 * During the tutorial, certain step ids open panels that call NextTurn afterwards, and from step
 * 29 on the turn advances directly while the quest is not cleared. Outside the tutorial, an
 * uncleared quest starts the next turn and puzzle, applies the turn changes and refreshes the life
 * bar, enemy icons and player input. The resume data is saved in every case.
 */
using UnityEngine;

public class NextTurnBattleState : AbstractBattleState {
	
	public NextTurnBattleState() {
		this.enemyManager = GameObject.Find("PanelBattleBG/EnemyManager").GetComponent<EnemyManager>();
		// The constructor finds its own references by object name; stateManager and paramManager
		// come from the same scene object.
		this.stateManager = GameObject.Find("UI Root (2D)Battle").GetComponent<BattleStateManager>();
		this.paramManager = GameObject.Find("UI Root (2D)Battle").GetComponent<BattleParamManager>();
		this.gameManager = stateManager.gameManager;
		this.unitArtComponent = GameObject.Find("UnitArtComponent").GetComponent<UnitArtComponent>();
	}
	
	public override void Initialize() {
		base.Initialize();
	}
	
	public override void Start() {
		base.Start();
	}
	
	public override void End() {
		//次のターンへ
		if(!this.paramManager.root.questTutorialFinished) {
			// The step checks are separate ifs, so one panel opens for each of steps 17, 21 and
			// 25, and none opens for other steps below 29.
			if(this.paramManager.root.tutorial.stepId == 17) {
				this.stateManager.ShowTutorialPanel18();
			}
			if(this.paramManager.root.tutorial.stepId == 21) {
				this.stateManager.ShowTutorialPanel23();
			}
			if(this.paramManager.root.tutorial.stepId == 25) {
				this.stateManager.ShowTutorialPanel27();
			}
			if(this.paramManager.root.tutorial.stepId >= 29) {
				if(!this.paramManager.root.data.questStatusData.isCleared) {
					if(this.gameManager != null) {
						this.gameManager.NextTurn();
					}
				}
			}
		}else {
			if(!this.paramManager.root.data.questStatusData.isCleared) {
				Debug.Log("                                                                         NEXT TURN!");
				if(this.gameManager != null) {
					this.gameManager.NextTurn();
					this.gameManager.PlayPuzzle();
				}
				this.paramManager.root.data.questStatusData.NextTurnStateChanges();
				this.paramManager.lifeBarController.SetMaxLifeValue(this.paramManager.root.data.questStatusData.totalHp);
				this.enemyManager.SetEnemyLifeBarIconAll();
				this.paramManager.samuraiController.EnablePressPlayer ();
				this.paramManager.samuraiController.ChangeUnitArtFullLoop ();
			}
		}
		Debug.Log("save  11");
		this.paramManager.SaveResume(false);
		
		
		base.End();
	}

	public override void Destroy() {
		this.currentComboAction = null;
		this.enemyManager = null;
		this.gameManager = null;
		
		base.Destroy();
	}

#region public
	public ComboAction currentComboAction;
#endregion
#region private
	private EnemyManager		enemyManager;
	private BattleStateManager	stateManager;
	private BattleParamManager	paramManager;
	private GameManager			gameManager;
	private UnitArtComponent 	unitArtComponent;
#endregion
}

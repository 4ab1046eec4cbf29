/*
 * Runs the samurai forward as a battle state: Start begins the run, scrolls the background and
 * shows a warning message, and the start completes only when the samurai's run finishes.
 */
using UnityEngine;

public class MovePlayerActionBattleState : AbstractBattleState {
	
	public MovePlayerActionBattleState() {
		this.samuraiController = GameObject.Find("PanelBattle/samurai").GetComponent<SamuraiController>();
		this.bgController = GameObject.Find("PanelBattleBG/bgs").GetComponent<BGController>();
		this.messageController = GameObject.Find("PanelBattleUI/Message").GetComponent<MessageController>();
	}
	
	public override void Initialize() {
		base.Initialize();
	}
	
	public override void Start() {
		this.samuraiController.onRunComplete += this.RunFinished;
		// The background and the warning start alongside the run; only the run's completion ends
		// the start.
		this.samuraiController.Run(0f, 2f, 0f);
		this.bgController.WhenSamuraiRunBGTo();
		this.messageController.ShowWarning();
	}
	
	private void RunFinished() {
		this.samuraiController.onRunComplete -= this.RunFinished;
		base.Start();
	}
	
	public override void End() {
		base.End();
	}
	
	public override void Destroy() {
		this.currentComboAction = null;
		this.samuraiController = null;
		this.bgController = null;
		base.Destroy();
	}
#region public
	public ComboAction currentComboAction;
#endregion
#region private
	private SamuraiController	samuraiController;
	private BGController		bgController;
	private MessageController	messageController;
#endregion
}

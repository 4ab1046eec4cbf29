/*
 * Battle state that asks the game manager, when one is set, to start the follow-up sequence, and
 * otherwise runs the base state flow unchanged.
 */
using UnityEngine;

public class TsuigekiShowBattleState : AbstractBattleState {
	public ComboAction currentComboAction;

	public TsuigekiShowBattleState() {
	}

	public override void Initialize() {
		// When gameManager is null, only the base setup runs.
		if (stateManager.gameManager != null) {
			stateManager.gameManager.StartTsuigeki();
		}
		base.Initialize();
	}
	
	public override void Start() {
		base.Start();
	}
	
	public override void End() {
		base.End();
	}

	public override void Destroy() {
		currentComboAction = null;

		base.Destroy();
	}
}

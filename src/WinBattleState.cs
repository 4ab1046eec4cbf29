/*
 * Battle state that shows the win message when it starts and otherwise runs the base state flow.
 */
using UnityEngine;

public class WinBattleState : AbstractBattleState {
	public ComboAction currentComboAction;

	MessageController messageController;

	public WinBattleState() {
		// The message object is found by scene path when the state is constructed, so it must
		// already exist then.
		messageController = GameObject.Find("PanelBattleUI/Message").GetComponent<MessageController>();
	}

	public override void Initialize() {
		base.Initialize();
	}
	
	public override void Start() {
		messageController.show("win");
		base.Start();
	}
	
	public override void End() {
		base.End();
	}

	public override void Destroy() {
		currentComboAction = null;
		messageController = null;

		base.Destroy();
	}
}

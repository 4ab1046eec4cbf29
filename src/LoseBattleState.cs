/*
 * Shows the "lose" message and completes its start at once, without waiting for the message.
 */
using UnityEngine;

public class LoseBattleState : AbstractBattleState {
#region public
	public ComboAction	currentComboAction;
#endregion
#region private
	private MessageController messageController;
#endregion
	public LoseBattleState() {
		this.messageController = GameObject.Find("PanelBattleUI/Message").GetComponent<MessageController>();
	}
	
	public override void Initialize() {
		base.Initialize();
	}
	
	public override void Start() {
		// No completion event is awaited here, so the next queued state can follow immediately.
		this.messageController.show("lose");
		base.Start();
	}
	
	public override void End() {
		base.End();
	}

	public override void Destroy() {
		
		this.currentComboAction = null;
		this.messageController = null;
		
		base.Destroy();
	}
}

/*
 * A pass-through state: every phase goes straight to the base implementation, and the class adds
 * nothing of its own.
 */
using UnityEngine;

public class NonePlayerActionBattleState : AbstractBattleState {
	
	public NonePlayerActionBattleState() {}
	
	public override void Initialize() {
		base.Initialize();
	}
	
	public override void Start() {
		base.Start();
	}

	
	public override void End() {
		base.End();
	}

	public override void Destroy() {
		this.currentComboAction = null;
		
		base.Destroy();
	}

#region public
	public ComboAction currentComboAction;
#endregion
}

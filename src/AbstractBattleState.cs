/*
 * Defines the battle-state base class: each lifecycle method raises its matching completion event
 * if any handler is subscribed. Subclasses override these methods and call the base version once
 * their own work, such as an animation, has finished.
 */
using UnityEngine;

public class AbstractBattleState {
	public BattleParamManager paramManager;
	public BattleStateManager stateManager;

	public AbstractBattleState() {
	}

	#region Events
	public event onCompleteDelegate onInitializeComplete;
	public event onCompleteDelegate onStartComplete;
	public event onCompleteDelegate onEndComplete;
	public event onCompleteDelegate onDestoryComplete;
	#endregion

	public virtual void Initialize() {
		if (onInitializeComplete != null) {
			onInitializeComplete();
		}
	}

	public virtual void Start() {
		if (onStartComplete != null) {
			onStartComplete();
		}
	}

	public virtual void End() {
		if (onEndComplete != null) {
			onEndComplete();
		}
	}

	public virtual void Destroy() {
		if (onDestoryComplete != null) {
			onDestoryComplete();
		}
	}

  #region Delegates
  /// <summary>
  /// Parameterless callback type shared by all four completion events.
  /// </summary>
  public delegate void onCompleteDelegate();
  #endregion
}

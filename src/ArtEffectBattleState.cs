/// <summary>
/// Runs the art-effect step of a battle turn. Start asks BattleParamManager.CalcArtEffectRecovery
/// to heal; with zero heal the samurai idles and completion fires at once. Otherwise a recovery
/// attack animation plays, and completion fires from its onAttackComplete callback.
/// </summary>
public class ArtEffectBattleState : AbstractBattleState {
	public ComboAction currentComboAction;
	private SamuraiController samuraiController;
	private LifeBarController lifeBarController;

	public ArtEffectBattleState() {
		// The scene must contain "PanelBattle/samurai" with a SamuraiController before this state
		// is constructed.
		samuraiController = UnityEngine.GameObject.Find("PanelBattle/samurai").GetComponent<SamuraiController>();
	}

	public override void Initialize() {
		base.Initialize ();
	}

	public override void Start ()
	{
		AttackAnimationFinished ();
	}

	private void AttackAnimationFinished() {
		// Unsubscribing first leaves the handler safe to call directly from Start when it was
		// never subscribed.
		samuraiController.onAttackComplete -= AttackAnimationFinished;
		if (paramManager.CalcArtEffectRecovery() == 0) {
			samuraiController.Idle();
			base.Start ();
		} else {			
			string charaID = paramManager.GetCharaID();
			samuraiController.onAttackComplete += RecoveryAnimationFinished;
			// The clip name repeats the character ID; for charId 1 it becomes
			// "a_kaifuku_a_kaifuku_ssa".
			samuraiController.Attack(charaID + "_kaifuku_" + charaID + "_kaifuku_ssa");
		}
	}
	
	private void RecoveryAnimationFinished () {
		// Detaches itself so a later attack animation does not finish this state a second time.
		samuraiController.onAttackComplete -= RecoveryAnimationFinished;
		samuraiController.Idle();
		base.Start ();
	}

	public override void End () {
		base.End ();
	}

	public override void Destroy ()
	{
		samuraiController = null;
		base.Destroy ();
	}

}

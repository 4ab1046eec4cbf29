/*
 * Plays a special move. Start looks up the combo for paramManager's recorded action types, stores
 * its animation id and id, and shows the skill name. It also plays the voice and sound, shows the
 * white overlay at z 0 and asks the effect controller where the first matching leader skill plays.
 * The effect controller's onHissatsuAction then selects the samurai animation, and that
 * animation's completion plays the skill effect. base.Start runs only when the effect finishes,
 * and End hides the overlay.
 */
using UnityEngine;

public class HissatsuPlayerActionBattleState : AbstractBattleState {
	
	public HissatsuPlayerActionBattleState() {
		this.samuraiController = GameObject.Find("PanelBattle/samurai").GetComponent<SamuraiController>();
		this.battleEffectController = GameObject.Find("EFCamera/BattleEffect").GetComponent<BattleEffectController>();
		this.whiteHixtusatsuController = GameObject.Find("PanelBattle/spriteWhiteHixtusatsu").GetComponent<WhiteController>();
		this.assetManager = GameObject.Find("PanelBattle/assetManager").GetComponent<AssetManager>();
	}
	
	public override void Initialize() {
		base.Initialize();
	}
	
	public override void Start() {
		// 演出開始
		ActionType[] list = this.paramManager.comboActionTypes.ToArray();
		this.paramManager.aid = this.paramManager.gs.GetCombo(list).animationId;
		this.paramManager.hissatuID = this.paramManager.gs.GetCombo(list).id;
		this.paramManager.isHissatsuTurn = true;
		if(this.stateManager.gameManager != null) {
			this.stateManager.gameManager.ShowSkillName(list);
		}
		this.paramManager.root.sound.PlayPlayerVoiceById(20);
		this.paramManager.root.sound.PlaySE("se_skill");
		this.battleEffectController.showEffect(this.battleEffectController.ef_hixtusatu_attention, 0);
		
		this.samuraiController.ReturnInitPosition();
		this.whiteHixtusatsuController.zPosition = 0;
		this.whiteHixtusatsuController.show();
		
		this.battleEffectController.onHissatsuAction += this.SelectHixtusatsuAction;

		// f keeps only the first leader skill whose animationId matches; with no match, no
		// position is requested.
		bool f = false;
		for(int i = 0; i < this.assetManager.leaderSkills.Count; i++) {
			if(this.paramManager.aid == this.assetManager.leaderSkills[i].animationId && !f) {
				this.battleEffectController.GetHissatsuPosition(i);
				f = true;
			}
		}
	}
	
	public void SelectHixtusatsuAction() {
		this.battleEffectController.onHissatsuAction -= this.SelectHixtusatsuAction;
		string id = this.paramManager.GetCharaID();
		// Only "player" uses the throw animation, while "enemy", "center" and any other value use
		// the katana animation; for a chara id of "001", "player" gives "001_throw_001_throw_ssa".
		switch(this.battleEffectController.effectPosition) {
		case "enemy":
			this.showHixtusatsu(id + "_katana_tsukitateru_" + id + "_katana_tsukitateru_ssa");
			break;
		case "player":
			this.showHixtusatsu(id + "_throw_" + id + "_throw_ssa"); // 飛車をかける
			break;
		case "center":
			this.showHixtusatsu(id + "_katana_tsukitateru_" + id + "_katana_tsukitateru_ssa");
			break;
		default:
			this.showHixtusatsu(id + "_katana_tsukitateru_" + id + "_katana_tsukitateru_ssa");
			break;
		}
	}
	
	private void showHixtusatsu(string name) {
		this.paramManager.id = "hixtusatsu";
		this.samuraiController.onHissatsuComplete += this.HissatsuFinished;
		this.samuraiController.ChangeBodyHixtusatsu(name);
	}
	
	private void HissatsuFinished() {
		this.samuraiController.onHissatsuComplete -= this.HissatsuFinished;
		this.battleEffectController.onHissatsuEffectComplete += this.HissatsuEffectFinished;
		// Same first-match rule as in Start: only the first leader skill with this animation id
		// plays its effect.
		bool f = false;
		for(int i = 0; i < this.assetManager.leaderSkills.Count; i++) {
			if(this.paramManager.aid == this.assetManager.leaderSkills[i].animationId && !f) {
				this.battleEffectController.ShowHissatsuEffect(i);
				f = true;
			}
		}
	}
	
	private void HissatsuEffectFinished() {
		this.battleEffectController.onHissatsuEffectComplete -= this.HissatsuEffectFinished;
		base.Start();
	}
	
	public override void End() {
		// The overlay shown in Start stays up until this state is replaced.
		this.whiteHixtusatsuController.hide();
		base.End();
	}

	public override void Destroy() {
		this.samuraiController = null;
		this.battleEffectController = null;
		this.whiteHixtusatsuController = null;
	
		base.Destroy();
	}
#region private
	private SamuraiController samuraiController;
	private BattleEffectController battleEffectController;
	private WhiteController whiteHixtusatsuController;
	private AssetManager assetManager;
#endregion
}

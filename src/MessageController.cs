/*
 * Plays the win, lose and boss warning animations of a battle. A win or loss animation runs once,
 * then hands the result to stateManager.showResult. The warning plays a sound and the boss music,
 * fades a black overlay in over 0.2 seconds, and fades it out two seconds later before hiding the
 * warning object.
 */
using UnityEngine;
using System.Collections;

public class MessageController : MonoBehaviour {
	public BattleStateManager stateManager;
	public BattleParamManager paramManager;
	public EnemyManager enemyManager;

	public GameObject spriteWin;
	public GameObject spriteLose;
	public SsSprite ssSpriteWin;
	public SsSprite ssSpriteLose;
	public SsSprite ssSpriteWarning;

	public UISprite warning_black;
	public GameObject warning;

	/// <summary>
	/// Starts with the warning hidden and the black overlay transparent.
	/// </summary>
	public void Initialize() {
		warning.SetActive(false);
		warning_black.alpha = 0;
		warning.SetActive(false);
	}
	
	/// <summary>
	/// WIN・LOSE画像表示アニメーション
	/// </summary>
	/// <param name="s">"win" または "lose"</param>
	public void show(string s) {

		if (s == "win") {
			ssSpriteWin._animeFrame = 0;
			ssSpriteWin._startAnimeFrame = 0;
			ssSpriteWin.PlayCount = 1;
			ssSpriteWin.Play();
			ssSpriteWin.AnimationFinished = WinAnimationFinished;

			paramManager.root.sound.StopBGM();
			paramManager.root.sound.PlaySE("me_game_clear");
			paramManager.root.sound.PlayPlayerVoiceById(26);

		} else if (s == "lose") {
			ssSpriteLose._animeFrame = 0;
			ssSpriteLose._startAnimeFrame = 0;
			ssSpriteLose.PlayCount = 1;
			ssSpriteLose.Play();
			ssSpriteLose.AnimationFinished = LoseAnimationFinished;

			paramManager.root.sound.PlaySE("me_game_retire");
			paramManager.root.sound.PlayPlayerVoiceById(27);
		}
	}

	/// <summary>
	/// Resets the sprite for the next playback, then passes the result on.
	/// </summary>
	private void WinAnimationFinished (SsSprite sprite) {
		ssSpriteWin._animeFrame = 0;
		ssSpriteWin._startAnimeFrame = 0;
		ssSpriteWin.PlayCount = 1;
		stateManager.showResult("win");
	}

	private void LoseAnimationFinished (SsSprite sprite) {
		ssSpriteLose._animeFrame = 0;
		ssSpriteLose._startAnimeFrame = 0;
		ssSpriteLose.PlayCount = 1;
		stateManager.showResult("lose");
	}

	/// <summary>
	/// Tutorial battles skip the warning. This index uses battleCount without the -1 that
	/// EnemyManager applies.
	/// </summary>
	public void ShowWarning() {

		int battleCount = paramManager.root.data.questStatusData.battleCount;
		int _battleType = paramManager.questStartData.battles[battleCount].battleTypeId;

		if (_battleType == 1) // チュートリアルバトル
			return;

		paramManager.root.sound.PlaySE("me_game_warning");
		
		paramManager.SetBossBGM();
		
		warning.SetActive(true);

		ssSpriteWarning.PlayCount = 1;
		ssSpriteWarning.AnimFrame = 0;
		ssSpriteWarning.Play();

		// iTween calls updataBlackAlpha by name on each update step, so these strings must match
		// the method names.
		Hashtable hash = iTween.Hash("from", 0f, "to", 1f, "time", 0.2f, "onupdate", "updataBlackAlpha", "easeType", iTween.EaseType.easeOutSine, "delay", 0f);
		iTween.ValueTo(gameObject, hash);
		Invoke ("WarningAnimationFinished", 2);
	}

	private void WarningAnimationFinished () {
		// Fades the overlay back out, then completeBlackAlpha hides the warning object.
		Hashtable hash = iTween.Hash("from", 1f, "to", 0f, "time", 0.2f, "onupdate", "updataBlackAlpha", "oncomplete", "completeBlackAlpha", "easeType", iTween.EaseType.easeOutSine, "delay", 0f);
		iTween.ValueTo(gameObject, hash);
	}

	void updataBlackAlpha(float val) {
		warning_black.alpha = val;
	}

	void completeBlackAlpha() {
		warning_black.alpha = 0;
		warning.SetActive(false);
	}

	void Start () {
	}
	
	void Update () {
	}

	/// <summary>
	/// Releases inspector references only; the sprite callbacks stay attached.
	/// </summary>
	public void Destroy () {

		stateManager = null;
		paramManager = null;
		enemyManager = null;
		spriteWin = null;
		spriteLose = null;
		ssSpriteWin = null;
		ssSpriteLose = null;
		ssSpriteWarning = null;
		warning_black = null;
		warning = null;
	}
}

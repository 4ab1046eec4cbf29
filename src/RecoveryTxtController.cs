/*
 * Shows a recovery amount in a UILabel that rises and fades out using iTween. Initialize must run
 * first to fetch the label and clear it. During the quest tutorial it also hands control to the
 * next tutorial panel.
 */
using UnityEngine;
using System.Collections;

public class RecoveryTxtController : MonoBehaviour
{
    /// <summary>
    /// 回復テキスト表示オブジェクトコントローラー
    /// </summary>
    
    public BattleStateManager stateManager;
    public BattleParamManager paramManager;
    
    private UILabel recoveryTxtLabel;

    // Use this for initialization
    public void Initialize()
    {
        recoveryTxtLabel = gameObject.GetComponent<UILabel>();
        recoveryTxtLabel.text = string.Empty;
    }


    /// <summary>
    /// Resets the alpha and the position each call, and stops earlier tweens, so a repeated heal
    /// restarts the animation. The label moves to y 20 over 0.4 s and fades 1 to 0 over 0.4 s after
    /// 0.2 s; before the tutorial is finished, FadeRecoveryTxt runs 3 s later.
    /// </summary>
    public void ShowRecoveryTxt(int n) {
        // 表示テキスト挿入
        recoveryTxtLabel.text = string.Format("{0}", n);
        // 再生成させる
        recoveryTxtLabel.alpha = 1;
        gameObject.transform.localPosition = new Vector3(50, -10, 0);
        // ターン表示フェード
        iTween.Stop(gameObject);
        iTween.MoveTo(gameObject, iTween.Hash(   "y", 20,
                                                     "time", (0.8f / 2.0f),
                                                     "delay", 0f,
                                                      "isLocal", true) );

        // iTween calls onupdate by method name with each tweened value, so renaming
        // updataLabelAlpha breaks the fade.
        Hashtable iTweenHash = iTween.Hash("from", 1.0f, // 現在z値
                                    "to", 0.0f, // 目標z値
                                    "time", (0.8f / 2.0f), // アニメーション時間
                                    "onupdate", "updataLabelAlpha", // Tweenアニメ
                                    "easeType", iTween.EaseType.easeOutSine,
                                    "delay", 0.2f
                                    ); // アニメーションオプションHash化

        // Zよる重ね合わせ表示順序でアルファ値変化をつける
        iTween.ValueTo(gameObject, iTweenHash);

        // バトル開始チュートリアル時のみここで遷移、以後は解体
        if (!paramManager.root.questTutorialFinished)
            Invoke("FadeRecoveryTxt", 3.0f);
    }
    private void updataLabelAlpha(float val) {
        recoveryTxtLabel.alpha = val;
    }

    // HP回復テキストフェード処理
    private void FadeRecoveryTxt() {
        // バトル開始チュートリアル開始
        if (paramManager.root.tutorial.stepId == 19)
            stateManager.ShowTutorialPanel20(); // 20: 敵撃破報酬チュートリアル開始
    }

    /// <summary>
    /// Initialize restores the label reference, but the two managers must be reassigned before
    /// ShowRecoveryTxt can be used again.
    /// </summary>
    public void Destroy()
    {
        stateManager = null;
        paramManager = null;
        recoveryTxtLabel = null;

    }


	// Use this for initialization
	void Start()
    {

    }

    
    
	
}

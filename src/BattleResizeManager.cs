/*
 * Shifts battle UI objects vertically by gameManager.resizeOffsetY once the game manager has
 * computed it. It also enlarges the samurai on tall screens and stretches the warning bar to fill
 * the extra height. Each shift is added to the object's current local y, so a second Resize would
 * move everything again.
 */
using UnityEngine;

public class BattleResizeManager : MonoBehaviour {


	public GameManager gameManager;


	public GameObject panelBG;
	public GameObject panel;
	public GameObject panelUI;
	
	public GameObject BattleHeaderComponent;
	
	public GameObject samurai;
	
	public GameObject battleCount;
	public GameObject message;
	public GameObject warning;
	public UISprite warning_black;
	public GameObject warning_text;
	
	public GameObject BattleEffect;
	public GameObject UAEffect;
	
	public GameObject gameclear;
	public GameObject gameover;
	
	
	public void Initialize () {
		Resize();
	}
	
	
	void Resize(){
		
		print("              @@ offset  " + gameManager.resizeOffsetY);
		
		float height = Screen.height;
		float width = Screen.width;
		
		float rate = height/width;
		
		// A 640×1136 screen gives 1136/640 = 1.775 and gets the 1.2 scale. A 640×960 screen gives
		// 1.5 and keeps its scale.
		if(rate >= 1.775f){
			samurai.transform.localScale = new Vector3(1.2f,1.2f,1f);
		}
		
		
		
		float offsetHeaderY = 0f;
		float offsetFooterY = 0f;
		
		
		offsetHeaderY = 0;
		offsetFooterY = -1f;
		
		// The header moves by twice the offset, in the opposite direction to the panels. An offset
		// of 20 lowers the header by 40.
		float boardY = gameManager.resizeOffsetY * 2 + offsetHeaderY;
		float boardY21 = gameManager.resizeOffsetY * 2;
		
		

		panelBG.transform.localPosition = new Vector3(panelBG.transform.localPosition.x, panelBG.transform.localPosition.y + gameManager.resizeOffsetY,0);
		panel.transform.localPosition = new Vector3(panel.transform.localPosition.x, panel.transform.localPosition.y + gameManager.resizeOffsetY,0);
		
		panelUI.transform.localPosition = new Vector3(panelUI.transform.localPosition.x, panelUI.transform.localPosition.y + gameManager.resizeOffsetY,0);
		
		// ヘッダー
		BattleHeaderComponent.transform.localPosition = new Vector3(BattleHeaderComponent.transform.localPosition.x, BattleHeaderComponent.transform.localPosition.y - boardY,0);
		
		
		// The battle count, warning text and game-clear objects move against the offset. The
		// panels and effects move with it.
		battleCount.transform.localPosition = new Vector3(battleCount.transform.localPosition.x, battleCount.transform.localPosition.y - gameManager.resizeOffsetY,0);
		
		BattleEffect.transform.localPosition = new Vector3(BattleEffect.transform.localPosition.x, BattleEffect.transform.localPosition.y + gameManager.resizeOffsetY,0);
		UAEffect.transform.localPosition = new Vector3(UAEffect.transform.localPosition.x, UAEffect.transform.localPosition.y +  gameManager.resizeOffsetY,0);
		
		
		warning_text.transform.localPosition = new Vector3(warning_text.transform.localPosition.x, warning_text.transform.localPosition.y - gameManager.resizeOffsetY,0);
		
		gameclear.transform.localPosition = new Vector3(gameclear.transform.localPosition.x, gameclear.transform.localPosition.y - gameManager.resizeOffsetY,0);
		
		// With offset −50 and offsetFooterY −1, bar = (50 + 1)/100 + 1 = 1.51, so the warning is
		// scaled to 1.51 vertically.
		float bar = (gameManager.resizeOffsetY * -1 -offsetFooterY)/100f +1;
		warning.transform.localScale = new Vector3(1.1f,(float)bar ,1);
		
	}
	
	
	
	
	
	
	
	
	void Awake () {
		
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// Releases every scene reference, so Resize cannot run after this.
	/// </summary>
	public void Destroy(){
		
		gameManager = null;

		panelBG=null;
		panel=null;
		panelUI=null;
		BattleHeaderComponent=null;
		battleCount=null;
		message=null;
		warning_black=null;
		
		samurai=null;
		
		BattleEffect=null;
		UAEffect=null;
		warning=null;
		warning_text=null;
		gameclear=null;
		gameover=null;
	}
	
}

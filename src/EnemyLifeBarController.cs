/*
 * Runs an enemy health display. The slider width is the fraction life/maxlife of 87 units, the bar
 * and drop sprites are chosen by attack type, up to three status icons are shown, and there is a
 * two-digit countdown. SetLifeValue and SetMaxLifeValue store a value and call render, which hides
 * the whole node and the counter once life reaches 0. isCounterVisibleLog records whether the
 * counter sprites are currently shown, so ShowCounter and HideCounter act only on a change of
 * state. Destroy clears references and then destroys both the GameObject and this component.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyLifeBarController : MonoBehaviour 
{
	public GameObject node;
	public UISprite slider;
	public UISprite	numSprite1;
	public UISprite	numSprite2;
	
	public List<UISprite> icons;
	
	public UISprite	ato;
	public UISprite	cover;
	public UISprite	ibase;
	public UISprite	drop;
	public UISprite base_name;
	public UILabel label_name;

	private int countervalue = 0;
	
	public bool isCounterVisible = true;
	/// <summary>
	/// Tracks what is actually on screen, while isCounterVisible is the external switch that allows
	/// showing at all.
	/// </summary>
	private bool isCounterVisibleLog = true;
	
	private float scale0 = 87f;
	
	public int life = 100;
	public int maxlife = 100;
	
	/// <summary>
	/// Keeps only entries whose icon type is not None and whose turn is above 0, then shows the
	/// first three with sprite "ua_" plus the icon type. The icons list must hold at least as many
	/// entries as are shown.
	/// </summary>
	public void UpdateIcon(List<EnhancementData> x)
	{
		int n = x.Count;
		List<EnhancementData> a = new List<EnhancementData>();
		for(int i=0;i<n;i++){
            if (x[i].iconType == DefineMasterData.BattleIcon.None) {
            	 continue;
			}
			if(x[i].turn > 0){
				a.Add(x[i]);
			}
		}
		n = a.Count;
		if(n > 3){
			n = 3;
		}
		for(int i=0;i<n;i++){
			Util.Active(icons[i].gameObject, true);
			icons[i].spriteName = "ua_"+a[i].iconType;
		}
		if(n <icons.Count){
			// Walks from the last icon down to index a.Count, hiding each one, so slots past the
			// filtered entries go dark.
			for(int i=icons.Count-1;i>a.Count-1;i--){
				Util.Active(icons[i].gameObject, false);
			}
		}
	}
	
	public void Initialize()
	{
		int n = icons.Count;
		for(int i=0;i<n;i++){
			Util.Active(icons[i].gameObject, false);
		}
	}
	
	public void SetDropColor(string x)
	{
	}
	
	public void SetBossName(string x)
	{
		label_name.text = x;
		// The 0.05 s delay lets the label take its new width before UpdateNameBase sizes the
		// backing sprite from it.
		base.Invoke("UpdateNameBase",0.05f);
	}
	
	private void UpdateNameBase()
	{
		// For a label 200 units wide, the base becomes 200*0.35 + 6 = 76.
		base_name.width = (int)(label_name.width*0.35f) + 6;
	}
	
	public void SetEnemyData(QuestEnemyData data)
	{
		// 名前表示
		SetBossName(data.name);
		
		// gaugeColor
		// ゲージ色決め
		int giatk = data.atkTypeId;
		drop.spriteName = DeckMasterDataSkill.GetDropSpriteNameFromInt(giatk);
		// Ids 1 to 4 pick a bar sprite. Any other id leaves the slider's previous sprite, although
		// the drop sprite is always set.
		if(giatk == 1){
			// 斬
			slider.spriteName = "enemy_bar_zan";
		}
		else if(giatk == 2){
			// 突
			slider.spriteName = "enemy_bar_totsu";
		}
		else if(giatk == 3){
			// 斎
			slider.spriteName = "enemy_bar_sai";
		}
		else if(giatk == 4){
			// 撃
			slider.spriteName = "enemy_bar_geki";
		}		
	}
	
	public void  Hide()
	{
		Util.Active(node.gameObject, false);
	}
	
	public void  Show()
	{
		Util.Active(node.gameObject, true);
	}
	
	public void SetMaxLifeValue(int x)
	{
		maxlife = x;
		render();
	}
	
	public void SetLifeValue(int x)
	{
		if(x > maxlife){
			x = maxlife;
		}
		if(x < 0){
			x = 0;
		}
		life = x;

		render();
	}
	
	public int GetLifeValue()
	{
		return life;
	}
	
	public int GetMaxLifeValue()
	{
		return maxlife;
	}

	public void render()
	{
		// The node is switched on before the life check, so a positive life brings back a bar that
		// a zero life hid earlier.
		node.SetActive(true);
		// 比のまま処理する
		double r = (double)life / (double)maxlife;
		double w = r * scale0;
		slider.width = (int)w;
		slider.height = 8;
		
		if(life <= 0){
			node.SetActive(false);
			HideCounter();
		}
		else{
			ShowCounter();
		}
	
	}
	
	public void ShowCounter()
	{
		// Shows only numSprite1 and ato. The visibility of numSprite2 is handled by
		// SetCounterValue.
		if(this.isCounterVisible
		&& !this.isCounterVisibleLog&&countervalue>0){
			this.numSprite1.gameObject.SetActive(true);
			this.ato.gameObject.SetActive(true);
			this.isCounterVisibleLog = true;
		}
	}
	
	public void HideCounter()
	{
		if(this.isCounterVisibleLog){
			this.numSprite1.gameObject.SetActive(false);
			this.ato.gameObject.SetActive(false);
			this.isCounterVisibleLog = false;
		}
	}
	
	public void SetCounterValue(int x)
	{
		if(x < 0){
			x = 0;
		}
		// 適当に最大99とする
		else if(x > 99){
			x = 99;
		}
		
		countervalue = x;
		if(x < 10){
			numSprite1.spriteName = "ato_"+x;
			Util.Active(numSprite2.gameObject, false);
		}
		else{
			numSprite2.spriteName = "ato_"+x%10;
			Util.Active(numSprite2.gameObject, true);
			numSprite1.spriteName = "ato_"+x/10;
		}
		
		if(x <= 0){
			HideCounter();
		}
		else{
			ShowCounter();
		}
	}
	
	public int GetCounterValue()
	{
		return countervalue;
	}
	
	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}
	public void Destroy()
	{
		node = null;
		slider = null;
		numSprite1 = null;
		numSprite2 = null;
		
		ato = null;
		cover = null;
		ibase = null;
		drop = null;
		base_name = null;
		label_name = null;
		
		// Destroys the whole GameObject as well as this component, so the bar must not be used
		// after this call.
		UnityEngine.GameObject.Destroy(gameObject);
		UnityEngine.GameObject.Destroy(this);

	}
}

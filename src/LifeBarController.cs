/*
 * Runs the player life bar. Two five-digit sprite rows show the maximum (numA) and current (numB)
 * life, and a foreground bar's width is life/maxlife of 217 units, coloured red below a third.
 * Initialize sets both values, finds the RootManager, starts SetKaoAtlas to set the face icon and
 * name sprite, writes the leader weapon's name, hides the speech bubble and lays out the unit art
 * icons. ShowSerif shows the speech bubble for a given number of seconds and then resizes it once
 * the label has taken its text. OnClickLifeBar passes taps on to GameViewController.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LifeBarController : MonoBehaviour 
{
	public UISprite bg;
	public UISprite fg;
	public UISprite slash;
	
	public UISprite numA0;
	public UISprite numA1;
	public UISprite numA2;
	public UISprite numA3;
	public UISprite numA4;
	
	public UISprite numB0;
	public UISprite numB1;
	public UISprite numB2;
	public UISprite numB3;
	public UISprite numB4;
	
	public UISprite kao;
	public UISprite name_arashi;
	/// <summary>
	/// Icons are positioned and reset by Initialize, and each shows itself only while its count is
	/// positive.
	/// </summary>
	public List<UnitArtIconController> uaicons = new List<UnitArtIconController>();
	
	public UILabel label_name;
	public UILabel label_serif;
	public UISprite fukidasi;
	
	/// <summary>
	/// The full bar width in units, reached when life equals maxlife.
	/// </summary>
	private float scale0 = 217f;
	private int life = 100;
	private int maxlife = 100;
	
	RootManager root;
	
	public bool initialized = false;
	
	public void  ShowSerif(string t, float s)
	{
		// 表示
		this.label_serif.gameObject.SetActive(true);
		this.fukidasi.gameObject.SetActive(true);
		// Schedules HideSerif after s seconds, so the bubble closes by itself.
		Invoke("HideSerif",s);
		
		// テキスト変更
		this.label_serif.text = t;
		
		// テキスト更新後に調整する
		Invoke("UpdateSerifTextBack",0.01333f);
	}
	
	void  UpdateSerifTextBack()
	{
		// The expression width*0.5*2 equals the label width, then 45 is added as padding. A label
		// 100 units wide gives a bubble 145 units wide.
		fukidasi.width = (int)(label_serif.width * 0.5f * 2f) + 25 + 20;
	}
	
	public void  HideSerif()
	{
		this.fukidasi.gameObject.SetActive(false);
		this.label_serif.gameObject.SetActive(false);
	}
	
	// Use this for initialization
	public void Initialize()
	{
		initialized = true;
		// The maximum must be set before the current value, because SetLifeValue clamps to
		// maxlife.
		SetMaxLifeValue(maxlife);
		SetLifeValue(maxlife);
		
		// カオアイコンをセットする
		RootManager root = GameObject.Find("RootManager").GetComponent<RootManager>();
		// Without a RootManager component, the method returns before the face icon, name, bubble
		// and icon layout are set up.
		if(root==null){
			return;
		}

		// 新：カオアイコンと小隊名に適用
		StartCoroutine(SetKaoAtlas());
		
		// ロード完了後が望ましい
		DeckData deckdata = root.data.deckList.GetCurrentDeckData();
		WeaponPocketData leadprofile = root.data.weaponPocketList.GetWeaponPocketDataById(deckdata.leaderWeaponPocketId);
		WeaponData leadweapon = root.masterData.weapon.GetWeaponDataById(leadprofile.weaponId);
		label_name.text = leadweapon.name;

		
		HideSerif();
		
		print("ユニットスキルのアイコン位置初期化");
		int n = uaicons.Count;
		for(int i=0;i<n;i++){
			// Icons are placed 23 units apart going left, so index 2 sits at x = -46. Setting
			// count to 0 hides each icon through its setter.
			uaicons[i].transform.localPosition = new Vector3(-23*i,0,0);
			uaicons[i].count = 0;
		}
	}
	
	public void OnClickLifeBar()
	{
		GameObject o = GameObject.Find("GameViewController");
		if(o){
			GameViewController g = o.GetComponent<GameViewController>();
			g.ShowFloatLeaderTap();
		}
	}

	/// <summary>
	/// All of the work runs in the first step before yield return null. The name sprite depends on
	/// charId (1 gives ARASHI, anything else gives FUBUKI), and the face icon is set only when both
	/// the pocket and its weapon are found.
	/// </summary>
	private IEnumerator SetKaoAtlas()
    {
		if(!DeckMasterDataManagerProxy.initialized){
			DeckMasterDataManagerProxy.Initialize();
		}
		
		// ロード完了後が望ましい
		RootManager root = GameObject.Find("RootManager").GetComponent<RootManager>();
		if(root.data.profile.charId == 1){
			name_arashi.spriteName = "life_name_ARASHI";
		}
		else{
			name_arashi.spriteName = "life_name_FUBUKI";
		}
		
		DeckData deckdata = root.data.deckList.GetCurrentDeckData();
		WeaponPocketData leadprofile = root.data.weaponPocketList.GetWeaponPocketDataById(deckdata.leaderWeaponPocketId);
		
		if(leadprofile!=null){
			WeaponData leadweapon = root.masterData.weapon.GetWeaponDataById(leadprofile.weaponId);
			if(leadweapon!=null){
				IconManager.SetIconAt(kao, leadweapon.id, false);
			}
		}
		yield return null;
	}

	public void  Hide()
	{
		// Hides the background, bar, slash, all ten digits and the face. The name sprite, labels
		// and bubble are left as they are.
		bool useFlag = false;
		bg.gameObject.SetActive(useFlag);
		fg.gameObject.SetActive(useFlag);
		slash.gameObject.SetActive(useFlag);
		numA0.gameObject.SetActive(useFlag);
		numA1.gameObject.SetActive(useFlag);
		numA2.gameObject.SetActive(useFlag);
		numA3.gameObject.SetActive(useFlag);
		numA4.gameObject.SetActive(useFlag);
		numB0.gameObject.SetActive(useFlag);
		numB1.gameObject.SetActive(useFlag);
		numB2.gameObject.SetActive(useFlag);
		numB3.gameObject.SetActive(useFlag);
		numB4.gameObject.SetActive(useFlag);
		kao.gameObject.SetActive(useFlag);

	}
	
	public void  Show()
	{
		bool useFlag = true;
		bg.gameObject.SetActive(useFlag);
		fg.gameObject.SetActive(useFlag);
		slash.gameObject.SetActive(useFlag);
		numA0.gameObject.SetActive(useFlag);
		numA1.gameObject.SetActive(useFlag);
		numA2.gameObject.SetActive(useFlag);
		numA3.gameObject.SetActive(useFlag);
		numA4.gameObject.SetActive(useFlag);
		numB0.gameObject.SetActive(useFlag);
		numB1.gameObject.SetActive(useFlag);
		numB2.gameObject.SetActive(useFlag);
		numB3.gameObject.SetActive(useFlag);
		numB4.gameObject.SetActive(useFlag);
		kao.gameObject.SetActive(useFlag);
	}
	
	public void SetMaxLifeValue(int x)
	{
		// Fills numA0 (ones) up to numA4 (ten-thousands) and pads the higher places with
		// "lifenum_0", choosing the branch by digit count.
		if(x < 10){
			numA0.spriteName = "lifenum_"+x;
			numA1.spriteName = "lifenum_0";
			numA2.spriteName = "lifenum_0";
			numA3.spriteName = "lifenum_0";
			numA4.spriteName = "lifenum_0";
		}
		else if(x < 100){
			int ue = Mathf.FloorToInt(x/10);
			int shita = x % 10;
			numA0.spriteName = "lifenum_"+shita;
			numA1.spriteName = "lifenum_"+ue;
			numA2.spriteName = "lifenum_0";
			numA3.spriteName = "lifenum_0";
			numA4.spriteName = "lifenum_0";
		}
		else if(x < 1000){
			// For 305, w is 3, m is 5, ureva is 0, m is 5 and shimoshimo is 5, giving the digits
			// 5, 0, 3, 0, 0.
			int w = Mathf.FloorToInt(x/100);
			int m = x - w*100;
			int ureva = Mathf.FloorToInt(m/10);
			m = x - w*100 - ureva*10;
			int shimoshimo = m % 10;
			numA0.spriteName = "lifenum_"+shimoshimo;
			numA1.spriteName = "lifenum_"+ureva;
			numA2.spriteName = "lifenum_"+w;
			numA3.spriteName = "lifenum_0";
			numA4.spriteName = "lifenum_0";
		}
		else if(x < 10000){
			// For 1234, h is 1, tens is 234, w is 2, then tens is 34, ue is 3, then tens is 4 and
			// shita is 4. So numA0 to numA4 read 4, 3, 2, 1, 0.
			int h = Mathf.FloorToInt(x/1000);
			int tens = x - h*1000;
			int w = Mathf.FloorToInt(tens/100);
			tens = tens - w*100;
			int ue = Mathf.FloorToInt(tens/10);
			tens = tens - ue*10;
			int shita = tens % 10;
			numA0.spriteName = "lifenum_"+shita;
			numA1.spriteName = "lifenum_"+ue;
			numA2.spriteName = "lifenum_"+w;
			numA3.spriteName = "lifenum_"+h;
			numA4.spriteName = "lifenum_0";
		}
		else{
			// Values above five digits are capped, and the cap is also what gets stored in
			// maxlife.
			if(x > 99999){
				x = 99999;
			}
			// For 56789, mannpatsu is 5, h is 6789, tens is 6, m is 789, w is 7, then m is 89, ue
			// is 8, m is 9 and shita is 9.
			int mannpatsu = Mathf.FloorToInt(x/10000);
			int h = x - mannpatsu*10000;
			int tens = Mathf.FloorToInt(h/1000);
			int m = h - tens*1000;
			int w = Mathf.FloorToInt(m/100);
			m = m - w*100;
			int ue = Mathf.FloorToInt(m/10);
			m = m - ue*10;
			int shita = m % 10;
			numA0.spriteName = "lifenum_"+shita;
			numA1.spriteName = "lifenum_"+ue;
			numA2.spriteName = "lifenum_"+w;
			numA3.spriteName = "lifenum_"+tens;
			numA4.spriteName = "lifenum_"+mannpatsu;
		}
		maxlife = x;
		render();
	}
	

	public void  SetLifeValue(int x)
	{
		// Clamping to maxlife first keeps the current value from having more digits than the
		// maximum.
		if(x > maxlife){
			x = maxlife;
		}
		if(x < 0){
			x = 0;
		}

		// Uses the same digit split as SetMaxLifeValue, but writes into the numB row.
		if(x < 10){
			numB0.spriteName = "lifenum_"+x;
			numB1.spriteName = "lifenum_0";
			numB2.spriteName = "lifenum_0";
			numB3.spriteName = "lifenum_0";
			numB4.spriteName = "lifenum_0";
		}
		else if(x < 100){
			int ue = Mathf.FloorToInt(x/10);
			int shita = x % 10;
			numB0.spriteName = "lifenum_"+shita;
			numB1.spriteName = "lifenum_"+ue;
			numB2.spriteName = "lifenum_0";
			numB3.spriteName = "lifenum_0";
			numB4.spriteName = "lifenum_0";
		}
		else if(x < 1000){
			int w = Mathf.FloorToInt(x/100);
			int m = x - w*100;
			int ureva = Mathf.FloorToInt(m/10);
			m = x - w*100 - ureva*10;
			int shimoshimo = m % 10;
			numB0.spriteName = "lifenum_"+shimoshimo;
			numB1.spriteName = "lifenum_"+ureva;
			numB2.spriteName = "lifenum_"+w;
			numB3.spriteName = "lifenum_0";
			numB4.spriteName = "lifenum_0";
		}
		else if(x < 10000){
			int h = Mathf.FloorToInt(x/1000);
			int tens = x - h*1000;
			int w = Mathf.FloorToInt(tens/100);
			tens = tens - w*100;
			int ue = Mathf.FloorToInt(tens/10);
			tens = tens - ue*10;
			int shita = tens % 10;
			numB0.spriteName = "lifenum_"+shita;
			numB1.spriteName = "lifenum_"+ue;
			numB2.spriteName = "lifenum_"+w;
			numB3.spriteName = "lifenum_"+h;
			numB4.spriteName = "lifenum_0";
		}
		else{
			if(x > 99999){
				x = 99999;
			}
			int mannpatsu = Mathf.FloorToInt(x/10000);
			int h = x - mannpatsu*10000;
			int tens = Mathf.FloorToInt(h/1000);
			int m = h - tens*1000;
			int w = Mathf.FloorToInt(m/100);
			m = m - w*100;
			int ue = Mathf.FloorToInt(m/10);
			m = m - ue*10;
			int shita = m % 10;
			numB0.spriteName = "lifenum_"+shita;
			numB1.spriteName = "lifenum_"+ue;
			numB2.spriteName = "lifenum_"+w;
			numB3.spriteName = "lifenum_"+tens;
			numB4.spriteName = "lifenum_"+mannpatsu;
		}
		life = x;
		
		float r = (float)life / (float)maxlife;
		// With maxlife 100, a life of 33 gives 0.33 and turns the bar red, while 34 stays blue.
		if(r < 0.333f){
			fg .spriteName = "lifebar_red";
		}
		else{
			fg .spriteName = "lifebar_blue";
		}	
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
		// 比のまま処理する
		float r = (float)life / (float)maxlife;
		float w = r * scale0;
		fg.width = (int)w;
		fg.height = 6;
	}
	
	// Use this for initialization
	void  Start()
	{
		
	}
	
	// Update is called once per frame
	void  Update()
	{

	}
	
	public void Destroy()
	{
		// The uaicons list and the uaicons themselves are not cleared here.
		bg = null;
		fg = null;
		slash = null;
		
		numA0 = null;
		numA1 = null;
		numA2 = null;
		numA3 = null;
		numA4 = null;
		
		numB0 = null;
		numB1 = null;
		numB2 = null;
		numB3 = null;
		numB4 = null;
		
		kao = null;
		name_arashi = null;
		
		label_name = null;
		label_serif = null;
		fukidasi = null;

	}
}

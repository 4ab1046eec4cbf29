/*
 * Drives a battle header display: a root node shown and hidden as a whole, a treasure count drawn
 * as two digit sprites, a coin count label, and four point labels. Each property setter stores its
 * value and refreshes its view at once, so views only stay in step when values go through the
 * properties rather than the backing fields. Start calls Initialize, which resets treasure and
 * coin through their setters, sets the zokusei sprite's visibility from a stored flag and resets
 * the debug labels. Destroy drops many sprite and label references, so takara and coin must not be
 * set after it.
 */
using UnityEngine;

public class BattleHeaderController : MonoBehaviour 
{
	public GameObject node;
	
	public UISprite t0;
	public UISprite t1;
	
	public UISprite c1;
	public UISprite c2;
	public UISprite c3;
	public UISprite c4;

	public UISprite c5;
	public UISprite c6;
	public UISprite c7;
	public UISprite c8;	
	public UISprite c9;
	
	public UISprite dot_1;
	public UISprite dot_2;
	
	public UISprite coinbase;
	public UISprite takarabase;
	
	public UISprite zokusei;
	
	public UILabel label_num_coin;

	public UILabel zanpoint;
	public UILabel totsupoint;
	public UILabel saipoint;
	public UILabel gekipoint;

	public UISprite zanicon;
	public UISprite totsuicon;
	public UISprite saiicon;
	public UISprite gekiicon;
	public GameObject debugPanel;
	public UILabel debugNormalRate_label;
	public UILabel debugPlusRate_label;

    public UnitArtComponent unitartcomponent;

	public void Initialize()
	{
		takara = 0;
		coin = 0;
		
		zokusei.gameObject.SetActive(true);
		
		// A stored value of 0 hides the zokusei sprite and any other value shows it.
		int hyouji = EncryptedPlayerPrefs.GetInt("ZokuseiVisibleKey");
		if(hyouji == 0){
			zokusei.gameObject.SetActive(false);
		}
		else{
			zokusei.gameObject.SetActive(true);
		}
		
		debugNormalRate_label.text = "1";
		debugPlusRate_label.text = "3";
		debugPanel.SetActive(false);
	}
	
	public void  Show()
	{
		Debug.Log(" バトルヘッダー表示 !!! ");
		node.gameObject.SetActive(true);

	}
	
	public void  Hide()
	{
		node.gameObject.SetActive(false);
	}

	private int _takara = 0;
	public int takara
	{
		get{return _takara;}
		// The tens sprite t1 is hidden first and shown again only above 9, and negative values are
		// clamped to 0. For example, 37 sets t1 to "takaranum_3" and t0 to "takaranum_7", while -5
		// stores 0 and shows only "takaranum_0".
		set
		{
			_takara = value;
			t1.gameObject.SetActive(false);
			if(_takara > 9){
				t1.gameObject.SetActive(true);
				t1.spriteName = "takaranum_" + _takara/10;
			}
			else if(_takara < 0){
				_takara = 0;
			}
			t0.spriteName = "takaranum_" + _takara%10;
		}
	}
	
	private int _coin = 0;
	public int coin
	{
		get{return _coin;}
		set
		{
			_coin = value;
			// The "#,0" format adds group separators and no decimals, so 12345 shows as "12,345"
			// with the separator of the current culture.
			label_num_coin.text = _coin.ToString("#,0");
		}
	}
	
	private int _score = 0;
	public int score
	{
		get{return _score;}
		// score only stores the value and refreshes no view.
		set
		{
			_score = value;
		}

	}
	
	private int _zanpointnum = 0;
	public int zanpointnum
	{
		get{return _zanpointnum;}
		set
		{
			_zanpointnum = value;
			// The label shows NumberUtil.StepDegits of the value with argument 2, not the raw
			// number. The other three point setters follow the same pattern.
			zanpoint.text = NumberUtil.StepDegits(_zanpointnum, 2).ToString();
		}
	}
	
	private int _totsupointnum = 0;
    public int totsupointnum
	{
		get{return _totsupointnum;}
		set
		{
			_totsupointnum = value;
			totsupoint.text = NumberUtil.StepDegits(_totsupointnum, 2).ToString();
		}
	}
	
	private int _saipointnum = 0;
    public int saipointnum
	{
		get{return _saipointnum;}
		set
		{
			_saipointnum = value;
			saipoint.text = NumberUtil.StepDegits(_saipointnum, 2).ToString();
		}
	}
	
	private int _gekipointnum = 0;
    public int gekipointnum
	{
		get{return _gekipointnum;}
		set
		{
			_gekipointnum = value;
			gekipoint.text = NumberUtil.StepDegits(_gekipointnum, 2).ToString();
		}
	}

	// Use this for initialization
	void Start()
	{
		Initialize();
	}
	
	/// <summary>
	/// Writes the raw counts straight into the four labels and leaves the backing fields untouched.
	/// Afterwards the getters still return the older values, and the next setter call replaces this
	/// text.
	/// </summary>
	public void SetPuzzleCount(int addzancount, int addtotsucount, int addsaicount, int addgekicount)
	{
		zanpoint.text = addzancount.ToString();
		totsupoint.text = addtotsucount.ToString();
		saipoint.text = addsaicount.ToString();
		gekipoint.text = addgekicount.ToString();
		
	}
	
	public void Destroy()
	{
		node = null;
		
		t0 = null;
		c1 = null;
		c2 = null;
		c3 = null;
		c4 = null;

		c5 = null;
		c6 = null;
		c7 = null;
		c8 = null;
		c9 = null;
		
		dot_1 = null;
		dot_2 = null;
		
		coinbase = null;
		takarabase = null;
		
		label_num_coin = null;
	}
	
	public void debugPanelAppear()
	{
		
	}
	
	private void debugPanelDisAppear()
	{
		
	}
}

/*
 * Fills one deck-slot panel from the player's weapon pocket data. It shows the weapon icon, skill
 * name, description, required puzzle counts and recharge turns, or a placeholder layout when no
 * pocket matches the id. move slides the panel vertically, and only panel 0 runs the completion
 * callback. SetActivePanel and SetDeActivePanel switch the icon between colour and grayscale and
 * swap the skill sprites for their _off versions.
 */
using UnityEngine;

public class UnitArtPanel : MonoBehaviour {

	public GrayScaleIconSpriteController deckicon;

    public UILabel artname;
    public UILabel artdiscription;
    public UILabel zanpoint;
    public UILabel totsupoint;
    public UILabel saipoint;
    public UILabel gekipoint;
    public UILabel rechargeturn;

	public UISprite zanicon;
	public UISprite totsuicon;
	public UISprite saiicon;
	public UISprite gekiicon;
	public UISprite rechargeturntext;
	public UISprite nodeckIcon;
	public UISprite nodeckrechargeturn;

	private int m_rechargeturnnum;
	
	public RootManager root;
	public int panelindex;
	public int weaponid;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

	public string pocketid {
		get;
		set;
	}

	/// <summary>
	/// This property is set-only and writes straight to the label. The same label is also written
	/// directly in Initialize.
	/// </summary>
	public int rechargeturnnum {
		set{ 
			this.m_rechargeturnnum = value;
			this.rechargeturn.text = this.m_rechargeturnnum.ToString ();
		}
	}


	public void Initialize( int index ,string pocketid ) {

		// This needs a scene object named RootManager, whose data and masterData supply the pocket
		// and weapon records.
		root = GameObject.Find ("RootManager").GetComponent<RootManager>();

		panelindex = index;
		this.pocketid = pocketid;

		WeaponPocketData pktdata = root.data.weaponPocketList.GetWeaponPocketDataById (
			this.pocketid
		);

		// If no pocket matches the id, the else branch builds the empty-slot layout.
		if(pktdata != null){

			weaponid = pktdata.weaponId;

			WeaponData wpndata = root.masterData.weapon.GetWeaponDataById (
				pktdata.weaponId
			);

			Debug.Log(" -- deckicon -- " + deckicon );
			deckicon.SetIconAt( wpndata.id );

			UnitArtData unitartdata = pktdata.unitArtData;

			if( unitartdata != null ){

				Debug.Log (" 技名 = " + unitartdata.name );
				Debug.Log (" 説明 = " + unitartdata.description );
				Debug.Log (" 必要斬パズル数 = " + unitartdata.needZanPt );
				Debug.Log (" 必要突パズル数 = " + unitartdata.needTotsuPt );
				Debug.Log (" 必要砕パズル数 = " + unitartdata.needSaiPt );
				Debug.Log (" 必要撃パズル数 = " + unitartdata.needGekiPt );

				// Names of 15 or more characters are cut to their first 14 plus an ellipsis, so a
				// 20-character name is shown as 15 characters.
				if(unitartdata.name.Length < 15){
					artname.text = unitartdata.name;
				}else{
					artname.text = unitartdata.name.Substring(0, 14) + "…";
				}

				artdiscription.text = unitartdata.description;
				rechargeturn.text = unitartdata.rechargeTurn.ToString();
				zanpoint.text = (NumberUtil.StepDegits ((int)unitartdata.needZanPt,2)).ToString();
				totsupoint.text = (NumberUtil.StepDegits ((int)unitartdata.needTotsuPt,2)).ToString();
				saipoint.text = (NumberUtil.StepDegits ((int)unitartdata.needSaiPt,2)).ToString();
				gekipoint.text = (NumberUtil.StepDegits ((int)unitartdata.needGekiPt,2)).ToString();

			}else{
				artname.text = "なし";
				artdiscription.text = string.Empty;
				zanpoint.text = (NumberUtil.StepDegits (0,2)).ToString();
				totsupoint.text = (NumberUtil.StepDegits (0,2)).ToString();
				saipoint.text = (NumberUtil.StepDegits (0,2)).ToString();
				gekipoint.text = (NumberUtil.StepDegits (0,2)).ToString();
				rechargeturn.text = "0";
			}

			// With a pocket, the recharge count is shown and the no-deck markers are hidden, and
			// the else branch does the reverse.
			this.nodeckIcon.gameObject.SetActive (false);
			this.nodeckrechargeturn.gameObject.SetActive (false);
			this.rechargeturntext.gameObject.SetActive (true);
			this.rechargeturn.gameObject.SetActive (true);

		}else{

			this.deckicon.alpha = 0.0f;
			artname.text = string.Empty;
			// The [rrggbb] prefixes are NGUI colour markup inside label text.
			artdiscription.text = "[d6d6d6]精霊をセットしてください。";
			zanpoint.text = "[f7f5f3]00";
			totsupoint.text = "[f7f5f3]00";
			saipoint.text = "[f7f5f3]00";
			gekipoint.text = "[f7f5f3]00";
			// The empty slot uses the nodeck sprites. SetActivePanel and SetDeActivePanel replace
			// these if they are called later.
			zanicon.spriteName = "nodeck_zan_icon";
			totsuicon.spriteName = "nodeck_totsu_icon";
			saiicon.spriteName = "nodeck_sai_icon";
			gekiicon.spriteName = "nodeck_geki_icon";
			zanpoint.effectColor = new Color(0.9f, 0.9f, 0.9f);
			totsupoint.effectColor = new Color(0.9f, 0.9f, 0.9f);
			saipoint.effectColor = new Color(0.9f, 0.9f, 0.9f);
			gekipoint.effectColor = new Color(0.9f, 0.9f, 0.9f);

			this.nodeckIcon.gameObject.SetActive (true);
			this.nodeckrechargeturn.gameObject.SetActive (true);
			this.rechargeturntext.gameObject.SetActive (false);
			this.rechargeturn.gameObject.SetActive (false);

		}


	}


	//----------------------
	//パネル移動
	//----------------------
	public void move( float tgtY , System.Action callback = null ){

		Debug.Log(" パネル移動 No : " + panelindex + ", tgtY = " + tgtY );
		
		// The callback reaches moveComplete through iTween's oncompleteparams.
		iTween.MoveTo( this.gameObject, iTween.Hash( new object[]{
			"y", tgtY,
			"time", 0.15f,
			"delay", 0.0f,
			"easetype", iTween.EaseType.easeOutSine,
			"islocal", true,
			"oncompletetarget", this.gameObject,
			"oncomplete", "moveComplete",
			"oncompleteparams", callback
		} ));

	}

	//----------------------
	//コールバック
	//----------------------
	private void moveComplete( System.Action callback = null ){


		//アクションを行わない場合完了通知を行わない
		if( this.panelindex != 0 ){
			// When several panels call move with the same callback, only the callback of the panel
			// with index 0 runs.
			callback = null;
		}

		if(callback != null){
			callback();
		}


	}

	//-------------------------
	//アクティブパネルへ
	//-------------------------
	public void SetActivePanel(){

		Debug.Log( "パネル : カラー" );

		// Grayscale 0 gives the full-colour icon here, and SetDeActivePanel sets it to 1.
		this.deckicon.grayscale = 0.0f;

		this.zanicon.spriteName = "unitskill_zanicon";
		this.totsuicon.spriteName = "unitskill_totsuicon";
		this.saiicon.spriteName = "unitskill_saiicon";
		this.gekiicon.spriteName = "unitskill_gekiicon";

	}

	//-------------------------
	//グレースケールパネルへ
	//-------------------------
	public void SetDeActivePanel(){

		Debug.Log( "パネル : グレースケール" );
		
		this.deckicon.grayscale = 1.0f;

		Debug.Log ("グレースケールの値 = " + deckicon.grayscale);
		Debug.Log ("グレースケールiconのalpha = " + deckicon.alpha);
		Debug.Log ("グレースケールiconのgray_alpha = " + deckicon.gray.alpha);
		Debug.Log ("グレースケールiconのdepth = " + deckicon.depth);
		Debug.Log ("グレースケールiconのgray_depth = " + deckicon.gray.depth);
		Debug.Log ("グレースケールiconのsource_depth = " + deckicon.source.depth);
		
		this.zanicon.spriteName = "unitskill_zanicon_off";
		this.totsuicon.spriteName = "unitskill_totsuicon_off";
		this.saiicon.spriteName = "unitskill_saiicon_off";
		this.gekiicon.spriteName = "unitskill_gekiicon_off";

	}

}

/*
 * Holds the state shared by the result screen's handlers: the pre-quest snapshot, reward counters,
 * skip and repeat flags, and the scene objects and panel components wired in the inspector.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class GameResultViewController:ViewController
{ 
	

	//アニメーションの登録用変数
	
	public delegate void onDelegateComplete();
	public event onDelegateComplete onCompleteInitialize;
	/// <summary>
	/// Weapon ids already shown with the full reward animation this run; GetKatanaAppear checks it
	/// to catch repeats.
	/// </summary>
	private List<int> weaponhistry_list = new List<int>();

	//ここから変数追加
	UserLevelData nextuserleveldata;
	QuestAwardsData questAwardsData;
	int currentexp_num = 0;
	int currentcost_num = 0;
	int currentstamina_num = 0;
	int gettakarabox_num = 0;
	int questgetcoin = 0;
	int bonusgetcoin = 0;
	int iconapp_cnt = 0;
	/// <summary>
	/// Experience left after the current bar fill, reduced one level at a time by RestExpCountUp.
	/// </summary>
	int restExpnum = 0;//expカウント値
	int userlevel = 0;
	int baselevel = 0;
	bool levelup_isfirst = false;
	int skip_totalneednextlevelexp = 0;
	string BundleURL = null;
	string AssetName = null;

	/// <summary>
	/// False while the coin phase can be skipped and true during the experience phase.
	/// </summary>
	bool skiptype = false;
	string charactortext = null;
	bool newcardcomplete = false;

	public  GameObject resultcomponent;//アタッチされてるオブジェクトを非表示にするとき
	public GameObject QuestName;
	public GameObject CoinPanel_obj;
	public GameObject ExpPanel_obj;
	public GameObject GetKatanaPanel_obj;
	public GameObject nextbtn_obj;
	public GameObject ResultcardDetailComponent;
	public GameObject SkipBtn_obj;
	public GameObject CardDetailBtn_obj;
	public GameObject Contents_obj;
	public GameObject BtnBlock_obj;
	public GameObject mycamera_obj;



	public RootManager root;
	public QuestName questname_cs;
	public CoinPanel coinpanel_cs;
	public ExpPanel exppanel_cs;
	public KatanaPanel katanapanel_cs;
	public NextBtn nextbtn_cs;
	public ResultCardDetailComponent resultcarddetailcomponent_cs;
	public GameObject headerblack_obj;
	SsSprite targetSsSprite = null;
	SsPart sspart = null;
	public GetAnimeEffect geteffect_cs;
	public SsSprite ss_normalgetanime_cs;
	public SsSprite ss_redgetanime_cs;
	public SsSprite ss_raregetanime_cs;
	public SsSprite ss_supergetanime_cs;
	public UILabel charatext_obj;
	/// <summary>
	/// Static, so every instance shares it; viewDidLoad sets it and ObjectDestroy clears it.
	/// </summary>
	public static UIAtlas atlas_iconlist = null;

}

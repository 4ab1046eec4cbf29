/*
 * Drives a deck screen that switches among a home page, hensei, kyouka, sinka, sale and zukan
 * pages, the animation and result pages, and overlay panels for detail, history, sort and alerts.
 * Page changes go through Show, which hides the previous page after a short delay, raises the
 * fade, and about half a second later places and shows the new page and may start a tutorial.
 * Confirm buttons set numKoyukaSinkaFlag and open an alert; OnClickFloatYes reads that flag to
 * start the matching page operation and subscribes a completion handler that fills pocketBefore
 * and pocketAfter and plays the animation pages. The isFloatingNum counter records which overlay
 * is open, and several entry points refuse to act while it is nonzero. Tutorial state in
 * isPlayingTut and the shared tutorial step id steer several branches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DeckViewController : ViewController
{
	
	
	public event OnCompleteDelegate onInitCompleteEvent;
	public event OnCompleteDelegate onShowCompleteEvent;
	public event OnCompleteDelegate onHideCompleteEvent;
	
	public delegate void OnCompleteDelegate();
	
	
	/// <summary>
	/// Acts only once the screen has appeared and the quest tutorial is finished. Clearing
	/// isShowing first makes a second press return early before the scene change completes.
	/// </summary>
	public void OnBackKeyPressed()
	{
		if(!isShowing)return;
		if(!root.questTutorialFinished){return;};
		
		isShowing = false;
		fade.To(1f);
		root.navigation.PushViewController("QuestScene");
	}
	
	//ホーム戻る
	public override void backToTop()
	{	
		// Each guard returns without navigating: the current page refuses back navigation, an
		// alert is open, the fade still targets a nonzero alpha (as it does right after Show
		// raises it), or the home page 0 is already shown. Only when all pass does it go through
		// OnClickBackBtn.
		RootManager rootManager = GameObject.Find("RootManager").GetComponent<RootManager>();
		if(!currentPage.isBackKeyAcceptable){return;}
		if(rootManager.alert.isOpened){return;}
		if(fade.destAlpha > 0)return;
		if(currentpagenum == 0){return;}
		OnClickBackBtn();
	}
		
	
	/// <summary>
	/// Returns initial + growth_val × growth_rate^level × fixedRate as a float. For initial 10,
	/// growth_val 5, growth_rate 1.1, level 2 and the default fixedRate 1 the result is 10 + 5 ×
	/// 1.21 = 16.05.
	/// </summary>
	public float CalcBaseLogicValue(int growth_val, float growth_rate, int initial, int level, int fixedRate=1)
	{
		return initial + growth_val * Mathf.Pow(growth_rate, level) * fixedRate;
	}
	public static float alpha_disabled = 0.333f;
	
	/// <summary>
	/// This and the other one-line Calc lookups read a single field from the pocket found by id in
	/// root.data.weaponPocketList. The field is read without a check, so if the lookup returns null
	/// the access throws.
	/// </summary>
	public int CalcSaleValue(string pid)
	{
		return root.data.weaponPocketList.GetWeaponPocketDataById(pid).currentSalePrice;
	}
	public int CalcNextExpValue(string pid)
	{
		return root.data.weaponPocketList.GetWeaponPocketDataById(pid).currentNeedExp;
	}

	public int CalcHPValue(string pid)
	{
		return root.data.weaponPocketList.GetWeaponPocketDataById(pid).currentHp;
	}

	public int CalcAttackValue(string pid)
	{
		return root.data.weaponPocketList.GetWeaponPocketDataById(pid).currentAtk;
	}
	
	public int CalcHealValue(string pid)
	{
		return root.data.weaponPocketList.GetWeaponPocketDataById(pid).currentHeal;
	}
	
	/// <summary>
	/// During any tutorial (isPlayingTut above 0) the price is 0. Otherwise the currentAwardExp of
	/// every material id is summed and handed to the target pocket's CalcComposePrice. For example,
	/// materials worth 100 and 250 pass 350, and an empty idlist passes 0.
	/// </summary>
	public int CalcKyoukaGoldValue(string pid, string[] idlist)
	{
		if(isPlayingTut > 0){return 0;}
		int num = idlist.Length;
		int exps = 0;
		
		for(int i = 0 ; i < num ; ++i){
			
			exps += root.data.weaponPocketList.GetWeaponPocketDataById(idlist[i]).currentAwardExp;
		}
		WeaponPocketData p = DeckMasterDataManagerProxy.GetWeaponPocketData(pid);
		int comp = p.CalcComposePrice(exps);
		return comp;
	}
		
	
	public int CalcSinkaGoldValue(string pid, string[] idlist)
	{
		return root.data.weaponPocketList.GetWeaponPocketDataById(pid).evolution.price;
	}
	
	
	/// <summary>
	/// Sums CalcCostValue over idlist. An empty array gives 0, and two ids with costs 4 and 7 give
	/// 11.
	/// </summary>
	public int CalcDeckCostValue(string[] idlist)
	{
		int num = idlist.Length;
		int val = 0;
		for(int i = 0 ; i < num ; ++i){
			val += CalcCostValue(idlist[i]);
		}
		return val;
	}
	
	public int CalcCostValue(string pid)
	{
		return root.data.weaponPocketList.GetWeaponPocketDataById(pid).cost;
	}
	
	
	public List<DeckIconBtnController> iconbtns = new List<DeckIconBtnController>();
	
	public DeckIconBtnController Prefab_IconBtn;
	public DeckIconBtnAnimationController prefab_icon_animation;
	public GameObject Prefab_Sprite_LevelUp;
	public GameObject Prefab_Ef_LevelUp;
	public FadeController fade;

	/// <summary>
	/// 0 outside tutorials. isTutorial sets 1 for the quest tutorial, and Show's delayed callback
	/// sets 3 or 4 for the kyouka or sinka tutorial. A positive value blocks back, sort, detail and
	/// favorite input.
	/// </summary>
	public int isPlayingTut = 0;
	public int tut_step = 0;

	public DeckPageViewController currentPage;
	public DeckPageViewController lastPage;
	/// <summary>
	/// Page index last passed to Show, -1 until the first call. 0 is home, 1 and 2 hensei, 3
	/// kyouka, 4 sinka, 5 sale, 6 and 8 the animation pages, 7 and 9 the result pages, and 10
	/// zukan.
	/// </summary>
	public int currentpagenum = -1;
	
	/// <summary>
	/// Overlay state: 0 means none, 1 the detail panel, 2 the history or sort panel, and 10 is
	/// added while an alert is up. An alert over the detail panel gives 11, and closing it
	/// subtracts 10 to return to 1. The &gt;= 10 checks stop a second alert from being counted.
	/// </summary>
	public int isFloatingNum = 0;
	/// <summary>
	/// True from viewDidAppear until viewWillDisappear or a handled back key. OnBackKeyPressed acts
	/// only while it is set.
	/// </summary>
	public bool isShowing = false;
	public bool isDragging = false;
	
	public DeckHomePageViewController homeview;
	public DeckHenseiPageViewController henseiview;
	public DeckKyoukaPageViewController kyoukaview;
	public DeckSinkaPageViewController sinkaview;
	public DeckSalePageViewController saleview;
	public DeckZukanPageViewController zukanview;
	public DeckEnshutuKyoukaPageViewController enshutu_kyouka_view;
	public DeckEnshutuSinkaPageViewController enshutu_sinka_view;
	public DeckEnshutuSinka2PageViewController enshutu_sinka2_view;
	public DeckResultKyoukaPageViewController result_kyouka_view;
	public DeckResultSinkaPageViewController result_sinka_view;
	public DeckFloatShousaiViewController shousaifloatview;
	public DeckFloatSortViewController sortfloatview;
	public DeckZukanWebViewController webView;
	
	public static DeckViewController instance;
	
	/// <summary>
	/// Pocket currently shown in the detail panel. The history panel and the favorite buttons act
	/// on it.
	/// </summary>
	private DeckPocket showingPocket = null;
	
	/// <summary>
	/// Page to return to after some flows. Show resets it to 0. OnClickBackBtn sets 1000 when
	/// leaving a changed hensei page, so the confirm, cancel and completion paths end on page 0.
	/// The sinka result flow sets 4, so closing the detail panel reopens the sinka page.
	/// </summary>
	private int needShowTransitionNum = -1;
	private bool isVisible = true;
	
	/// <summary>
	/// Selects the flow OnClickFloatYes runs: 1 kyouka, 2 sinka, 3 sale, 4 hensei.
	/// </summary>
	private int numKoyukaSinkaFlag = 0;
	
	/// <summary>
	/// Copy of the target's stats taken around an operation. The result and animation code read it
	/// together with pocketAfter.
	/// </summary>
	public DeckWeaponPocketDataClone pocketBefore;
	
	/// <summary>
	/// Target pocket read after the operation completes, or the tutorial's prepared data during
	/// tutorials 3 and 4.
	/// </summary>
	public WeaponPocketData pocketAfter;

	private bool initialized = false;
	
	
	/// <summary>
	/// Set while a sinka operation and its first animation run. The WeaponPocketData and WeaponData
	/// detail overloads refuse to open while it is true.
	/// </summary>
	private bool isPlayingSinka = false;
	
	/// <summary>
	/// tamatex goes on tama slots that have a material. toumeitex replaces the textures of tama and
	/// material card slots that have none.
	/// </summary>
	public Texture2D tamatex;
	public Texture2D toumeitex;
	
	/// <summary>
	/// Call counter shared by the animation closures. CreateOnCompleteKyoukaResult and
	/// CreateOnCompleteSinkaResult set it to 3000, so the loop in CreateKyoukaAnimation passes its
	/// 300 limit and removes itself a few calls later.
	/// </summary>
	private int time_gousei_animation_elapsed = 0;
	
	
	public void OnClickHistoryOpen()
	{
		print("OnClickHistoryOpen");
		ShowFloatHistory();
	}
	
	public void OnClickHistoryClose()
	{
		print("OnClickHistoryOpen");
		HideFloatHistory();
	}
	
	/// <summary>
	/// Uses showingPocket's weapon id, so a detail panel must already be open. A second call while
	/// the state is 2 is ignored. The detail panel's close button stays hidden until
	/// HideFloatHistory restores it, and the page stays locked.
	/// </summary>
	public void ShowFloatHistory()
	{
		if(isFloatingNum == 2)return;
		
		root.sound.PlaySE("se_button_tap_1");
		
		shousaifloatview.btn_close.gameObject.SetActive(false);
		
		isFloatingNum = 2;
		webView.transform.localPosition = new Vector3(0,0,-100);
		webView.Show(showingPocket.m_weapon.id);
		currentPage.Lock();
	}
	
	/// <summary>
	/// Sets the state back to 1 rather than 0 because the detail panel underneath is still open.
	/// The page remains locked.
	/// </summary>
	public void HideFloatHistory()
	{
		
		root.sound.PlaySE("se_button_tap_2");
		
		shousaifloatview.btn_close.gameObject.SetActive(true);
		isFloatingNum = 1;
		webView.transform.localPosition = new Vector3(-10000,0,0); //非表示でも生かす
		webView.Hide();
	}
	
	/// <summary>
	/// Opens only when no overlay is open. It locks the current page until HideFloatSort unlocks
	/// it.
	/// </summary>
	public void ShowFloatSort()
	{
		if(isFloatingNum != 0)return;
		isFloatingNum = 2;
		sortfloatview.transform.localPosition = new Vector3(0,0,-100);
		sortfloatview.Show();
		
		currentPage.Lock();
	}
	
	/// <summary>
	/// Clears the overlay state to 0, unlocks the page, and re-enables the footer that the
	/// ShowFloatShousai overloads turned off.
	/// </summary>
	public void HideFloatShousai()
	{
		
		isFloatingNum = 0;
		shousaifloatview.transform.localPosition = new Vector3(-1000,0,0); //非表示でも生かす
		shousaifloatview.Hide();
		currentPage.Unlock();
		root.navigation.footerEnabled = true;
	}
	
	public void HideFloatSort()
	{
		isFloatingNum = 0;
		sortfloatview.transform.localPosition = new Vector3(-1000,0,0); //非表示でも生かす
		sortfloatview.Hide();
		currentPage.Unlock();
	}
	
	/// <summary>
	/// Adding 10 lets an alert sit over a panel without losing the panel's state. A call while an
	/// alert is already counted is ignored, and its confirm and cancel actions are dropped.
	/// </summary>
	public void ShowFloatMessage(string title, string msg, System.Action onConfirm, System.Action onCancel = null)
	{
		if(isFloatingNum >= 10)return;
		isFloatingNum += 10;
		root.alert.ShowAlert(AlertType.NORMAL, title, msg, onConfirm, onCancel);
	}
	
	public void HideFloatMessage()
	{
		if(isFloatingNum >= 10){
			isFloatingNum -= 10;
			root.alert.HideAlert();
		}
	}
	
	/// <summary>
	/// The OK action closes the alert through HideFloatMessageOK, which takes the 10 back off.
	/// </summary>
	public void ShowFloatMessageOK(string msg)
	{
		if(isFloatingNum >= 10)return;
		isFloatingNum += 10;
		System.Action onOK = ()=>{ HideFloatMessageOK(); };
		root.alert.ShowAlert(AlertType.NORMAL, string.Empty, msg, onOK, null);
	}
	
	public void HideFloatMessageOK()
	{
		if(isFloatingNum >= 10){
			isFloatingNum -= 10;
			root.alert.HideAlert();
		}
	}
	
	/// <summary>
	/// Opens the detail panel for an owned pocket picked from a page icon. The call is ignored
	/// during tutorials or while any overlay is open. The page stays locked and the footer hidden
	/// until HideFloatShousai.
	/// </summary>
	public void ShowFloatShousai(DeckPocket pocket)
	{
		if(isPlayingTut>0)return;
		if(isFloatingNum != 0)return;
		print(pocket.m_weapon.atkTypeId);
		showingPocket = pocket;
		isFloatingNum = 1;		
		shousaifloatview.transform.localPosition = new Vector3(0,0,-100);
		shousaifloatview.Show();
		shousaifloatview.ShowData(pocket.m_pocket, true, true, true, false);
		
		currentPage.Lock();
		root.navigation.footerEnabled = false;
	}
	
	/// <summary>
	/// Wraps the pocket's id in a new DeckPocket so favorites and history can use showingPocket.
	/// The three flags are passed on to ShowData. The call is refused while an overlay is open or a
	/// sinka operation plays.
	/// </summary>
	public void ShowFloatShousai(WeaponPocketData pocket, bool useUra = true, bool useClose = true, bool useFav = true)
	{
		if(isFloatingNum != 0)return;
		if(isPlayingSinka)return;
		
		DeckPocket dp = new DeckPocket();
		dp.Initialize(pocket.id);
		showingPocket = dp;
		isFloatingNum = 1;		
		shousaifloatview.transform.localPosition = new Vector3(0,0,-100);
		shousaifloatview.Show();
		shousaifloatview.ShowData(pocket, useUra, useClose, useFav, false);
		
		currentPage.Lock();
		root.navigation.footerEnabled = false;
	}
	
	/// <summary>
	/// Shows a weapon that need not be owned by building a temporary pocket from its master data,
	/// with id "-1" and level 1. The final true passed to ShowData is what sets this overload apart
	/// from the other two.
	/// </summary>
	public void ShowFloatShousai(WeaponData w, bool useUra = true, bool useClose = true, bool useFav = true)
	{
		if(isFloatingNum != 0)return;
		if(isPlayingSinka)return;
		
		DeckPocket dp = new DeckPocket();
		
		WeaponPocketData t = new WeaponPocketData();
		t.id = "-1";
		t.weaponId = w.id;
		t.level = 1;
		t.getTime = 1;
		t.leaderArtId = w.defaultLeaderArt;
		t.CalcCurrentParams();
		t.limitBreakCount = 0;
		dp.Initialize(t);
		showingPocket = dp;
		isFloatingNum = 1;		
		shousaifloatview.transform.localPosition = new Vector3(0,0,-100);
		shousaifloatview.Show();
		shousaifloatview.ShowData(t, useUra, useClose, useFav, true);
		
		currentPage.Lock();
		root.navigation.footerEnabled = false;
	}
	
	/// <summary>
	/// Purchase alert for raising the pocket limit. The message includes the current maximum from
	/// userStatus.maxWeaponPocket, and it counts as an alert layer, so it is refused while another
	/// alert is counted.
	/// </summary>
	public void ShowKatanaFloat()
	{
		if(isFloatingNum >= 10)return;
		isFloatingNum += 10;		
		
		int mypocket = DeckMasterDataManagerProxy.root.data.userStatus.maxWeaponPocket;
		string title = "精霊の所持数上限アップ";
		string msg = 100+"モバコインを使用して\n精霊所持数の上限を3枚、増加します。\n\nよろしいですか？\n\n現在の最大精霊の所持数:"+mypocket;
		
		System.Action onConfirm = ()=>{ OnClickFloatYesKatana(); };
		System.Action onCancel =  ()=>{ OnClickFloatNoKatana(); };
		root.alert.ShowAlert(AlertType.PURCHASE, title, msg, onConfirm, onCancel);
	}
	
	public void HideKatanaFloat()
	{
		if(isFloatingNum >= 10){
			isFloatingNum -= 10;
			root.alert.HideAlert();
		}
	}
	
	/// <summary>
	/// Closes the alert before sending the purchase and subscribes the completion handler. The
	/// handler unsubscribes itself when it runs, so each handled completion removes its own
	/// subscription.
	/// </summary>
	private void OnClickFloatYesKatana()
	{
		root.sound.PlaySE("se_button_tap_1");
		HideKatanaFloat();
		root.api.onCompleteBuyWeaponPocket += onCompleteSetWeaponPocket;
		root.api.BuyWeaponPocket();
	}
	
	private void OnClickFloatNoKatana()
	{
		root.sound.PlaySE("se_button_tap_2");
		HideKatanaFloat();
	}
	
	/// <summary>
	/// After a purchase, the proxy data is reloaded and the home page redrawn so the new limit
	/// appears, and an OK alert confirms the change.
	/// </summary>
	private void onCompleteSetWeaponPocket()
	{
		root.api.onCompleteBuyWeaponPocket -= onCompleteSetWeaponPocket;
		HideKatanaFloat();
		ShowFloatMessageOK("精霊の所持数の上限をアップしました。");
		DeckMasterDataManagerProxy.Refresh();
		homeview.Show();
	}
	
	public void OnClickKyouka()
	{
		
		root.sound.PlaySE("se_button_tap_1");
		
		//強化チュートリアル
		if(isPlayingTut==3 && GetGlobalTutoralStep() == 108){
			kyoukaview.btn_kyouka.isEnabled = false;
			root.tutorial.HidePointArrow();
			root.api.ClearComposeTutorial(()=>{
				
				
				numKoyukaSinkaFlag = 1;
				fade.To(1f);
				
				// kyoukaview.pocketdatas must hold at least two entries here.
				string sozaiid = kyoukaview.pocketdatas[1].id;
				
				WeaponPocketData p = DeckMasterDataManagerProxy.GetWeaponPocketData(sozaiid);
				kyoukaview.weapon_pocket_id_target = sozaiid;
				
				
				DeckWeaponPocketDataClone c = new DeckWeaponPocketDataClone();
				c.limitBreakCount = 0;
				c.weaponID = p.weaponId;
				c.level = p.level;
				c.exp = p.exp;
				c.currentHp = p.currentHp;
				c.currentAtk = p.currentAtk;
				c.currentDef = p.currentDef;
				c.currentHeal = p.currentHeal;
				c.cost = p.cost;
				c.currentNeedExp = p.currentNeedExp;
				pocketBefore = c;
				
				OnCompleteKyoukaGousei();

				
			});
		}else{
			
			
			// Outside the tutorial, a confirmation is shown if any material has GTP, otherwise if
			// the drop-area rarity exceeds 1; otherwise the operation starts at once. Both the
			// confirm and the direct path disable the kyouka button before OnClickFloatYes.
			numKoyukaSinkaFlag = 1;
			int rare = kyoukaview.GetDropAreaRarity();
			System.Action onConfirm = ()=>{ kyoukaview.btn_kyouka.isEnabled = false; OnClickFloatYes(); };
			System.Action onCancel = ()=>{ OnClickFloatNo(); };
			
			if(kyoukaview.GetDropAreaGTP() > 0){
				//限界突破済みがふくまれているよ
				string title = "本当に強化合成しても\nよろしいですか?";
				string msg = "強化合成をおこないます。\n\n精霊鍛錬している精霊が含まれていますが゙\n本当によろしいですか？";
				
				ShowFloatMessage(title, msg, onConfirm, onCancel);
			}else{
				if(rare > 1){
					//レア以上がふくまれてるよ
					string title = "本当に強化合成しても\nよろしいですか?";
					string msg = "強化合成をおこないます。\n\nレア以上の精霊が含まれていますが\n本当によろしいですか？";
					ShowFloatMessage(title, msg, onConfirm, onCancel);
				}else{
					//何もふくまれてません
					kyoukaview.btn_kyouka.isEnabled = false;
					OnClickFloatYes();
				}
			}
		}
	}
	
	public void OnClickSinka()
	{
		root.sound.PlaySE("se_button_tap_1");
		
		//進化チュートリアル
		if(isPlayingTut==4 && GetGlobalTutoralStep() == 206){
			
			// In the sinka tutorial at step 206 the tutorial advances, the last pocket in
			// sinkaview.pocketdatas becomes the target (the list must not be empty), and
			// OnCompleteSinkaGousei runs directly without a confirmation or DoGousei.
			isPlayingSinka = true;
			root.tutorial.HidePointArrow();
			root.tutorial.Next(null);
			
			numKoyukaSinkaFlag = 2;
			fade.To(1f);
			
			int num = sinkaview.pocketdatas.Count;
			string sozaiid = sinkaview.pocketdatas[num-1].id;
			
			WeaponPocketData p = DeckMasterDataManagerProxy.GetWeaponPocketData(sozaiid);
			sinkaview.weapon_pocket_id_target = sozaiid;
			
			
			DeckWeaponPocketDataClone c = new DeckWeaponPocketDataClone();
			c.limitBreakCount = 0;
			c.weaponID = p.weaponId;
			c.level = p.level;
			c.exp = p.exp;
			c.currentHp = p.currentHp;
			c.currentAtk = p.currentAtk;
			c.currentDef = p.currentDef;
			c.currentHeal = p.currentHeal;
			c.cost = p.cost;
			c.currentNeedExp = p.currentNeedExp;
			pocketBefore = c;
			
			OnCompleteSinkaGousei();
			return;
		}
		
		
		// Outside the tutorial, a confirmation is shown in both cases. Only its text differs,
		// depending on whether a confirmed material has limitBreakCount above 0.
		numKoyukaSinkaFlag = 2;
		
		System.Action onConfirm = ()=>{ OnClickFloatYes(); };
		System.Action onCancel = ()=>{ OnClickFloatNo(); };
		if(IsSinkaSozaiGTPInclude()){
			//限界突破済みがふくまれている
			string tit = "進化合成を行います。";
			string msg = "精霊鍛錬している精霊がふくまれていますが\nよろしいですか？";
			ShowFloatMessage(tit, msg, onConfirm, onCancel);
			
		}else{
			//なにもふくまれていない
			string tit = "進化合成を行います。";
			string msg = "よろしいですか？";
			ShowFloatMessage(tit, msg, onConfirm, onCancel);
		}
	}
	
	/// <summary>
	/// Returns true on the first filled confirmed material slot whose pocket has limitBreakCount
	/// above 0. Empty slots are skipped, and no slots give false.
	/// </summary>
	private bool IsSinkaSozaiGTPInclude()
	{
		int num = sinkaview.sinkasozaikakuteiareas.Count;
		for(int i = 0 ; i < num ; ++i){
			if(sinkaview.sinkasozaikakuteiareas[i].filled){
				WeaponPocketData dpdt = sinkaview.sinkasozaikakuteiareas[i].btn.pocketdata.m_pocket;
				if(dpdt.limitBreakCount > 0){
					return true;
				}
			}
		}
		return false;
	}
	
	
	public void OnClickSale()
	{
		root.sound.PlaySE("se_button_tap_1");
		// Same order as kyouka: GTP is checked first, then rarity above 1. Otherwise the sale
		// starts without asking.
		numKoyukaSinkaFlag = 3;
		
		int rare = saleview.GetDropAreaRarity();
		System.Action onConfirm = ()=>{ OnClickFloatYes(); };
		System.Action onCancel = ()=>{ OnClickFloatNo(); };
		
		if(saleview.GetDropAreaGTP() > 0){
			//限界突破済みがふくまれているよ
			string title = "本当に売却しても\nよろしいですか?";
			string msg = "選択した精霊を売却します。\n\n精霊鍛錬している精霊が含まれていますが゙\n本当によろしいですか？";
			
			ShowFloatMessage(title, msg, onConfirm, onCancel);
		}else{
			if(rare > 1){
				//レア以上がふくまれてるよ
				string title = "本当に売却しても\nよろしいですか?";
				string msg = "選択した精霊を売却します。\n\nレア以上の精霊が含まれていますが\n本当によろしいですか？";
				ShowFloatMessage(title, msg, onConfirm, onCancel);
			}else{
				//何もふくまれてません
				OnClickFloatYes();
			}
		}
	}
	
	
	public void OnClickHensei()
	{
		
		root.sound.PlaySE("se_button_tap_1");
		
		string tit = "チームが変更されています。";
		string msg = "これでよろしいですか？";
		
		// At quest tutorial step 43, the confirm action clears and advances the tutorial instead
		// of saving through OnClickFloatYes. numKoyukaSinkaFlag is left unchanged on this path.
		if(isPlayingTut==1 && GetGlobalTutoralStep() == 43)
		{
			
			System.Action onConfirm = ()=>{ 
				print("43 > 44! おわり");
				HideFloatMessage();
				root.tutorial.HidePointArrow();
				root.api.ClearQuestTutorial3(()=>{
					root.tutorial.Next(null);
				});
				
				
				henseiview.btn_kyouka.isEnabled = false;
			};
			
			System.Action onCancel = ()=>{ HideFloatMessage(); };
			ShowFloatMessage(tit, msg, onConfirm, onCancel);
			
			return;
		}
		
		numKoyukaSinkaFlag = 4;
		
		System.Action onConfirm2 = ()=>{ OnClickFloatYes(); };
		System.Action onCancel2 = ()=>{ OnClickFloatNo(); };
		ShowFloatMessage(tit, msg, onConfirm2, onCancel2);
	}
	
	/// <summary>
	/// Starts the operation chosen by numKoyukaSinkaFlag once the alert is confirmed; a value
	/// outside 1 to 4 only closes the alert. HideFloatMessage does nothing when no alert was
	/// counted, as on the direct paths from OnClickKyouka and OnClickSale.
	/// </summary>
	public void OnClickFloatYes()
	{
		
		print("numKoyukaSinkaFlag:"+numKoyukaSinkaFlag);
		
		root.sound.PlaySE("se_button_tap_1");
		
		HideFloatMessage();
		
		if(numKoyukaSinkaFlag == 1){
			
			
			// Removing before adding stops a repeat confirm from adding a second subscription. The
			// cancel action removes it again and restores the back key and the fade.
			kyoukaview.OnCompleteGouseiEvent -= OnCompleteKyoukaGousei;
			kyoukaview.OnCompleteGouseiEvent += OnCompleteKyoukaGousei;
			
			fade.To(1f);
			
			System.Action onCancel = ()=>{ print("強化合成処理のキャンセル発生"); kyoukaview.isBackKeyAcceptable = true; fade.To(0f); kyoukaview.OnCompleteGouseiEvent -= OnCompleteKyoukaGousei; };
			kyoukaview.DoGousei(onCancel);
			
            // The snapshot is read from the proxy after DoGousei is called. It reaches the result
            // page as the before values when Show(7) runs.
            string pid = kyoukaview.weapon_pocket_id_target;
            WeaponPocketData p = DeckMasterDataManagerProxy.GetWeaponPocketData(pid);
			
			DeckWeaponPocketDataClone c = new DeckWeaponPocketDataClone();
			c.limitBreakCount = p.limitBreakCount;
			c.weaponID = p.weaponId;
			c.level = p.level;
			c.exp = p.exp;
			c.currentHp = p.currentHp;
			c.currentAtk = p.currentAtk;
			c.currentDef = p.currentDef;
			c.currentHeal = p.currentHeal;
			c.cost = p.cost;
			c.currentNeedExp = p.currentNeedExp;
			pocketBefore = c;
			
		}else if(numKoyukaSinkaFlag == 2){
			
			// Only weaponID is copied, and that is the only field the sinka completion and
			// animation read from pocketBefore.
			isPlayingSinka = true;
			
			
			fade.To(1f);
			
			sinkaview.OnCompleteGouseiEvent -= OnCompleteSinkaGousei;
			sinkaview.OnCompleteGouseiEvent += OnCompleteSinkaGousei;
			
			System.Action onCancel = ()=>{ print("進化合成処理のキャンセル発生"); isPlayingSinka = false; sinkaview.isBackKeyAcceptable = true; fade.To(0f); sinkaview.OnCompleteGouseiEvent -= OnCompleteSinkaGousei; };
			sinkaview.DoGousei(onCancel);
			
			string pid = sinkaview.weapon_pocket_id_target;
			WeaponPocketData p = DeckMasterDataManagerProxy.GetWeaponPocketData(pid);
			
			DeckWeaponPocketDataClone c = new DeckWeaponPocketDataClone();
			c.weaponID = p.weaponId;
			pocketBefore = c;
			
		}else if(numKoyukaSinkaFlag == 3){
			saleview.OnCompleteSellEvent -= OnCompleteSale;
			saleview.OnCompleteSellEvent += OnCompleteSale;
			
			// On cancel, the sale page accepts the back key again and every sale drop area is
			// unlocked.
			System.Action onCancel = ()=>{ print("売却処理のキャンセル発生"); saleview.isBackKeyAcceptable = true;saleview.OnCompleteSellEvent -= OnCompleteSale; for(int i = 0 , num = saleview.dropareas.Count ; i < num ; ++i){saleview.dropareas[i].Unlock();} };
			
			
			saleview.Sell(onCancel);
			
			
		}else if(numKoyukaSinkaFlag == 4){
			
			// On cancel, a flow started by the back button (1000) still leaves for the home page.
			System.Action onCancel = ()=>{ 
				fade.To(0f);
				henseiview.OnCompleteHenseiEvent -= OnCompleteHensei;
				
			print("編成処理のキャンセル発生");
			print("needShowTransitionNum:"+needShowTransitionNum);
				henseiview.isBackKeyAcceptable = true;
				if(needShowTransitionNum == 1000){
	                needShowTransitionNum = 0;
	                Show(0);
				}
				 
			};
			
			fade.To(1f);
			henseiview.OnCompleteHenseiEvent -= OnCompleteHensei;
			henseiview.OnCompleteHenseiEvent += OnCompleteHensei;
			
			// DoGousei for hensei starts 0.1 s later through EnterFrameController rather than
			// immediately.
			System.Action callback = ()=>{henseiview.DoGousei(onCancel);};
			EnterFrameController.DelayedCall(callback, 0.1f);
			
			
		}
		
	}
	
	
	
	private void OnCompleteSale()
	{
		print("DeckViewController.OnCompleteSale");
		saleview.OnCompleteSellEvent -= OnCompleteSale;
	}
	
	/// <summary>
	/// Applies the party data, then goes home if the back button started the flow (1000); otherwise
	/// it reloads the hensei page 2.
	/// </summary>
	private void OnCompleteHensei()
	{
		
		print("DeckViewController.OnCompleteHensei");
		DeckPocketDatas.ApplyPartyData();
		
		if(needShowTransitionNum == 1000){
			needShowTransitionNum = 0;
			Show(0);
		}else{
			Show(2);
		}
	}
	
	/// <summary>
	/// Takes the evolved pocket, or the tutorial's evolutionPocketData in tutorial 4, and builds
	/// the animation table with the material ids that the master sinka data lists for the pre-sinka
	/// weapon. After 0.5 s it shows page 8, starts CreateKyoukaAnimation and clears isPlayingSinka.
	/// </summary>
	private void OnCompleteSinkaGousei()
	{
		print("OnCompleteSinkaGousei");
		
		sinkaview.OnCompleteGouseiEvent -= OnCompleteSinkaGousei;
		
		pocketAfter = DeckMasterDataManagerProxy.GetWeaponPocketData(sinkaview.weapon_pocket_id_target);
		
		if(isPlayingTut == 4){
			pocketAfter = root.tutorial.evolutionPocketData;
		}
		
		
		print("pocketBefore.weaponID:"+pocketBefore.weaponID);
		print("pocketAfter.weaponId:"+pocketAfter.weaponId);
		
		result_sinka_view.weapon_pocket_id_target = sinkaview.weapon_pocket_id_target;
		result_sinka_view.root = root;
		
		// CreateKyoukaAnimation reads keys "0" to "5": three sprites, the main weapon id as an
		// int, the material weapon ids as an int[], and a sixth int.
		Hashtable hash = new Hashtable();
		hash.Add("0", enshutu_sinka_view.s0);
		hash.Add("1", enshutu_sinka_view.s1);
		hash.Add("2", enshutu_sinka_view.s2);
		hash.Add("3", pocketBefore.weaponID);
		hash.Add("4", GetSinkaSozaiIDs(pocketBefore.weaponID).ToArray());
		
		hash.Add("5", pocketBefore.weaponID);
		
		
		fade.To(1f);
		
		System.Action callback = ()=>{
			Show(8); StartCoroutine("CreateKyoukaAnimation", hash);
			isPlayingSinka = false;
		};
		
		EnterFrameController.DelayedCall(callback, 0.5f);
	}
	
	/// <summary>
	/// Returns the needWeaponList of the master sinka data for weaponID; CreateKyoukaAnimation gets
	/// it as an array.
	/// </summary>
	public static List<int> GetSinkaSozaiIDs(int weaponID)
	{
		print("GetSinkaSozaiIDs:"+weaponID);
		
		WeaponData w0 = DeckMasterDataManagerProxy.GetMasterWeaponData(weaponID);
		
		EvolutionData ec = DeckMasterDataManagerProxy.GetMasterSinkaData(weaponID);
		
		
		for(int i = 0 , num = ec.needWeaponList.Count ; i < num ; ++i){
			print(ec.needWeaponList[i]+"");
		}
		
		return ec.needWeaponList;
	}
	
	private void OnCompleteKyoukaGousei()
	{
		print("OnCompleteKyoukaGousei");
		fade.To(1f);
		
		kyoukaview.OnCompleteGouseiEvent -= OnCompleteKyoukaGousei;
		
		// In tutorial 3 the tutorial's prepared composePocketData replaces the real pocket as the
		// after value.
		if(isPlayingTut == 3){
			pocketAfter = root.tutorial.composePocketData;
		}else{
			pocketAfter = DeckMasterDataManagerProxy.GetWeaponPocketData(kyoukaview.weapon_pocket_id_target);
		}
		
		print("強化演出再生");
		print("pocketAfter.currentHp:"+pocketAfter.currentHp);
		print("pocketAfter.id:"+pocketAfter.id);
		// CalcCurrentParams runs on pocketAfter before the result page shows it.
		pocketAfter.CalcCurrentParams();
		Hashtable hash = new Hashtable();
		hash.Add("0", enshutu_kyouka_view.s0);
		hash.Add("1", enshutu_kyouka_view.s1);
		hash.Add("2", enshutu_kyouka_view.s2);
		hash.Add("3", pocketBefore.weaponID);
		// kyoukasozai_wids must be an int[], because CreateKyoukaAnimation casts key "4" to int[].
		hash.Add("4", kyoukaview.kyoukasozai_wids);
		hash.Add("5", 0);
		
		
		System.Action callback = ()=>{
			Show(6); 
			StartCoroutine("CreateKyoukaAnimation", hash);
		};
		
		
		EnterFrameController.DelayedCall(callback, 0.5f);
	}
	
	private void OnFinishedKyoukaEnshutu(MobileMovieTexture sender)
	{
		CreateOnCompleteKyoukaAnimation();
	}
	
	private void OnFinishedSinkaEnshutu(MobileMovieTexture sender)
	{
		CreateOnCompleteSinkaResult();
	}
	
	public void CreateOnCompleteKyoukaAnimation()
	{
		print("レベルアップ演出を再生する");
	}
	
	public void CreateOnCompleteKyoukaLevelUp()
	{
	}
	
	/// <summary>
	/// Ends the kyouka animation: 3000 pushes the counter past the loop's 300 limit. After 0.5 s
	/// the animation page hides and page 7 shows the before and after values.
	/// </summary>
	public void CreateOnCompleteKyoukaResult()
	{
		
		time_gousei_animation_elapsed = 3000;
		
		enshutu_kyouka_view.isPlaying = false;
		fade.To(1f);
		
		result_kyouka_view.weapon_pocket_id_target = kyoukaview.weapon_pocket_id_target;
		result_kyouka_view.root = root;
		
		System.Action callback = ()=>{enshutu_kyouka_view.Hide();  Show(7);};
		EnterFrameController.DelayedCall(callback, 0.5f);
		
	}
	
	/// <summary>
	/// Ends the first sinka animation part the same way with 3000, then starts the second part
	/// 0.333 s later.
	/// </summary>
	public void CreateOnCompleteSinkaResult()
	{
		
		print("進化合成演出パート１おわり");
		time_gousei_animation_elapsed = 3000;
		
		enshutu_sinka_view.isPlaying = false;

		System.Action callback = ()=>{
		
			CreateSinkaAnimation2();
		};
		
		EnterFrameController.DelayedCall(callback, 0.333f);
		
		
	}
	
	
	public void CreateSinkaAnimation2()
	{
		StartCoroutine("CreateSinkaAnimation2Coroutine");
	}
	
	private IEnumerator CreateSinkaAnimation2Coroutine()
	{
		
		// Loads the evolved card's body texture from an asset bundle before swapping animation
		// pages. Unload(false) releases the bundle while keeping the loaded texture usable. If the
		// bundle is null, tex stays null and the texture swap below is skipped.
		WWW www = new WWW(WWWPath.body(pocketAfter) );
        yield return www;

		string texnum = DeckMasterDataManagerProxy.Get_TexNameFromWeaponID(pocketAfter.weaponId);
        AssetBundle bundle = www.assetBundle;
        Texture2D tex = null;
        if(bundle != null){
            tex = bundle.Load("body_"+texnum) as Texture2D;
            bundle.Unload(false);
        }
        www.Dispose();
        Resources.UnloadUnusedAssets();
        
        enshutu_sinka_view.Hide();
        enshutu_sinka2_view.Show();
		
		// Runs after the tap-out fade. It sets needShowTransitionNum to 4 so closing the detail
		// panel returns to the sinka page, then opens the evolved pocket's detail panel. At
		// tutorial step 207 the panel opens without close and favorite buttons, and the tutorial
		// is cleared and advanced.
		System.Action hoge2 = ()=>{
			print("hoge2?");
			print("isPlayingTut:"+isPlayingTut);
			print("GetGlobalTutoralStep:"+GetGlobalTutoralStep());
			needShowTransitionNum = 4;
			enshutu_sinka2_view.Hide();
			fade.To(0f);
			
			
			if(isPlayingTut==4 && GetGlobalTutoralStep()==207)
			{
				print("進化チュートリアルおわり");
				ShowFloatShousai(pocketAfter, false, false, false);
				
				root.api.ClearEvolutionTutorial(()=>{
					root.tutorial.Next(null);
					shousaifloatview.btn_close.gameObject.SetActive(false);
					shousaifloatview.btn_fav.gameObject.SetActive(false);
				});
			}else{
				ShowFloatShousai(pocketAfter, false, true, true);
			}
		};
		
		
		
		time_gousei_animation_elapsed = 0;
		float lastT = 0;
		System.Action hoge = null;
		// Per-frame closure driven by s5.AnimFrame. Past frame 120 it only waits for a press; then
		// it removes itself, raises the fade, restores the menu music and runs hoge2 after 0.5 s.
		// Before that, each call puts the body texture back and fires cues as the frame passes 27,
		// 67, 92 and 106.
		hoge = ()=>{
			float frm = enshutu_sinka2_view.s5.AnimFrame;
			
			if(frm > 120){
				if(Input.GetMouseButton(0)){
					print("フェードで詳細へ");
					EnterFrameController.markAsRemovalFunc(hoge);
					time_gousei_animation_elapsed = 9999;
					sinkaview.isBackKeyAcceptable = true;
					fade.To(1f);
					
					EnterFrameController.DelayedCall(hoge2, 0.5f);
					
					root.sound.PlayBGM("bgm_menu_intro","bgm_menu_loop");
					
				}
				return;
			}
			
			
			if(Input.GetMouseButton(0)){
				time_gousei_animation_elapsed = 9999;
			}
			
			Renderer rndr;
			rndr = enshutu_sinka2_view.s5.renderer;
			for(int i = 0 , num = rndr.materials.Length ; i < num ; ++i){
				
				if(rndr.materials[i].mainTexture != null){
					
					string nm = rndr.materials[i].name;
					// The evolved card's body texture is put back on every frame onto any material
					// whose name contains "main_card", so once loaded the animation never shows
					// its default image.
					if(nm.IndexOf("main_card") >= 0 && tex != null){
						
						rndr.materials[i].mainTexture = tex;
					}
				}
			}
			
			time_gousei_animation_elapsed++;
			
			// The product of (frm − k) and (lastT − k) is zero or negative only when k lies
			// between the previous and the current frame, so a cue fires even if frames are
			// skipped. For example, lastT 25 and frm 29 give −2 × 2 = −4 for k 27. Being an
			// else-if chain, at most one cue fires per call.
			if( (frm-27) * (lastT-27) <= 0) {
				print ("SE");
			}
			else if( (frm-67) * (lastT-67) <= 0){
				string namebefore = DeckMasterDataManagerProxy.GetMasterWeaponData(pocketBefore.weaponID).name;
				string nameafter = DeckMasterDataManagerProxy.GetMasterWeaponData(pocketAfter.weaponId).name;
				
				root.sound.PlaySE("me_deck_evolution");
			}
			else if((frm-92) * (lastT-92) <= 0){
				enshutu_sinka2_view.HideLabelText();
			}
			else if( (frm-106) * (lastT-106) <= 0){
				enshutu_sinka2_view.ShowSerif(DeckMasterDataManagerProxy.GetMasterWeaponData(pocketAfter.weaponId).messageEvolution);
			}
			
			
				
			lastT = frm;
		};
		EnterFrameController.AddEnterframe(hoge);
	}
	
	
	
	/// <summary>
	/// Plays both the kyouka animation and the first sinka part from the table the completion
	/// handlers build. The casts throw if keys "3" to "5" are missing or hold other types. The main
	/// card texture goes to maintex and to result_kyouka_view for the result page.
	/// </summary>
	private IEnumerator CreateKyoukaAnimation(Hashtable hash)
	{
		
		System.Action f_fade = ()=>{ fade.To(0f); };
		EnterFrameController.DelayedCall(f_fade, 0.5f);
		
		root.sound.PlayBGM("bgm_compose");
		
		
		SsSprite s0 = hash["0"] as SsSprite;
		SsSprite s1 = hash["1"] as SsSprite;
		SsSprite s2 = hash["2"] as SsSprite;	
		int mainid = (int)hash["3"];
		int[] sozai = (int[])hash["4"];
		int beforewid = (int)hash["5"];

		print("mainid:"+mainid);


		int sozainum = sozai.Length;

		Renderer render;

		WWW www = new WWW(WWWPath.card(mainid) );
        yield return www;
		
		string texnum = DeckMasterDataManagerProxy.Get_TexNameFromWeaponID(mainid);
		
        AssetBundle bundle = www.assetBundle;
        Texture2D tex = null;
        if(bundle != null){
            tex = bundle.Load("card_"+texnum) as Texture2D;
            bundle.Unload(false);
        }
        Texture2D maintex = tex;
        
        result_kyouka_view.maintex = tex;
        
        www.Dispose();
        Resources.UnloadUnusedAssets();

		render = s2.renderer;
		
		render = s1.renderer;
		SsPart[] parts = s1.GetParts();
		
		print("s1.GetParts:"+parts.Length);
		int num = parts.Length;
		
		List<DeckIconBtnAnimationController> icons = new List<DeckIconBtnAnimationController>();
		// For each s1 part whose name contains "sozai_card", snum is the first of the digits 1 to
		// 6 found in the name. An icon animation is made only if that slot has a material: with 3
		// materials, "sozai_card_4" gives snum 4, 3 < 3 fails, and no icon is made. Icons start
		// transparent, scaled 2, under the part's parent.
		for(int i = 0 ; i < num ; ++i){
			
			
			SsPart p = parts[i];
			Transform t = p.CreateTransform();
			
			if(t.name.IndexOf("sozai_card") >= 0){
				int snum = 0;
				if(t.name.IndexOf("1") >= 0)snum = 1;
				else if(t.name.IndexOf("2") >= 0)snum = 2;
				else if(t.name.IndexOf("3") >= 0)snum = 3;
				else if(t.name.IndexOf("4") >= 0)snum = 4;
				else if(t.name.IndexOf("5") >= 0)snum = 5;
				else if(t.name.IndexOf("6") >= 0)snum = 6;
				
				if(snum-1 < sozai.Length){
					print(snum+":"+sozai.Length);
					
					DeckIconBtnAnimationController iconanime = Instantiate(prefab_icon_animation, new Vector3(0,0,0), Quaternion.identity) as DeckIconBtnAnimationController;
					
					iconanime.gameObject.transform.parent = t.parent;
					iconanime.gameObject.transform.transform.localScale = new Vector3(2,2,2);
					
					iconanime.gameObject.transform.transform.localPosition = new Vector3(0,0,0);
					
					iconanime.copyfromPart = p;
					
					
					iconanime.SetIconData(sozai[snum-1]);
					
					icons.Add(iconanime);
					
					
					iconanime.SetAlpha(0);
					iconanime.SetTamaAlpha(0);
				}
				
			}
		}
		
		
		
		// render is s1's renderer here. Material names are cut at "(Instance)"; card and tama
		// slots numbered above the material count get toumeitex, and the rest of the tama slots
		// get tamatex. With 2 materials, "tama3" is hidden and "tama2" shows tamatex.
		num = render.materials.Length;
		for(int i = 0 ; i < num ; ++i){
			
			if(render.materials[i].mainTexture != null){
				
				string nm = render.materials[i].name;
				//Assets/SpriteStudioAssets/SpriteStudio/Materials/ss2dv2_shader_df_005_tra_noz_sozai_card_5_(Instance) s1
				
				string[] delimiter = { "(Instance)" };
				string[] hoge = nm.Split(delimiter, System.StringSplitOptions.None);
				
				string res = string.Empty;
				
				if(hoge.Length < 2){
					res = nm;
				}else{
					res = hoge[0];
				}
					
					
					
				if(res.IndexOf("sozai_card") >= 0){
					char[] foo = res.ToCharArray();
					char a = foo[foo.Length-2];
					string b = a.ToString();
					
					int snum = 0;
					if(res.IndexOf("sozai_card_1") >= 0)snum = 1;
					else if(res.IndexOf("sozai_card_2") >= 0)snum = 2;
					else if(res.IndexOf("sozai_card_3") >= 0)snum = 3;
					else if(res.IndexOf("sozai_card_4") >= 0)snum = 4;
					else if(res.IndexOf("sozai_card_5") >= 0)snum = 5;
					else if(res.IndexOf("sozai_card_6") >= 0)snum = 6;
					
					
					if(snum > sozainum){//足りない分の材料だったら
						
						render.materials[i].mainTexture = toumeitex;
						
					}
					
				}
				else if(res.IndexOf("tama") >= 0){
					char[] foo = res.ToCharArray();
					char a = foo[foo.Length-2];
					
					
					
					int snum = 0;
					if(res.IndexOf("tama1") >= 0)snum = 1;
					else if(res.IndexOf("tama2") >= 0)snum = 2;
					else if(res.IndexOf("tama3") >= 0)snum = 3;
					else if(res.IndexOf("tama4") >= 0)snum = 4;
					else if(res.IndexOf("tama5") >= 0)snum = 5;
					else if(res.IndexOf("tama6") >= 0)snum = 6;
					
					
					if(snum > sozainum){//足りない分の材料だったら
						
						render.materials[i].mainTexture = toumeitex;
						
					}else{
						
						render.materials[i].mainTexture = tamatex;
						
					}
					
					
				}

			}
		}
		
		
		
		render = s2.renderer;
		time_gousei_animation_elapsed = 0;
		
		
		float currentAlpha = 0;
		float tamaAlpha = 0;
		float t_loop_out = 0;
		
		System.Action hogegegege = null;
		// Between frames 61 and 90, icon alpha rises 0.1 per call and is full after 10 calls. Past
		// 90, icons fade out while the tama alpha rises, both clamped to 0..1. It keeps forcing
		// maintex onto s2's "gousei_maincard" materials. Once the counter exceeds 300, on the
		// sixth further call it re-enables the back key, removes itself and destroys the icons.
		hogegegege = ()=>{
			
			time_gousei_animation_elapsed++;
			float frm = s1.AnimFrame;
			
			if(frm > 90){
				currentAlpha -= 0.1f;
				tamaAlpha += 0.1f;
			}else if(frm > 61){
				currentAlpha += 0.1f;
			}
			
			if(currentAlpha < 0)currentAlpha = 0;
			if(currentAlpha > 1)currentAlpha = 1;
			if(tamaAlpha < 0)tamaAlpha = 0;
			if(tamaAlpha > 1)tamaAlpha = 1;
			
			num = icons.Count;
			for(int i = 0 ; i < num ; ++i){
				icons[i].SetAlpha(currentAlpha);
				icons[i].SetTamaAlpha(tamaAlpha);
			}
			
			
			num = s2.renderer.materials.Length;
			
			
			for(int i = 0 ; i < num ; ++i){
				if(s2.renderer.materials[i].mainTexture == null)continue;
				string f = (s2.renderer.materials[i].name);
				if(f.IndexOf("gousei_maincard") < 0)continue;
				if(maintex != null && s2.renderer.materials[i].mainTexture != maintex)s2.renderer.materials[i].mainTexture = maintex;
			}
			

			if(time_gousei_animation_elapsed > 300){
				t_loop_out++;
				
				if(t_loop_out > 5){
					kyoukaview.isBackKeyAcceptable = true;
					EnterFrameController.markAsRemovalFunc(hogegegege);
					
					num = icons.Count;
					for(int i = 0 ; i < num ; ++i){
						Destroy(icons[i].gameObject);
						Destroy(icons[i]);
						
					}
					icons.Clear();
				}
			}
		};
		
		EnterFrameController.AddEnterframe(hogegegege);
		
		// Also invoked once directly, so the first update runs at once rather than only on the
		// controller's schedule.
		hogegegege.Invoke();
	}

	public void OnClickFloatNo()
	{
		
		root.sound.PlaySE("se_button_tap_2");
		
		HideFloatMessage();
		
		// Cancelling a hensei confirm opened by the back button (1000) still leaves for the home
		// page.
		if(numKoyukaSinkaFlag == 4 && needShowTransitionNum == 1000){
				needShowTransitionNum = -1;
				Show(0);
		}
	}

	
	public void OnClickDataClear()
	{
	}
	
	public void OnClickDataSave()
	{
	}
	

	
	public void Resize()
	{
		
		
	}
	
	public void OnClickBackBtn()
	{
		if(isPlayingTut>0)return;
		// This first call takes any alert layer (+10) off before HideFloatHistory and
		// HideFloatShousai overwrite the state with 1 and then 0. After that, the later >= 10
		// checks no longer see the alert.
		HideKatanaFloat();
		if (isFloatingNum > 0)
		{
			HideFloatHistory();
			HideFloatShousai();
			HideFloatMessage();
			HideFloatMessageOK();
			HideFloatSort();
			HideKatanaFloat();
		}
		
		
		if(currentpagenum == 0)
		{
			root.sound.PlaySE("se_button_tap_2");
			root.navigation.PushViewController("QuestScene");
		}else if(currentpagenum == 2){
			// A changed party is offered for saving only if its cost does not exceed the maximum.
			// Setting 1000 makes every end of that flow return to page 0.
			if(DeckPocketDatas.CheckPartyDataDirty() && henseiview.GetDeckCost() <= henseiview.GetMaxDeckCost())
			{
				needShowTransitionNum = 1000;
				OnClickHensei();
			}else
			{
				root.sound.PlaySE("se_button_tap_2");
				Show(0);
			}
		}
		else
		{
			root.sound.PlaySE("se_button_tap_2");
		    Show(0);
			
		}
	}
	private void OnClickSortBtn(){

		if(isPlayingTut>0)return;
		root.sound.PlaySE("se_button_tap_1");
		ShowFloatSort();
	}
	
	private void OnClickSortCloseBtn(){
		
		if(isPlayingTut>0)return;
		root.sound.PlaySE("se_button_tap_1");
		HideFloatSort();
	}
	
	/// <summary>
	/// Stores the key on the sort panel and in the static currentSortingNum, then re-sorts the
	/// current page in the panel's updown direction. Page 1 and pages outside 2 to 5 are not
	/// re-sorted.
	/// </summary>
	private void DoSort(int sortnum){
		
		sortfloatview.useSortNum = sortnum;
		currentSortingNum = sortnum;
		
		if(currentpagenum == 1){
			
			
		}else if(currentpagenum == 2){
			henseiview.Sort(sortfloatview.useSortNum, sortfloatview.updown);
		}else if(currentpagenum == 3){
			kyoukaview.Sort(sortfloatview.useSortNum, sortfloatview.updown);
		}else if(currentpagenum == 4){
			sinkaview.Sort(sortfloatview.useSortNum, sortfloatview.updown);
		}else if(currentpagenum == 5){
			
			saleview.Sort(sortfloatview.useSortNum, sortfloatview.updown);
		}
	}

	/// <summary>
	/// Static, so the chosen sort key outlives this controller. It is 5 until a sort button is
	/// used.
	/// </summary>
	public static int currentSortingNum = 5;
	
	private void SetFloatFocusActive(int x){
		
		sortfloatview.ClearFocus();
		sortfloatview.SetFocus(x);
		
	}
	
	private void OnClickSortBtn1(){
		root.sound.PlaySE("se_button_tap_1");
		
		SetFloatFocusActive(1);
		DoSort(1);
		HideFloatSort();
	}
	
	private void OnClickSortBtn2(){
		root.sound.PlaySE("se_button_tap_1");
		
		SetFloatFocusActive(2);
		DoSort(2);
		HideFloatSort();
	}
	private void OnClickSortBtn3(){
		root.sound.PlaySE("se_button_tap_1");
		
		SetFloatFocusActive(3);
		DoSort(3);
		HideFloatSort();
	}
	
	private void OnClickSortBtn4(){
		root.sound.PlaySE("se_button_tap_1");
		
		SetFloatFocusActive(4);
		DoSort(4);
		HideFloatSort();
	}
	
	private void OnClickSortBtn5(){
		
		root.sound.PlaySE("se_button_tap_1");
		
		SetFloatFocusActive(5);
		DoSort(5);
		HideFloatSort();
	}
	private void OnClickSortBtn6(){
		root.sound.PlaySE("se_button_tap_1");
		
		SetFloatFocusActive(6);
		DoSort(6);
		HideFloatSort();
	}
	private void OnClickSortBtn7(){
		root.sound.PlaySE("se_button_tap_1");
		
		SetFloatFocusActive(7);
		DoSort(7);
		HideFloatSort();
	}
	
	private void OnClickSortBtn8(){
		root.sound.PlaySE("se_button_tap_1");
		
		DoSort(8);
		HideFloatSort();
	}
	
	private void OnClickSortBtn9(){
		root.sound.PlaySE("se_button_tap_1");
		
		SetFloatFocusActive(9);
		DoSort(9);
		HideFloatSort();
	}
	
	/// <summary>
	/// UP sets updown to −1 and DOWN sets it to 1; both re-apply the current sort key.
	/// </summary>
	private void OnClickSortBtn_UP(){
		sortfloatview.updown = -1;
		DoSort(sortfloatview.useSortNum);
		HideFloatSort();
	}
	
	private void OnClickSortBtn_DOWN(){
		sortfloatview.updown = 1;
		DoSort(sortfloatview.useSortNum);
		HideFloatSort();
	}
	
	public void OnClickShousaiBtn(DeckPocket pocket)
	{
		
		if(isPlayingTut>0)return;
		
		// A release counts as a tap only if the icon moved less than 12 in total. Otherwise a
		// different sound plays and no panel opens.
		if(currentPage.totalMouseMove_IconBtn < 12f)
		{
			root.sound.PlaySE("se_button_tap_1");
			ShowFloatShousai(pocket);
		}else
		{
			root.sound.PlaySE("se_game_puzzle_tap");
		}
	}
	
	public void OnClickShousaiCloseBtn()
	{
		
		if(isPlayingTut>0)return;
		root.sound.PlaySE("se_button_tap_2");
		
		HideFloatShousai();
		currentPage.UpdateFavorites();	

		// Values above 1 are pending page returns, such as the 4 set after the sinka result. The
		// value is cleared to −1 after use.
		if(needShowTransitionNum > 1)
		{
			Show(needShowTransitionNum);
			needShowTransitionNum = -1;
		}
	}
	
	/// <summary>
	/// Adds showingPocket's id to the saved favorites unless IsAddToFavoriteOK refuses it for the
	/// current page's drop areas.
	/// </summary>
	public void OnClickFav()
	{
		if(isPlayingTut>0)return;
		if(showingPocket!=null)
		{
			if(!IsAddToFavoriteOK(showingPocket.id))return;//不可
			
			root.sound.PlaySE("se_button_tap_1");
			DeckMasterDataManagerProxy.AddToSavedFavoriteID(showingPocket.id);
			shousaifloatview.ChangeFavBtn(true);
		}
	}
	
	/// <summary>
	/// Pages 1, 2 and 4 and unlisted pages allow the favorite. Pages 3 and 5 can refuse, based on
	/// where IsInDropArea finds the id.
	/// </summary>
	public bool IsAddToFavoriteOK (string id)
	{
		List<DeckDropAreaController> list = new List<DeckDropAreaController>();
		
		if(currentpagenum == 1)	//チームdropareaなし
		{
			return true;
		}
		else if(currentpagenum == 2)
		{
			return true;
		}
		else if(currentpagenum == 3)//dropareaあり強化合成
		{
			if(IsInDropArea(id) > 0)
			{
				return false;
			}
		}
		else if(currentpagenum == 4)//dropareaあり進化合成
		{
			return true;
		}
		else if(currentpagenum == 5)//dropareaあり売却
		{
			if(IsInDropArea(id) >= 0)
			{
				return false;
			}
		}
		
		return true;
	}
	
	
	/// <summary>
	/// Returns the index of the filled drop area on the current page that holds id, or −1 when none
	/// does or the page has no drop areas. Pages 1 and 2 share the hensei areas.
	/// </summary>
	public int IsInDropArea (string id)
	{
		List<DeckDropAreaController> list = new List<DeckDropAreaController>();
		
		if(currentpagenum == 1 || currentpagenum == 2)
		{
			list = henseiview.dropareas;
		}
		else if(currentpagenum == 3)//強化合成
		{
			list = kyoukaview.dropareas;
		}
		else if(currentpagenum == 4)//進化合成
		{
			list = sinkaview.dropareas;
		}
		else if(currentpagenum == 5)//売却
		{
			
			list = saleview.dropareas;
		}else
		{
			return -1;
		}
		
		
		for(int i = 0 , num = list.Count ; i < num ; ++i)
		{
				
				if(list[i].filled && list[i].btn.pocketdata.id == id)
				{
					return i;
				}
		}	
			
		
		return -1;
	}
	
	public void OnClickFavOff()
	{
		if(isPlayingTut>0)return;
		if(showingPocket!=null)
		{
			root.sound.PlaySE("se_button_tap_2");
			DeckMasterDataManagerProxy.RemoveFromSavedFavoriteID(showingPocket.id);
			shousaifloatview.ChangeFavBtn(false);
		}
	}
	
	private void OnClickHomeBtn_1()
	{
		
		// The home buttons ignore a release once the home view has moved more than 5, treating it
		// as a scroll.
		if(homeview.ymoveval > 5)return;
		root.sound.PlaySE("se_button_tap_1");
		ShowKatanaFloat();
	}
	
	
	private void OnClickHomeBtn_2()
	{
		if(homeview.ymoveval > 5)return;
		root.sound.PlaySE("se_button_tap_1");
		
		print("isPlayingTut:"+isPlayingTut);
		if(isPlayingTut==1){
			root.tutorial.HidePointArrow();
		}
		
		Show(2);
	}
	
	private void OnClickHomeBtn_3()
	{
		if(homeview.ymoveval > 5)return;
		root.sound.PlaySE("se_button_tap_1");
		Show(3);
	}
	
	private void OnClickHomeBtn_4()
	{
		if(homeview.ymoveval > 5)return;
		root.sound.PlaySE("se_button_tap_1");
		Show(4);
	}
	
	
	
	private void OnClickHomeBtn_5()
	{
		if(homeview.ymoveval > 5)return;
		root.sound.PlaySE("se_button_tap_1");
		Show(5);
	}
	
	
	private void OnClickHomeBtn_6()
	{
		
		if(homeview.ymoveval > 5)return;
		root.sound.PlaySE("se_button_tap_1");
		Show(10);
	}
	
	public void Show(int x)
	{
		
		// The reset runs before the overlay check, so a refused call still clears a pending
		// return.
		needShowTransitionNum = 0;
		
		
		
		// Refreshes isPlayingTut from the tutorial flags on every call; the return value is unused
		// here.
		isTutorial();
		
		if(isFloatingNum > 0)return;	
		if(currentPage)
		{
			lastPage = currentPage;
			// The previous page is moved off to x −1000 and hidden 0.0333 s later.
			System.Action f_delayedHide = ()=>{
				
				if(lastPage!=null){
					lastPage.transform.localPosition = new Vector3(-1000,0,0);
					lastPage.Hide();
				}
				
				};
			EnterFrameController.DelayedCall(f_delayedHide, 0.0333f);
		}
		
		currentpagenum = x;
		Vector3 pos = new Vector3(0,0,0);
		bool header = false;
		bool footer = false;
		if(x == 0)
		{
			header = true;
			footer = true;
			currentPage = homeview;
			fade.To(1f);
		}
		else if(x == 1)//
		{
			header = false;
			footer = true;
			currentPage = henseiview;
			fade.To(1f);
			//チーム編成
		}
		else if(x == 2)//
		{
			header = false;
			footer = true;
			currentPage = henseiview;
			fade.To(1f);
			
			// Pages 2 to 5 reload the proxy data through Initialize before they are shown.
			DeckMasterDataManagerProxy.Initialize();
			//チーム編成
		}
		else if(x == 3)//
		{
			header = false;
			footer = true;
			currentPage = kyoukaview;
			fade.To(1f);
			DeckMasterDataManagerProxy.Initialize();
		}
		else if(x == 4)//
		{
			header = false;
			footer = true;
			currentPage = sinkaview;
			fade.To(1f);
			DeckMasterDataManagerProxy.Initialize();
		}
		else if(x == 5)//
		{
			header = false;
			footer = true;
			currentPage = saleview;
			fade.To(1f);
			DeckMasterDataManagerProxy.Initialize();
		}
		else if(x == 6)//
		{
			// Pages 6 and 8 turn off the navigation bars, show at once and return, so no delayed
			// callback or tutorial start runs for them.
			header = false;
			footer = false;
			
			root.navigation.headerEnabled = header;
			root.navigation.footerEnabled = footer;
			
			currentPage = enshutu_kyouka_view;

			pos = new Vector3(0,1500,0);
			currentPage.transform.localPosition = pos;
			
			currentPage.Show();
			
			return; 
			
		}
		else if(x == 7)//
		{
			
			header = false;
			footer = true;
			
			currentPage = result_kyouka_view;
			
			// Pages 7 and 9 show 0.5 s later and then fade out. Page 7 passes pocketBefore and
			// pocketAfter, so both must already be set.
			System.Action callback = ()=>{
				root.navigation.headerEnabled = header;
				root.navigation.footerEnabled = footer;
				result_kyouka_view.Show(pocketBefore, pocketAfter);
				
				currentPage.transform.localPosition = pos;
				fade.To(0f);
				};
			
			EnterFrameController.DelayedCall(callback, 0.5f);
			
			return;
		}
		else if(x == 8)//
		{
			header = false;
			footer = false;
			
			root.navigation.headerEnabled = header;
			root.navigation.footerEnabled = footer;
			currentPage = enshutu_sinka_view;
			pos = new Vector3(150000,150000,0);
			currentPage.transform.localPosition = pos;
			currentPage.Show();
			
			
			return;
		}
		else if(x == 9)//
		{
			header = false;
			footer = false;
			
			currentPage = result_sinka_view;
			
			System.Action callback = ()=>{
				root.navigation.headerEnabled = header;
				root.navigation.footerEnabled = footer;
				result_sinka_view.Show();
				currentPage.transform.localPosition = pos;
				fade.To(0f);
			};
			
			EnterFrameController.DelayedCall(callback, 0.5f);
			return;
			
			
		}
		else if(x == 10)//
		{
			header = false;
			footer = true;
			currentPage = zukanview;
			fade.To(1f);
		}
		
		// The delayed callback shared by pages 0 to 5 and 10 positions the page, clears the fade,
		// shows it, and may start a tutorial.
		System.Action c = ()=>{
			if(currentPage!=null){
				
				// The navigation bars are changed only while DeckScene is the current scene.
				if(root!=null && root != null && root.navigation.currentSceneName == "DeckScene"){
					
					
					root.navigation.headerEnabled = header;
					root.navigation.footerEnabled = footer;
				}
				
				currentPage.transform.localPosition = pos;
				fade.To(0f);
				currentPage.Show();
				
				// Home with isPlayingTut 1 starts the hensei tutorial at step 39. Pages 3 and 4
				// start their tutorials at steps 100 and 200 when not finished and set
				// isPlayingTut to 3 or 4. The next isTutorial call keeps those values, because it
				// changes isPlayingTut only when the quest tutorial is unfinished or all tutorials
				// are done.
				if(x == 0)
				{
					if(isPlayingTut==1)
					{
						
						root.tutorial.HidePointArrow();
						root.tutorial.Initialize();
						
						homeview.CreateTutorialHensei();
						System.Action a = ()=>{print("おわり");};
						root.tutorial.Next(39, a);
					}
					
				}
				
				else if(x == 3)
				{
					if(!root.composeTutorialFinished)
					{
						isPlayingTut = 3;
						root.tutorial.Initialize();
						kyoukaview.CreateTutorialInitialize();
						root.tutorial.Next(100, null);
						
						System.Action a = ()=>{root.tutorial.Next(null);};
						root.tutorial.Next(a);
					}
				}
				else if(x == 4)
				{
					
					if(!root.evolutionTutorialFinished)
					{
						isPlayingTut = 4;
						root.tutorial.Initialize();
						sinkaview.CreateTutorialInitialize();
						
						
						root.tutorial.Initialize();
						
						
						root.tutorial.Next(200, null);
						
						System.Action a = ()=>{root.tutorial.Next(null);};
						root.tutorial.Next(a);
					}
				}
			}
		};
		if(x == 0){
			EnterFrameController.DelayedCall(c, 0.5f);
		}else{
			EnterFrameController.DelayedCall(c, 0.5f);
		}
	}
	
	void click_debug_0()
	{
		Show(0);
	}
	
	void click_debug_1()
	{
		Show(1);
	}
	
	void click_debug_2()
	{
		Show(2);
	}
	
	void click_debug_3()
	{
		Show(3);
	}
	
	void click_debug_4()
	{
		Show(4);
	}
	
	void click_debug_5()
	{
		Show(5);
	}
	
	void click_debug_show()
	{
		// Toggles between the disappear and appear paths using isVisible.
		if(isVisible)
		{
			viewWillDisappear();
		}else
		{
			viewWillAppear();
		}
	}
	
	
	void Awake()
	{
		hierarchy = 2;
		fade.To(1f, true);
	}
	

	
	// Use this for initialization
	void Start () {
		
		
		// instance is set in Start, so it is null before this object's Start has run.
		instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Destroys the camera, fade and the main page and panel views together with their GameObjects,
	/// and drops the remaining references.
	/// </summary>
	void OnDestroy()
	{
		DestroyWithGameObject(cam);
		cam = null;
		
		Prefab_Sprite_LevelUp = null;
		prefab_icon_animation = null;
		Prefab_Ef_LevelUp = null;
		Prefab_IconBtn = null;
		
		if(iconbtns != null){
			iconbtns.Clear();
			iconbtns = null;
		}
		
		DestroyWithGameObject(fade);
		fade = null;
		
		currentPage = null;
		lastPage = null;
		showingPocket = null;
		pocketBefore = null;
		pocketAfter = null;
		tamatex = null;
		toumeitex = null;
		
		DestroyWithGameObject(homeview);
		homeview = null;
		DestroyWithGameObject(henseiview);
		henseiview = null;
		DestroyWithGameObject(kyoukaview);
		kyoukaview = null;
		DestroyWithGameObject(sinkaview);
		sinkaview = null;
		DestroyWithGameObject(saleview);
		saleview = null;
		DestroyWithGameObject(enshutu_kyouka_view);
		enshutu_kyouka_view = null;
		DestroyWithGameObject(result_kyouka_view);
		result_kyouka_view = null;
		DestroyWithGameObject(result_sinka_view);
		result_sinka_view = null;
		DestroyWithGameObject(shousaifloatview);
		shousaifloatview = null;
		DestroyWithGameObject(sortfloatview);
		sortfloatview = null;
	}
	
	/// <summary>
	/// Skips null targets and destroys both the component and its GameObject.
	/// </summary>
	private void DestroyWithGameObject(Component target)
	{
		if(target == null)return;
		Destroy(target);
		Destroy(target.gameObject);
	}
	
	public Camera cam;
	
	override public void viewDidLoad()
	{
		// root is looked up by GameObject name here, so this must run before any method that uses
		// root.
		root = GameObject.Find("RootManager").GetComponent<RootManager>();
		hierarchy = 2;
		fade.To(1f);
		base.viewDidLoad();
	}
	
	/// <summary>
	/// Resets the overlay, sinka and tutorial state, runs Initialize and shows home. isTutorial
	/// inside Show sets isPlayingTut back to 1 if the quest tutorial is unfinished.
	/// </summary>
	override public void viewWillAppear()
	{
		isPlayingSinka = false;
		isFloatingNum = 0;
		
		print("DeckViewController.viewWillAppear");
		isPlayingTut = 0;
		
		fade.To(1f, true);
		
		Initialize();
		
		root.navigation.headerEnabled = true;
		root.navigation.footerEnabled = true;
		
		homeview.Hide();
		henseiview.Hide();
		kyoukaview.Hide();
		sinkaview.Hide();
		saleview.Hide();
		
		isVisible = true;
		
		Show(0);

		base.viewWillAppear();
	}
	
	override public void viewDidAppear()
	{
		isShowing = true;
		
		base.viewDidAppear();
	}
	
	override public void viewWillDisappear()
	{
		isShowing = false;
		
		// The isVisible guard makes the hides run once per appearance. ClearNewFlag runs on every
		// call.
		if(isVisible){
			
			homeview.Hide();
			
			henseiview.Hide();
			kyoukaview.Hide();
			sinkaview.Hide();
			saleview.Hide();
			
			
			
			
			enshutu_kyouka_view.Hide();
			
			enshutu_sinka_view.Hide();
			enshutu_sinka2_view.Hide();
			
			result_kyouka_view.Hide();
			
			result_sinka_view.Hide();
			
			
			shousaifloatview.Hide();
			sortfloatview.Hide();
			
			webView.Hide();
			
			HideKatanaFloat();
			HideFloatMessage();
			HideFloatMessageOK();
			HideFloatSort();
			
			isVisible = false;
			
		}
		
		
		root.data.weaponPocketList.ClearNewFlag();
		
		
		base.viewWillDisappear();
	}
	
	override public void viewDidDisappear()
	{
		base.viewDidDisappear();
	}
	
	override public void viewDidUnload()
	{
		base.viewDidUnload();
	}
	
	public void Initialize()
	{
		// This part runs on every call: overlay reset, shared root references and DeckPocketDatas
		// setup. The child view setup below runs only once, guarded by initialized.
		isFloatingNum = 0;
		DeckMasterDataManagerProxy.root = root;
		DeckPocketDatas.root = root;
		DeckPocketDatas.Initialize();
		
		
		
		if(initialized)return;
		
		
		zukanview.Initialize();
		homeview.Initialize();
		henseiview.Initialize();
		kyoukaview.Initialize();
		sinkaview.Initialize();
		saleview.Initialize();
		
		
		enshutu_kyouka_view.Initialize();
		
		enshutu_sinka_view.Initialize();
		enshutu_sinka2_view.Initialize();
		
		result_kyouka_view.Initialize();
		
		result_sinka_view.Initialize();
		
		
		
		shousaifloatview.Initialize();
		sortfloatview.Initialize();
		
		homeview.Hide();
		
		henseiview.Hide();
		kyoukaview.Hide();
		sinkaview.Hide();
		saleview.Hide();
		zukanview.Hide();
		
		
		
		enshutu_kyouka_view.Hide();
		
		enshutu_sinka_view.Hide();
		enshutu_sinka2_view.Hide();
		
		result_kyouka_view.Hide();
		
		result_sinka_view.Hide();
		
		
		
		shousaifloatview.Hide();
		sortfloatview.Hide();
		webView.Hide();
		HideKatanaFloat();
		HideFloatMessage();
		HideFloatMessageOK();
		
		initialized = true;
		
		isTutorial();
	}
	
	/// <summary>
	/// Returns 1 while the quest tutorial is unfinished; in that case it also sets isPlayingTut to
	/// 1 and clears the saved favorites. It returns 2 while the kyouka or sinka tutorial is
	/// unfinished, leaving isPlayingTut unchanged. It returns 0 and clears isPlayingTut when all
	/// are done.
	/// </summary>
	public int isTutorial()
	{
		
		
		if(root.questTutorialFinished){
			if(!root.composeTutorialFinished){
				return 2;
			}else if(!root.evolutionTutorialFinished){
				return 2;
			}else{
				isPlayingTut = 0;
				return 0;
			}
		}else{
			DeckMasterDataManagerProxy.ClearSavedFavorite();
			isPlayingTut = 1;
			return 1;
		}
	}
	
	public int GetGlobalTutoralStep()
	{
		return root.tutorial.stepId;
	}
}

/*
 * Runs the kyouka screen: a paged, swipeable grid of the player's pockets taken from
 * DeckPocketDatas, and a row of drop areas in which area 0 holds the base and every later area
 * holds a material. Each pocket lives in pocketdatas and has a matching DeckIconBtnControllerData
 * entry in iconbtns. Only fifteen pooled DeckIconBtnController objects, in three rows of five, are
 * drawn; they are recycled as the list scrolls, and each reaches its pocket through its i index.
 * Dropping an icon on an area runs CheckDropConditionSuccess, fills the area, and recomputes
 * experience, gold and the kyouka button. DoGousei sends the base and material ids to
 * DeckMasterDataManagerProxy and re-sorts when the proxy reports completion. Initialize must run
 * once with data before Show, Hide or Update do anything.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeckKyoukaPageViewController : DeckPageViewController
{
	/// <summary>
	/// Sort label sprite; its spriteName becomes label_sort_ followed by the active sort number.
	/// </summary>
	public UISprite label_sort;
	/// <summary>
	/// Sort number last applied by Sort or loaded in Show; passed to each icon's
	/// UpdateIconDisplayNum and reused by UpdateIconDatas.
	/// </summary>
	public int currentSortNum;
	/// <summary>
	/// Arrow shown under a drop area while the finger is pulled down from it; while it is active
	/// the swipe offset is damped in renderMouseDownPoint.
	/// </summary>
	public UISprite downArrow;
	/// <summary>
	/// migiokuri and hidariokuri are active only when a next or previous page exists, and
	/// renderMouseDownPoint checks their activeSelf before turning a page on a swipe.
	/// </summary>
	public UISprite migiokuri;
	public UISprite hidariokuri;
	/// <summary>
	/// Set once by Initialize after data exists; Show, Hide and Update return early while it is
	/// false.
	/// </summary>
	public bool initialized;
	/// <summary>
	/// Parent of the fifteen pooled icons; they do not move with scrollList, so RenderScroll shifts
	/// them by hand.
	/// </summary>
	public GameObject layer_icon;
	public GameObject layer_icon_null;
	/// <summary>
	/// Weapon ids of the materials sent by the last DoGousei call, or the single id set by the
	/// tutorial in OnTutorialDropComplete.
	/// </summary>
	public int[] kyoukasozai_wids;
	/// <summary>
	/// Optional leader panel; UpdateLeaderInfoView and Show skip it when null.
	/// </summary>
	public DeckKyoukaLeaderCardInfoViewController leaderInfoView;
	/// <summary>
	/// Optional limit-break panel; ShowDropInfoGTP and HideDropInfoGTP skip it when null.
	/// </summary>
	public DeckDropInfoGTP drop_info_gtp;
	public delegate void OnCompleteDelegate();
	/// <summary>
	/// Raised from OnCompleteKyoukaGousei after DeckMasterDataManagerProxy reports a finished
	/// synthesis.
	/// </summary>
	public event OnCompleteDelegate OnCompleteGouseiEvent;
	public UILabel label_page;
	public UILabel label_page_max;
	public UILabel label_cardnum;
	public UILabel label_cardnum_max;
	public UILabel label_expGet;
	public UILabel label_goldRequire;
	public UILabel label_goldCurrent;
	public UIImageButton btn_pageback;
	public UIImageButton btn_pagenext;
	public UIImageButton btn_kyouka;
	public UIImageButton btn_back;
	public UIImageButton btn_sort;
	public DeckIconBtnController Prefab_IconBtn;
	/// <summary>
	/// Floating copy of the dragged icon that follows the pointer; hidden whenever no drag is
	/// running.
	/// </summary>
	public DeckIconBtnController draggingObject;
	public UIDraggablePanel scrollList;
	/// <summary>
	/// UIPanel of scrollList; SetScrollPosition shifts its clipRange so the clipping follows the
	/// list.
	/// </summary>
	public UIPanel panel;
	public UIGrid gridroot;
	/// <summary>
	/// Pooled icon picked up by StartDrag; EndIconDrag reads it to decide the drop.
	/// </summary>
	DeckIconBtnController currentDraggingObject;
	/// <summary>
	/// True only between a StartDrag that began a real drag and StopDrag; page-button clicks are
	/// ignored and the swipe offset is damped while it is set.
	/// </summary>
	bool isDragging = false;
	/// <summary>
	/// Per-frame closure registered by PressDropArea, kept so ReleaseDropArea can mark it for
	/// removal from EnterFrameController.
	/// </summary>
	System.Action UpdatePressDropAreaFunc;
	/// <summary>
	/// Sum, over the frames of a drop-area press, of the absolute vertical distance from the press
	/// start; FukkatuDeckIconBtn reads it to tell a tap from a pull.
	/// </summary>
	internal float totalMouseMoveY_DropArea;
	/// <summary>
	/// Drop area hit by the last release raycast; CheckDropConditionSuccess reads its filled state.
	/// </summary>
	internal DeckDropAreaController droppingArea;
	/// <summary>
	/// Gold cost computed by UpdateTexts, 0 while no base is set; UpdatePagingUI and
	/// OnDropCancelComplete compare it with the user's credit.
	/// </summary>
	private int goldRequired;

	/// <summary>
	/// Non-null pockets copied from DeckPocketDatas; rebuilt by Show, SortData and UpdateIconDatas,
	/// and sorted in place, so its order is the display order.
	/// </summary>
	public List<DeckPocket> pocketdatas = new List<DeckPocket>();
	/// <summary>
	/// 1-based page number, clamped to 1..GetMaxPageNum by UpdatePagingUI.
	/// </summary>
	public int pagenum = 1;
	/// <summary>
	/// Minimum number of filled drop areas, base included, for the kyouka button. Start sets it to
	/// 2; until then the value 99 keeps the button off.
	/// </summary>
	public int btnCountFlag = 99;
	/// <summary>
	/// Active state of each direct child, recorded once in Initialize. Hide, Show and Reposition
	/// only toggle children recorded as active, so children that start hidden stay hidden.
	/// </summary>
	public Dictionary<GameObject, bool> initialVisibleDict = new Dictionary<GameObject, bool>();
	public bool isVisible = true;
	/// <summary>
	/// Pocket id of the base sent by the last DoGousei.
	/// </summary>
	public string weapon_pocket_id_target = "";
	/// <summary>
	/// One data entry per pocket, index-aligned with pocketdatas after Sort. Pooled icons reach
	/// their data through iconbtns[icon.i], and RenderScroll copies alpha from these entries every
	/// frame.
	/// </summary>
	public List<DeckIconBtnControllerData> iconbtns = new List<DeckIconBtnControllerData>();
	/// <summary>
	/// Three pooled rows of five icons. A pooled icon's i is its pocket index: row r, column c on
	/// 0-based page p shows index p*15 + r*5 + c, so index 17 is the second page, row 0, column 2.
	/// RenderScroll reorders each list so that element 0 is the leftmost icon.
	/// </summary>
	public List<DeckIconBtnController> iconbtns21_0 = new List<DeckIconBtnController>();
	public List<DeckIconBtnController> iconbtns21_1 = new List<DeckIconBtnController>();
	public List<DeckIconBtnController> iconbtns21_2 = new List<DeckIconBtnController>();
	/// <summary>
	/// Drop areas. Index 0 is the base and every later index is a material; UnEnablePartiedBtns
	/// reads indices up to 6, so seven areas are expected.
	/// </summary>
	public List<DeckDropAreaController> dropareas = new List<DeckDropAreaController>();
	/// <summary>
	/// Degrees-to-radians factor (pi / 180), used for the down-arrow bob.
	/// </summary>
	public float toRad = 0.017453292f;

	/// <summary>
	/// チュートリアル初期化
	/// </summary>
	public virtual void CreateTutorialInitialize()
	{
		// Tutorial setup. Loads the tutorial pocket data, builds the data entries and runs Show,
		// then overrides Show's unlocking so that only the pocket at index 1 can be picked and
		// only the base area accepts drops. It needs at least two pockets and one drop area. The
		// locking comes after Show because Show unlocks every icon and area.
		Debug.Log ("Kyouka.CreateTutorialInitialize");
		//すべてのデータを取る
		DeckMasterDataManagerProxy.RefreshMyPocketDataForKyoukaTutorial();
		pocketdatas = new List<DeckPocket>();
		int liength = DeckPocketDatas.pocketdatas.Count;
		for(int i=0;i<liength;i++) 
		{
			DeckPocket a = DeckPocketDatas.GetDataAtIndexOf(i);
			if(a!=null) pocketdatas.Add(a);
		}
		
		//すべてのデータをソートする
		liength = pocketdatas.Count;
		iconbtns.Clear ();
		for(int i=0;i<liength;i++)
		{
			DeckIconBtnControllerData dat = new DeckIconBtnControllerData();
			dat.SetIconData(pocketdatas[i]);
			iconbtns.Add(dat);
		}
		Show();

		//オーダーが2番めの精霊だけ、タッチOK　他の精霊はタッチ不可
		Debug.Log ("pocketdatas.Count:" + pocketdatas.Count);
		// The match below compares DeckPocket references, not ids.
		DeckPocket dp1 = pocketdatas[1];
		liength = iconbtns.Count;
		for(int i=0;i<liength;i++)
		{
			if(iconbtns[i].pocketdata == dp1)
			{
				iconbtns[i].SetAlpha(1.0f);
				iconbtns[i].Unlock();
			}
			else
			{
				iconbtns[i].SetAlpha(DeckViewController.alpha_disabled);
				iconbtns[i].Lock();
			}
		}

		//ドロップエリアは全部ロック。最後にロックを解除する。
		liength = dropareas.Count;
		for(int i=0;i<liength;i++) {
			dropareas[i].Lock();
		}
		dropareas[0].Unlock();

		// Back and sort stay disabled for the tutorial; Unlock or the next Show turns them back
		// on.
		btn_back.isEnabled = false;
		btn_sort.isEnabled = false;
	}

	/// <summary>
	/// Removes every saved favorite id that has no matching pocket id in pocketdatas; an empty
	/// saved list does nothing. Called from OnCompleteKyoukaGousei.
	/// </summary>
	public void SynchronizePocketAndLocalFavoritesData()
	{
		string[] lfids = DeckMasterDataManagerProxy.GetSavedFavoriteID();
		int ilength = lfids.Length;
		if(ilength > 0) {
			for(int i=0; i<ilength; i++) {
				string id = lfids[i];
				if(!IsInPocketData(id)){
					DeckMasterDataManagerProxy.RemoveFromSavedFavoriteID(id);
				}
			}
		}
	}

	/// <summary>
	/// Linear search by pocket id; false for an empty list.
	/// </summary>
	public bool IsInPocketData(string id)
	{
		int ilength = pocketdatas.Count;
		for(int i=0; i<ilength; i++) {
			if(pocketdatas[i].id == id) return true;
		}
		return false;
	}

	/// <summary>
	/// The arguments do not affect the result: it only refreshes favorite flags and icon displays
	/// through UpdateFavorites.
	/// </summary>
	internal void SetPocketDatasFavorite(int sortnum, int updown)
	{
		UpdateFavorites ();
	}

	/// <summary>
	/// Returns the attribute id unchanged, so the attribute sort orders by raw atkTypeId.
	/// </summary>
	private int f_zokusei(int x)
	{
		return x;
	}
	
	private void _SortData(List<DeckPocket> a, int sortnum, int updown)
	{
		// Comparator for List.Sort, which is not stable, so pockets that compare equal can come
		// out in any order. With updown below 0 the primary key goes largest first, except the
		// attribute sort (smallest first) and sort 9 (smallest getTime first). Ties fall to rarity
		// (highest first), then weaponId (lowest first), then favorites first. Example with sort
		// 3: rarity 5 / weaponId 20 against rarity 5 / weaponId 12 ties on rarity and returns 1,
		// so weaponId 12 comes first. A positive updown reverses each step.
		a.Sort(delegate(DeckPocket x1, DeckPocket x2) {
			if(sortnum == 1) { //お気に入り
				label_sort.spriteName = "label_sort_1";
				if(x1.m_pocket.favorite- x2.m_pocket.favorite > 0) return (updown<0)? -1:1;
				if(x1.m_pocket.favorite- x2.m_pocket.favorite < 0) return (updown<0)? 1:-1;
				if(x1.m_weapon.rarity - x2.m_weapon.rarity > 0) return (updown<0)? -1:1;
				if(x1.m_weapon.rarity - x2.m_weapon.rarity < 0) return (updown<0)? 1:-1;
				if(x1.m_pocket.weaponId - x2.m_pocket.weaponId > 0) return (updown<0)? 1:-1;
				if(x1.m_pocket.weaponId - x2.m_pocket.weaponId < 0) return (updown<0)? -1:1;
				return 0;
			} else if(sortnum == 2) { //属性
				label_sort.spriteName = "label_sort_2";
				if(f_zokusei(x1.m_weapon.atkTypeId) - f_zokusei(x2.m_weapon.atkTypeId) > 0) return (updown<0)? 1:-1;
				if(f_zokusei(x1.m_weapon.atkTypeId) - f_zokusei(x2.m_weapon.atkTypeId) < 0) return (updown<0)? -1:1;
				if(x1.m_weapon.rarity - x2.m_weapon.rarity > 0) return (updown<0)? -1:1;
				if(x1.m_weapon.rarity - x2.m_weapon.rarity < 0) return (updown<0)? 1:-1;
				if(x1.m_pocket.weaponId - x2.m_pocket.weaponId > 0) return (updown<0)? 1:-1;
				if(x1.m_pocket.weaponId - x2.m_pocket.weaponId < 0) return (updown<0)? -1:1;
				if(x1.m_pocket.favorite- x2.m_pocket.favorite > 0) return (updown<0)? -1:1;
				if(x1.m_pocket.favorite- x2.m_pocket.favorite < 0) return (updown<0)? 1:-1;
				return 0;
			} else if(sortnum == 3) { //レアリティ
				label_sort.spriteName = "label_sort_3";
				if(x1.m_weapon.rarity - x2.m_weapon.rarity > 0) return (updown<0)? -1:1;
				if(x1.m_weapon.rarity - x2.m_weapon.rarity < 0) return (updown<0)? 1:-1;
				if(x1.m_pocket.weaponId - x2.m_pocket.weaponId > 0) return (updown<0)? 1:-1;
				if(x1.m_pocket.weaponId - x2.m_pocket.weaponId < 0) return (updown<0)? -1:1;
				if(x1.m_pocket.favorite- x2.m_pocket.favorite > 0) return (updown<0)? -1:1;
				if(x1.m_pocket.favorite- x2.m_pocket.favorite < 0) return (updown<0)? 1:-1;
				return 0;
			} else if(sortnum == 4) { //HP
				label_sort.spriteName = "label_sort_4";
				if(x1.m_pocket.currentHp - x2.m_pocket.currentHp > 0) return (updown<0)? -1:1;
				if(x1.m_pocket.currentHp - x2.m_pocket.currentHp < 0) return (updown<0)? 1:-1;
				if(x1.m_weapon.rarity - x2.m_weapon.rarity > 0) return (updown<0)? -1:1;
				if(x1.m_weapon.rarity - x2.m_weapon.rarity < 0) return (updown<0)? 1:-1;
				if(x1.m_pocket.weaponId - x2.m_pocket.weaponId > 0) return (updown<0)? 1:-1;
				if(x1.m_pocket.weaponId - x2.m_pocket.weaponId < 0) return (updown<0)? -1:1;
				if(x1.m_pocket.favorite- x2.m_pocket.favorite > 0) return (updown<0)? -1:1;
				if(x1.m_pocket.favorite- x2.m_pocket.favorite < 0) return (updown<0)? 1:-1;
				return 0;
			} else if(sortnum == 5) { //攻撃力
				label_sort.spriteName = "label_sort_5";
				if(x1.m_pocket.currentAtk - x2.m_pocket.currentAtk > 0) return (updown<0)? -1:1;
				if(x1.m_pocket.currentAtk - x2.m_pocket.currentAtk < 0) return (updown<0)? 1:-1;
				if(x1.m_weapon.rarity - x2.m_weapon.rarity > 0) return (updown<0)? -1:1;
				if(x1.m_weapon.rarity - x2.m_weapon.rarity < 0) return (updown<0)? 1:-1;
				if(x1.m_pocket.weaponId - x2.m_pocket.weaponId > 0) return (updown<0)? 1:-1;
				if(x1.m_pocket.weaponId - x2.m_pocket.weaponId < 0) return (updown<0)? -1:1;
				if(x1.m_pocket.favorite- x2.m_pocket.favorite > 0) return (updown<0)? -1:1;
				if(x1.m_pocket.favorite- x2.m_pocket.favorite < 0) return (updown<0)? 1:-1;
				return 0;
			} else if(sortnum == 6) { //回復力
				label_sort.spriteName = "label_sort_6";
				if(x1.m_pocket.currentHeal - x2.m_pocket.currentHeal > 0) return (updown<0)? -1:1;
				if(x1.m_pocket.currentHeal - x2.m_pocket.currentHeal < 0) return (updown<0)? 1:-1;
				if(x1.m_weapon.rarity - x2.m_weapon.rarity > 0) return (updown<0)? -1:1;
				if(x1.m_weapon.rarity - x2.m_weapon.rarity < 0) return (updown<0)? 1:-1;
				if(x1.m_pocket.weaponId - x2.m_pocket.weaponId > 0) return (updown<0)? 1:-1;
				if(x1.m_pocket.weaponId - x2.m_pocket.weaponId < 0) return (updown<0)? -1:1;
				if(x1.m_pocket.favorite- x2.m_pocket.favorite > 0) return (updown<0)? -1:1;
				if(x1.m_pocket.favorite- x2.m_pocket.favorite < 0) return (updown<0)? 1:-1;
				return 0;
			} else if(sortnum == 7) { //コスト
				label_sort.spriteName = "label_sort_7";
				if(x1.m_pocket.cost - x2.m_pocket.cost > 0) return (updown<0)? -1:1;
				if(x1.m_pocket.cost - x2.m_pocket.cost < 0) return (updown<0)? 1:-1;
				if(x1.m_weapon.rarity - x2.m_weapon.rarity > 0) return (updown<0)? -1:1;
				if(x1.m_weapon.rarity - x2.m_weapon.rarity < 0) return (updown<0)? 1:-1;
				if(x1.m_pocket.weaponId - x2.m_pocket.weaponId > 0) return (updown<0)? 1:-1;
				if(x1.m_pocket.weaponId - x2.m_pocket.weaponId < 0) return (updown<0)? -1:1;
				if(x1.m_pocket.favorite- x2.m_pocket.favorite > 0) return (updown<0)? -1:1;
				if(x1.m_pocket.favorite- x2.m_pocket.favorite < 0) return (updown<0)? 1:-1;
				return 0;
			} else if(sortnum == 8) { //レベル
				label_sort.spriteName = "label_sort_8";
				if(x1.m_pocket.level - x2.m_pocket.level > 0) return (updown<0)? -1:1;
				if(x1.m_pocket.level - x2.m_pocket.level < 0) return (updown<0)? 1:-1;
				if(x1.m_weapon.rarity - x2.m_weapon.rarity > 0) return (updown<0)? -1:1;
				if(x1.m_weapon.rarity - x2.m_weapon.rarity < 0) return (updown<0)? 1:-1;
				if(x1.m_pocket.weaponId - x2.m_pocket.weaponId > 0) return (updown<0)? 1:-1;
				if(x1.m_pocket.weaponId - x2.m_pocket.weaponId < 0) return (updown<0)? -1:1;
				if(x1.m_pocket.favorite- x2.m_pocket.favorite > 0) return (updown<0)? -1:1;
				if(x1.m_pocket.favorite- x2.m_pocket.favorite < 0) return (updown<0)? 1:-1;
				return 0;
			} else if (sortnum == 9) { //取得順
				label_sort.spriteName = "label_sort_9";
				if(x1.m_pocket.getTime - x2.m_pocket.getTime < 0) return (updown<0)? -1:1;
				if(x1.m_pocket.getTime - x2.m_pocket.getTime > 0) return (updown<0)? 1:-1;
				return 0;
			} else if (sortnum == 99) {
				if(x1.m_pocket.weaponId - x2.m_pocket.weaponId > 0) return (updown<0)? 1:-1;
				if(x1.m_pocket.weaponId - x2.m_pocket.weaponId < 0) return (updown<0)? -1:1;
				if(x1.m_pocket.favorite- x2.m_pocket.favorite > 0) return (updown<0)? -1:1;
				if(x1.m_pocket.favorite- x2.m_pocket.favorite < 0) return (updown<0)? 1:-1;
				return 0;
			} else {
				return 0;
			}
		});
	}

	/// <summary>
	/// Refills pocketdatas from DeckPocketDatas, dropping nulls, and sorts that fresh list with
	/// direction -1, whatever list or updown the caller passes.
	/// </summary>
	public void SortData(List<DeckPocket> a, int sortnum, int updown)
	{
		pocketdatas = new List<DeckPocket>();
		int ilength = DeckPocketDatas.pocketdatas.Count;
		for(int i=0;i<ilength;i++) 
		{
			DeckPocket dat = DeckPocketDatas.GetDataAtIndexOf(i);
			if(dat!=null) pocketdatas.Add(dat);
		}
		_SortData(pocketdatas, sortnum, -1);

		// Also sets the label when the comparator never runs, for example on a one-item list.
		if(sortnum == 1) //お気に入り
			label_sort.spriteName = "label_sort_1";
		else if(sortnum == 2) //属性
			label_sort.spriteName = "label_sort_2";
		else if(sortnum == 3) //レアリティ
			label_sort.spriteName = "label_sort_3";
		else if(sortnum == 4) //HP
			label_sort.spriteName = "label_sort_4";
		else if(sortnum == 5) //攻撃力
			label_sort.spriteName = "label_sort_5";
		else if(sortnum == 6) //回復力
			label_sort.spriteName = "label_sort_6";
		else if(sortnum == 7) //コスト
			label_sort.spriteName = "label_sort_7";
		else if(sortnum == 8) //レベル
			label_sort.spriteName = "label_sort_8";
		else if(sortnum == 9) //取得順
			label_sort.spriteName = "label_sort_9";
	}

	/// <summary>
	/// Applies a sort. It stores the sort globally and in saved data, re-sorts pocketdatas, and
	/// rebinds every data entry to the pocket now at its index. It then puts the same pockets back
	/// into the drop areas and rebinds the pooled icons. The updown argument is replaced with -1
	/// below.
	/// </summary>
	public virtual void Sort(int sortnum, int updown)
	{
		DeckViewController.currentSortingNum = sortnum;
		DeckMasterDataManagerProxy.SaveLastSortNum (sortnum);

		updown = -1;
		int ilength = iconbtns.Count;
		for (int j=0; j<ilength; j++) {
			// Every data entry is shown again before rebinding.
			if (!iconbtns [j].isShowing) {
				iconbtns [j].Show ();
			}
		}
		
		//セーブ
		ilength = dropareas.Count;
		// Snapshot of the pocket in each drop area (null for an empty area), taken before
		// rebinding. An area's btn can be one of the iconbtns entries about to get a different
		// pocket, so the snapshot lets RefreshDropAreaIconBtnData find the right entry by id
		// afterwards.
		List<DeckPocket> dps = new List<DeckPocket>();
		for(int n=0; n<ilength; n++) {
			DeckDropAreaController area = dropareas[n];
			if(area.filled) {
				dps.Add (area.btn.pocketdata);
			} else {
				dps.Add (null);
			}
		}

		SortData(pocketdatas, sortnum, updown);
		SetPocketDatasFavorite (sortnum, updown);
		currentSortNum = sortnum;

		ilength = iconbtns.Count;
		// Each entry is unlocked at full alpha here; UnEnablePartiedBtns then dims the entries
		// that sit in drop areas.
		for(int i=0;i<ilength;i++)
		{
			DeckIconBtnControllerData iconbtn = iconbtns [i];
			iconbtn.SetIconData (pocketdatas [i]);
			iconbtn.SetAlpha (1.0f);
			iconbtn.Unlock ();
			iconbtn.UpdateIconDisplayNum (currentSortNum);
		}

		//ドロップエリアはそのまま残す
		ilength = dps.Count;
		// dps has one slot per drop area, so index i matches dropareas[i].
		for(int i=0; i<ilength; i++) {
			RefreshDropAreaIconBtnData(dropareas[i], dps[i]);
		}


		UnEnablePartiedBtns();

		// Any non-negative number, 99 included, names the sprite label_sort_ plus the number.
		if(sortnum > -1) {
			label_sort.spriteName = "label_sort_"+sortnum;
		}

		// The pooled icons still show the pre-sort pockets until this rebinds them.
		UpdateIconData21 ();
	}

	/// <summary>
	/// Re-links a drop area to the data entry that now holds pocket dp, matched by id. Does nothing
	/// for a null pocket, a null area or an empty area, and leaves the area as it is when no entry
	/// has that id.
	/// </summary>
	internal void RefreshDropAreaIconBtnData (DeckDropAreaController area, DeckPocket dp)
	{
		if (dp == null)
			return;
	
		if (area == null)
			return;

		if (!area.filled)
			return;

		int ilength = iconbtns.Count;
		for (int k=0; k<ilength; k++) {
			if (iconbtns [k].pocketdata.id == dp.id) {
				area.SetIconData (iconbtns [k]);
				break;
			}
		}
	}

	/// <summary>
	/// お気に入りマークを登録と更新
	/// </summary>
	public override void UpdateFavorites ()
	{
		// Favorite flags are set to 1 or 0 from the saved favorite ids; the favorite sort and
		// every tie-break read these flags.
		int ilength = pocketdatas.Count;
		for(int i=0;i<ilength;i++) 
		{
			DeckPocket p = pocketdatas[i];
			p.m_pocket.favorite = (DeckMasterDataManagerProxy.IsFavoriteID(p.id)) ? 1:0;
		}

		ilength = iconbtns.Count;
		for(int j=0;j<ilength;j++)
		{
			DeckIconBtnControllerData iconbtn = iconbtns [j];
			iconbtn.UpdateIconDisplayNum(currentSortNum);
		}

		//ドロップエリアのお気に入りマークも更新
		ilength = dropareas.Count;
		for(int j=0;j<ilength;j++)
		{
			DeckDropAreaController area = dropareas [j];
			// Filled drop areas re-set their own btn so their favorite mark redraws.
			if(area.filled) {
				area.SetIconData (area.btn);
			}
		}
	}

	/// <summary>
	/// This page lets favorites be dragged; CheckDropConditionSuccess refuses them later, with a
	/// message, where they would become a material.
	/// </summary>
	public override bool isFavoriteDragOK (string id)
	{
		return true;
	}

	/// <summary>
	/// Only activates the arrow; PressDropArea's frame callback sets its position while the pull is
	/// over 30 pixels.
	/// </summary>
	public void ShowDownArrow (DeckDropAreaController area)
	{
		downArrow.gameObject.SetActive(true);
	}
			
	public void HideDownArrow ()
	{
		downArrow.gameObject.SetActive(false);
	}

	/// <summary>
	/// ページャーのボタンをディセーブルに
	/// </summary>
	public virtual void UpdatePagingUI() {
		// Clamps pagenum into 1..GetMaxPageNum, hides the arrow that has no page to go to, updates
		// the page and count labels, and recomputes the kyouka button. The button needs at least
		// btnCountFlag filled areas (base included), required gold not above the user's credit,
		// and a filled base from isOffMember. Example with btnCountFlag 2: a base plus one
		// material costing 1,200 against 1,500 credit enables it; with 1,600 required it stays
		// off.
		if(pagenum >= GetMaxPageNum()) {
			pagenum = GetMaxPageNum();
			btn_pagenext.gameObject.SetActive(false);
			migiokuri.gameObject.SetActive(false);
		} else {
			btn_pagenext.gameObject.SetActive(true);
			migiokuri.gameObject.SetActive(true);
		}
		if(pagenum <= 1) {
			pagenum = 1;
			btn_pageback.gameObject.SetActive(false);
			hidariokuri.gameObject.SetActive(false);
		} else {
			btn_pageback.gameObject.SetActive(true);
			hidariokuri.gameObject.SetActive(true);
		}
		label_page.text = pagenum+"";
		if(label_page_max) label_page_max.text = ""+GetMaxPageNum();
			
		int ilength = iconbtns.Count;
		// The count label shows the number of data entries, one per pocket.
		label_cardnum.text = ""+ilength;
		// The max labels are optional; the checks use Unity's implicit bool on objects.
		if(label_cardnum_max) label_cardnum_max.text = ""+DeckMasterDataManagerProxy.root.data.userStatus.maxWeaponPocket;
		
		List<DeckIconBtnControllerData> spriteDatas = new List<DeckIconBtnControllerData>();

		ilength = dropareas.Count;
		for(int i=0;i<ilength;i++)
		{
			if(dropareas[i].filled)spriteDatas.Add(dropareas[i].btn);
		}

		btn_kyouka.isEnabled = (spriteDatas.Count >= btnCountFlag);

		//お金が足りないか
		btn_kyouka.isEnabled &= !(goldRequired > GetUserCredit());

		btn_kyouka.isEnabled &= isOffMember();
	}

	/// <summary>
	/// True when the base area holds a pocket.
	/// </summary>
	public virtual bool isOffMember() {
		return dropareas [0].filled;
	}

	public int GetUserCredit() {
		return deckview.root.data.userStatus.credit;
	}
	
	/// <summary>
	/// Pages of 15 icons, rounded up and never below 1: 31 icons give 3 pages, 30 give 2, and 0
	/// give 1.
	/// </summary>
	private int GetMaxPageNum() {
		int ilength = iconbtns.Count;
		int pagenummax = 0;
		while(pagenummax*15 < ilength)
		{
			pagenummax ++;
		}
		if(pagenummax < 1) pagenummax = 1;
		return pagenummax;
	}
	
	/// <summary>
	/// Ignored during a tutorial, while a floating message is up, or while dragging. PageNext
	/// repeats the first two checks because the swipe handler calls it directly.
	/// </summary>
	public void OnClickPageNext() {
		if(deckview.isPlayingTut >= 1)return;
		if(deckview.isFloatingNum > 0)return;
		if(isDragging)return;
		PageNext();
	}
	
	public void PageNext() {
		if(deckview.isPlayingTut >= 1)return;
		if(deckview.isFloatingNum > 0)return;
		deckview.root.sound.PlaySE ("se_button_tap_1");
		// UpdatePagingUI clamps the value, so stepping past the last page stays on it.
		pagenum ++;
		UpdatePagingUI();
		int ilength = iconbtns.Count;
		for(int i=0;i<ilength;i++)
		{
			// Every entry's count is set to -5; RenderScroll counts it back up by 1 per frame
			// while the scroll step stays within 60.
			iconbtns [i].count = -5;
		}
	}
	
	public void OnClickPageBack() {
		if(deckview.isPlayingTut >= 1)return;
		if(deckview.isFloatingNum > 0)return;
		if(isDragging)return;
		PageBack();
	}
	
	public void PageBack() {
		if(deckview.isPlayingTut >= 1)return;
		if(deckview.isFloatingNum > 0)return;
		deckview.root.sound.PlaySE ("se_button_tap_2");
		// Clamped at 1 by UpdatePagingUI.
		pagenum --;
		UpdatePagingUI();
		int ilength = iconbtns.Count;
		for(int i=0;i<ilength;i++)
		{
			iconbtns [i].count = -5;
		}
	}
	
	/// <summary>
	/// Runs its body only once. With no pockets it returns before setting initialized, so a later
	/// call tries again. It records the children's active states, builds the data entries, destroys
	/// any old pooled icons and creates fifteen new ones from Prefab_IconBtn, then hides the page.
	/// </summary>
	public override void Initialize () {

		if (!initialized) {
			panel = scrollList.GetComponent<UIPanel>();
			int liength = DeckPocketDatas.pocketlength;
			if(liength == 0) return;
			initialized = true;

			///画面の全オブジェを取得して表示状態を記録。
			///Hide()で非表示にした後、
			///Show()で表示状態を復帰する際に目印になる
			///record all obj status on initialize
			int jlength = this.transform.childCount;
			// This must run while the children still have their scene-set states; Hide at the end
			// turns them off, and Show later restores only those recorded as active.
			for(int j=0;j<jlength;j++) {
				GameObject gob = this.transform.GetChild(j).gameObject;
				initialVisibleDict.Add(gob,gob.activeSelf);
			}

			pocketdatas = new List<DeckPocket>();
			liength = DeckPocketDatas.pocketdatas.Count;
			for(int i=0;i<liength;i++) 
			{
				DeckPocket dat = DeckPocketDatas.GetDataAtIndexOf(i);
				if(dat!=null) pocketdatas.Add(dat);
			}
			
			liength = pocketdatas.Count;
			iconbtns.Clear ();
			for(int i=0;i<liength;i++)
			{
				DeckIconBtnControllerData dat = new DeckIconBtnControllerData();
				dat.SetIconData(pocketdatas[i]);
				iconbtns.Add(dat);
			}

			//古いアイコンは削除。
			liength = iconbtns21_0.Count;
			for(int i=0;i<liength;i++)
			{
				Destroy(iconbtns21_0[i].gameObject);
				// Both the GameObject and the component are destroyed for each old icon.
				Destroy(iconbtns21_0[i]);
			}
			liength = iconbtns21_1.Count;
			for(int i=0;i<liength;i++)
			{
				Destroy(iconbtns21_1[i].gameObject);
				Destroy(iconbtns21_1[i]);
			}
			liength = iconbtns21_2.Count;
			for(int i=0;i<liength;i++)
			{
				Destroy(iconbtns21_2[i].gameObject);
				Destroy(iconbtns21_2[i]);
			}
			iconbtns21_0.Clear();
			iconbtns21_1.Clear();
			iconbtns21_2.Clear();

			// Five icons per row; the three rows give the 15 icons of one page, the same 15 used
			// by GetMaxPageNum and by the plus or minus 15 index steps in RenderScroll.
			int maxAllowedNum = 5;
			for(int i=0; i<maxAllowedNum; i++)
			{
				DeckIconBtnController icon = Instantiate(Prefab_IconBtn, new Vector3(0, 0, 0), Quaternion.identity) as DeckIconBtnController;
				icon.transform.parent = layer_icon.transform;
				icon.transform.localScale = new Vector3(0.9193551f, 0.9193551f, 0.9193551f);
				icon.transform.localPosition = new Vector3(0, 0, -10);
				// Row 0 gets indices 0..4, row 1 gets 5..9 and row 2 gets 10..14, matching Show's
				// reset of i.
				icon.i = i;
				iconbtns21_0.Add(icon);
			}
			for(int i=0; i<maxAllowedNum; i++)
			{
				DeckIconBtnController icon = Instantiate(Prefab_IconBtn, new Vector3(0, 0, 0), Quaternion.identity) as DeckIconBtnController;
				icon.transform.parent = layer_icon.transform;
				icon.transform.localScale = new Vector3(0.9193551f, 0.9193551f, 0.9193551f);
				icon.transform.localPosition = new Vector3(0, 0, -10);
				icon.i = i+maxAllowedNum;
				iconbtns21_1.Add(icon);
			}
			for(int i=0; i<maxAllowedNum; i++)
			{
				DeckIconBtnController icon = Instantiate(Prefab_IconBtn, new Vector3(0, 0, 0), Quaternion.identity) as DeckIconBtnController;
				icon.transform.parent = layer_icon.transform;
				icon.transform.localScale = new Vector3(0.9193551f, 0.9193551f, 0.9193551f);
				icon.transform.localPosition = new Vector3(0, 0, -10);
				icon.i = i+maxAllowedNum*2;
				iconbtns21_2.Add(icon);
			}
		
			UpdatePagingUI();
			draggingObject.gameObject.SetActive(false);
			this.Hide();
		}
	}

	/// <summary>
	/// Rebuilds pocketdatas, resizes iconbtns to match, and lays the pooled rows out on a 52 by 52
	/// grid. It then sorts with currentSortNum and rebinds the pool.
	/// </summary>
	public virtual void UpdateIconDatas() {
		Debug.Log ("UpdateIconDatas");
		int ilength = iconbtns.Count;
			pocketdatas = new List<DeckPocket>();
			ilength = DeckPocketDatas.pocketdatas.Count;
			for(int i=0;i<ilength;i++) 
			{
				DeckPocket dat = DeckPocketDatas.GetDataAtIndexOf(i);
				if(dat!=null) pocketdatas.Add(dat);
			}
			
			ilength = pocketdatas.Count;
			// Trims from the front until iconbtns is no longer than pocketdatas; the loop below
			// rebinds existing entries and appends new ones, so the two counts end equal.
			while(ilength < iconbtns.Count) {
				iconbtns.RemoveAt(0);
			}
			
		for(int i=0;i<ilength;i++) {
			DeckPocket pdata = DeckPocketDatas.GetDataAtIndexOf(i);
			if(i < iconbtns.Count) {
				DeckIconBtnControllerData iconbtn_data = iconbtns[i];
					iconbtn_data.SetIconData(pdata);
			} else {
				DeckIconBtnControllerData iconbtn_data = new DeckIconBtnControllerData();
					iconbtn_data.SetIconData(pdata);
				iconbtns.Add (iconbtn_data);
			}
		}

		//アイコンを21段表に並べる
			ilength = iconbtns21_0.Count;
			for (int i=0; i<ilength; i++)
			{
				// p is the page of index i, and with i below 15 it is 0 here. x = p*258 +
				// column*52 - 104 + scroll x - 5 and y = 14 - row*52. At scroll position 5.5,
				// column 2 sits at x = 0.5 and row 2 at y = -90.
				int p = (int)((float)i/15);
				float spacing_x = p*icon_page_w + (i%5)*icon_pos_w + icon_pos_x0 + scrollList.transform.localPosition.x - 5;
				float bangumi = (0)*icon_pos_h + icon_pos_y0;
				Vector3 pos = iconbtns21_0[i].transform.localPosition;
				pos.x = spacing_x;
				pos.y = bangumi;
				iconbtns21_0[i].transform.localPosition = pos;
			}
			// The second and third loops reuse ilength from row 0; Initialize creates all three
			// rows with the same count.
			for (int i=0; i<ilength; i++)
			{
				int p = (int)((float)i/15);
				float spacing_x = p*icon_page_w + (i%5)*icon_pos_w + icon_pos_x0 + scrollList.transform.localPosition.x - 5;
				float bangumi = (-1)*icon_pos_h + icon_pos_y0;
				Vector3 pos = iconbtns21_1[i].transform.localPosition;
				pos.x = spacing_x;
				pos.y = bangumi;
				iconbtns21_1[i].transform.localPosition = pos;
			}
			for (int i=0; i<ilength; i++)
			{
				int p = (int)((float)i/15);
				float spacing_x = p*icon_page_w + (i%5)*icon_pos_w + icon_pos_x0 + scrollList.transform.localPosition.x - 5;
				float bangumi = (-2)*icon_pos_h + icon_pos_y0;
				Vector3 pos = iconbtns21_2[i].transform.localPosition;
				pos.x = spacing_x;
				pos.y = bangumi;
				iconbtns21_2[i].transform.localPosition = pos;
			}

		// Sorting comes after the layout; UpdateIconData21 then binds each pooled icon to
		// pocketdatas at its i.
		SortData(pocketdatas, currentSortNum, -1);
		
		UpdateIconData21 ();
	}

	/// <summary>
	/// Binds each pooled icon whose i is a valid pocketdatas index to that pocket and shows it;
	/// icons out of range are left as they are, not hidden. All three rows loop over row 0's count.
	/// </summary>
	public void UpdateIconData21()
	{
			int ilength = iconbtns21_0.Count;
			int jlength = pocketdatas.Count;
			for (int i=0; i<ilength; i++)
			{
				DeckPocket pocketdata0 = pocketdatas[0];
				DeckIconBtnController icon = iconbtns21_0[i];
				if(icon.i>=0&&icon.i<jlength) {
					icon.SetIconData(pocketdatas[icon.i]);
					icon.UpdateIconDisplayNum(currentSortNum);
					icon.Show ();
				}
			}
			for (int i=0; i<ilength; i++)
			{
				DeckPocket pocketdata0 = pocketdatas[0];
				DeckIconBtnController icon = iconbtns21_1[i];
				if(icon.i>=0&&icon.i<jlength) {
					icon.SetIconData(pocketdatas[icon.i]);
					icon.UpdateIconDisplayNum(currentSortNum);
					icon.Show ();
				}
			}
			for (int i=0; i<ilength; i++)
			{
				DeckPocket pocketdata0 = pocketdatas[0];
				DeckIconBtnController icon = iconbtns21_2[i];
				if(icon.i>=0&&icon.i<jlength) {
					icon.SetIconData(pocketdatas[icon.i]);
					icon.UpdateIconDisplayNum(currentSortNum);
					icon.Show ();
				}
			}
	}

	/// <summary>
	/// 素材エリアにセットされている精霊の最大の精霊鍛錬回数を取得
	/// </summary>
	/// <returns>The drop area GTP.</returns>
	public virtual int GetDropAreaGTP() {
		// Highest limitBreakCount among the filled material areas, skipping the base at index 0; 0
		// when none are filled. Example: materials at 1 and 3 give 3.
		int ilength = dropareas.Count;
		int gtp = 0;
		for(int i=0;i<ilength;i++) {
			DeckDropAreaController area = dropareas[i];
			if(i>0 && area.filled) {
				int new_gtp = area.btn.pocketdata.m_pocket.limitBreakCount;
				if(gtp < new_gtp) gtp = new_gtp;
			}
		}
		return gtp;
	}

	/// <summary>
	/// Highest rarity among the filled materials, base excluded; 0 when none are filled.
	/// </summary>
	public virtual int GetDropAreaRarity() {
		int ilength = dropareas.Count;
		int rarity = 0;
		for(int i=0;i<ilength;i++) {
			DeckDropAreaController area = dropareas[i];
			if(i>0 && area.filled) {
				int new_rarity = area.btn.pocketdata.m_weapon.rarity;
				if(rarity < new_rarity) rarity = new_rarity;
			}
		}
		return rarity;
	}


	/// <summary>
	/// ドロップエリアの充填数を取得
	/// </summary>
	/// <returns>The drop area fill count.</returns>
	public virtual int GetDropAreaFillCount() {
		// Counts filled areas, base included; CheckDropConditionSuccess treats 0 as choosing the
		// base.
		int ilength = dropareas.Count;
		int len = 0;
		for(int i=0;i<ilength;i++) {
			DeckDropAreaController area = dropareas[i];
			if(area.filled) {
				len ++;
			}
		}
		return len;
	}
	
	/// <summary>
	/// Starts the synthesis for the base in area 0 and every filled material area after it, so it
	/// needs a filled base. The back key is turned off here, and Show turns it back on.
	/// </summary>
	public virtual void DoGousei(System.Action onCancel)
	{
		isBackKeyAcceptable = false;

		DeckPocket dpmain = dropareas[0].btn.pocketdata;
		string main_pocket_id = dpmain.m_pocket.id;
		weapon_pocket_id_target = main_pocket_id;
		int ilength = dropareas.Count;
		List<string> ids = new List<string>();
		List<int> wids = new List<int>();
		for(int i=0;i<ilength;i++)
		{
			DeckDropAreaController area = dropareas[i];
			if(i > 0 && area.filled) {
				ids.Add (area.btn.pocketdata.m_pocket.id);
				wids.Add (area.btn.pocketdata.m_pocket.weaponId);
			}
		}

		kyoukasozai_wids = wids.ToArray();
		// Removing before adding keeps exactly one subscription even if DoGousei runs twice before
		// completion; OnCompleteKyoukaGousei removes it again.
		DeckMasterDataManagerProxy.OnCompleteKyoukaGouseiEvent -= new DeckMasterDataManagerProxy.OnCompleteDelegate(OnCompleteKyoukaGousei);
		DeckMasterDataManagerProxy.OnCompleteKyoukaGouseiEvent += new DeckMasterDataManagerProxy.OnCompleteDelegate(OnCompleteKyoukaGousei);
		// onCancel is handed to the proxy unchanged.
		DeckMasterDataManagerProxy.DoKyoukaGousei(onCancel, main_pocket_id, ids.ToArray());
	}

	/// <summary>
	/// Completion handler. It unsubscribes itself and raises OnCompleteGouseiEvent. It then prunes
	/// saved favorites against pocketdatas and re-sorts with the saved sort unless that sort is 0.
	/// </summary>
	private void OnCompleteKyoukaGousei() {
		Debug.Log ("DeckKyoukaPageViewController.OnCompleteKyoukaGousei");
		DeckMasterDataManagerProxy.OnCompleteKyoukaGouseiEvent -= new DeckMasterDataManagerProxy.OnCompleteDelegate(OnCompleteKyoukaGousei);
		if(OnCompleteGouseiEvent != null)
			OnCompleteGouseiEvent ();
		SynchronizePocketAndLocalFavoritesData();
		int sortnum = DeckMasterDataManagerProxy.GetSavedSortNum();
		if(sortnum != 0) {
			Sort(sortnum, 1);
		}
	}
	
	/// <summary>
	/// リスト内の要素
	/// </summary>
	public void Reposition()
	{
		// Dims and locks entries that carry a badge or are at max level, re-applies the recorded
		// child visibility, returns to page 1, empties all drop areas and refreshes the paging UI.
		int jlength = iconbtns.Count;
		for(int j=0;j<jlength;j++) {
			DeckIconBtnControllerData iconbtn = iconbtns[j];
			if(iconbtn.badgenum > 0 || iconbtn.pocketdata.m_pocket.level >= iconbtn.pocketdata.m_weapon.maxLevel) {
				iconbtn.SetAlpha(DeckViewController.alpha_disabled);
				iconbtn.Lock ();
			} else {
				iconbtn.SetAlpha(1.0f);
				iconbtn.Unlock ();
			}
		}

		//絞り込みが起こった際にオブジェクトが初期状態の非表示から
		//復帰が走ってしまうので、再びinitialVisibleDictと重ねて表示非表示を上書きする
		int llength = this.transform.childCount;
		// Two passes: every recorded-visible child is switched off before any is switched back on.
		for(int l=0;l<llength;l++) {
			GameObject gob = this.transform.GetChild(l).gameObject;
			if(initialVisibleDict[gob]) gob.SetActive(false);
		}
		for(int l=0;l<llength;l++) {
			GameObject gob = this.transform.GetChild(l).gameObject;
			if(initialVisibleDict[gob]) gob.SetActive(true);
		}

		pagenum = 1;

		///ドロップエリアの要素をディセーブルに
		int ilength = dropareas.Count;
		for(int i=0;i<ilength;i++) {
			dropareas[i].SetIconData();
		}
		UpdatePagingUI();
	}


	public override void Show()
	{
		// Does nothing before Initialize. Reloads pockets, restores the recorded children, and
		// resets the scroll and pool to page 1. Then it re-sorts with the saved sort (or 9 during
		// a tutorial or when none is saved) and unlocks every drop area.
		if(!initialized)return;
		isShowing = true;
		isBackKeyAcceptable = true;
		btn_back.isEnabled = true;
		if(leaderInfoView != null)
			leaderInfoView.Hide ();

		//すべてのデータを取る
		DeckPocketDatas.Refresh ();
		DeckPocketDatas.CallPreservedPartyData ();
		pocketdatas = new List<DeckPocket>();
		int liength = DeckPocketDatas.pocketdatas.Count;
		for(int i=0;i<liength;i++) 
		{
			DeckPocket dat = DeckPocketDatas.GetDataAtIndexOf(i);
			if(dat!=null) pocketdatas.Add(dat);
		}

		///alertバッジデータの更新
		int ilength = iconbtns.Count;
		// Badge numbers are refreshed on the existing entries, before those entries are rebound to
		// the new pocket list below.
		for(int i=0; i<ilength; i++) {
			DeckMasterDataManagerProxy.SetBtnBadgeNum(iconbtns[i]);
		}

		isVisible = true;

		// ページ番号
		pagenum = 1;
		
		///画面の全オブジェの非表示状態を復帰
		int klength = this.transform.childCount;
		for(int k=0;k<klength;k++) {
			GameObject gob = this.transform.GetChild(k).gameObject;
			if(initialVisibleDict[gob]) gob.SetActive(true);
		}
		
		///スクロールの無効に
		scrollList.enabled = false;

		btn_kyouka.isEnabled = false;
		
		Vector3 pos = scrollList.transform.localPosition;
		// With the draggable panel disabled above, the list is positioned by hand. 5.5 is
		// GetTargetScrollPos(1), and lastScrollPosition is set to it so the first frame of
		// RenderScroll sees no jump.
		lastScrollPosition = 5.5f;
		pos.x = 5.5f;
		scrollList.transform.localPosition = pos;
		
		#region 性能向上のためだけの試み
		
		liength = pocketdatas.Count;
		// Same resize as UpdateIconDatas: trim from the front, then rebind or append.
		while(liength < iconbtns.Count) {
			iconbtns.RemoveAt(0);
		}
		for(int i=0;i<liength;i++) {
			DeckPocket pdata = DeckPocketDatas.GetDataAtIndexOf(i);
			if(i < iconbtns.Count) {
				DeckIconBtnControllerData iconbtn_data = iconbtns[i];
					iconbtn_data.SetIconData(pdata);
			} else {
				DeckIconBtnControllerData iconbtn_data = new DeckIconBtnControllerData();
					iconbtn_data.SetIconData(pdata);
				iconbtns.Add (iconbtn_data);
			}
		}

		
		///全てのアイコンボタンを表示
		liength = iconbtns.Count;
		int totalIconNum = liength;
		for(int i=0;i<liength;i++)
		{
			iconbtns[i].SetAlpha (1.0f);
			iconbtns[i].Unlock ();
			iconbtns[i].Show ();
		}
		
		///ドロップエリアの要素をディセーブルに
		ilength = dropareas.Count;
		for(int i=0;i<ilength;i++) {
			dropareas[i].SetIconData();
		}
		
		//アイコンを21段表に並べる
		ilength = iconbtns21_0.Count;
		// Pooled icons return to indices 0..14 on page 1, and any index past the last pocket is
		// hidden. With 7 pockets, row 1 shows 5 and 6 and hides 7 to 9, and all of row 2 is
		// hidden.
		for (int i=0; i<ilength; i++)
		{
			iconbtns21_0[i].i = i+0;
			if(iconbtns21_0[i].i > totalIconNum-1) {
				iconbtns21_0[i].Hide ();
			} else {
				iconbtns21_0[i].Show ();
			}
		}
		ilength = iconbtns21_1.Count;
		for (int i=0; i<ilength; i++)
		{
			iconbtns21_1[i].i = i+5;
			if(iconbtns21_1[i].i > totalIconNum-1) {
				iconbtns21_1[i].Hide ();
			} else {
				iconbtns21_1[i].Show ();
			}
		}
		ilength = iconbtns21_2.Count;
		for (int i=0; i<ilength; i++)
		{
			iconbtns21_2[i].i = i+10;
			if(iconbtns21_2[i].i > totalIconNum-1) {
				iconbtns21_2[i].Hide ();
			} else {
				iconbtns21_2[i].Show ();
			}
		}
		#endregion
		
		// A saved sort of 0 means none is saved and falls back to 9 below.
		currentSortNum = DeckMasterDataManagerProxy.GetSavedSortNum ();
		UpdateIconDatas();
		UpdateTexts ();
		UpdatePagingUI ();
		UnEnablePartiedBtns ();

		//お気に入り系などはここで
		UpdateFavorites ();
		draggingObject.gameObject.SetActive (false);
		SetScrollPosition(GetTargetScrollPos(pagenum));

		// Any tutorial forces sort 9, whatever sort is saved.
		if(deckview.isPlayingTut > 0){
			Sort(9,-1); //取得順にして入れ替わりのシークエンスをなくす
		}
		else if (currentSortNum != 0) {
			Sort(currentSortNum, -1);
		} else {
			Sort(9, -1);
		}

		ilength = dropareas.Count;
		for(int i=0; i<ilength; i++) {
			dropareas[i].Unlock ();
		}

		btn_sort.isEnabled = true;
		HideDropInfoGTP ();
	}
	
	/// <summary>
	/// Turns off only the children recorded as active in Initialize; isVisible false stops
	/// RenderScroll in Update.
	/// </summary>
	public override void Hide()
	{
		if(!initialized)return;
		isShowing = false;
		isVisible = false;
		int jlength = this.transform.childCount;
		for(int j=0;j<jlength;j++) {
			GameObject gob = this.transform.GetChild(j).gameObject;
			if(initialVisibleDict[gob]) gob.SetActive(false);
		}
	}

	/// <summary>
	/// Lock and Unlock only switch the back and sort buttons.
	/// </summary>
	public override void	Lock() {
		btn_back.isEnabled = false;
		btn_sort.isEnabled = false;
	}

	public override void	Unlock() {
		btn_back.isEnabled = true;
		btn_sort.isEnabled = true;
	}

	/// <summary>
	/// Shows leader info for the base pocket when the base is filled and hides it otherwise; a
	/// missing view is skipped.
	/// </summary>
	public virtual void UpdateLeaderInfoView() {
		if(dropareas [0].filled) {
			if (leaderInfoView != null)
				leaderInfoView.Show(dropareas[0].btn.pocketdata.m_pocket);
		} else {
			if (leaderInfoView != null)
				leaderInfoView.Hide ();
		}
	}


	/// <summary>
	/// Shows limitBreakCount/maxLimitBreakCount and a star row for pocket p. Every star is hidden
	/// first; then the first min(max, star count) stars are shown as off, and the first
	/// min(current, star count) are turned on. Example: 2/5 with six stars shows five stars, two of
	/// them on.
	/// </summary>
	public void ShowDropInfoGTP(WeaponPocketData p)
	{
		//初プレーでMAXドロップエリア武器を素材にセットすると表示が壊れるので　
		if (!deckview.root.composeTutorialFinished)
			return;

		if(drop_info_gtp != null)
		{
			drop_info_gtp.Show();
			drop_info_gtp.label_gtp.text = p.limitBreakCount + "/"+p.maxLimitBreakCount;
			int ilength = drop_info_gtp.gtp_stars.Count;
			for(int i=0; i<ilength; i++) {
				drop_info_gtp.gtp_stars[i].gameObject.SetActive(true);
				drop_info_gtp.gtp_stars[i].gameObject.SetActive(false);
			}
			ilength = p.maxLimitBreakCount;
			if(ilength > drop_info_gtp.gtp_stars.Count) ilength = drop_info_gtp.gtp_stars.Count;
			for(int i=0;i<ilength;i++) {
				drop_info_gtp.gtp_stars[i].gameObject.SetActive(true);
				drop_info_gtp.gtp_stars[i].spriteName = "gtp_star_off";
			}
			ilength = p.limitBreakCount;
			if(ilength > drop_info_gtp.gtp_stars.Count) ilength = drop_info_gtp.gtp_stars.Count;
			for(int i=0;i<ilength;i++) {
				drop_info_gtp.gtp_stars[i].spriteName = "gtp_star_on";
			}
		}
	}
	
	public void HideDropInfoGTP()
	{
		if(drop_info_gtp != null)
		{
			drop_info_gtp.Hide();
		}
	}

	private void UpdatePressDropArea ()
	{
	}


	/// <summary>
	/// Starts a per-frame watcher for a press on a drop area. Each frame it measures how far the
	/// pointer sits below mouseDownStartPos on screen. It adds the absolute value to
	/// totalMouseMoveY_DropArea, so the sum grows with both distance and held time. Past 30 pixels
	/// the arrow is shown under the area; releasing the button calls ReleaseDropArea.
	/// </summary>
	public void PressDropArea (DeckDropAreaController area) {	
		int count = 0;
		totalMouseMoveY_DropArea = 0f;

		System.Action hoge = delegate() {
			if (!Input.GetMouseButton(0)) {
				ReleaseDropArea(area);
				return;
			}
			float totalMouseMoveY_now = (mouseDownStartPos.y-GetInputPosition().y);
			totalMouseMoveY_DropArea += Mathf.Abs(totalMouseMoveY_now);
			if(totalMouseMoveY_now > 30) {
				downArrow.gameObject.SetActive (true);
				Vector3 tp = area.transform.localPosition;
				count ++;
				// 43 * scale.y places the arrow below the area; the sine term steps 29 degrees per
				// frame and moves it by at most 1 unit.
				tp.y -= 43 * area.transform.localScale.y + Mathf.Sin (count*29*toRad)*1;
				downArrow.transform.localPosition = tp;
			}
			else
			{
				downArrow.gameObject.SetActive (false);
			}
		};

		// The closure stays registered until ReleaseDropArea marks it; only the latest one is kept
		// in UpdatePressDropAreaFunc.
		EnterFrameController.AddEnterframe (hoge);
		UpdatePressDropAreaFunc = hoge;
	}


	/// <summary>
	/// Hides the arrow and marks the latest stored press callback for removal from
	/// EnterFrameController.
	/// </summary>
	public void ReleaseDropArea (DeckDropAreaController area) {
		Debug.Log ("ReleaseDropArea");
		downArrow.gameObject.SetActive (false);

		EnterFrameController.markAsRemovalFunc (UpdatePressDropAreaFunc);
	}


	/// <summary>
	/// iconBtn 押したとき
	/// </summary>
	/// <param name="btn">Button.</param>
    public void StartDrag(DeckIconBtnController btn) {
		// Starts dragging pooled icon btn; does nothing while a floating message is up. If the
		// favorite check refuses, the icon is remembered but no drag starts. Otherwise the pooled
		// icon and its data entry iconbtns[btn.i] are dimmed to 0.5 and the floating copy is
		// shown. A per-frame closure then moves the copy with the pointer until the button is
		// released.
		if(deckview.isFloatingNum > 0)return;
		if(!isFavoriteDragOK(btn.pocketdata.id)) {
			currentDraggingObject = btn;
			currentDraggingObject.deckIconBtnControllerData = btn.deckIconBtnControllerData;
			return;
		}
		
		isDragging = true;
		currentDraggingObject = btn;
		// The pooled icon is linked to the data entry at its index; EndIconDrag and StopDrag work
		// through this entry.
		currentDraggingObject.deckIconBtnControllerData = iconbtns[btn.i];

		btn.deckIconBtnControllerData = iconbtns[btn.i];

		btn.SetAlpha(0.5f);
		iconbtns[btn.i].SetAlpha(0.5f);
		draggingObject.gameObject.SetActive(true);
		
		draggingObject.transform.localPosition = btn.transform.localPosition;

		float offset_y = 0;
			
		totalMouseMove_IconBtn = 0;
		Vector3 lastmousepos = GetInputPosition();

		System.Action hoge = null;

		// The closure captures offset_y and lastmousepos, so they persist between frames. The copy
		// is placed in camera-local space and lifted 0, then 11, then 22 on later frames. The
		// pointer's travel length is added to totalMouseMove_IconBtn.
		hoge = delegate() {
			if(!Input.GetMouseButton(0)) {
				// Removes itself once the button is up; it does not hide the copy, which StopDrag
				// does.
				EnterFrameController.markAsRemovalFunc (hoge);
			} else {
				draggingObject.SetIconData(btn.pocketdata);
			
				Vector3 mousepos = GetInputPosition();
				Vector3 worldPos = deckview.cam.ScreenToWorldPoint(mousepos);
				Vector3 objPos = deckview.cam.transform.InverseTransformPoint(worldPos);
				Vector3 pos = draggingObject.transform.localPosition;
				pos.x = objPos.x;
				pos.y = objPos.y + offset_y;
				draggingObject.transform.localPosition = pos;
			
				offset_y += 11;
				if(offset_y > 22) offset_y = 22;
				float disx = mousepos.x-lastmousepos.x;
				float disy = mousepos.y-lastmousepos.y;
				totalMouseMove_IconBtn += Mathf.Sqrt(disx*disx+disy*disy);
				lastmousepos = mousepos;
			}
		};

		EnterFrameController.AddEnterframe (hoge);
		// Called once immediately, so the copy is positioned in this frame.
		hoge ();
		deckview.root.sound.PlaySE ("se_game_puzzle_tap");
	}
	
	/// <summary>
	/// ドラッグを止める
	/// </summary>
	public void StopDrag() {
		// Restores full alpha on the pooled icon and its data entry and hides the floating copy;
		// ignored when no real drag started.
		if(!isDragging) { 
			return;
		}
		currentDraggingObject.SetAlpha(1.0f);
		iconbtns[currentDraggingObject.i].SetAlpha(1.0f);
		draggingObject.gameObject.SetActive (false);
		isDragging = false;
	}
		
	/// <summary>
	/// メッセージの種類は２つ
	/// ひとつはタッチのみ（release）
	/// ひとつはタッチ＆ドラッグ（click）
	/// </summary>
	/// <param name="msg">Message.</param>
	public void EndIconDrag(string msg) {
		// On release, raycasts from the pointer. A hit on a drop area runs
		// CheckDropConditionSuccess. A pass on a filled area goes to OnDropOverWriteComplete; on
		// an empty area the icon is dimmed to 0.333, locked and passed to OnDropComplete. A miss,
		// or a hit on something else, only steps the current tutorial back one step (42 to 41, 104
		// to 103, 107 to 106, 204 to 203). A click only stops the drag.
		System.Action cb = delegate() {};
		if (msg == "click") {
			StopDrag();
			return;
		} else if (msg == "release") {
			if(currentDraggingObject != null) {
				deckview.root.sound.PlaySE ("se_game_puzzle_tap");
			}
			
			StopDrag();
			
			Ray ray2 = deckview.cam.ScreenPointToRay(GetInputPosition());
			RaycastHit hit2 = new RaycastHit();
			if (Physics.Raycast(ray2,out hit2)){
				if(hit2.transform.gameObject.GetComponent<DeckDropAreaController>()) {
					Debug.Log ("ヒットしたドロップエリアがある");
					DeckDropAreaController area_hit = hit2.transform.gameObject.GetComponent<DeckDropAreaController>();
					droppingArea = area_hit; //タッチした、ドロップエリアを指定しておく
					// droppingArea is set before this check, so it changes even when nothing was
					// being dragged.
					if (currentDraggingObject == null)
						return;
					Debug.Log ("currentDraggingObject.i:"+currentDraggingObject.i);
					Debug.Log ("deckIconBtnControllerData:"+currentDraggingObject.deckIconBtnControllerData);
					
					// A refusal clears currentDraggingObject; the icon keeps the full alpha that
					// StopDrag restored.
					bool res1 = CheckDropConditionSuccess (currentDraggingObject.deckIconBtnControllerData);
					if (!res1) {
						currentDraggingObject = null;
						return;
					}
				
					if (currentDraggingObject == null)
						return;

					// Overwriting keeps the dragged icon fully visible and unlocked.
					if (area_hit.filled) {
						currentDraggingObject.SetAlpha (1.0f);
						currentDraggingObject.Unlock ();
						iconbtns [currentDraggingObject.i].SetAlpha (1.0f);
						Debug.Log ("うんこ");
						OnDropOverWriteComplete (currentDraggingObject.deckIconBtnControllerData, area_hit);
						UpdatePagingUI ();
					} else {
						currentDraggingObject.SetAlpha (0.333f);
						currentDraggingObject.Lock ();
						iconbtns [currentDraggingObject.i].SetAlpha (0.333f);
						OnDropComplete (currentDraggingObject.deckIconBtnControllerData);
						UpdatePagingUI ();
					}

				} else {
					// Same tutorial rewind as the no-hit branch below.
					if (deckview.isPlayingTut == 1 && deckview.GetGlobalTutoralStep () == 42) { 
						//ドロップせずに排出
						Debug.Log ("stepId:" + deckview.root.tutorial.stepId);
						Debug.Log ("42>41 リストドラッグをうながすアテンションにもどす");
						deckview.root.tutorial.Next (41, cb);
						Debug.Log ("stepId:" + deckview.root.tutorial.stepId);
					} else if (deckview.isPlayingTut == 3 && deckview.GetGlobalTutoralStep () == 104) {
						deckview.root.tutorial.Next (103, cb);
						Debug.Log ("stepId:" + deckview.root.tutorial.stepId);
					} else if (deckview.isPlayingTut == 3 && deckview.GetGlobalTutoralStep () == 107) {
						deckview.root.tutorial.Next (106, cb);
						Debug.Log ("stepId:" + deckview.root.tutorial.stepId);
					} else if (deckview.isPlayingTut == 4 && deckview.GetGlobalTutoralStep () == 204) {
						deckview.root.tutorial.Next (203, cb);
						Debug.Log ("stepId:" + deckview.root.tutorial.stepId);
					}
				}
			} else {
				if (deckview.isPlayingTut == 1 && deckview.GetGlobalTutoralStep () == 42) { 
					//ドロップせずに排出
					Debug.Log ("stepId:" + deckview.root.tutorial.stepId);
					Debug.Log ("42>41 リストドラッグをうながすアテンションにもどす");
					deckview.root.tutorial.Next (41, cb);
					Debug.Log ("stepId:" + deckview.root.tutorial.stepId);
				} else if (deckview.isPlayingTut == 3 && deckview.GetGlobalTutoralStep () == 104) {
					deckview.root.tutorial.Next (103, cb);
					Debug.Log ("stepId:" + deckview.root.tutorial.stepId);
				} else if (deckview.isPlayingTut == 3 && deckview.GetGlobalTutoralStep () == 107) {
					deckview.root.tutorial.Next (106, cb);
					Debug.Log ("stepId:" + deckview.root.tutorial.stepId);
				} else if (deckview.isPlayingTut == 4 && deckview.GetGlobalTutoralStep () == 204) {
					deckview.root.tutorial.Next (203, cb);
					Debug.Log ("stepId:" + deckview.root.tutorial.stepId);
				}
			}
		}
		// Reached after the release paths that do not return early, and after any unknown message;
		// a click returns above and keeps the reference.
		currentDraggingObject = null;
	}


	/// <summary>
	/// True only when the base is at or above its max level and the candidate has a different
	/// weaponId. Example: with the base at level 50 of 50 and weaponId 10, a candidate with
	/// weaponId 12 gives true and is refused, while one with weaponId 10 gives false. Reads
	/// dropareas[0].btn directly, so the base must be set.
	/// </summary>
	public bool IsGTPCompose(WeaponPocketData pocket)
	{
		Debug.Log ("dropareas[0].btn.pocketdata.m_pocket.level:"+dropareas[0].btn.pocketdata.m_pocket.level);
		Debug.Log (""+dropareas[0].btn.pocketdata.m_weapon.maxLevel);
		int maxlevel = dropareas[0].btn.pocketdata.m_weapon.maxLevel;
		if (dropareas[0].btn.pocketdata.m_pocket.level >= maxlevel) {
			if(pocket.weaponId != dropareas[0].btn.pocketdata.m_pocket.weaponId) { //強化に他の精霊を使用しているか
				return true;
			}
		}

		return false;
	}


	/// <summary>
	/// OKかどうか
	/// </summary>
	/// <returns><c>true</c>, if condition success was dropped, <c>false</c> otherwise.</returns>
	/// <param name="btn">Button.</param>
	public virtual bool  CheckDropConditionSuccess (DeckIconBtnControllerData btn)
	{
		// Null data passes. If the hit area is already filled, favorites and party members are
		// refused. With no area filled the icon becomes the base, and it is refused only when both
		// its level and its limit-break count are at their maximum. Once something is filled, a
		// material is refused when IsGTPCompose is true, when it is a favorite, or when it is in
		// the party. Each refusal shows a float message.
		if (btn == null)
			return true;
		if (btn.pocketdata == null)
			return true;

		int filled = GetDropAreaFillCount();

		//対象が入っている場合、お気に入りと装備に入っていないかを見る
		if(droppingArea.filled) {
			string pid = btn.pocketdata.m_pocket.id;
			if(DeckMasterDataManagerProxy.IsFavoriteID(pid)) {
				deckview.ShowFloatMessageOK("お気に入りの精霊です");
				return false;
			}
			// Any result of 0 or more counts as being in the party.
			if(DeckMasterDataManagerProxy.isInPartyID(pid) >= 0) {
				deckview.ShowFloatMessageOK("装備に含まれている精霊です");
				return false;
			}
		}

		///ベースを最初に決定する場合
		if (filled == 0) {
			int level = btn.pocketdata.m_pocket.level;
			int maxLevel = btn.pocketdata.m_weapon.maxLevel;
			int myGtp = btn.pocketdata.m_pocket.limitBreakCount;
			int myMaxGtp = btn.pocketdata.m_pocket.maxLimitBreakCount;
			// Example: level 50 of 50 with limit breaks 3 of 3 is refused, while 3 of 3 at level
			// 20 passes with a notice.
			if(level >= maxLevel && myGtp >= myMaxGtp) {
				deckview.ShowFloatMessageOK("レベルがMAX・精霊鍛錬の上限回数に\n到達したため、これ以上は強化合成を\n行うことができません。");
				return false;

			} else if(myGtp >= myMaxGtp) {
					deckview.ShowFloatMessageOK("この精霊はこれ以上\n精霊鍛錬をすることができません。\n通常の強化合成となり、\n経験値のみの取得となります。");
			} else if(level >= maxLevel) {
					deckview.ShowFloatMessageOK("この精霊はレベルがMAXです。\n強化合成で精霊鍛錬できます。");
			}
			return true;
		}

		string id = btn.pocketdata.m_pocket.id;
		//精霊鍛錬条件に合うか
		if(IsGTPCompose (btn.pocketdata.m_pocket)) {
			deckview.ShowFloatMessageOK("この精霊では精霊鍛錬できません");
			return false;
		}
		if(DeckMasterDataManagerProxy.IsFavoriteID(id)) {
			deckview.ShowFloatMessageOK("お気に入りの精霊です");
			return false;
		}

		//装備に乗せていないかどうか
		if(DeckMasterDataManagerProxy.isInPartyID(id) >= 0) {
			deckview.ShowFloatMessageOK("装備に含まれている精霊です");
			return false;
		}

		return true;
	}
	
	/// <summary>
	/// ドロップエリアにドラッgしたアイコンへの処理
	/// </summary>
	public virtual void OnDropOverWriteComplete(DeckIconBtnControllerData btn, DeckDropAreaController area)
	{
		// Placement goes through SetIconDataToDropAreas, which uses the first empty area, not
		// necessarily area. Locks, texts, leader info and tutorial state are refreshed afterwards.
		SetIconDataToDropAreas (btn);
		UnEnablePartiedBtns ();
		UpdateTexts ();
		UpdateLeaderInfoView ();
		OnTutorialDropComplete (btn);
		// The limit-break panel appears when a material shares the base's weapon id.
		if (CheckDropInfoGTPRequired ()) {
			ShowDropInfoGTP (dropareas [0].btn.pocketdata.m_pocket);
		}
	}

	public virtual void OnDropComplete (DeckIconBtnControllerData btn)
	{
		// Placement is skipped when isFavoriteDragOK refuses; on this page it always allows.
		if (isFavoriteDragOK (btn.pocketdata.id)) {		
			SetIconDataToDropAreas (btn);
		}

		UnEnablePartiedBtns ();
		UpdateTexts ();

		UpdateLeaderInfoView ();

		OnTutorialDropComplete (btn);

		//素材エリアを前に詰める
			List<DeckIconBtnControllerData> arr = new List<DeckIconBtnControllerData> ();
			// Moves the materials to the front: filled areas 1..n are collected in order, all are
			// cleared, then they are refilled from area 1. Example: with area 1 empty and areas 2
			// and 3 filled, areas 1 and 2 end filled and area 3 empty. The base is untouched.
			int ilength = dropareas.Count;
			for (int i=1; i<ilength; i++) {
				DeckDropAreaController area = dropareas [i];
				if (area.filled) {
					arr.Add (area.btn);
				}
				dropareas [i].SetIconData ();
			}
			
			ilength = arr.Count;
			for (int i=0; i<ilength; i++) {
				DeckDropAreaController area = dropareas [i + 1];
				area.SetIconData (arr [i]);
			}

		if (CheckDropInfoGTPRequired ()) {
			ShowDropInfoGTP (dropareas [0].btn.pocketdata.m_pocket);
		}
	}

	/// <summary>
	/// GTPの2枚目だし表示しているかチェック
	/// </summary>
	/// <returns></returns>
	bool CheckDropInfoGTPRequired ()
	{
		// True when the base is filled and any filled material has the same m_weapon.id as the
		// base.
		if (dropareas [0].filled) {
			int ilen = dropareas.Count;
			for (int i=1; i<ilen; i++) {
				if (dropareas [i].filled) {				
					if (dropareas [i].btn.pocketdata.m_weapon.id == dropareas [0].btn.pocketdata.m_weapon.id) {
						return true;
					}
				}
			}
		} 
		return false;
	}

	/// <summary>
	/// ドロップエリアに表示されたアイコンをキャンセルし、アイコンの位置が元に戻される時に送信メッセージとして送られてくる
	/// </summary>
	public virtual void  OnDropCancelComplete (DeckIconBtnControllerData btn)
	{
		// Called after an icon leaves a drop area. Hides the limit-break panel unless a matching
		// material remains. Re-shows and unlocks the returned entry and any entry whose id matches
		// the leader or one of the three sub pocket ids. After refreshing the UI, and only if a
		// base is still set, it moves the materials to the front as OnDropComplete does.
		Debug.Log ("OnDropCancelComplete");
		if(!CheckDropInfoGTPRequired()) HideDropInfoGTP ();
		
		int ilength = iconbtns.Count;
		for(int i=0;i<ilength;i++)
		{
			if(iconbtns[i].pocketdata.id == btn.pocketdata.id) {
				iconbtns[i].Show();
				iconbtns[i].Unlock();
			} else if(iconbtns[i].pocketdata.id == DeckMasterDataManagerProxy.leader_pocket_id) {
				iconbtns[i].Show();
				iconbtns[i].Unlock();
			} else if(iconbtns[i].pocketdata.id == DeckMasterDataManagerProxy.sub_pocket_id_0) {
				iconbtns[i].Show();
				iconbtns[i].Unlock();
			} else if(iconbtns[i].pocketdata.id == DeckMasterDataManagerProxy.sub_pocket_id_1) {
				iconbtns[i].Show();
				iconbtns[i].Unlock();
			} else if(iconbtns[i].pocketdata.id == DeckMasterDataManagerProxy.sub_pocket_id_2) {
				iconbtns[i].Show();
				iconbtns[i].Unlock();
			}
		}

		UnEnablePartiedBtns();
		UpdateTexts ();
		UpdatePagingUI ();
		UpdateLeaderInfoView ();

			// Repeats the gold condition on the button after the refresh calls above.
			btn_kyouka.isEnabled &= !(GetUserCredit() < goldRequired);

		// With no base, the materials are left where they are.
		if(!dropareas [0].filled) return;

		List<DeckIconBtnControllerData> arr = new List<DeckIconBtnControllerData> ();
		int dlength = dropareas.Count;

		for (int i=1; i<dlength; i++) {
			DeckDropAreaController area = dropareas [i];
			if (area.filled) {
				arr.Add (area.btn);
			}
			dropareas [i].SetIconData ();
		}
		
		dlength = arr.Count;
		for (int i=0; i<dlength; i++) {
			DeckDropAreaController area = dropareas [i + 1];
			area.SetIconData (arr [i]);
		}
	}

	/// <summary>
	/// Tutorial step 104 with isPlayingTut 3 advances the tutorial, and its callback advances once
	/// more. While fewer than two areas are filled, only the first pocket stays pickable and the
	/// base area is locked, so the next drop lands in a material area. Step 107 in any tutorial
	/// records the first pocket's weapon id as the material, advances, and turns the kyouka button
	/// on directly.
	/// </summary>
	private void OnTutorialDropComplete (DeckIconBtnControllerData btn)
	{
		if (deckview.isPlayingTut == 3 && deckview.GetGlobalTutoralStep () == 104) {
			Debug.Log ("104>105 ベースをドロップ > ドラッグ２へ");
			System.Action hoge = delegate() {
				deckview.root.tutorial.Next ();
			};
			deckview.root.tutorial.Next (hoge);
			
			if (GetDropAreaFillCount () < 2) {
				//他のアイコンボタンの選択不可
				DeckPocket dp0 = pocketdatas [0];
				int jlength = iconbtns.Count;
				for (int j=0; j<jlength; j++) {
					if (iconbtns [j].pocketdata == dp0) {
						iconbtns [j].SetAlpha (1.0f);
						iconbtns [j].Unlock ();
					} else {
						iconbtns [j].SetAlpha (DeckViewController.alpha_disabled);
						iconbtns [j].Lock ();
					}
				}
				
				int ilength = dropareas.Count;
				for (int i=0; i<ilength; i++) {
					dropareas [i].Unlock ();
				}
				dropareas [0].Lock ();
			}
		} else if (deckview.isPlayingTut > 0 && deckview.GetGlobalTutoralStep () == 107) {
			Debug.Log ("107>108 そざいをドロップ > 決定ボタンアテンションへ");
			kyoukasozai_wids = new int[]{pocketdatas[0].m_weapon.id};
			deckview.root.tutorial.Next ();
			btn_kyouka.isEnabled = true;
		}
	}
	

	public virtual void UpdateTexts() {
		// Recomputes experience and gold. The button is set false first and is only ANDed with the
		// gold check here, so this call leaves it off. UpdatePagingUI is what can turn it on, and
		// EndIconDrag and OnDropCancelComplete call it after this.
		if(btn_kyouka != null) btn_kyouka.isEnabled = false;
		if(label_expGet != null) {
			int exp = 0;
			int ilength = dropareas.Count;

			List<string> pids = new List<string>();

			// Attack type of the base, or -1 with no base; a material of the same type gives
			// double experience. Example: with a base of type 2, materials of 100 exp (type 2) and
			// 80 exp (type 3) give 200 + 80 = 280.
			int atkTypeIdMirroring = -1;
			if (dropareas[0].filled) {
				atkTypeIdMirroring = DeckMasterDataManagerProxy.GetWeaponPocketData(dropareas[0].btn.pocketdata.m_pocket.id).atkTypeId;
			}

			for(int i=1;i<ilength;i++)
			{
				DeckDropAreaController area = dropareas[i];
				if(area.filled) {
					pids.Add (area.btn.pocketdata.m_pocket.id);
					int exp_1 = DeckMasterDataManagerProxy.GetWeaponPocketData(area.btn.pocketdata.m_pocket.id).currentAwardExp;
					if (atkTypeIdMirroring > -1 && atkTypeIdMirroring == DeckMasterDataManagerProxy.GetWeaponPocketData(area.btn.pocketdata.m_pocket.id).atkTypeId) {
						exp_1 *= 2;
					}
					exp += exp_1;
				}
			}
			
			if(dropareas[0].filled) {
				// Gold comes from deckview.CalcKyoukaGoldValue for the base id plus the material
				// ids; 0 with no base.
				goldRequired = deckview.CalcKyoukaGoldValue(dropareas[0].btn.pocketdata.m_pocket.id, pids.ToArray());
			} else {
				goldRequired = 0;
			}

			// The format #,0 groups thousands, so 12345 shows as 12,345.
			if(label_expGet != null) label_expGet.text = ""+exp.ToString("#,0");
			if(label_goldRequire != null) label_goldRequire.text = ""+goldRequired.ToString("#,0");
		}
		if (label_goldCurrent != null)
			label_goldCurrent.text = GetUserCredit ().ToString ("#,0");

		if(btn_kyouka != null) btn_kyouka.isEnabled &= !(goldRequired > GetUserCredit());
	}

	/// <summary>
	/// 配置済みのボタンを全て押せぬようにする。
	/// </summary>
	public virtual void UnEnablePartiedBtns(){
		// Unlocks every data entry at full alpha, then dims and locks each entry that is the btn
		// of a filled area 0 to 6, compared by reference. Once a base is set, every entry with a
		// badge is dimmed and locked as well.
		int arrayLength;

		arrayLength = iconbtns.Count;
		for (int i=0; i<arrayLength; i++) {
			DeckIconBtnControllerData iconbtn = iconbtns[i];
			iconbtn.SetAlpha (1.0f);
			iconbtn.Unlock ();
		}
		float disable_alpha = DeckViewController.alpha_disabled;
		Debug.Log ("UnEnablePartiedBtns:"+dropareas[0].btn);
		for(int j=0; j<arrayLength; j++)
		{
			if (dropareas[0].filled && iconbtns[j] == dropareas[0].btn) {
				iconbtns[j].SetAlpha(disable_alpha);
				iconbtns[j].Lock();
			}
			else if (dropareas[1].filled && iconbtns[j] == dropareas[1].btn) {
				iconbtns[j].SetAlpha(disable_alpha);
				iconbtns[j].Lock();
			}
			else if (dropareas[2].filled && iconbtns[j] == dropareas[2].btn) {
				iconbtns[j].SetAlpha(disable_alpha);
				iconbtns[j].Lock();
			}
			else if (dropareas[3].filled && iconbtns[j] == dropareas[3].btn) {
				iconbtns[j].SetAlpha(disable_alpha);
				iconbtns[j].Lock();
			}
			else if (dropareas[4].filled && iconbtns[j] == dropareas[4].btn) {
				iconbtns[j].SetAlpha(disable_alpha);
				iconbtns[j].Lock();
			}
			else if (dropareas[5].filled && iconbtns[j] == dropareas[5].btn) {
				iconbtns[j].SetAlpha(disable_alpha);
				iconbtns[j].Lock();
			}
			else if (dropareas[6].filled && iconbtns[j] == dropareas[6].btn) {
				iconbtns[j].SetAlpha(disable_alpha);
				iconbtns[j].Lock();
			}
		}
		if(dropareas[0].filled) {
			arrayLength = iconbtns.Count;
			for(int k=0;k<arrayLength;k++) {
				DeckIconBtnControllerData iconbtn = iconbtns[k];
				if(iconbtn.badgenum > 0) {
					iconbtn.SetAlpha (disable_alpha);
					iconbtn.Lock ();
				}
			}
		}
	}

	/// <summary>
	/// 空いているドロップエリアにアイコンをセットする
	/// </summary>
	public virtual void SetIconDataToDropAreas(DeckIconBtnControllerData btn)
	{
		// Puts btn in the first empty area from index 0, so the base fills first. Does nothing
		// when every area is filled or during tutorial 1.
		Debug.Log ("SetIconDataToDropAreas:"+btn);
		if(deckview.isPlayingTut == 1) return;

		int ilength = dropareas.Count;
		for(int i=0;i<ilength;i++) {
			DeckDropAreaController area = dropareas[i];
			if(area.filled) continue;
			area.SetIconData(btn);
			break;
		}
	}

	/// <summary>
	/// 復活処理。ドロップエリアの武器が消されて
	/// </summary>
	public virtual void FukkatuDeckIconBtn(DeckIconBtnControllerData btn, DeckDropAreaController area)
	{
		// Decides what a release over a filled area does. A pull down (accumulated movement above
		// 49 and a current downward distance above 40) removes the pocket. From the base area on
		// the kyouka page that clears every filled area; otherwise only this one. A short press
		// (accumulated below 30) plays a tap and opens the detail float, and anything in between
		// does nothing. Example: reaching 45 pixels down and accumulating 90 removes; a tap
		// accumulating 10 opens details.
		float totalMouseMoveY_now = (mouseDownStartPos.y-GetInputPosition().y);
		if (totalMouseMoveY_DropArea > 49 && totalMouseMoveY_now > 40) {
			if(area == dropareas[0] && pagetype == "kyouka") {
				Debug.Log ("ベースエリアのキャンセルは全リセットで");
				for(int j=0; j<dropareas.Count; j++) {
					if(dropareas[j].filled){
						dropareas[j].SetIconData();
						DeckIconBtnControllerData iconbtn = dropareas[j].btn;
						OnDropCancelComplete (iconbtn);
						iconbtn.SetAlpha(1.0f);
						iconbtn.Unlock();
					}
				}
			}
			else {
				btn.SetAlpha(1.0f);
				btn.Unlock();
				area.SetIconData();
				OnDropCancelComplete (btn);
			}
			UpdatePagingUI ();
			deckview.root.sound.PlaySE ("se_game_puzzle_tap");
		} else if (totalMouseMoveY_DropArea < 30) {
			deckview.root.sound.PlaySE ("se_button_tap_1");
			deckview.ShowFloatShousai (btn.pocketdata);
		}
	}

	/// <summary>
	/// While button 0 is held, returns the first touch's position and caches it in lastmousepos.
	/// Otherwise it returns the cached value, so callers after a release get the last held
	/// position.
	/// </summary>
	private Vector3 GetInputPosition() {
		Vector3 mousepos;
		if (Input.GetMouseButton(0))
		{
			mousepos = (Vector3)Input.GetTouch(0).position;
			lastmousepos = mousepos;
		}
		else
		{
			mousepos = lastmousepos;
		}
		return mousepos;
	}


	/// <summary>
	/// Pointer position when the current press began, set in renderMouseDownPoint.
	/// </summary>
	internal Vector3 mouseDownStartPos = new Vector3(0,0,0);
	internal Vector3 lastmousepos = new Vector3(0,0,0);

	/// <summary>
	/// Scroll distance per page: five icons of 52 units.
	/// </summary>
	internal int pagewidth = 260;

	internal float icon_pos_x0 = -104.0f; //一番左のアイコンの空間x座標
	/// <summary>
	/// icon_pos_x0, icon_pos_y0, icon_pos_w and icon_pos_h give the grid origin and step used by
	/// UpdateIconDatas; icon_page_w is the per-page x offset there.
	/// </summary>
	internal float icon_pos_y0 = 14f;
	internal float icon_pos_w = 52f;
	internal float icon_pos_h = 52f;
	internal float icon_page_w = 258f;

	#region UI_Swipe
	/// <summary>
	/// Extra x offset from a swipe in progress, clamped to plus or minus 33 and added to the target
	/// in RenderScroll; its sign on release picks the page direction.
	/// </summary>
	internal float offsetWillFlickSlideX = 0f;
	internal bool isMouseDown = false;
	internal float mousevelx = 0f;
	/// <summary>
	/// Ramp factor that grows 0.0333 per held frame up to 0.99, so a swipe's effect builds over
	/// about 30 frames.
	/// </summary>
	internal float kasoku = 0;
	/// <summary>
	/// Last x applied by SetScrollPosition; RenderScroll uses its change to move the pooled icons.
	/// </summary>
	internal float lastScrollPosition;
	
	#endregion
	
	void Awake () {

	}

	/// <summary>
	/// pagetype enables the full reset in FukkatuDeckIconBtn; btnCountFlag 2 means a base plus one
	/// material.
	/// </summary>
	void Start()
	{
		pagetype = "kyouka";
		btnCountFlag = 2;
	}

	/// <summary>
	/// Each frame once initialized: back key, scroll easing while visible, and swipe tracking.
	/// </summary>
	void Update () {
		if(!initialized) return;
		CheckBackKeyPressed ();
		if(isVisible)
		{
			RenderScroll();
		}
		renderMouseDownPoint ();
	}

	public override void OnBackKeyPressed()
	{
		// The back key is ignored until the compose tutorial is finished.
		if (!deckview.root.composeTutorialFinished)
			return;
		isShowing = false;
		deckview.OnClickBackBtn ();
	}

	/// <summary>
	/// Tracks a press for swiping between pages. The offset halves each frame while an icon is
	/// dragged, a float message is up, the down arrow shows, there is only one page, or nothing is
	/// pressed. On release, an offset above 5 goes back a page and one below -5 goes forward, if
	/// that arrow is visible. Example: a press moved 20 pixels right and held 10 frames gives
	/// kasoku 0.333 and an offset of about 6.7, so the release goes back a page.
	/// </summary>
	internal void renderMouseDownPoint ()
	{
		if (isMouseDown) {
			float flickbottomlimit = 33;
			if(isDragging || deckview.isFloatingNum > 0 || downArrow.gameObject.activeSelf) {
				offsetWillFlickSlideX += (0-offsetWillFlickSlideX)*0.5f;
			} else if(!Input.GetMouseButton(0)) {
				isMouseDown = false;
				if(offsetWillFlickSlideX > 5) {
					if(hidariokuri.gameObject.activeSelf) PageBack ();
				}else if(offsetWillFlickSlideX < -5) {
					if(migiokuri.gameObject.activeSelf)PageNext();
				}
			} else {
				Vector3 mousepos = GetInputPosition ();
				float moveX = mousepos.x - mouseDownStartPos.x;
				mousevelx = moveX;
				lastmousepos = GetInputPosition ();
				kasoku +=  0.0333f;
				if(kasoku > 0.99f) kasoku = 0.99f;
				offsetWillFlickSlideX = moveX * kasoku;
				if(offsetWillFlickSlideX > flickbottomlimit) {
					offsetWillFlickSlideX = flickbottomlimit;
				} else if(offsetWillFlickSlideX < -flickbottomlimit) {
					offsetWillFlickSlideX = -flickbottomlimit;
				}
				// Presses that start above screen y 690 have their offset halved each frame.
				if(mouseDownStartPos.y > 690) { //150くらい上から下がっても反応させない
					offsetWillFlickSlideX += (0-offsetWillFlickSlideX)*0.5f;
				}

				// cp0 and cp1 are camera-local y 45.5 and -149.5 converted to screen space;
				// outside that band the offset drops to 1% each frame.
				Vector3 cp0 = new Vector3 (0, 45.5f, 0);
				cp0 = deckview.cam.transform.TransformPoint (cp0);
				cp0 = deckview.cam.WorldToScreenPoint (cp0);
				Vector3 cp1 = new Vector3 (0, -149.5f, 0);
				cp1 = deckview.cam.transform.TransformPoint (cp1);
				cp1 = deckview.cam.WorldToScreenPoint (cp1);

				float nowy = GetInputPosition().y;
				if (nowy > cp0.y || nowy < cp1.y) {
					offsetWillFlickSlideX += (0-offsetWillFlickSlideX)*0.99f;
				}
			}
		} else {
			kasoku = 0;
			offsetWillFlickSlideX += (0-offsetWillFlickSlideX)*0.5f;
			if(Input.GetMouseButton (0)) {
				isMouseDown = true;
				mouseDownStartPos = GetInputPosition();
				lastmousepos = GetInputPosition();
			}
		}

		if (GetMaxPageNum () == 1) {
			offsetWillFlickSlideX += (0-offsetWillFlickSlideX)*0.5f;
		}

		if (downArrow.gameObject.activeSelf) {
			offsetWillFlickSlideX += (0-offsetWillFlickSlideX)*0.5f;
		}
	}
	
	/// <summary>
	/// Each frame, eases the list halfway toward the current page's position plus the swipe offset,
	/// at most 99 units per frame. It then moves the pooled icons by the same x change and recycles
	/// them. Example: at 5.5 aiming for page 2 (-254.5) the step is -130, clamped to -99.
	/// </summary>
	public void RenderScroll () {
		//スクロールリストのみ動く
		Vector3 scrollListPosition = scrollList.transform.localPosition;
		float pagenumx = GetTargetScrollPos (pagenum);
		float targetx = (pagenumx+offsetWillFlickSlideX-scrollListPosition.x)*0.5f;
		int limit = 99;
		if(targetx > limit) targetx = limit;
		else if (targetx < -limit) targetx = -limit;
		float scl_x_lastbuf = lastScrollPosition;
		SetScrollPosition (scrollListPosition.x+targetx);
		float scl_x_buf_dif = lastScrollPosition-scl_x_lastbuf;
		
		if(deckview.isFloatingNum > 0) {			//押されたらビタ止め
			mouseDownStartPos = GetInputPosition ();
			lastmousepos = mouseDownStartPos;
		}
		
		Vector3 buf;
		int iplength = iconbtns.Count;
		for (int i=0; i<iplength; i++) {
			// A step larger than 60 units sets every entry's count to -15; otherwise negative
			// counts rise by 1 per frame.
			if(targetx > 60 || targetx < -60) {
				iconbtns[i].count = -15;
			} else if(iconbtns[i].count < 0) {
				iconbtns[i].count ++;
			}
		}

		int ilength = iconbtns21_0.Count;
		for (int i=0; i<ilength; i++) {
			buf = iconbtns21_0[i].transform.localPosition;
			buf.x += scl_x_buf_dif;
			iconbtns21_0[i].transform.localPosition = buf;
			int n = iconbtns21_0[i].i;
			if(n >=0 && n < iplength) {
				iconbtns21_0[i].Show ();
				float alp = iconbtns[n].GetAlpha();
				iconbtns21_0[i].SetAlpha(alp);
				// Row 0 locks below 0.99 and calls Lock only when the state changes; rows 1 and 2
				// compare with 1 and call Lock on every dimmed frame.
				if(alp < 0.99f) {
					if(!iconbtns21_0[i].isLocked) {
						iconbtns21_0[i].Lock ();
					}
				} else {
					if(iconbtns21_0[i].isLocked) {
						iconbtns21_0[i].Unlock ();
					}
				}
			}
		}
		for (int i=0; i<ilength; i++) {
			buf = iconbtns21_1[i].transform.localPosition;
			buf.x += scl_x_buf_dif;
			iconbtns21_1[i].transform.localPosition = buf;
			int n = iconbtns21_1[i].i;
			if(n >=0 && n < iplength) {
				float alp = iconbtns[n].GetAlpha();
				iconbtns21_1[i].SetAlpha(alp);
				if(alp < 1f) {
					iconbtns21_1[i].Lock();
				} else {
					if(iconbtns21_1[i].isLocked) {
						iconbtns21_1[i].Unlock ();
					}
				}
			}
		}
		for (int i=0; i<ilength; i++) {
			buf = iconbtns21_2[i].transform.localPosition;
			buf.x += scl_x_buf_dif;
			iconbtns21_2[i].transform.localPosition = buf;
			int n = iconbtns21_2[i].i;
			if(n >=0 && n < iplength) {
				float alp = iconbtns[n].GetAlpha();
				iconbtns21_2[i].SetAlpha(alp);
				if(alp < 1f) {
					iconbtns21_2[i].Lock();
				} else {
					if(iconbtns21_2[i].isLocked) {
						iconbtns21_2[i].Unlock ();
					}
				}
			}
		}

		//位置データ切り替え
		int lengthen = iconbtns21_0.Count-1;
		// Recycling while moving left: a front icon whose x passes -138 moves one icon width past
		// the last icon, goes to the end of its row list and advances its index by 15, so it shows
		// the same row and column on the next page. Moving right does the reverse past 138. An
		// index outside pocketdatas hides the icon, and the while loops handle several icons
		// crossing in one frame.
		int vari1 = -138;
		int vari2 = 138;
		int olength = pocketdatas.Count;
		if (scl_x_buf_dif < 0) {
			DeckIconBtnController btn = iconbtns21_0[0];
			buf = btn.transform.localPosition;
			while(buf.x < vari1) {
				buf.x = iconbtns21_0[lengthen].transform.localPosition.x + icon_pos_w;
				btn.transform.localPosition = buf;
				iconbtns21_0.RemoveAt (0);
				iconbtns21_0.Insert (lengthen, btn);
				btn.i += 15;
				if(btn.i >=0 && btn.i < olength) {
					btn.Show ();
					btn.SetIconData(pocketdatas[btn.i]);
					btn.UpdateIconDisplayNum(currentSortNum);
					// Alpha is taken from the data entry, so dimmed pockets stay dimmed; the next
					// frame's alpha pass then locks them.
					btn.SetAlpha(iconbtns[btn.i].GetAlpha());
				} else {
					btn.Hide ();
				}
				btn = iconbtns21_0[0];
				buf = btn.transform.localPosition;
			}
			btn = iconbtns21_1[0];
			buf = btn.transform.localPosition;
			while(buf.x < vari1) {
				buf.x = iconbtns21_1[lengthen].transform.localPosition.x + icon_pos_w;
				btn.transform.localPosition = buf;
				iconbtns21_1.RemoveAt (0);
				iconbtns21_1.Insert (lengthen, btn);
				btn.i += 15;
				if(btn.i >=0 && btn.i < olength) {
					btn.Show ();
					btn.SetIconData(pocketdatas[btn.i]);
					btn.UpdateIconDisplayNum(currentSortNum);
					btn.SetAlpha(iconbtns[btn.i].GetAlpha());
				} else {
					btn.Hide ();
				}
				btn = iconbtns21_1[0];
				buf = btn.transform.localPosition;
			}
			btn = iconbtns21_2[0];
			buf = btn.transform.localPosition;
			while(buf.x < vari1) {
				buf.x = iconbtns21_2[lengthen].transform.localPosition.x + icon_pos_w;
				btn.transform.localPosition = buf;
				iconbtns21_2.RemoveAt (0);
				iconbtns21_2.Insert (lengthen, btn);
				btn.i += 15;
				if(btn.i >=0 && btn.i < olength) {
					btn.Show ();
					btn.SetIconData(pocketdatas[btn.i]);
					btn.UpdateIconDisplayNum(currentSortNum);
					btn.SetAlpha(iconbtns[btn.i].GetAlpha());
				} else {
					btn.Hide ();
				}
				btn = iconbtns21_2[0];
				buf = btn.transform.localPosition;
			}
		} else if (scl_x_buf_dif > 0) {
			DeckIconBtnController btn = iconbtns21_0[lengthen];
			buf = btn.transform.localPosition;
			while(buf.x > vari2) {
				buf.x = iconbtns21_0[0].transform.localPosition.x - icon_pos_w;
				btn.transform.localPosition = buf;
				iconbtns21_0.RemoveAt (lengthen);
				iconbtns21_0.Insert (0, btn);
				btn.i -= 15;
				if(btn.i >=0 && btn.i < olength) {
					btn.Show ();
					btn.SetIconData(pocketdatas[btn.i]);
					btn.UpdateIconDisplayNum(currentSortNum);
					btn.SetAlpha(iconbtns[btn.i].GetAlpha());
				} else {
					btn.Hide ();
				}
				btn = iconbtns21_0[lengthen];
				buf = btn.transform.localPosition;
			}
			btn = iconbtns21_1[lengthen];
			buf = btn.transform.localPosition;
			while(buf.x > vari2) {
				buf.x = iconbtns21_1[0].transform.localPosition.x - icon_pos_w;
				btn.transform.localPosition = buf;
				iconbtns21_1.RemoveAt (lengthen);
				iconbtns21_1.Insert (0, btn);
				btn.i -= 15;
				if(btn.i >=0 && btn.i < olength) {
					btn.Show ();
					btn.SetIconData(pocketdatas[btn.i]);
					btn.UpdateIconDisplayNum(currentSortNum);
					btn.SetAlpha(iconbtns[btn.i].GetAlpha());
				} else {
					btn.Hide ();
				}
				btn = iconbtns21_1[lengthen];
				buf = btn.transform.localPosition;
			}
			btn = iconbtns21_2[lengthen];
			buf = btn.transform.localPosition;
			while(buf.x > vari2) {
				buf.x = iconbtns21_2[0].transform.localPosition.x - icon_pos_w;
				btn.transform.localPosition = buf;
				iconbtns21_2.RemoveAt (lengthen);
				iconbtns21_2.Insert (0, btn);
				btn.i -= 15;
				if(btn.i >=0 && btn.i < olength) {
					btn.Show ();
					btn.SetIconData(pocketdatas[btn.i]);
					btn.UpdateIconDisplayNum(currentSortNum);
					btn.SetAlpha(iconbtns[btn.i].GetAlpha());
				} else {
					btn.Hide ();
				}
				btn = iconbtns21_2[lengthen];
				buf = btn.transform.localPosition;
			}
		}
	}

	/// <summary>
	/// scrollList x for a 1-based page: 5.5 - 260*(page - 1), so page 1 is 5.5 and page 3 is
	/// -514.5.
	/// </summary>
	internal float GetTargetScrollPos (int pagenum) {
		return 5.5f-pagewidth*(pagenum-1);
	}

	//リストのスクロール位置をセット
	internal void SetScrollPosition(float x) {
		//スクロールリストの移動
		Vector3 v = scrollList.transform.localPosition;
		// clipRange x is set to the negative of the scroll x, so the clip window stays over the
		// same screen region while the list moves.
		v.x = x;
		scrollList.transform.localPosition = v;
		Vector4 vv = panel.clipRange;
		vv.x = -scrollList.transform.localPosition.x;
		panel.clipRange = vv;
		lastScrollPosition = x;
	}

	/// <summary>
	/// Destroys the page's UI references (component and GameObject for each) and nulls them and the
	/// lists; Prefab_IconBtn and currentDraggingObject are only dropped, not destroyed. Called from
	/// OnDestroy.
	/// </summary>
	internal void OnPageDestroy () {
		if(currentDraggingObject != null) {
			currentDraggingObject = null;
		}
		if(dropareas != null) {
			dropareas.Clear();
			dropareas = null;
		}
		if (gridroot != null) {
			Destroy(gridroot);
			Destroy(gridroot.gameObject);
			gridroot = null;
		}
		if(panel != null) {
			Destroy(panel);
			Destroy(panel.gameObject);
			panel = null;
		}
		if(scrollList != null) {
			Destroy(scrollList);
			Destroy(scrollList.gameObject);
			scrollList = null;
		}
		if(iconbtns != null) {
			iconbtns.Clear();
			iconbtns = null;
		}
		if(draggingObject != null) {
			Destroy (draggingObject);
			Destroy (draggingObject.gameObject);
			draggingObject = null;
		}
		if(Prefab_IconBtn != null) {
			Prefab_IconBtn = null;
		}
		if(btn_sort != null) {
			Destroy(btn_sort);
			Destroy(btn_sort.gameObject);
			btn_sort = null;
		}
		if(btn_back != null) {
			Destroy(btn_back);
			Destroy(btn_back.gameObject);
			btn_back = null;
		}
		if(btn_kyouka != null) {
			Destroy(btn_kyouka);
			Destroy(btn_kyouka.gameObject);
			btn_kyouka = null;
		}
		if(btn_pagenext != null) {
			Destroy(btn_pagenext);
			Destroy(btn_pagenext.gameObject);
			btn_pagenext = null;
		}
		if(btn_pageback != null) {
			Destroy(btn_pageback);
			Destroy(btn_pageback.gameObject);
			btn_pageback = null;
		}
		if(label_goldCurrent != null) {
			Destroy(label_goldCurrent);
			Destroy(label_goldCurrent.gameObject);
			label_goldCurrent = null;
		}
		if(label_goldRequire != null) {
			Destroy(label_goldRequire);
			Destroy(label_goldRequire.gameObject);
			label_goldRequire = null;
		}
		if(label_expGet != null) {
			Destroy(label_expGet);
			Destroy(label_expGet.gameObject);
			label_expGet = null;
		}
		if(label_cardnum_max != null) {
			Destroy(label_cardnum_max);
			Destroy(label_cardnum_max.gameObject);
			label_cardnum_max = null;
		}
		if(label_cardnum != null) {
			Destroy(label_cardnum);
			Destroy(label_cardnum.gameObject);
			label_cardnum = null;
		}
		if(label_page_max != null) {
			Destroy(label_page_max);
			Destroy(label_page_max.gameObject);
			label_page_max = null;
		}
		if(label_page != null) {
			Destroy(label_page);
			Destroy(label_page.gameObject);
			label_page = null;
		}
		if(leaderInfoView != null) {
			Destroy(leaderInfoView);
			Destroy(leaderInfoView.gameObject);
			leaderInfoView = null;
		}
		if(initialVisibleDict != null) {
			initialVisibleDict.Clear ();
			initialVisibleDict = null;
		}
		if(hidariokuri != null) {
			Destroy(hidariokuri);
			Destroy(hidariokuri.gameObject);
			hidariokuri = null;
		}
		if(migiokuri != null) {
			Destroy(migiokuri);
			Destroy(migiokuri.gameObject);
			migiokuri = null;
		}
		if(pocketdatas != null) {
			pocketdatas.Clear ();
			pocketdatas = null;
		}
		if(downArrow != null) {
			Destroy(downArrow);
			Destroy(downArrow.gameObject);
			downArrow = null;
		}
		if(label_sort != null) {
			Destroy(label_sort);
			Destroy(label_sort.gameObject);
			label_sort = null;
		}
	}
	void OnDestroy () {
		OnPageDestroy ();
	}



}

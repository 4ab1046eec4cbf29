/*
 * Runs the sell screen, where owned items are dragged from a scrolling list into drop areas and
 * sold together. Each drop, overwrite or cancel adds up the sale prices of the filled areas and
 * greys out items already placed or carrying a badge. The same pass enables btn_kyouka only while
 * at least one area is filled. Sell locks the areas and sends every filled area's pocket id to
 * DeckMasterDataManagerProxy.DoSale. Its completion handler reloads pocket data and shows the page
 * again. The back key is refused from Sell until that handler runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DeckScene;
using DeckScene.Message;
using Mobage.Commons.Model;

/// <summary>
/// 「売却」画面本体です
/// </summary>
public class DeckSalePageViewController : DeckKyoukaPageViewController
{
	/// <summary>
	/// Label holding the formatted sale total. Show resets it to "0", UpdateSalePriceText rewrites
	/// it, and OnDestroy destroys it.
	/// </summary>
	public UILabel		label_goldSale;

	/// <summary>
	/// Raised from OnCompleteSale before the page reloads its pocket data, so subscribers run while
	/// the old icon data is still in place.
	/// </summary>
	public event OnCompleteDelegate OnCompleteSellEvent;

	/// <summary>
	/// 売却画面開始処理
	/// </summary>
	void Start()
	{
		// Start only sets page-specific fields: pagetype "sale" marks this page, while the
		// evolution page sets btnCountFlag to 10.
		btnCountFlag = 1;
		pagetype = "sale";
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		// Nothing runs until initialized is set. Back-key checks and scroll rendering happen only
		// while visible, but renderMouseDownPoint runs on every initialized frame.
		if (!initialized)
			return;

		if (isVisible)
		{
			CheckBackKeyPressed();
			RenderScroll();
		}
		renderMouseDownPoint();
	}

	/// <summary>
	/// Raises the back key pressed event.
	/// </summary>
	public override void OnBackKeyPressed()
	{
		TimeStampLog.trace("OnBackKeyPressed.DeckSalePageViewController");
		// Marks the page as no longer showing, then lets deckview handle the navigation back.
		isShowing = false;
		deckview.OnClickBackBtn();
	}

	/// <summary>
	/// 「売却」画面の表示
	/// </summary>
	public override void Show()
	{
		base.Show();

		// The total is reset on every show, including the re-show at the end of OnCompleteSale.
		label_goldSale.text = "0";
		isBackKeyAcceptable = true;
		int iconbtncount;
		iconbtncount = iconbtns.Count;
		// Buttons with a badge count above zero are greyed and locked so they cannot be dragged in
		// for sale. Sort and UnEnablePartiedBtns apply the same rule.
		for (int btncount = 0; btncount < iconbtncount; btncount++)
		{
			DeckIconBtnControllerData iconbtn = iconbtns[btncount];
			if (iconbtn.badgenum > 0) {
				iconbtn.SetAlpha(DeckViewController.alpha_disabled);
				iconbtn.Lock();
			}
		}

		// "#,0" adds thousands separators, so a credit of 1234567 shows as "1,234,567".
		// UpdateTexts then rewrites this label from deckview.root.
		label_goldCurrent.text = "" + DeckMasterDataManagerProxy.root.data.userStatus.credit.ToString("#,0");
		UpdateTexts();
	}

	/// <summary>
	/// Always true on this page, so OnDropComplete always places the item. Refusals come from
	/// CheckDropConditionSuccess instead.
	/// </summary>
	public override bool isFavoriteDragOK(string id)
	{
		return true;
	}

	public override void Sort(int sortnum,int updown)
	{
		int iconbtncount = iconbtns.Count;
		// Every button is first unlocked and made opaque, then badge buttons are locked again,
		// before the base sort runs.
		for(int btncount = 0; btncount < iconbtncount; btncount++){
			DeckIconBtnControllerData iconbtn = iconbtns[btncount];
			iconbtn.SetAlpha(1f);
			iconbtn.Unlock();

			if (iconbtn.pocketdata.m_pocket.favorite > 0) {
				// お気に入り
			}

			if (iconbtn.badgenum > 0) {
				iconbtn.SetAlpha(DeckViewController.alpha_disabled);
				iconbtn.Lock();
			}
		}
		base.Sort(sortnum,updown);
	}

	/// <summary>
	/// スロットの装備品を売却
	/// </summary>
	public void Sell(System.Action onCancel)
	{
		// Back key stays refused until OnCompleteSale sets this flag back.
		isBackKeyAcceptable = false;

		string weapon_pocket_id = dropareas[0].btn.pocketdata.m_pocket.id;
		int count = dropareas.Count;
		List<string> sellIds = new List<string>();
		
		// 売却対象に武器のスロットも含める
		for (int i = 0; i < count; i++) 
		{
			DeckDropAreaController dropCon = dropareas[i];
			dropCon.Lock();
			if (dropCon.filled) {
				sellIds.Add(dropCon.btn.pocketdata.m_pocket.id);
			}
		}

		// Removing the handler before adding it keeps a single subscription even when Sell is
		// called more than once.
		DeckMasterDataManagerProxy.OnCompleteSaleEvent -= OnCompleteSale;
		DeckMasterDataManagerProxy.OnCompleteSaleEvent += OnCompleteSale;
		// The result arrives through OnCompleteSaleEvent. onCancel is handed to the proxy
		// unchanged.
		DeckMasterDataManagerProxy.DoSale(onCancel, sellIds.ToArray());
	}

	/// <summary>
	/// 売却完了
	/// </summary>
	private void OnCompleteSale()
	{
		// The handler unsubscribes itself, so it runs once per Sell call.
		isBackKeyAcceptable = true;
		DeckMasterDataManagerProxy.OnCompleteSaleEvent -= OnCompleteSale;

		if (OnCompleteSellEvent != null) {
			OnCompleteSellEvent();
		}

		// Pocket data is reloaded before icons are rebuilt and repositioned, and the drag object
		// is hidden. Show runs last: it re-locks badge buttons and resets the sale label to "0",
		// overwriting the total just computed.
		DeckPocketDatas.Refresh();
		UpdateIconDatas();
		Reposition();
		UpdateSalePriceText();
		SynchronizePocketAndLocalFavoritesData();
		draggingObject.gameObject.SetActive(false);
		Show();
	}

	/// <summary>
	/// ドラッグ先に配置可能か
	/// </summary>
	public override bool CheckDropConditionSuccess(DeckIconBtnControllerData btn)
	{
		// ドロップできない精霊であれば、メッセージを表示してドロップはキャンセルー
		string id = btn.pocketdata.m_pocket.id;

		// Favorites are tested first, so an item that is both a favorite and in the party shows
		// the favorite message.
		if (DeckMasterDataManagerProxy.IsFavoriteID(id))
		{
			deckview.ShowFloatMessageOK("お気に入りの精霊です");
			return false;
		}

		// A non-negative result from isInPartyID means the id is in the party, so the drop is
		// refused.
		if (DeckMasterDataManagerProxy.isInPartyID(id) >= 0)
		{
			deckview.ShowFloatMessageOK("装備に含まれている精霊です");
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Sets the icon data to drop areas.
	/// </summary>
	public override void SetIconDataToDropAreas(DeckIconBtnControllerData btn)
	{
		// startnum is 0 on both branches. The item goes into the first empty area in list order,
		// and nothing is placed when every area is full.
		int count = dropareas.Count;
		int startnum = 0;

		if(droppingArea == dropareas[0])
			startnum = 0;
		else
			startnum = 0;

		for(int di = startnum; di < count; di++)
		{
			if(dropareas[di].filled)
				continue;
			dropareas[di].SetIconData(btn);
			break;
		}
	}

	/// <summary>
	/// チームナンバー圏内_パネルに関する処理
	/// </summary>
	public override bool isOffMember()
	{
		// True when at least one drop area is filled.
		return GetDropAreaFillCount() > 0;
	}

	/// <summary>
	/// ドロップが可能な場合。
	/// 装備品のドロップでは、置き換えが行われる
	/// </summary>
	public override void OnDropOverWriteComplete(DeckIconBtnControllerData btn, DeckDropAreaController area)
	{
		print ("OnDropOverWriteComplete");
		// The base class does the replacement. The total and the lock state are then recomputed
		// from the new contents.
		base.OnDropOverWriteComplete (btn, area);

		UpdateSalePriceText();
		UnEnablePartiedBtns();
	}

	/// <summary>
	/// ドロップが可能になった場合
	/// </summary>
	public override void OnDropComplete (DeckIconBtnControllerData btn)
	{
		print ("OnDropComplete");

		// isFavoriteDragOK always returns true here, so placement always happens.
		if (isFavoriteDragOK(btn.pocketdata.id))
		{
			// ドロップ確定
			SetIconDataToDropAreas(btn);
		}

		UpdateSalePriceText();
		UnEnablePartiedBtns();
	}

	/// <summary>
	/// ポップアップ武器が戻された場合。
	/// </summary>
	public override void OnDropCancelComplete (DeckIconBtnControllerData btn)
	{
		// After the base returns the item, the remaining items are packed to the front. Filled
		// buttons are gathered in area order, every area is cleared, and the buttons are re-placed
		// from index 0. For example, areas 1 and 3 filled become areas 0 and 1.
		base.OnDropCancelComplete(btn);
		UpdateSalePriceText();
		UnEnablePartiedBtns();

		// 外から一度武器データを集めて、改めて表示する箇所に移送する
		List<DeckIconBtnControllerData> savedBtns = new List<DeckIconBtnControllerData>();
		int count = dropareas.Count;
		for (int i = 0; i < count; i++) {
			DeckDropAreaController dropCon = dropareas[i];
			if (dropCon.filled) {
				savedBtns.Add(dropCon.btn);
			}
			dropareas[i].SetIconData();
		}
		
		count = savedBtns.Count;
		for (int i = 0; i < count; i++) {
			DeckDropAreaController dropCon = dropareas[i];
			dropCon.SetIconData(savedBtns[i]);
		}
	}


	/// <summary>
	/// 売却対象の売却価格の合計を表示する
	/// </summary>
	public void UpdateSalePriceText()
	{
		// Sums currentSalePrice over the filled areas and skips empty ones. With nothing placed
		// the total is 0.
		int salePrice = 0;

		int count = dropareas.Count;
		for (int i = 0; i < count; i++) {
			DeckDropAreaController dropArea = dropareas[i];
			if (dropArea.filled) {
				salePrice += DeckMasterDataManagerProxy.GetWeaponPocketData(dropArea.btn.pocketdata.m_pocket.id).currentSalePrice;
			} else {
				continue;
			}
		}

		// For example, prices 1500 and 300 show as "1,800".
		label_goldSale.text = "" + salePrice.ToString("#,0");
		UpdateTexts ();
	}

	public override void UpdateTexts()
	{
		// Reads the credit through deckview.root, whereas Show reads it through
		// DeckMasterDataManagerProxy.root.
		label_goldCurrent.text = "" + deckview.root.data.userStatus.credit.ToString("#,0");
	}

	/// <summary>
	/// 出現しているアイコンのボタンを非アクティブにしたり　させたり
	/// </summary>
	public override void UnEnablePartiedBtns()
	{
		// Counts the filled areas. That count controls btn_kyouka at the end of the method.
		int paneldropeds = 0;
		int paneldropcount = dropareas.Count;
		int paneldrop = 0;
		
		for(paneldrop = 0; paneldrop < paneldropcount; paneldrop++){
			if(dropareas[paneldrop].filled)
				paneldropeds++;
		}
		
		int scrolliconbtncount = iconbtns.Count;
		int sictnext = 0;
		
		// All buttons are re-enabled first, so locks left over from earlier placements are cleared
		// before being reapplied.
		for(sictnext = 0; sictnext < scrolliconbtncount; sictnext++){
			DeckIconBtnControllerData scrollbtn = iconbtns[sictnext];
			scrollbtn.SetAlpha(1f);
			scrollbtn.Unlock();
		}
		
		sictnext = 0;
		
		// Each button is compared by reference with the contents of areas 0 to 9, so this method
		// needs at least ten drop areas. A button already placed in any of them is greyed and
		// locked.
		for(; sictnext < scrolliconbtncount; sictnext++)
		{
			if(dropareas[0].filled && iconbtns[sictnext] == dropareas[0].btn){
				iconbtns[sictnext].SetAlpha(DeckViewController.alpha_disabled);
				iconbtns[sictnext].Lock();
			}
			
			if(dropareas[1].filled && iconbtns[sictnext] == dropareas[1].btn){
				iconbtns[sictnext].SetAlpha(DeckViewController.alpha_disabled);
				iconbtns[sictnext].Lock();
			}
			
			if(dropareas[2].filled && iconbtns[sictnext] == dropareas[2].btn){
				iconbtns[sictnext].SetAlpha(DeckViewController.alpha_disabled);
				iconbtns[sictnext].Lock();
			}
			
			if(dropareas[3].filled && iconbtns[sictnext] == dropareas[3].btn){
				iconbtns[sictnext].SetAlpha(DeckViewController.alpha_disabled);
				iconbtns[sictnext].Lock();
			}
			
			if(dropareas[4].filled && iconbtns[sictnext] == dropareas[4].btn){
				iconbtns[sictnext].SetAlpha(DeckViewController.alpha_disabled);
				iconbtns[sictnext].Lock();
			}
			
			if(dropareas[5].filled && iconbtns[sictnext] == dropareas[5].btn){
				iconbtns[sictnext].SetAlpha(DeckViewController.alpha_disabled);
				iconbtns[sictnext].Lock();
			}
			
			if(dropareas[6].filled && iconbtns[sictnext] == dropareas[6].btn){
				iconbtns[sictnext].SetAlpha(DeckViewController.alpha_disabled);
				iconbtns[sictnext].Lock();
			}
			
			if(dropareas[7].filled && iconbtns[sictnext] == dropareas[7].btn){
				iconbtns[sictnext].SetAlpha(DeckViewController.alpha_disabled);
				iconbtns[sictnext].Lock();
			}
			
			if(dropareas[8].filled && iconbtns[sictnext] == dropareas[8].btn){
				iconbtns[sictnext].SetAlpha(DeckViewController.alpha_disabled);
				iconbtns[sictnext].Lock();
			}
			
			if(dropareas[9].filled && iconbtns[sictnext] == dropareas[9].btn){
				iconbtns[sictnext].SetAlpha(DeckViewController.alpha_disabled);
				iconbtns[sictnext].Lock();
			}
		}
		
		// バッジ付きのアイコンボタンはロックする
		if(paneldropeds >= 0)
		{
			scrolliconbtncount = iconbtns.Count;
			sictnext = 0;

			for(; sictnext < scrolliconbtncount; sictnext++)
			{
				DeckIconBtnControllerData icbtn = iconbtns[sictnext];
				if(icbtn.badgenum > 0){
					icbtn.SetAlpha(DeckViewController.alpha_disabled);
					icbtn.Lock();
				}
			}
		}

		// The sell button is enabled only while at least one area holds an item.
		if (paneldropeds > 0)
		{
			btn_kyouka.isEnabled = true;
		}
		else
		{
			btn_kyouka.isEnabled = false;
		}
	}

	/// <summary>
	/// DeckModel.pocketdatasの更新を画面に反映させる
	/// </summary>
	public override void UpdateFavorites()
	{
		// Each pocket's favorite flag is rewritten as 1 or 0 from the proxy. Filled areas are then
		// set again with their own button so they redraw with the new flag.
		int iconcount = pocketdatas.Count;

		for (int i = 0; i < iconcount; i++)
		{
			DeckPocket pocket = pocketdatas[i];
			pocket.m_pocket.favorite = DeckMasterDataManagerProxy.IsFavoriteID(pocket.id) ? 1 : 0;
		}
		
		int count = dropareas.Count;
		for (int i = 0; i < count; i++) {
			DeckDropAreaController dropCon = dropareas[i];
			if (dropCon.filled) {
				dropCon.SetIconData(dropCon.btn);
			}
		}
	}

	/// <summary>
	/// 装備スロット内の武器の限界突破数の最大値を取得する
	/// </summary>
	public override int GetDropAreaGTP()
	{
		// Returns the highest limitBreakCount among the filled areas, or 0 when none is filled.
		// For example, placed values 2, 0 and 5 give 5.
		int count = dropareas.Count;
		int GTPnum = 0;

		for (int i = 0; i < count; i++) {
			DeckDropAreaController dropCon = dropareas[i];
			if (dropCon.filled) {
				int getted = dropCon.btn.pocketdata.m_pocket.limitBreakCount;
				if (GTPnum < getted) {
					GTPnum = getted;
				}
			} else {
				continue;
			}
		}
		
		return GTPnum;
	}
	
	/// <summary>
	/// 装備スロット内の武器の最高レアリティを取得する
	/// </summary>
	public override int GetDropAreaRarity()
	{
		// Returns the highest weapon rarity among the filled areas, or 0 when none is filled.
		int count = dropareas.Count;
		int rarity = 0;
		
		for (int i = 0; i < count; i++) {
			DeckDropAreaController dropCon = dropareas[i];
			if (dropCon.filled) {
				int getted = dropCon.btn.pocketdata.m_weapon.rarity;
				if (rarity < getted) {
					rarity = getted;
				}
			} else {
				continue;
			}
		}
		
		return rarity;
	}

	#region for destructing

	void OnDestroy()
	{
		// Runs the shared page teardown, then destroys the label component and its GameObject and
		// clears the field.
		OnPageDestroy();

		if (label_goldSale != null)
		{
			UnityEngine.Object.Destroy(label_goldSale);
			UnityEngine.Object.Destroy(label_goldSale.gameObject);
			label_goldSale = null;
		}
	}

	#endregion
}

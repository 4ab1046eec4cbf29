/*
 * Runs the evolution screen. Dropping a base item into area 0 fills the following areas with the
 * materials listed in the base's evolution.needWeaponList. For each material it picks an owned
 * copy where one is free, and sinkable stays true only if every material is found. UpdateTexts
 * shows the cost and turns btn_kyouka off unless the base is at max level and credit covers the
 * price. DoGousei sends the base, the chosen materials and the evolution key to the proxy, and the
 * completion handler resets the whole page. A tutorial path enables only the last pocket and, at
 * one tutorial step, zeroes the cost and forces the button on.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DeckScene;

/// <summary>
/// 進化画面本体です
/// </summary>
public class DeckSinkaPageViewController : DeckKyoukaPageViewController 
{
	/// <summary>
	/// Price last shown by UpdateTexts. Show resets it to 0, and it keeps its old value while area
	/// 0 is empty.
	/// </summary>
	private int goldRequire;
	/// <summary>
	/// True only when RefreshSinkaViewSetOf found an owned copy for every required material. Show
	/// clears it, and the tutorial step in UpdatePagingUI forces it on.
	/// </summary>
	public bool sinkable;
	/// <summary>
	/// Areas holding confirmed owned materials, in needWeaponList order. The list is rebuilt on
	/// each RefreshSinkaViewSetOf and read by DoGousei and OnDropComplete.
	/// </summary>
	public List<DeckDropAreaController> sinkasozaikakuteiareas;
	/// <summary>
	/// Set by UpdateIconBtnListForWeapon when a matching copy was skipped for being in the party or
	/// a favorite. They choose which alert RefreshSinkaViewSetOf shows.
	/// </summary>
	private bool IsInTeamAlertRequest;
	private bool IsInFavAlertRequest;

	#region mono tutorial, called from start by hand

	/// <summary>
	/// デッキ進化画面チュートリアル
	/// </summary>
	public override void CreateTutorialInitialize()
	{
		print("Sinka.CreateTutorialInitialize");

		// Loads the tutorial pocket data, then rebuilds the local list and skips null entries.
		DeckMasterDataManagerProxy.RefreshMyPocketDataForSinkaTutorial();

		pocketdatas = new List<DeckPocket>();
		int pocketdatacount = DeckPocketDatas.pocketdatas.Count;
		for(int pdc = 0 ; pdc < pocketdatacount; pdc++){
			DeckPocket ppocketdatas = DeckPocketDatas.GetDataAtIndexOf(pdc);
			if (ppocketdatas != null)
				pocketdatas.Add(ppocketdatas);
		}

		int pocketdata_count = pocketdatas.Count;
		iconbtns.Clear();
		// iconbtns is cleared and refilled with one new button per pocket, before Show runs.
		for(int iconbtncount = 0; iconbtncount < pocketdata_count; iconbtncount++){
			DeckIconBtnControllerData poi = new DeckIconBtnControllerData();
			poi.SetIconData(pocketdatas[iconbtncount]);
			iconbtns.Add(poi);
		}

		Show();

		print("pocketdatas.Count:" + pocketdatas.Count);
		int aitemcount = pocketdatas.Count;
		// Only the last pocket in the list stays enabled, so the player can drag only that one.
		// This needs at least one pocket.
		DeckPocket mpds = pocketdatas[aitemcount - 1];

		int iconpic_mixzairyo_count = iconbtns.Count;
		for(int iconbtn = 0; iconbtn < iconpic_mixzairyo_count; iconbtn++)
		{
			if(iconbtns[iconbtn].pocketdata == mpds)
			{
				iconbtns[iconbtn].Show();
				iconbtns[iconbtn].SetAlpha(1f);
				iconbtns[iconbtn].Unlock();
			}
			else
			{
				iconbtns[iconbtn].SetAlpha(DeckViewController.alpha_disabled);
				iconbtns[iconbtn].Lock();
			}
		}

		// ソートボタンと戻るボタンを無効化
		btn_back.isEnabled = false;
		// Sorting and leaving are disabled for the tutorial. OnBackKeyPressed separately ignores
		// the back key until the tutorial is finished.
		btn_sort.isEnabled = false;
	}
	#endregion

	/// <summary>
	/// geticondata
	/// </summary>
	public override void UpdateFavorites()
	{
		base.UpdateFavorites();
	}

	/// <summary>
	/// 所持ゴールドと進化に必要なゴールドを表示する
	/// </summary>
	public override void UpdateTexts()
	{
		// The cost comes from the base's own evolution data, or from master data entry 1 when it
		// has none. For example, a price of 12000 shows as "12,000".
		label_goldCurrent.text = "" + deckview.root.data.userStatus.credit.ToString("#,0");

		if (dropareas[0].filled)
		{
			DeckPocket target = dropareas[0].btn.pocketdata;
			EvolutionData evolution = target.m_pocket.evolution;
			if (evolution == null)
			{
				evolution = DeckMasterDataManagerProxy.GetMasterSinkaData(1);
			}
			label_goldRequire.text = "" + evolution.price.ToString("#,0");
			// goldRequire changes only while area 0 is filled, so an empty base keeps the previous
			// value for comparisons.
			goldRequire = evolution.price;
		}
		else
		{
			label_goldRequire.text = "0";
		}

		// Both checks are ANDed with the current state, so this code can only turn the button off.
		// For example, a base at level 40 with maxLevel 50 disables it, and so does credit below
		// goldRequire.
		if (dropareas[0].filled && dropareas[0].btn.pocketdata.m_pocket.evolution != null)
		{
			DeckIconBtnControllerData targetBtn = dropareas[0].btn;
			bool isMaxLevel = targetBtn.pocketdata.m_pocket.level >= targetBtn.pocketdata.m_weapon.maxLevel;
			bool hasEnoughGold = goldRequire <= deckview.root.data.userStatus.credit;
			btn_kyouka.isEnabled = btn_kyouka.isEnabled && isMaxLevel;
			btn_kyouka.isEnabled = btn_kyouka.isEnabled && hasEnoughGold;
		}
		else
		{
			btn_kyouka.isEnabled = false;
		}
	}

	/// <summary>
	/// 出現しているアイコンのボタンを非アクティブにしたり　させたり
	/// geticonallenable
	/// </summary>
	public override void UnEnablePartiedBtns()
	{
		int paneldropeds = 0;
		
		int paneldropcount = dropareas.Count;

		for(int paneldrop = 0; paneldrop < paneldropcount; paneldrop++){
			if(dropareas[paneldrop].filled)
				paneldropeds++;
		}
		
		int scrolliconbtncount = iconbtns.Count;
		
		// Everything is unlocked first so stale locks do not survive.
		for(int sictnext = 0; sictnext < scrolliconbtncount; sictnext++){
			iconbtns[sictnext].SetAlpha(1f);
			iconbtns[sictnext].Unlock();
		}
		
		// 合成対象がセットされた場合
		for(int sictnext = 0; sictnext < scrolliconbtncount; sictnext++)
		{
			if(dropareas[0].filled && iconbtns[sictnext] == dropareas[0].btn)
			{
				iconbtns[sictnext].SetAlpha(DeckViewController.alpha_disabled);
				iconbtns[sictnext].Lock();
			}
			else if(dropareas[1].filled && iconbtns[sictnext] == dropareas[1].btn)
			{
				iconbtns[sictnext].SetAlpha(DeckViewController.alpha_disabled);
				iconbtns[sictnext].Lock();
			}
			else if(dropareas[2].filled && iconbtns[sictnext] == dropareas[2].btn)
			{
				iconbtns[sictnext].SetAlpha(DeckViewController.alpha_disabled);
				iconbtns[sictnext].Lock();
			}
			else if(dropareas[3].filled && iconbtns[sictnext] == dropareas[3].btn)
			{
				iconbtns[sictnext].SetAlpha(DeckViewController.alpha_disabled);
				iconbtns[sictnext].Lock();
			}
			else if(dropareas[4].filled && iconbtns[sictnext] == dropareas[4].btn)
			{
				iconbtns[sictnext].SetAlpha(DeckViewController.alpha_disabled);
				iconbtns[sictnext].Lock();
			}
			else if(dropareas[5].filled && iconbtns[sictnext] == dropareas[5].btn)
			{
				iconbtns[sictnext].SetAlpha(DeckViewController.alpha_disabled);
				iconbtns[sictnext].Lock();
			}
			else if(dropareas[6].filled && iconbtns[sictnext] == dropareas[6].btn)
			{
				iconbtns[sictnext].SetAlpha(DeckViewController.alpha_disabled);
				iconbtns[sictnext].Lock();
			}
		}
		
		// 進化元が配置されていれば、バッジ付きと最大レベルのアイコンボタンをロックする
		if(paneldropeds > 0)
		{
			scrolliconbtncount = iconbtns.Count;
			for(int sictnext = 0; sictnext < scrolliconbtncount; sictnext++)
			{
				DeckIconBtnControllerData icbtn = iconbtns[sictnext];
				if (icbtn.badgenum > 0 || icbtn.pocketdata.m_pocket.level >= icbtn.pocketdata.m_weapon.maxLevel) {
					icbtn.SetAlpha(DeckViewController.alpha_disabled);
					icbtn.Lock();
				}
			}
		}
		else 
		{
			// 合成開始前
			scrolliconbtncount = iconbtns.Count;
			for(int sictnext = 0; sictnext < scrolliconbtncount; sictnext++)
			{
				DeckIconBtnControllerData icbtn = iconbtns[sictnext];
				if(icbtn.badgenum > 0)
				{
					// バッジ付きのアイコンを表示してロックを解除する
					icbtn.Show();
					icbtn.SetAlpha(1f);
					icbtn.Unlock();
				}
			}
		}
	}

	/// <summary>表示を更新する。</summary>
	private void Refresh()
	{
		// Used after an evolution completes. It reloads pocket data, rebuilds icons, unlocks the
		// first pocketdatas.Count buttons, clears and unlocks every area, and reapplies the saved
		// sort when its number is not 0.
		DeckPocketDatas.Refresh();

		UnEnablePartiedBtns();
		UpdateIconDatas();
		
		int pdscount = pocketdatas.Count;
		for(int pdse = 0; pdse < pdscount; pdse++){
			iconbtns[pdse].Show();
			iconbtns[pdse].SetAlpha(1f);
			iconbtns[pdse].Unlock();
		}

		int dropos = dropareas.Count;
		for (int di = 0; di < dropos; di++) {
			DeckDropAreaController dropCon = dropareas[di];
			dropCon.SetIconData();
			dropCon.Unlock();
		}

		int savedsort = DeckMasterDataManagerProxy.GetSavedSortNum();
		if (savedsort != 0)
		{
			Sort(savedsort, 1);
		}
	}

	/// <summary>
	/// ドロップ先に配置可能か
	/// </summary>
	public override bool CheckDropConditionSuccess(DeckIconBtnControllerData btn)
	{
		// Null is refused. Otherwise only items with evolution data can be dropped, and any other
		// item shows a message and is refused.
		if (btn == null) {
			return false;
		}

		// ドロップできない精霊であれば、メッセージを表示してドロップはキャンセルー
		string id = btn.pocketdata.m_pocket.id;

		// evolution == null ==> これ以上進化できない
		if (btn.pocketdata.m_pocket.evolution != null)
		{
			return true;
		}

		deckview.ShowFloatMessageOK("この精霊はこれ以上進化することができません");
		return false;
	}

	/// <summary>
	/// ドロップが可能になった場合
	/// </summary>
	public override void OnDropComplete (DeckIconBtnControllerData btn)
	{
		// Rebuilds the whole evolution layout from the dropped base. The base button is then
		// greyed and locked so it cannot be dragged again.
		UnEnablePartiedBtns();

		RefreshSinkaViewSetOf(btn);

		btn.SetAlpha(DeckViewController.alpha_disabled);
		btn.Lock();

		// 合成ボタンの表示変更
		btn_kyouka.isEnabled = sinkable;
		UpdateLeaderInfoView();
		UpdateTexts();

		// Records the weapon ids of the materials placed by RefreshSinkaViewSetOf.
		kyoukasozai_wids = sinkasozaikakuteiareas.ConvertAll(a => a.btn.pocketdata.m_weapon.id).ToArray();
	}

	public override void OnDropOverWriteComplete(DeckIconBtnControllerData btn, DeckDropAreaController area)
	{
		print("OnDropOverWriteComplete");

		int count = pocketdatas.Count;

		UnEnablePartiedBtns();
		// Overwrites take the same path as a fresh drop, so the whole layout is rebuilt from btn.
		// The area argument is not used.
		OnDropComplete(btn);

		UpdateLeaderInfoView();
	}

	public override void OnDropCancelComplete(DeckIconBtnControllerData btn)
	{
		print("OnDropCancelComplete");


		// 元の場所（個数変わるので）個数変更前の状態に戻す處理
		int paneldrops = 0;

		int scrolliconbtncount = iconbtns.Count;

		// Buttons with the returned item's pocket id are shown and unlocked. The later loops then
		// reset everything, so a cancel clears the base and all material areas.
		for(int icbtn = 0; icbtn < scrolliconbtncount; icbtn++)
		{
			if(iconbtns[icbtn].pocketdata.id == btn.pocketdata.id)
			{
				iconbtns[icbtn].Show();
				iconbtns[icbtn].Unlock();
			}
		}

		UnEnablePartiedBtns();

		// Runs over pocketdatas.Count entries of iconbtns, so iconbtns must be at least that long.
		paneldrops = pocketdatas.Count;
		for(int pi = 0; pi < paneldrops; pi++){
			iconbtns[pi].Show();
			iconbtns[pi].SetAlpha(1f);
			iconbtns[pi].Unlock();
		}
		
		paneldrops = dropareas.Count;
		for(int pi = 0; pi < paneldrops; pi++){
			dropareas[pi].SetIconData();
			dropareas[pi].Unlock();
		}

		UpdateTexts();
		UpdateLeaderInfoView();
	}
		
	/// <summary>
	/// 装備武器の貼り付け
	/// </summary>
	public override void SetIconDataToDropAreas(DeckIconBtnControllerData btn)
	{
		// Puts the item in the first empty area. Because RefreshSinkaViewSetOf clears every area
		// first, the base always lands in area 0.
		int count = dropareas.Count;
		int startnum = 0;
		for(int di = startnum; di < count; di++)
		{
			DeckDropAreaController dropCon = dropareas[di];

			if(dropCon.filled)
				continue;
			
			dropCon.SetIconData(btn);
			break;
		}
	}

	/// <summary>
	/// 進化元を配置した時の表示更新
	/// </summary>
	public void RefreshSinkaViewSetOf(DeckIconBtnControllerData btn)
	{
		print("RefreshSinkaViewSetOf");
		// A new list is made on each call, so materials found for an earlier base are dropped.
		sinkasozaikakuteiareas = new List<DeckDropAreaController>();

		int dropareacount = dropareas.Count;

		for(int i = 0; i < dropareacount; i++)
		{
			// All areas are cleared and the first pocketdatas.Count buttons are re-enabled before
			// the base is placed. This unlocks materials chosen for the previous base so they can
			// be chosen again.
			dropareas[i].SetIconData();
		}

		int iconbtncount = pocketdatas.Count;
		for(int i = 0; i < iconbtncount; i++)
		{
			iconbtns[i].SetAlpha(1f);
			iconbtns[i].Show();
			iconbtns[i].Unlock();
		}

		SetIconDataToDropAreas(btn);
		btn.SetAlpha(DeckViewController.alpha_disabled);
		
		// evolution == null ==> これ以上進化できない
		EvolutionData evolution = btn.pocketdata.m_pocket.evolution;
		// A base with no evolution data leaves every material area empty and sinkable false.
		if (evolution == null)
		{
			// 進化不能なためボタンを押下できない
			sinkable = false;
			return;
		}

		IsInTeamAlertRequest = false;
		IsInFavAlertRequest = false;

		int needWeaponCount = evolution.needWeaponList.Count;
		bool mixable = true;
		for(int needWeaponNumber = 0; needWeaponNumber < needWeaponCount; needWeaponNumber++)
		{
			int currentNeedWeaponId = evolution.needWeaponList[needWeaponNumber];
			print ("sinka.needWeaponList[i]:" + currentNeedWeaponId);
			WeaponData currentNeedMasterWeapon = DeckMasterDataManagerProxy.GetMasterWeaponData(currentNeedWeaponId);
			// Material i goes into area i+1, so the areas must outnumber the needWeaponList
			// entries. For example, three materials use areas 1, 2 and 3.
			DeckDropAreaController needDropArea = dropareas[needWeaponNumber + 1];
			needDropArea.SetIconData(currentNeedMasterWeapon);
			// The master weapon picture is shown first with the dark overlay off. If an owned copy
			// is found, it replaces the picture and the area is locked. Otherwise the overlay is
			// shown at half alpha and evolution is blocked.
			needDropArea.black.gameObject.SetActive(false);

			DeckIconBtnControllerData isMixMaterialIconBtnData = UpdateIconBtnListForWeapon(currentNeedMasterWeapon);
			if(isMixMaterialIconBtnData != null){
				print ("進化素材を保持してる:" + currentNeedWeaponId);
				needDropArea.SetIconData(isMixMaterialIconBtnData);
				sinkasozaikakuteiareas.Add(needDropArea);
				needDropArea.image.alpha = 1f;
				needDropArea.Lock();
			}else{
				print ("進化素材を保持してない:" + currentNeedWeaponId);
				needDropArea.black.gameObject.SetActive(true);
				needDropArea.black.alpha = 0.5f;
				mixable = false;
			}
		}

		sinkable = mixable;

		if (mixable == true)
			return;

		// An alert appears only when some material is missing because a matching copy was in the
		// party or a favorite. A material that is simply not owned raises no alert, and the party
		// case is checked first.
		System.Action confirmOK = delegate() {
			deckview.root.alert.HideAlert(null);
		};

		string deckBreakMessage = string.Empty;
		print ("IsInTeamAlertRequest:" + IsInTeamAlertRequest);
		print ("IsInFavAlertRequest:" + IsInFavAlertRequest);

		if (IsInTeamAlertRequest)
		{
			deckBreakMessage = "進化に必要な精霊がチーム\nまたはお気に入りに含まれているため\n進化させることができません。";
			deckview.root.alert.ShowAlert(AlertType.NORMAL, string.Empty, deckBreakMessage, confirmOK, null);
		}
		else if (IsInFavAlertRequest)
		{
			deckBreakMessage = "進化に必要な精霊がチーム\nまたはお気に入りに登録されているため\n進化させることができません。";
			deckview.root.alert.ShowAlert(AlertType.NORMAL, string.Empty, deckBreakMessage, confirmOK, null);
		}
	}

	/// <summary>
	/// ページングされる度の表示更新処理
	/// </summary>
	public override void UpdatePagingUI()
	{
		print ("UpdatePagingUI");

		base.UpdatePagingUI();

		// 進化ボタンの表示更新
		btn_kyouka.isEnabled = sinkable;
		UpdateTexts();

		print ("goldRequire:" + goldRequire);
		// チュートリアル時のみゴールド消費を0で上書き
		if (deckview.isPlayingTut == TutorialState.PLAYING_EVOLUTION && deckview.GetGlobalTutoralStep () == 204) {
			label_goldRequire.text  = "0";

			print ("Sinka.OnDropComplete");
			System.Action resolve = delegate {
				deckview.root.tutorial.Next(null);
			};
			
			deckview.root.tutorial.Next(resolve);

			// 進化ボタンを有効化
			btn_kyouka.isEnabled = true;
			sinkable = true;

			// All scroll buttons are locked at alpha 0.333, and the overlays on areas 1 to 3 are
			// hidden, so the tutorial materials look available.
			int count = iconbtns.Count;
			for (int i = 0; i < count; i++) {
				iconbtns[i].Lock();
				iconbtns[i].SetAlpha(0.333f);
			}

			dropareas[1].black.gameObject.SetActive(false);
			dropareas[2].black.gameObject.SetActive(false);
			dropareas[3].black.gameObject.SetActive(false);
		}
	}

	/// <summary>
	///  進化に使用する武器の候補リストから最適なものを返す処理
	///  候補が複数ある場合は限界突破数/Lv/入手順に並び替えて、先頭の物を進化素材として使用する
	/// </summary>
	public DeckIconBtnControllerData UpdateIconBtnListForWeapon(WeaponData w)
	{
		// Candidates share the required weapon id and exclude the base in area 0. Party and
		// favorite copies are kept even when locked, but other copies are skipped while locked.
		// Because a chosen material is locked, a second requirement for the same weapon picks a
		// different copy.
		int _C = iconbtns.Count;
		List<DeckIconBtnControllerData> candidates = new List<DeckIconBtnControllerData>();

		for(int nikabfv = 0; nikabfv < _C; nikabfv++)
		{
			DeckIconBtnControllerData candidate = iconbtns[nikabfv];

			// 進化元自身は対象外
			if (dropareas[0].btn == candidate)
				continue;

			if(candidate.pocketdata.m_weapon.id == w.id)
			{
				if (DeckMasterDataManagerProxy.isInPartyID(candidate.pocketdata.id) >= 0)
				{
					candidates.Add(candidate);
				}
				else if (DeckMasterDataManagerProxy.IsFavoriteID(candidate.pocketdata.id))
				{
					candidates.Add(candidate);
				}
				else
				{
					if (candidate.isLocked)
						continue;
					candidates.Add(candidate);
				}
			}
		}


		// With no matching copy at all, returns null without setting either alert flag.
		if(candidates.Count == 0){
			print("こうほがない");
			return null;
		}

		// 限界突破回数、レベル、取得日時の順に並び替える
		candidates.Sort(delegate(DeckIconBtnControllerData icbtn1, DeckIconBtnControllerData icbtn2) {
			// Sorts ascending by limitBreakCount, then level, then getTime, so the first entry is
			// the least upgraded and earliest acquired copy. For example, copies at limit break 0
			// and 1 put the 0 copy first.
			if (icbtn1.pocketdata.m_pocket.limitBreakCount - icbtn2.pocketdata.m_pocket.limitBreakCount > 0) {
				return 1;
			} else if (icbtn1.pocketdata.m_pocket.limitBreakCount - icbtn2.pocketdata.m_pocket.limitBreakCount < 0) {
				return -1;
			} else if (icbtn1.pocketdata.m_pocket.level - icbtn2.pocketdata.m_pocket.level > 0) {
				return 1;
			} else if (icbtn1.pocketdata.m_pocket.level - icbtn2.pocketdata.m_pocket.level < 0) {
				return -1;
			} else if (icbtn1.pocketdata.m_pocket.getTime - icbtn2.pocketdata.m_pocket.getTime < 0) {
				return -1;
			} else if (icbtn1.pocketdata.m_pocket.getTime - icbtn2.pocketdata.m_pocket.getTime > 0) {
				return 1;
			} else {
				return 0;
			}
		});

		// チーム編成・お気に入りに含まれている精霊は素材にできない
		_C = candidates.Count;
		List<DeckIconBtnControllerData> mixCandidates = new List<DeckIconBtnControllerData>();
		// Party and favorite copies are removed here and set the alert flags. The remaining copies
		// keep their sorted order.
		for (int i = 0; i < _C; i++) {
			if (DeckMasterDataManagerProxy.isInPartyID(candidates[i].pocketdata.id) >= 0)
			{
				IsInTeamAlertRequest = true;
			}
			else if (DeckMasterDataManagerProxy.IsFavoriteID(candidates[i].pocketdata.id))
			{
				IsInFavAlertRequest = true;
			}
			else
			{
				mixCandidates.Add(candidates[i]);
			}
		}

		if (mixCandidates.Count == 0)
		{
			return null;
		}

		// 進化に使用する素材をロック状態で表示
		DeckIconBtnControllerData ic = mixCandidates[0];
		
		// The chosen copy is greyed and locked so it cannot be dragged and is not chosen again for
		// another requirement.
		ic.SetAlpha(DeckViewController.alpha_disabled);
		ic.Lock();
		
		return ic;
	}

	/// <summary>
	/// 「合成」ボタンを押した時のイベント。
	/// </summary>
	public override void DoGousei(System.Action onCancel)
	{
		isBackKeyAcceptable = false;
		// The base pocket id and its m_sinka.id key are sent together with the material pocket
		// ids, in area order.
		DeckPocket material = dropareas[0].btn.pocketdata;
		string wid = material.m_pocket.id;
		int sinkakey = material.m_sinka.id;

		int count = sinkasozaikakuteiareas.Count;
		string[] matarialPocketIds = new string [count];
		List<int> wids_dm_m = new List<int>();
		for(int i = 0; i < count; i++)
		{
			matarialPocketIds[i] = sinkasozaikakuteiareas[i].btn.pocketdata.m_pocket.id;
			wids_dm_m.Add(sinkasozaikakuteiareas[i].btn.pocketdata.m_weapon.id);
		}

		weapon_pocket_id_target = wid; //強化が成功した場合に、更新通知する
		kyoukasozai_wids = wids_dm_m.ToArray(); //強化が成功した場合に、更新通知する
		// Removing the handler before adding it keeps a single subscription across repeated
		// presses.
		DeckMasterDataManagerProxy.OnCompleteSinkaGouseiEvent -= OnCompleteSinkaGousei;
		DeckMasterDataManagerProxy.OnCompleteSinkaGouseiEvent += OnCompleteSinkaGousei;
		DeckMasterDataManagerProxy.DoSinkaGousei(onCancel, wid, matarialPocketIds, sinkakey);
	}

	/// <summary>
	/// 強化完了ハンドラ
	/// </summary>
	public void OnCompleteSinkaGousei()
	{
		print("DeckSinkaPageViewController.OnCompleteSinkaGousei");

		// Re-allows the back key and syncs favorites, then unsubscribes so the handler runs once.
		// It raises OnCompleteGouseiEvent before Refresh resets the page.
		isBackKeyAcceptable = true;
		SynchronizePocketAndLocalFavoritesData();

		DeckMasterDataManagerProxy.OnCompleteSinkaGouseiEvent -= OnCompleteSinkaGousei;

		if (OnCompleteGouseiEvent != null) {
			OnCompleteGouseiEvent();
		}
		
		Refresh();
	}

	public override void Sort(int sortnum,int updown)
	{
		// 合成素材に指定されたWeaponPocketのIdを保持しておく
		DeckPocket tmpWPocket = null;
		// The base's pocket object is remembered across the sort. Afterwards the button holding
		// that same pocket is found and the evolution layout is rebuilt from it.
		if (dropareas[0].filled) {
			tmpWPocket = dropareas[0].btn.pocketdata;
		}
		
		base.Sort(sortnum, updown);

		// 合成素材へWeaponPocket情報をマッチさせる
		// 合成可能かどうかを判定する
		if (tmpWPocket != null) {
			int iconbtncount = iconbtns.Count;
			for (int i = 0; i < iconbtncount; i++) {
				DeckIconBtnControllerData btn = iconbtns[i];
				if (btn.pocketdata == tmpWPocket) {
					RefreshSinkaViewSetOf(btn);
					break;
				}
			}
		}
	}

	/// <summary>
	/// 表示画面の初期化
	/// </summary>
	public override void Show()
	{
		// Clears the cost and sinkable and re-enables the back button before the base Show runs.
		isShowing = true;
		isBackKeyAcceptable = true;

		int count = dropareas.Count;
		goldRequire = 0;
		sinkable = false; // 進化ボタンを押すまでは消費ゴールドを表示しないための初期化

		btn_back.isEnabled = true;

		base.Show();
	}

	/// <summary>
	/// Raised by OnCompleteSinkaGousei before Refresh.
	/// </summary>
	public event OnCompleteDelegate OnCompleteGouseiEvent = null;

	// Event
	void Start()
	{
		// This page sets btnCountFlag to 10 and pagetype "sinka", where the sale page sets 1 and
		// "sale".
		btnCountFlag = 10;
		pagetype = "sinka";
	}

	void Update()
	{
		if (!initialized)
			return;

		// Unlike the sale page, the back key is checked even while the page is not visible.
		CheckBackKeyPressed();
		if(isVisible)
			RenderScroll();

		renderMouseDownPoint();
	}

	public override void OnBackKeyPressed ()
	{
		TimeStampLog.trace("OnBackKeyPressed.DeckSinkaPageViewController");

		// The back key is ignored until deckview.root reports the evolution tutorial finished.
		if (!deckview.root.evolutionTutorialFinished)
			return;
		
		isShowing = false;
		deckview.OnClickBackBtn();
	}

	#region initialize/finalize

	void OnDestroy()
	{
		// Releases the material list, then runs the shared page teardown.
		if (sinkasozaikakuteiareas != null)
		{
			sinkasozaikakuteiareas.Clear();
			sinkasozaikakuteiareas = null;
		}

		OnPageDestroy();
	}

	#endregion
}

/*
 * Runs the deck editing page, where weapon pockets are dragged into one leader slot and three sub
 * slots. Show picks the current deck, resets the deck info views and calls Refresh, and during the
 * tutorial it limits which drop areas and icons can be used. Drop and cancel handlers update badge
 * numbers and icon locks. SetPartyIDsAsCurrentDeckInfoView then copies the four slots of
 * currentDeckInfoView into the static pocket IDs on DeckMasterDataManagerProxy. DoGousei sends
 * those IDs through DoDeckHensei. OnCompleteHensei then refreshes the page and raises this class's
 * own completion event.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeckHenseiPageViewController : DeckKyoukaPageViewController {
	/// <summary>
	/// Receives the leader's weapon pocket data, or the parameterless call when there is no leader.
	/// </summary>
	public DeckLeaderSkillScrollController lsScrollController;

	public UILabel label_skillname; // スキルリストの項目タイトル
	public UILabel label_skillatk;  // スキルリストの項目説明


	/// <summary>
	/// Shows the leader weapon's first skill, and its update controller stores up to three skills;
	/// it is rebuilt by RefreshRensaDropView.
	/// </summary>
	public GameFloatRensaDropViewController rensadropview;
	public DeckDeckInfoVIewController currentDeckInfoView;
	public List<DeckDeckInfoVIewController> deckinfoviews;
	/// <summary>
	/// Set by Show to the index of the first deck whose isCurrent is 1, or 0 when none is.
	/// </summary>
	private int currentDeckInfoViewIndex;

	public delegate void OnCompleteDelegate();
	/// <summary>
	/// Raised by OnCompleteHensei after the page has refreshed, so listeners see the updated icons.
	/// </summary>
	public event OnCompleteDelegate OnCompleteHenseiEvent; 

	/// <summary>
	/// OnPageDestroy runs first, then each owned view has its component and game object destroyed
	/// and its reference nulled; the deck info views are only dereferenced, not destroyed.
	/// </summary>
	void OnDestroy() {
		OnPageDestroy();
		if(rensadropview!=null) {
			Destroy(rensadropview);
			Destroy(rensadropview.gameObject);
			rensadropview = null;
		}	
		if(currentDeckInfoView!=null) {
			// ここで破壊するのもおかしくないか
			currentDeckInfoView = null;
		}
		if(deckinfoviews!=null) {
			deckinfoviews.Clear();
			deckinfoviews = null;
		}
		if(rensadropview!=null) {
			Destroy(rensadropview);
			Destroy(rensadropview.gameObject);
			rensadropview = null;
		}
		if(label_skillatk!=null) {
			Destroy(label_skillatk);
			Destroy(label_skillatk.gameObject);
			label_skillatk = null;
		}
		if(label_skillname!=null) {
			Destroy(label_skillname);
			Destroy(label_skillname.gameObject);
			label_skillname = null;
		}
	}

	void Start () {
		btnCountFlag = 1;
		pagetype = "hensei";
	}

  void Update () {
    // Nothing runs until initialized is set; scrolling renders only while visible, but the back
    // key and mouse-down point are handled every initialized frame.
    if(!initialized) { return; }
    CheckBackKeyPressed();
    if(isVisible == true) {
      RenderScroll();
    }
    renderMouseDownPoint();
  }

	public override void OnBackKeyPressed() {
		TimeStampLog.trace("OnBackKeyPressed.DeckHenseiPageViewController");
		// The back key is ignored until the quest tutorial is finished; after that the page is
		// marked hidden and deckview handles the back.
		if(!deckview.root.questTutorialFinished) {
			return;
		}
		
		if(!deckview.root.questTutorialFinished) {
			return;
		}
		
		isShowing = false;
		deckview.OnClickBackBtn();
	}

	public override void UpdateFavorites() {
		base.UpdateFavorites();
	}

	/// <summary>
	/// Every favorite drag is accepted, regardless of id.
	/// </summary>
	public override bool isFavoriteDragOK(string id) {
		// drop OKなのかどうか。漢字はウソ。
		return true;
	}

	public override void Show() {
		print("Show");
		isShowing = true;
		isBackKeyAcceptable = true;

		// 一番上のデッキを表示するように。
		List<DeckData> deckdatalist = DeckMasterDataManagerProxy.root.data.deckList.list;
		// The first deck with isCurrent == 1 wins; for isCurrent values [0,1,1] the index becomes
		// 1, and with no match it stays 0.
		int deckdatalistLength = deckdatalist.Count;
		this.currentDeckInfoViewIndex = 0;
		for(int i = 0; i < deckdatalistLength; i++) {
			DeckData d = deckdatalist[i];
			if(d.isCurrent == 1) {
				currentDeckInfoViewIndex = i;
				break;
			}
		}

		// その他の deckinfoView をリセットして
		int deckinfoviewsLength = deckinfoviews.Count;
		// Every deck info view is reset before base.Show and Refresh repopulate the current one.
		for(int i = 0; i < deckinfoviewsLength; i++) {
			DeckDeckInfoVIewController v = deckinfoviews[i];
			v.Reset();
		}

		base.Show();
		Refresh();

		// In the tutorial, back and sort are disabled and only drop area 0 keeps its collider, so
		// the tutorial drop can only go to the leader slot.
		if(deckview.isPlayingTut == 1) {
			btn_back.isEnabled = false;
			btn_sort.isEnabled = false;
			int dropareasLength = dropareas.Count;
			for(int i = 0; i < dropareasLength; i++) {
				if(i > 0) {
					dropareas[i].GetComponent<BoxCollider>().enabled = false;
				} else {
					dropareas[i].GetComponent<BoxCollider>().enabled = true;
				}
			}
			int iconbtnsLength = iconbtns.Count;
			for(int i = 0; i < iconbtnsLength; i++) {
				// Only the icon whose pocket equals pocketdatas[iconbtns.Count-1] stays usable;
				// with 5 icons that is pocketdatas[4], and every other icon is dimmed and locked.
				if(iconbtns[i].pocketdata == pocketdatas[iconbtnsLength-1]) {
				} else {
					iconbtns[i].SetAlpha(DeckViewController.alpha_disabled);
					iconbtns[i].Lock();
				}
			}
			// 閲覧スキル一覧のアイコンは使えないように
			iconbtns[iconbtnsLength-2].SetAlpha(DeckViewController.alpha_disabled);
			// At tutorial step 40 the tutorial advances with an empty cancel callback.
			if(deckview.root.tutorial.stepId == 40) {
				System.Action onCancel = delegate() {};
				deckview.root.tutorial.Next(onCancel);
				print("stepId:" + deckview.root.tutorial.stepId);
			}
		} else {
			// Outside the tutorial every drop area collider is re-enabled, undoing any tutorial
			// restriction.
			int dropareasLength = dropareas.Count;
			for(int i = 0; i < dropareasLength; i++) {
				dropareas[i].GetComponent<BoxCollider>().enabled = true;
			}
		}

		string pocket_id_leader = DeckMasterDataManagerProxy.leader_pocket_id;
		// A leader id of "-1" or "0" means no leader is set, so the skill scroll is cleared
		// instead.
		if(pocket_id_leader != "-1" && pocket_id_leader != "0") {
			WeaponPocketData r = DeckMasterDataManagerProxy.root.data.weaponPocketList.GetWeaponPocketDataById(pocket_id_leader);
			WeaponData w1;
			w1 = DeckMasterDataManagerProxy.root.masterData.weapon.GetWeaponDataById(r.weaponId);
			lsScrollController.SetWeaponPocketData(r);
		} else {
			lsScrollController.SetWeaponPocketData();
		}
	}
	
	/// <summary>
	/// The order matters: icon data is rebuilt, then the deck info view maps it to drop areas, then
	/// badge numbers lock used icons. Paging UI and partied-button state follow, then the skill
	/// drop view, then the sort.
	/// </summary>
	public void Refresh() {
		UpdateIconDatas();

		System.Action onCancel = delegate () {
			UpdatePagingUI();
			// 0525 細かい改善2
			UnEnablePartiedBtns();
		};
		currentDeckInfoView.RefreshDropAreasAndIconBtnList(this.iconbtns);

		// badgenumを設定してアイコンの状態を設定しなおす。
		int iconbtnmax = iconbtns.Count;
		for(int i=0; i<iconbtnmax; i++) {
			DeckIconBtnControllerData btn = iconbtns[i];
			DeckMasterDataManagerProxy.SetBtnBadgeNum(btn);
			// A positive badge number marks an icon already placed in the party.
			if(btn.badgenum > 0) {
				// 使用済み
				btn.SetAlpha(DeckViewController.alpha_disabled);
				btn.Lock();
			}
		}
		onCancel();
		RefreshRensaDropView();

		// onCancel() のあとにソートしないと消えた状態でセットされる
		if(currentSortNum != 0) {
			Sort(currentSortNum, -1);
		}
	}


	public void RefreshRensaDropView() {
		print("RefreshRensaDropView");
		// The update controller is reset first, so skill slots not found for the current leader
		// keep their reset values.
		GameFloatRensaDropViewUpdateController v = rensadropview.GetComponent<GameFloatRensaDropViewUpdateController>();
		v.Reset();
		string pocket_id_leader = DeckMasterDataManagerProxy.leader_pocket_id;
		if(pocket_id_leader != "-1" && pocket_id_leader != "0") {
			print("id:" + pocket_id_leader);
			WeaponPocketData r = DeckMasterDataManagerProxy.root.data.weaponPocketList.GetWeaponPocketDataById(pocket_id_leader);
			WeaponData w1 = DeckMasterDataManagerProxy.root.masterData.weapon.GetWeaponDataById(r.weaponId);

			// 属性だけ手抜きで追加
			SkillData s1 = DeckMasterDataManagerProxy.root.masterData.skill.GetSkillDataById(w1.skillId0);
			if(s1 != null) {
				// Only skillId0 is displayed, in slot 1, while skills 1 and 2 are only stored on
				// the controller when they exist.
				rensadropview.Show(s1,1);
				v.s0 = s1;
			} else {
				rensadropview.Hide(1);
			}
			s1 = DeckMasterDataManagerProxy.root.masterData.skill.GetSkillDataById(w1.skillId1);
			if(s1 != null) {
				v.s1 = s1;
			}
			s1 = DeckMasterDataManagerProxy.root.masterData.skill.GetSkillDataById(w1.skillId2);
			if(s1 != null) {
				v.s2 = s1;
			}
		} else {
			print("リーダがセットされてない？");
			rensadropview.HideAll();
		}
	}

	public override void UpdatePagingUI() {
		base.UpdatePagingUI();
		// The kyouka button needs dirty party data and a cost within the limit; cost 45 against
		// max 40 disables it and turns both cost labels red. Tutorial step 43 forces it on.
		btn_kyouka.isEnabled = DeckPocketDatas.CheckPartyDataDirty() && !(GetDeckCost()>GetMaxDeckCost());
		if(deckview.isPlayingTut == 1 && deckview.GetGlobalTutoralStep() == 43) {
			btn_kyouka.isEnabled = true;
		}
		if(GetDeckCost() > GetMaxDeckCost() ) {
			currentDeckInfoView.label_costCurrent.color = new Color(1,0,0);
			currentDeckInfoView.label_costMax.color = new Color(1,0,0);
		} else {
			currentDeckInfoView.label_costCurrent.color = new Color(1,1,1);
			currentDeckInfoView.label_costMax.color = new Color(1,1,1);
		}	
	}

	/// <summary>
	/// Sums the cost of each filled drop area on this page, looking the weapon pocket up by its
	/// pocket id; with no filled areas the result is 0.
	/// </summary>
	public int GetDeckCost() {
		int deckCost = 0;
		int dropareasCount = dropareas.Count;
		for(int i=0;i<dropareasCount ;i++) {
			if(dropareas[i].filled) {
				WeaponPocketData ww = DeckMasterDataManagerProxy.GetWeaponPocketData(dropareas[i].btn.pocketdata.id);
				deckCost = deckCost + ww.cost;
			}
		}
		return deckCost;
	}
	public int GetMaxDeckCost() {
		return deckview.root.data.userStatus.maxDeckCost;
	}

	public override void UpdateTexts() {

	}


	public override bool CheckDropConditionSuccess(DeckIconBtnControllerData btn) {
		//返り値を true にすることで常にドロップ成功しているかのように（条件チェック無し）
		return true;
	}

	/// <summary>
	/// At tutorial step 42 the dropped icon becomes leader directly and the tutorial moves on.
	/// Otherwise the previous occupant is removed from the party and restored, both IDs leave the
	/// party, and the normal drop path assigns the slot.
	/// </summary>
	public override void OnDropOverWriteComplete(DeckIconBtnControllerData btn,DeckDropAreaController area) {
		deckview.root.sound.PlaySE(6);
		if(deckview.isPlayingTut == 1 && deckview.GetGlobalTutoralStep() == 42) {
			print("42>43 ドロップ完了。けっていボタン押下をうながすアテンション");
			deckview.root.tutorial.HidePointArrow();
			deckview.root.tutorial.Next(null);
			print("stepId:" + deckview.root.tutorial.stepId);
			DeckPocket p = area.btn.pocketdata;
			area.SetIconData(btn);
			DeckMasterDataManagerProxy.leader_pocket_id = btn.pocketdata.m_pocket.id;
			currentDeckInfoView.ShowLeaderData(btn.pocketdata);
			currentDeckInfoView.UpdaTexts();
			RefreshRensaDropView();
			btn.Lock();
			area.btn.Lock();
			area.btn.SetAlpha(0.333f);
			btn_kyouka.isEnabled = true;

			WeaponPocketData r = DeckMasterDataManagerProxy.root.data.weaponPocketList.GetWeaponPocketDataById(btn.pocketdata.m_pocket.id);
			WeaponData w1 = DeckMasterDataManagerProxy.root.masterData.weapon.GetWeaponDataById(r.weaponId);
			lsScrollController.SetWeaponPocketData(r);
		} else {
			// OnDropCancelComplete 前半
			DeckPocketDatas.RemoveFromPartyAtID(area.btn.pocketdata.m_pocket.id);
			area.btn.Show();
			area.btn.badgenum = -1;
			area.btn.pocketdata.badgenum = area.btn.badgenum;
			area.btn.SetAlpha(1.0f);
			area.btn.Unlock();
			DeckMasterDataManagerProxy.RemoveIDFromParty(area.btn.pocketdata.m_pocket.id);
			DeckMasterDataManagerProxy.RemoveIDFromParty(btn.pocketdata.m_pocket.id);

			// OnDropComplete 前半
			area.SetIconData(btn);
			OnDropComplete(btn);

			// OnDropComplete 後半
			btn.SetAlpha(0.333f);
			btn.Lock();
		}
	}

	/// <summary>
	/// The slot comes from the first digit found in the drop area's name, tested in the order 0, 1,
	/// 2, 3. For "DropArea2" that gives badge 2 and sub_pocket_id_1, and the leader gets badge 10.
	/// A name with none of these digits still gets the icon set and the UI refreshed.
	/// </summary>
	public override void OnDropComplete(DeckIconBtnControllerData btn) {
		// badgenum
		if(droppingArea.name.IndexOf("0") >= 0) {
			btn.pocketdata.badgenum = 10;
			btn.badgenum = btn.pocketdata.badgenum;
			DeckMasterDataManagerProxy.leader_pocket_id = btn.pocketdata.m_pocket.id;
			WeaponPocketData r = DeckMasterDataManagerProxy.root.data.weaponPocketList.GetWeaponPocketDataById(btn.pocketdata.m_pocket.id);
			WeaponData w1 = DeckMasterDataManagerProxy.root.masterData.weapon.GetWeaponDataById(r.weaponId);
			lsScrollController.SetWeaponPocketData(r);
		} else if (droppingArea.name.IndexOf("1") >= 0) {
			btn.pocketdata.badgenum = 1;
			btn.badgenum = btn.pocketdata.badgenum;
			DeckMasterDataManagerProxy.sub_pocket_id_0 = btn.pocketdata.m_pocket.id;
		} else if (droppingArea.name.IndexOf("2") >= 0) {
			btn.pocketdata.badgenum = 2;
			btn.badgenum = btn.pocketdata.badgenum;
			DeckMasterDataManagerProxy.sub_pocket_id_1 = btn.pocketdata.m_pocket.id;
		} else if (droppingArea.name.IndexOf("3") >= 0) {
			btn.pocketdata.badgenum = 3;
			btn.badgenum = btn.pocketdata.badgenum;
			DeckMasterDataManagerProxy.sub_pocket_id_2 = btn.pocketdata.m_pocket.id;
		}
		SetIconDataToDropAreas(btn);
		UpdatePagingUI();
		currentDeckInfoView.RefreshDropAreasAndIconBtnList(this.iconbtns);
		// Re-derives all four IDs from currentDeckInfoView's areas, overwriting the ID set above
		// with whatever those areas now hold.
		SetPartyIDsAsCurrentDeckInfoView();
		// 表示中のデッキのDropAreasとiconbtnlistの状態反映。
		UpdateTexts();
	}

	/// <summary>
	/// Clears the leader skill scroll when the removed pocket was the leader. It then re-shows and
	/// unlocks every icon with the same pocket id and resets its badge to -1.
	/// </summary>
	public override void OnDropCancelComplete(DeckIconBtnControllerData btn) {
		if(DeckMasterDataManagerProxy.leader_pocket_id == btn.pocketdata.m_pocket.id) {
			lsScrollController.SetWeaponPocketData();
		}
		DeckPocketDatas.RemoveFromPartyAtID(btn.pocketdata.id);
		int iconbtncount = iconbtns.Count;
		for(int i=0; i<iconbtncount; i++) {
			if(iconbtns[i].pocketdata.id == btn.pocketdata.id) {
				// 存在したので状態を戻そう
				iconbtns[i].Show();
				iconbtns[i].Unlock();
			}
		}
		// badgenum をアイコンのデータベースからリセット
		btn.pocketdata.badgenum = -1;
		btn.badgenum = btn.pocketdata.badgenum;
		SetPartyIDsAsCurrentDeckInfoView();
		UpdatePagingUI();
		currentDeckInfoView.RefreshDropAreasAndIconBtnList(this.iconbtns);
		UpdateTexts();
	}

	/// <summary>
	/// Drop areas 0 to 3 map to leader, sub 0, sub 1 and sub 2, so at least four areas must exist;
	/// an empty slot is stored as "0". The skill drop view then follows the new leader.
	/// </summary>
	private void SetPartyIDsAsCurrentDeckInfoView() {
		// 表示中のdeckinfoviewで指定されたIDを、サーバ送信用の各ID格納変数にセット
		if(currentDeckInfoView.dropareas[0].filled) {
			DeckMasterDataManagerProxy.leader_pocket_id = currentDeckInfoView.dropareas[0].btn.pocketdata.m_pocket.id;
		}else{
			DeckMasterDataManagerProxy.leader_pocket_id = "0";
		}
		if(currentDeckInfoView.dropareas[1].filled) {
			DeckMasterDataManagerProxy.sub_pocket_id_0 = currentDeckInfoView.dropareas[1].btn.pocketdata.m_pocket.id;
		}else{
			DeckMasterDataManagerProxy.sub_pocket_id_0 = "0";
		}
		if(currentDeckInfoView.dropareas[2].filled) {
			DeckMasterDataManagerProxy.sub_pocket_id_1 = currentDeckInfoView.dropareas[2].btn.pocketdata.m_pocket.id;
		}else{
			DeckMasterDataManagerProxy.sub_pocket_id_1 = "0";
		}
		if(currentDeckInfoView.dropareas[3].filled) {
			DeckMasterDataManagerProxy.sub_pocket_id_2 = currentDeckInfoView.dropareas[3].btn.pocketdata.m_pocket.id;
		}else{
			DeckMasterDataManagerProxy.sub_pocket_id_2 = "0";
		}
		RefreshRensaDropView();
	}

	/// <summary>
	/// Counts filled drop areas in the displayed deck info view; 0 when none are filled.
	/// </summary>
	public int GetFilledCount() { 
		int limit = currentDeckInfoView.dropareas.Count;
		int count = 0;
		for(int j=0 ; j < limit ;j++) {
			DeckDropAreaController v = currentDeckInfoView.dropareas[j];
			if(v.filled) {
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Writes into droppingArea, the same area whose name OnDropComplete reads to choose the slot.
	/// </summary>
	override public void SetIconDataToDropAreas(DeckIconBtnControllerData btn) {
		//setdata でドロップ先にアイコンデータをセット
		droppingArea.SetIconData(btn);
	}

	public override void DoGousei(System.Action onCancel) {
	print("Deck DoGousei");
	// The back key stays blocked until OnCompleteHensei runs.
	isBackKeyAcceptable = false;
		string tmp_leader_pocket_id = DeckMasterDataManagerProxy.leader_pocket_id;
		string tmp_sub_pocket_id_0 = DeckMasterDataManagerProxy.sub_pocket_id_0;
		string tmp_sub_pocket_id_1 = DeckMasterDataManagerProxy.sub_pocket_id_1;
		string tmp_sub_pocket_id_2 = DeckMasterDataManagerProxy.sub_pocket_id_2;
		// Removing before adding keeps exactly one subscription even if DoGousei is called
		// repeatedly.
		DeckMasterDataManagerProxy.OnCompleteHenseiEvent -= OnCompleteHensei;
		DeckMasterDataManagerProxy.OnCompleteHenseiEvent += OnCompleteHensei;
		DeckReceiveDataDeckHensei dd = DeckMasterDataManagerProxy.DoDeckHensei(
				onCancel,
				tmp_leader_pocket_id,
				tmp_sub_pocket_id_0,
				tmp_sub_pocket_id_1,
				tmp_sub_pocket_id_2);
	}
	private void OnCompleteHensei() {
		// The handler unsubscribes itself so a later completion does not refresh this page twice.
		isBackKeyAcceptable = true;
		// リスナ削除
		DeckMasterDataManagerProxy.OnCompleteHenseiEvent -= OnCompleteHensei;

		Refresh();
		if(this.OnCompleteHenseiEvent != null) {
			this.OnCompleteHenseiEvent();
		}
	}

	/// <summary>
	/// Every icon is first reset to full alpha and unlocked. Icons with a positive badge are locked
	/// again only if at least one drop area in the displayed deck is filled, so an empty deck
	/// leaves all icons usable.
	/// </summary>
	override public void UnEnablePartiedBtns() {
		int dropCount = 0;
		int dsLength = currentDeckInfoView.dropareas.Count;
		for(int j=0;j<dsLength;j++){
			if(currentDeckInfoView.dropareas[j].filled) { // btn=curren..だから。
				dropCount++;
			}
		}
			int iconlength = iconbtns.Count;
			for(int i=0;i<iconlength;i++) {
				DeckIconBtnControllerData btn = iconbtns[i];
				btn.SetAlpha(1.0f);
				btn.Unlock();
			}
			
			if(dropCount > 0) {
				iconlength = iconbtns.Count;
				for(int i=0;i<iconlength;i++) {
					DeckIconBtnControllerData btn = iconbtns[i];
					if(btn.badgenum > 0) {
						// 使用済み
						btn.SetAlpha(DeckViewController.alpha_disabled);
						btn.Lock();
					}
				}
			}
	}
}

/*
 * Drives the gacha screen's pages and the staging of a draw. viewDidLoad wires each button by name
 * to a handler here or on a panel, then asks for the event schedule. The panels for the open
 * schedules are built when that request answers, and only then does the base load finish. A draw
 * goes from GetFreeGacya or GetPaidGacya into Draw, then to the API's complete or cancel event.
 * The fields page, gachatype and drawing carry the state across those callbacks and the staging's
 * own events. Panel images load in turn while the paid page shows, and loading stops whenever that
 * page is left or a draw starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Gacha screen: the top page leads to the free page (normal gacha for gacha points) or the paid page
/// (the normal panel and one panel per open schedule, drawn for credits or a ticket). A draw of one
/// weapon plays on GachaStage, a multiple draw on GachaMultiStaging; the weapons won are in
/// root.data.gachaAwardWeaponDataList.
/// </summary>
public class GachaViewController : ViewController
{
	/// <summary>
	/// Scene components set in the inspector; viewDidLoad initializes each one and points their
	/// buttons here or at the panels.
	/// </summary>
	public GachaTopComponent gachatop_cs;
	public FreeGachaComponent freegacha_cs;
	public PaidGachaComponent paidgacha_cs;
	public NormalGachaPanel normalgachapanel_cs;
	public PremiumEventGachaPanel premiumpanel_prefab;
	public GachaStageBG gachastagebg_cs;
	public GachaStage gachastage_cs;
	public GachaMultiStaging gachamultistaging_cs;
	public CardComponent card_cs;
	public CardDetailComponent carddetail_cs;
	public GachaDisplayScale displayscale_cs;

	/// <summary>
	/// Panels built from the open schedules, in schedule order; entry n here is image-load slot n +
	/// 1.
	/// </summary>
	private List<PremiumEventGachaPanel> premiumpanels = new List<PremiumEventGachaPanel>();
	private int imageloadpanel = 0;		// 0: ノーマルパネル, 1〜: 有料パネル
	private bool imageloading = false;

	private int page = 0;				// 0: トップ, 1: 無料, 2: 有料
	/// <summary>
	/// The type passed to the last Draw, kept so the single stage can be told which gacha played.
	/// </summary>
	private int gachatype;
	/// <summary>
	/// Set from Draw until EndDraw or OnCancelDraw; while set, further draws are refused and
	/// backToTop does not return to the top page.
	/// </summary>
	private bool drawing = false;

	/// <summary>
	/// The vertical gap between panels: schedule i sits at -320 × (i + 1), so the first at -320 and
	/// the second at -640, under the normal panel at 0.
	/// </summary>
	private const float PANEL_SPACE = 320f;

	void Awake()
	{
		hierarchy = 2;
	}

	public override void viewDidLoad()
	{
		root = GameObject.Find("RootManager").GetComponent<RootManager>();
		hierarchy = 2;

		// 無料ページのボタンは名前で探すので、ページを隠す前に
		SetButtonMessage(GameObject.Find("FreeGachaButton"), gameObject, "FreeGachaDrawBtnClick");
		SetButtonMessage(GameObject.Find("BackButton"), gameObject, "BackBtnClick");
		gachatop_cs.Initialize();
		freegacha_cs.Initialize();
		paidgacha_cs.Initialize();

		// The normal panel goes at the origin of the paid scroll view, so the schedule panels
		// stack below it.
		normalgachapanel_cs.transform.parent = paidgacha_cs.scrollView.transform;
		normalgachapanel_cs.transform.localPosition = Vector3.zero;
		normalgachapanel_cs.Initialize();

		gachastagebg_cs.Initialize();
		gachastage_cs.Initialize();
		// With no target, NGUI's UIButtonMessage sends the message to the button's own object.
		SetButtonMessage(gachamultistaging_cs.katanaicon, null, "CardDetailCall");
		gachamultistaging_cs.Initialize();
		gachamultistaging_cs.Reset();
		card_cs.Initialize(gameObject);
		card_cs.gameObject.SetActive(false);
		carddetail_cs.Initialize();

		SetButtonMessage(gachatop_cs.freegachabtn, gameObject, "FreeGachaBtnClick");
		SetButtonMessage(gachatop_cs.paidgachabtn, gameObject, "PaidGachaBtnClick");
		SetButtonMessage(paidgacha_cs.backbtn_obj, gameObject, "BackBtnClick");
		SetButtonMessage(normalgachapanel_cs.singleBtn.gameObject, normalgachapanel_cs.gameObject, "SingleBtnClick");
		SetButtonMessage(normalgachapanel_cs.multiBtn.gameObject, normalgachapanel_cs.gameObject, "MultiBtnClick");
		SetButtonMessage(gachastage_cs.gachaareabtn_obj, gameObject, "GachaAreaBtnClick");
		SetButtonMessage(card_cs.gameObject, gameObject, "CardBtnClick");
		SetButtonMessage(carddetail_cs.carddetailbackbtn_obj, gameObject, "CardDetailBackBtnClick");
		SetButtonMessage(carddetail_cs.tutorialdomybtn_obj, gameObject, "CardDetailBackBtnClick");
		SetButtonMessage(carddetail_cs.listbackbtn_obj, gachamultistaging_cs.gameObject, "ReturntoList");
		SetButtonMessage(gachamultistaging_cs.returnbtn.gameObject, gameObject, "MultiReturnBtnClick");
		SetButtonMessage(gachamultistaging_cs.skipBtn, gachamultistaging_cs.gameObject, "SkipIconAnime");
		SetButtonMessage(gachamultistaging_cs.multiareaBtn, gachamultistaging_cs.gameObject, "DisappearCardEffect");


		// Construction finishes in OnCompleteGetSchedule, which builds the schedule panels and
		// then runs the base viewDidLoad.
		root.api.onCompleteGetEventSchedule += OnCompleteGetSchedule;
		root.api.GetEventSchedule();
	}

	// 開催中のスケジュールごとに有料パネルを作る
	private void OnCompleteGetSchedule()
	{
		// Detached first, so a later firing of this event cannot add a second set of panels.
		root.api.onCompleteGetEventSchedule -= OnCompleteGetSchedule;

		// One panel for each entry of root.data.gachaScheduleList, in the list's order.
		List<GachaScheduleData> list = root.data.gachaScheduleList.list;
		for (int i = 0; i < list.Count; i++)
		{
			// パネル画像の保存先
			Directory.CreateDirectory(root.api.resourcePath + "/Temp/" + list[i].id);

			PremiumEventGachaPanel panel = Instantiate(premiumpanel_prefab, Vector3.zero, Quaternion.identity) as PremiumEventGachaPanel;
			panel.transform.parent = paidgacha_cs.scrollView.transform;
			panel.transform.localScale = Vector3.one;
			// Setting the parent keeps the world transform, so scale and local position are set
			// after it.
			panel.transform.localPosition = new Vector3(0, -PANEL_SPACE * (i + 1), 0);

			GameObject target = panel.gameObject;
			SetButtonMessage(panel.singlemode_SingleBtn.gameObject, target, "SingleBtnClick");
			SetButtonMessage(panel.multimode_SingleBtn.gameObject, target, "SingleBtnClick");
			SetButtonMessage(panel.singlemode_11_MultiBtn.gameObject, target, "MultiBtn_1_Click");
			SetButtonMessage(panel.singlemode_22_MultiBtn.gameObject, target, "MultiBtn_1_Click");
			SetButtonMessage(panel.multimode_MultiBtn_1.gameObject, target, "MultiBtn_1_Click");
			SetButtonMessage(panel.multimode_MultiBtn_2.gameObject, target, "MultiBtn_2_Click");
			SetButtonMessage(panel.weaponlistBtn.gameObject, target, "WeaponListBtnClick");

			// The panel's loading indicator is stopped at once; its images load later, when
			// StartImageLoad and SetNextImageLoadPanel reach its slot.
			panel.Initialize(list[i]);
			panel.loading.StopProgress();
			premiumpanels.Add(panel);
		}

		base.viewDidLoad();
	}

	public override void viewWillAppear()
	{
		// Cleared on every appearance, so a flag left over from an earlier visit cannot block
		// draws or backToTop.
		drawing = false;
		ShowTop();
		base.viewWillAppear();
	}

	public override void viewDidAppear()
	{
		base.viewDidAppear();
		// 初回チュートリアル: the gacha step's message comes once the screen has appeared
		if (!root.questTutorialFinished)
		{
			root.tutorial.Next();
		}
	}

	public override void viewWillDisappear()
	{
		// Panels stop loading images while the screen is away; StartImageLoad restarts the cycle
		// from the normal panel.
		StopImageLoad();
		base.viewWillDisappear();
	}

	public override void viewDidDisappear()
	{
		base.viewDidDisappear();
	}

	public override void viewDidUnload()
	{
		StopImageLoad();
		foreach (PremiumEventGachaPanel panel in premiumpanels)
		{
			panel.ObjectDestroy();
		}
		// The panels are destroyed and the list emptied, so a later viewDidLoad builds a fresh set
		// instead of adding to this one.
		premiumpanels.Clear();
		base.viewDidUnload();
	}

	/// <summary>
	/// The footer's gacha button on this screen: back to the top page unless a draw is playing.
	/// </summary>
	public override void backToTop()
	{
		// During a draw the staging stays on screen; the base handler runs either way.
		if (!drawing)
		{
			ShowTop();
		}
		base.backToTop();
	}

	////////////////////////////////////////pages/////////////////////////////////////////////

	private void ShowTop()
	{
		// Any leftover staging and the image cycle are stopped before the top page fades in.
		StopImageLoad();
		ResetStaging();
		HidePages();
		page = 0;

		gachatop_cs.Reset();
		// Tutorial mode is set on every showing of the top page until the quest tutorial is
		// finished.
		if (!root.questTutorialFinished)
		{
			gachatop_cs.TutorialMode();
			paidgacha_cs.TutorialMode();
			carddetail_cs.TutorialMode();
		}
		gachatop_cs.FadeIn(0.3, 0);
		gachatop_cs.SetBtn(true);
	}

	private void HidePages()
	{
		// Every page and panel is reset here; ShowPage and OnCompleteDraw call this before showing
		// what comes next.
		gachatop_cs.Reset();
		freegacha_cs.Reset();
		paidgacha_cs.Reset();
		normalgachapanel_cs.Reset();
		foreach (PremiumEventGachaPanel panel in premiumpanels)
		{
			panel.Reset();
		}
	}

	private void ShowPage(int next)
	{
		HidePages();
		page = next;
		// The counts are refreshed on every page change, so points and tickets spent by a draw
		// show on return.
		SetPointLabels();

		if (page == 1)
		{
			freegacha_cs.FadeIn(0.3, 0);
		}
		else if (page == 2)
		{
			paidgacha_cs.FadeIn(0.3, 0);
			normalgachapanel_cs.FadeIn();
			foreach (PremiumEventGachaPanel panel in premiumpanels)
			{
				panel.FadeIn();
			}
			StartImageLoad();
		}
		else
		{
			gachatop_cs.FadeIn(0.3, 0);
			gachatop_cs.SetBtn(true);
		}
	}

	// ポイント・チケットの表示を更新
	private void SetPointLabels()
	{
		freegacha_cs.freegacyapointnum = root.data.userStatus.gachaPoint;
		// GetPrice(0, 0) is the normal gacha's price for one draw, because a count below 1 is
		// raised to 1 there.
		freegacha_cs.freegachafee = GetPrice(0, 0);
		paidgacha_cs.currentgachaticketnum = root.data.userStatus.gachaTicket;
		normalgachapanel_cs.SetMultiBtnCount();
		foreach (PremiumEventGachaPanel panel in premiumpanels)
		{
			panel.SetPremiumTicketNum();
		}
	}

	private void FreeGachaBtnClick()
	{
		root.sound.PlaySE("se_button_tap_1");
		gachatop_cs.SetBtn(false);
		ShowPage(1);
	}

	private void PaidGachaBtnClick()
	{
		root.sound.PlaySE("se_button_tap_1");
		gachatop_cs.SetBtn(false);
		ShowPage(2);
	}

	private void BackBtnClick()
	{
		root.sound.PlaySE("se_button_tap_2");
		// Page 0 takes ShowPage's last branch, which fades the top page in with its buttons
		// enabled.
		StopImageLoad();
		ShowPage(0);
	}

	private void FreeGachaDrawBtnClick()
	{
		gachamultistaging_cs.gachaname.text = "ノーマルガチャ";
		GetFreeGacya(1);
	}

	////////////////////////////////////////image LoadBalance/////////////////////////////////////////////

	private void StartImageLoad()
	{
		// The cycle starts at slot 0, the normal panel; the schedule panels wait until
		// SetNextImageLoadPanel reaches them.
		imageloading = true;
		imageloadpanel = 0;
		normalgachapanel_cs.ResumeImageLoad(true);
		normalgachapanel_cs.ImgLoading();
	}

	private void StopImageLoad()
	{
		// With the flag off, a late SetNextImageLoadPanel call from a panel does nothing.
		imageloading = false;
		normalgachapanel_cs.ResumeImageLoad(false);
		foreach (PremiumEventGachaPanel panel in premiumpanels)
		{
			panel.ResumeImageLoad(false);
		}
	}

	/// <summary>
	/// A panel has shown its image: the next panel (the normal one, then each schedule's) resumes and
	/// loads its next image, so one image loads at a time.
	/// </summary>
	public void SetNextImageLoadPanel()
	{
		if (!imageloading)
		{
			return;
		}
		// Slot 0 is the normal panel and slot n is schedule panel n - 1; with two schedules the
		// slots go 0, 1, 2, 0 and so on.
		imageloadpanel = (imageloadpanel + 1) % (premiumpanels.Count + 1);
		if (imageloadpanel == 0)
		{
			normalgachapanel_cs.ImgLoading();
		}
		else
		{
			premiumpanels[imageloadpanel - 1].ResumeImageLoad(true);
		}
	}

	////////////////////////////////////////draw/////////////////////////////////////////////

	// ノーマルガチャ（ガチャポイント）: the single button sends 1 as an int, the multiple button its count as a float
	private void GetFreeGacya(float count)
	{
		int num = (int)count;
		// The count arrives as a float: anything below 1 after truncation, such as 0.5, draws
		// nothing, and so does any call while a draw runs.
		if (drawing || num < 1)
		{
			return;
		}
		root.sound.PlaySE("se_button_tap_1");
		// The points must cover the per-draw price times the count; at 200 a draw, three draws
		// need 600.
		if (root.data.userStatus.gachaPoint < GetPrice(0, 0) * num)
		{
			root.alert.ShowAlert(AlertType.NORMAL, "ガチャポイント不足", "ガチャポイントが足りません。\nクエストをクリアしてガチャポイントを集めましょう。", () => {
				root.alert.HideAlert();
			});
			return;
		}
		Draw((int)DefineGacha.Type.Free, 0, num);
	}

	/// <summary>
	/// A paid draw of the schedule: a ticket pays a single draw, otherwise credits; with too few
	/// credits the purchase of credits is offered. The tutorial's draw is free.
	/// </summary>
	public void GetPaidGacya(string name, int scheduleId, float count)
	{
		int num = (int)count;
		if (drawing || num < 1)
		{
			return;
		}
		root.sound.PlaySE("se_button_tap_1");
		// A draw is free while the quest tutorial is unfinished, or when it is a single draw and
		// at least one ticket remains; multiple draws always cost credits.
		bool free = !root.questTutorialFinished || (num == 1 && root.data.userStatus.gachaTicket > 0);
		int price = GetPrice(scheduleId, num);
		// A free draw skips the credit check; GetPrice returns 0 when no gacha row matches, which
		// any balance covers.
		if (!free && root.data.userStatus.credit < price)
		{
			ShowCreditPurchase(price);
			return;
		}
		Debug.Log("有料ガチャ : " + name + " x" + num);
		Draw((int)DefineGacha.Type.Paid, scheduleId, num);
	}

	/// <summary>
	/// The price of count draws, read from the master data: schedule 0 is the normal gacha (price per
	/// draw in gacha points), any other the paid gacha the schedule runs (credits).
	/// </summary>
	private int GetPrice(int scheduleId, int count)
	{
		IDictionary gacha = null;
		if (scheduleId == 0)
		{
			foreach (IDictionary row in root.masterData.gacha.list)
			{
				if (System.Convert.ToInt32(row["type"]) == (int)DefineGacha.Type.Free) { gacha = row; break; }
			}
			// Only the normal gacha raises the count to at least 1, so a schedule asked for count
			// 0 costs 0.
			count = System.Math.Max(count, 1);
		}
		else
		{
			foreach (IDictionary schedule in root.masterData.gachaSchedule.list)
			{
				if (System.Convert.ToInt32(schedule["id"]) != scheduleId) continue;
				foreach (IDictionary row in root.masterData.gacha.list)
				{
					// The schedule's gacha_id picks the gacha row whose price applies.
					if (System.Convert.ToInt32(row["id"]) == System.Convert.ToInt32(schedule["gacha_id"])) { gacha = row; break; }
				}
			}
		}
		// When no row is found the result is 0. For example, a price of 300 with a count of 11
		// gives 3300.
		return gacha == null ? 0 : System.Convert.ToInt32(gacha["price"]) * count;
	}

	private void ShowCreditPurchase(int price)
	{
		// The credit shop item is fetched first, because the prompt quotes its price.
		root.api.GetShopItem("credit", (item) => ShowCreditPurchase(price, item));
	}

	private void ShowCreditPurchase(int price, IDictionary item)
	{
		string msg = "クレジットが足りません。（必要なクレジット:" + price + "）\n\n" + item["price"] + "モバコインを使用して\nクレジットを購入しますか？";
		root.alert.ShowAlert(AlertType.PURCHASE, "クレジット不足", msg, () => {
			root.alert.HideAlert(() => {
				// Both handlers are declared before they are assigned, so each can remove itself
				// and the other; whichever of purchase or cancel comes first detaches both.
				APIManager.onCompleteDelegate onComplete = null;
				APIManager.onCompleteDelegate onCancel = null;
				onComplete = () => {
					root.api.onCompleteBuyCredit -= onComplete;
					root.api.onCancelTransaction -= onCancel;
					// After a purchase only the counts are refreshed; the draw is not retried.
					SetPointLabels();
					root.alert.ShowAlert(AlertType.NORMAL, string.Empty, "クレジットを購入しました。", () => { root.alert.HideAlert(); });
				};
				onCancel = () => {
					root.api.onCompleteBuyCredit -= onComplete;
					root.api.onCancelTransaction -= onCancel;
				};
				root.api.onCompleteBuyCredit += onComplete;
				root.api.onCancelTransaction += onCancel;
				root.api.BuyCredit();
			});
		}, () => {
			root.sound.PlaySE("se_button_tap_2");
			root.alert.HideAlert();
		});
	}

	private void Draw(int type, int scheduleId, int count)
	{
		// Set before the request, so repeated taps while it runs return early in GetFreeGacya and
		// GetPaidGacya.
		drawing = true;
		gachatype = type;
		StopImageLoad();
		gachatop_cs.SetBtn(false);
		root.popup.LoadingViewWillAppear();
		// Both outcomes are subscribed, and whichever handler runs removes both.
		root.api.onCompleteDrawGacha += OnCompleteDraw;
		root.api.onCancelDrawGacha += OnCancelDraw;
		root.api.DrawGacha(type, scheduleId, count);
	}

	private void OnCancelDraw()
	{
		root.api.onCompleteDrawGacha -= OnCompleteDraw;
		root.api.onCancelDrawGacha -= OnCancelDraw;
		root.popup.LoadingViewWillDisappear();
		drawing = false;
		// page still holds the page the draw was made from, so the player returns there with its
		// buttons shown again.
		ShowPage(page);
	}

	private void OnCompleteDraw()
	{
		root.api.onCompleteDrawGacha -= OnCompleteDraw;
		root.api.onCancelDrawGacha -= OnCancelDraw;

		HidePages();
		gachastagebg_cs.FadeIn(0.3, 0);

		List<GachaAwardWeaponData> list = root.data.gachaAwardWeaponDataList;
		// A single weapon plays on the single stage; any other count goes to the multiple staging.
		if (list.Count == 1)
		{
			WeaponData weapon = root.masterData.weapon.GetWeaponDataById(list[0].weaponId);
			// The stage is told the gacha type, then prepares its movie from the weapon's rarity
			// and id before OnCompleteSetMovie shows it.
			gachastage_cs.gachatype = gachatype;
			gachastage_cs.onCompleteSetMovie += OnCompleteSetMovie;
			gachastage_cs.SetMovieType(weapon.rarity, weapon.id);
		}
		else
		{
			gachamultistaging_cs.gameObject.SetActive(true);
			gachamultistaging_cs.onComplete += OnCompleteMultiReady;
			gachamultistaging_cs.SetMultiGachaData(gachatype);
		}
	}

	////////////////////////////////////////single/////////////////////////////////////////////

	private void OnCompleteSetMovie()
	{
		gachastage_cs.onCompleteSetMovie -= OnCompleteSetMovie;
		// The loading view opened in Draw stays up until the single stage's movie is ready.
		root.popup.LoadingViewWillDisappear();
		gachastage_cs.onCompleteStageEnd += OnCompleteStageEnd;
		gachastage_cs.FadeIn(0.3, 0);
		gachastage_cs.MovieReady();
	}

	private void OnCompleteStageEnd()
	{
		gachastage_cs.onCompleteStageEnd -= OnCompleteStageEnd;
		root.sound.PlaySE("me_gacha_get");
	}

	// 演出後のタップでカードを表示
	private void GachaAreaBtnClick()
	{
		gachastage_cs.SetBtn(false);
		card_cs.FadeIn(0.3, 0);
	}

	private void CardBtnClick()
	{
		root.sound.PlaySE("se_button_tap_1");
		card_cs.SetBtn(false);
		// Only the single stage leads here, so the award is the list's only entry.
		GachaAwardWeaponData award = root.data.gachaAwardWeaponDataList[0];
		carddetail_cs.SetCardDetailInfo(root.data.weaponPocketList.GetWeaponPocketDataById(award.pocketId), root);
		carddetail_cs.FadeIn();
	}

	/// <summary>
	/// Back from the card: to the page the draw was made from; in the tutorial its next step.
	/// </summary>
	private void CardDetailBackBtnClick()
	{
		root.sound.PlaySE("se_button_tap_2");
		carddetail_cs.FadeOut();
		EndDraw();
	}

	////////////////////////////////////////multi/////////////////////////////////////////////

	private void OnCompleteMultiReady()
	{
		gachamultistaging_cs.onComplete -= OnCompleteMultiReady;
		gachamultistaging_cs.gachaname.gameObject.SetActive(true);
		gachamultistaging_cs.StartStaging();
	}

	private void MultiReturnBtnClick()
	{
		root.sound.PlaySE("se_button_tap_2");
		EndDraw();
	}

	////////////////////////////////////////end/////////////////////////////////////////////

	private void ResetStaging()
	{
		gachastagebg_cs.Reset();
		gachastage_cs.Reset();
		gachamultistaging_cs.Reset();
		card_cs.Reset();
		card_cs.SetBtn(false);
		card_cs.DeleteAssetBundle();
		card_cs.gameObject.SetActive(false);
		carddetail_cs.Reset();
	}

	private void EndDraw()
	{
		// The draw flag and every staging object are cleared before leaving.
		drawing = false;
		ResetStaging();
		// In the tutorial, the next step takes over instead of a page.
		if (!root.questTutorialFinished)
		{
			root.tutorial.Next();
			return;
		}
		ShowPage(page);
	}

	private static void SetButtonMessage(GameObject button, GameObject target, string functionName)
	{
		// Points NGUI's UIButtonMessage on the button at a target object and a method name, which
		// it calls by message when the button is clicked.
		UIButtonMessage message = button.GetComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = functionName;
	}
}

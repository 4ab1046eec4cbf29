/*
 * Drives the deck screen the way a player would, through taps, touches and drags, and checks both
 * what the screen shows and what the test server's player holds afterwards. Each test signs in a
 * known device past the tutorials and opens the footer's weapon button. A hook passed to OpenDeck
 * can edit the server-side player first, most often through Give. Drags and touches aim at points
 * worked out through the deck's own camera, so they land where a finger on that object would.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Game.Player;
using UnityEngine;
using Xunit;

// The deck screen (weapons, formation, encyclopedia, pockets) driven by the player's commands, and the
// server rules its operations rest on, sent through the game's own DeckMasterDataManagerProxy.
[Collection("Engine")]
public class DeckTests : GameTest
{
	public DeckTests() : base("deck-tests", "200000013") { }

	static string Screen(string path)
	{
		// Shell.Show dumps the object's subtree as text, and the assertions match its lines: name
		// "text" for labels, <sprite> for images, [on]/[off] for buttons and @x,y for positions.
		return Shell.Show(Shell.Find(path));
	}

	// A copy of the player's first pocket holding another weapon.
	static void Give(GameServer.Player p, string id, int weaponId)
	{
		// Copying the dictionary keeps every other field of the first pocket, so the new pocket
		// differs only in id and weapon_id, and p1 itself is left as it was.
		Dictionary<string, object> pocket = new Dictionary<string, object>(p.pockets[0]);
		pocket["id"] = id;
		pocket["weapon_id"] = weaponId;
		// Each call adds one pocket, so the enhance, evolve and sell tests wait for the count to
		// fall back to 4 once their pockets are spent.
		p.pockets.Add(pocket);
	}

	// A device the server knows (new player: pockets p1-p4 holding weapons 1, 3, 4, 5, all four in the deck), past
	// the tutorials, signed in, then the footer's weapon button, up to the deck home.
	void OpenDeck(Action<GameServer.Player> setUp = null)
	{
		SignIn(true, setUp);
		Do("tap weaponSceneButton");
		// Waits for the home view's second button as well as the scene name, because the tests'
		// next step taps a homeview button.
		WaitFor(() => Root.navigation.currentSceneName == "DeckScene" && Shown("homeview/btn2"));
	}

	// The formation page's icons on show, in list order.
	static List<DeckIconBtnController> Icons()
	{
		List<DeckIconBtnController> icons = new List<DeckIconBtnController>();
		// Inactive children are skipped, so only icons on show count; for the new player this
		// gives 4.
		foreach (Transform t in Shell.Find("henseiview/layer_icon").transform)
			if (t.gameObject.activeSelf) icons.Add(t.GetComponent<DeckIconBtnController>());
		return icons;
	}

	void OpenFormation()
	{
		// btn2 of the home view leads to the formation page (henseiview), whose icon layer must be
		// shown before icons are read or dragged.
		Do("tap homeview/btn2");
		WaitFor(() => Shown("henseiview/layer_icon"));
	}

	// ---------------------------------------------------------------- through the player

	[Fact]
	public void HomeListsTheWeaponsSortedAsChosenWithFavouritesAndTheDetailFloat()
	{
		OpenDeck();
		// The home shows the weapon count against the pocket limit: 4 of 30 for the new player.
		Assert.Contains("label_katana \"4\"", Screen("homeview"));
		Assert.Contains("label_katana_max \"30\"", Screen("homeview"));
		OpenFormation();
		string list = Screen("henseiview/layer_icon");
		foreach (string icon in new[] { "icon_0001", "icon_0003", "icon_0004", "icon_0005" }) Assert.Contains("image <" + icon + ">", list);
		Assert.Equal(4, Icons().Count);

		// Sorted by life, highest first: the labels show each weapon's life.
		Do("tap henseiview/btn_sort", "tap sortfloatview/btn4", "wait 1");
		Assert.Contains("label_sort <label_sort_4>", Screen("henseiview"));
		list = Screen("henseiview/layer_icon");
		// Order in the dump is list order, so the lives must appear as 340, then 320, 300 and 280.
		Assert.True(list.IndexOf("\"340\"") < list.IndexOf("\"320\"") && list.IndexOf("\"320\"") < list.IndexOf("\"300\"") && list.IndexOf("\"300\"") < list.IndexOf("\"280\""), list);
		// The chosen sort, btn4, is saved, and the later run reads the same value back.
		Assert.Equal(4, DeckMasterDataManagerProxy.GetSavedSortNum());

		// The leader's slot tapped: the detail float with its card image; marked as a favourite.
		Do("tap currentDeckInfoView/droparea0", "wait 1");
		// droparea0 holds the leader, pocket p1 with weapon 1, whose detail shows id 1 and life
		// 320.
		Assert.Contains("label_id \"1\"", Screen("shousaifloatview"));
		Assert.Contains("label_hp \"320\"", Screen("shousaifloatview/floatview"));
		Assert.Contains("label_m \"斬撃\"", Screen("floatview/skillInfoView_1"));
		Assert.Contains("label_xrensa \"3連鎖\"", Screen("floatview/skillInfoView_1"));
		// The card texture is filled in after the float opens, so the test waits for it rather
		// than asserting at once.
		WaitFor(() => Shell.Find("floatview/caradimage").GetComponent<UITexture>().mainTexture != null);
		Do("tap shousaifloatview/btn_fav");
		Assert.True(DeckMasterDataManagerProxy.IsFavoriteID("p1"));
		Assert.True(Shown("shousaifloatview/btn_fav_off"));
		Do("tap shousaifloatview/btn_close", "wait 1");
		Assert.False(Shown("floatview/caradimage"));

		// Another run (the server starts afresh, the device keeps its prefs): the sort and the favourite star are still there.
		Start.Stop();
		Engine.Reset();
		OpenDeck();
		OpenFormation();
		Assert.Contains("label_sort <label_sort_4>", Screen("henseiview"));
		List<DeckIconBtnController> icons = Icons();
		// The same life order again: p4 (340), p1 (320), p3 (300), p2 (280). Only p1, at index 1,
		// carries the favourite star.
		Assert.Equal(new[] { "p4", "p1", "p3", "p2" }, icons.ConvertAll(i => i.pocketdata.m_pocket.id).ToArray());
		Assert.False(icons[0].shoulder.star.gameObject.activeSelf);
		Assert.True(icons[1].shoulder.star.gameObject.activeSelf);
	}

	[Fact]
	public void FormationShowsTheTotalsAgainstTheMaxCostAndOverItSavingIsOff()
	{
		OpenDeck();
		OpenFormation();
		string info = Screen("currentDeckInfoView");
		Assert.Contains("label_costCurrent \"18\"", info);
		Assert.Contains("label_costMax \"18\"", info);
		// The total life is the four weapons' sum: 320 + 280 + 300 + 340 = 1240.
		Assert.Contains("label_param_hp \"1240\"", info);
		Assert.Contains("label_param_zan \"80\"", info);
		Assert.Contains("label_leader_name \"国広\"", info);
		// At a cost equal to the max, the current-cost label stays white.
		Assert.Equal(new Color(1, 1, 1), Shell.Find("label_costCurrent").GetComponent<UILabel>().color);

		Start.Stop();
		Engine.Reset();
		// The same four weapons under a max of 15: their cost of 18 is now over it, so the label
		// turns red and saving is switched off.
		OpenDeck(p => p.Set("max_deck_cost", 15));
		OpenFormation();
		Assert.Contains("label_costMax \"15\"", Screen("currentDeckInfoView"));
		Assert.Equal(new Color(1, 0, 0), Shell.Find("label_costCurrent").GetComponent<UILabel>().color);
		Assert.Contains("btn_kyouka [off]", Screen("henseiview"));
		Do("tap henseiview/btn_kyouka");
		// The switched-off save button takes no tap: the engine logs that the tap did not land,
		// and no confirm alert opens.
		Assert.Contains("did not land", output.ToString());
		Assert.False(Root.alert.isOpened);
	}

	[Fact]
	public void EncyclopediaListsEveryWeaponSeenOrNotAndOpensAWeaponsPageInTheWebView()
	{
		OpenDeck();
		// btn6 of the home view opens the encyclopedia page (zukanview).
		Do("tap homeview/btn6", "wait 1");
		string book = Screen("zukanview");
		Assert.Contains("keiyaku_label_1 \"0004\"", book);
		Assert.Contains("keiyaku_label_2 \"0036\"", book);
		Dictionary<int, DeckZukanIconController> seen = new Dictionary<int, DeckZukanIconController>();
		// Icons are keyed by weapon id, so each can be looked up whatever its place in the layout.
		foreach (Transform t in Shell.Find("zukanview/layer").transform) seen[t.GetComponent<DeckZukanIconController>().data.id] = t.GetComponent<DeckZukanIconController>();
		Assert.Equal("No.0001", seen[1].label.text);
		Assert.Equal("icon_0001", seen[1].image.spriteName);
		Assert.True(seen[1].image.gameObject.activeSelf);
		Assert.True(seen[2].notget.gameObject.activeSelf);	// never owned
		Assert.False(seen[2].image.gameObject.activeSelf);

		// The dump gives this icon's screen point, 144,892, which the touch below uses to open
		// weapon 1's detail.
		Assert.Contains("zukanIcon(Clone) @144,892\n", book);
		Do("touch 144 892", "wait 1");
		Assert.Contains("label_id \"1\"", Screen("shousaifloatview"));
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		// The web view only prints the URL it shows, so the console is captured and restored in
		// finally even if a step fails.
		Console.SetOut(printed);
		try
		{
			Do("tap shousaifloatview/btn_history", "wait 1");
		}
		finally
		{
			Console.SetOut(console);
		}
		string shown = printed.ToString();
		Assert.Contains("WebViewObject: shown " + Root.api.domain + "contents/book/detail.php?wid=1&buster=", shown);
		// The URL is the text after "shown " up to the next space; the + 6 skips "shown " itself.
		string url = shown.Substring(shown.IndexOf("shown ") + 6).Split(' ')[0];
		// The page is fetched over real HTTP, and the one served for wid=1 must name weapon 1, 国広,
		// the leader's name on the formation page.
		using (var http = new System.Net.Http.HttpClient())
			Assert.Contains("国広", http.GetStringAsync(url).Result);
	}

	[Fact]
	public void BuyingMoreWeaponPocketsIsRefusedAsUnpaid()
	{
		OpenDeck();
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try
		{
			Do("tap homeview/btn1");
			Assert.Contains("titleOutput \"精霊の所持数上限アップ\"", Screen("AlertManager/purchase"));
			Assert.Contains("現在の最大精霊の所持数:30", Screen("AlertManager/purchase"));
			Do("tap AlertManager/purchase/confirmButton", "wait 2");
		}
		finally
		{
			Console.SetOut(console);
		}
		// By default the bank cancels the purchase in tests, here for item weapon_pocket_3 priced
		// at 100 coins.
		Assert.Contains("purchase weapon_pocket_3 (精霊枠+3) for 100 coins: Cancel", printed.ToString());
		Assert.Contains("APIManager : 購入がキャンセルされました。", printed.ToString());
		// The message shows once the purchase alert has closed.
		WaitFor(() => Shown("AlertManager/normal"));
		Assert.Contains("購入がキャンセルされました。", Screen("AlertManager/normal"));
		Do("tap AlertManager/normal/confirmButton", "wait 1");
		Assert.False(Root.alert.isOpened);
		// After the cancel, the limit stays 30 on the server, in the client's status and on the
		// home label.
		Assert.Equal(30, Player.Get("max_weapon_pocket"));
		Assert.Equal(30, Root.data.userStatus.maxWeaponPocket);
		Assert.Contains("label_katana_max \"30\"", Screen("homeview"));
	}

	[Fact]
	public void APaidWeaponPocketPurchaseRaisesTheLimitByTheThreeItsMessageOffers()
	{
		OpenDeck();
		// Bank.PaysInTests is static, so it is put back in finally, or later tests would buy for
		// real.
		Mobage.Unity.Api.Bank.PaysInTests = true;
		try
		{
			Do("tap homeview/btn1", "tap AlertManager/purchase/confirmButton", "wait 2");
		}
		finally
		{
			Mobage.Unity.Api.Bank.PaysInTests = false;
		}
		// 30 + 3 = 33 on the server and on the home label.
		Assert.Equal(33, Player.Get("max_weapon_pocket"));
		Assert.Contains("label_katana_max \"33\"", Screen("homeview"));
	}

	// ---------------------------------------------------------------- dragging weapons into the slots

	// Where the player touches an object of the deck: its screen point through the deck's camera, as "X Y".
	static string At(GameObject go)
	{
		// Points come through the DeckViewController's camera because the deck is drawn through
		// it.
		Vector3 p = Shell.Find("DeckViewController").GetComponent<DeckViewController>().cam.WorldToScreenPoint(go.transform.position);
		// Rounded to whole pixels, for example "529 596" for p9's icon on the formation page.
		return Math.Round(p.x) + " " + Math.Round(p.y);
	}

	static string At(string path) { return At(Shell.Find(path)); }

	// The icon of a pocket on a page's list.
	static GameObject Icon(string page, string pocketId)
	{
		foreach (Transform t in Shell.Find(page + "/layer_icon").transform)
			if (t.gameObject.activeSelf && t.GetComponent<DeckIconBtnController>().pocketdata.m_pocket.id == pocketId) return t.gameObject;
		// A missing icon fails with the pocket and page named, rather than as a null further on.
		throw new InvalidOperationException("no icon of " + pocketId + " on " + page);
	}

	// A finger held on the icon (so the list does not scroll), then drawn to the slot and lifted there.
	void Drag(string page, string pocketId, string slot)
	{
		string from = At(Icon(page, pocketId));
		Do("drag " + from + " " + from + " " + At(slot), "wait 0.5");
	}

	static DeckViewController Deck { get { return Shell.Find("DeckViewController").GetComponent<DeckViewController>(); } }

	static DeckDropAreaController Slot(string path) { return Shell.Find(path).GetComponent<DeckDropAreaController>(); }

	void Confirm()
	{
		// Both conditions are needed: the alert open, and its normal dialog the one shown, so the
		// confirm button tapped is that dialog's.
		WaitFor(() => Root.alert.isOpened && Shown("AlertManager/normal"));
		Do("tap AlertManager/normal/confirmButton");
	}

	[Fact]
	public void AWeaponDraggedIntoTheFormationChangesItAndSavingSendsIt()
	{
		OpenDeck(p => Give(p, "p9", 6));
		OpenFormation();
		Assert.Equal("529 596", At(Icon("henseiview", "p9")));
		Assert.Equal("268 788", At("currentDeckInfoView/droparea1"));
		// A touch on a list icon opens its detail.
		Do("touch 529 596", "wait 1");
		Assert.Contains("label_id \"6\"", Screen("shousaifloatview"));
		Do("tap shousaifloatview/btn_close", "wait 1");
		// The same drag as Drag would make, spelled out with the two points checked above: a hold
		// on p9's icon, then the drop on droparea1.
		Do("drag 529 596 529 596 268 788", "wait 0.5");
		Assert.Equal("p9", Slot("currentDeckInfoView/droparea1").btn.pocketdata.m_pocket.id);
		string info = Screen("currentDeckInfoView");
		Assert.Matches(@"droparea1 @\S+\n    image <icon_0006>", info);
		// The cost drops from 18 to 17, so weapon 6 costs one less than the weapon it replaced.
		Assert.Contains("label_costCurrent \"17\"", info);

		Do("tap henseiview/btn_kyouka");
		Confirm();
		// droparea1 is saved as sub_weapon_pocket_id0 on the server, while the leader p1 in
		// droparea0 stays unchanged.
		WaitFor(() => Convert.ToString(Player.decks[0]["sub_weapon_pocket_id0"]) == "p9");
		Assert.Equal("p1", Convert.ToString(Player.decks[0]["leader_weapon_pocket_id"]));
		// The server has the new deck first; the client's deck list catches up after it.
		WaitFor(() => Root.data.deckList.GetCurrentDeckData().subWeaponPocketId0 == "p9");
		Assert.Equal(17, Root.data.deckList.GetCurrentDeckData().totalCost);
		WaitFor(() => Deck.currentPage == Deck.henseiview && !Root.alert.isOpened);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EnhanceFromTheDraggedBaseAndMaterialsRaisesTheBaseAndShowsTheResult()
	{
		OpenDeck(p => { Give(p, "p9", 6); Give(p, "p10", 6); });
		Do("tap homeview/btn3");
		WaitFor(() => Shown("kyoukaview/layer_icon"));
		// The base goes into droparea0 and the two materials into droparea1 and droparea2.
		Drag("kyoukaview", "p1", "kyoukaview/droparea0");
		Drag("kyoukaview", "p9", "kyoukaview/droparea1");
		Drag("kyoukaview", "p10", "kyoukaview/droparea2");
		Assert.Equal("p1", Slot("kyoukaview/droparea0").btn.pocketdata.m_pocket.id);
		Assert.Equal("p10", Slot("kyoukaview/droparea2").btn.pocketdata.m_pocket.id);
		string page = Screen("kyoukaview");
		// The page totals the materials' experience (400) and the gold the enhancement needs (550)
		// before anything is sent.
		Assert.Contains("label_expGet \"400\"", page);
		Assert.Contains("label_goldRequire \"550\"", page);

		Do("tap kyoukaview/btn_kyouka");
		Confirm();
		// Both materials are consumed, taking the six pockets back to 4.
		WaitFor(() => Player.pockets.Count == 4);
		// 2450 is the new player's credit after paying the 550 shown on the page.
		Assert.Equal(2450, Player.Get("credit"));
		// The 400 experience takes p1 from level 1 to level 2.
		WaitFor(() => Root.data.weaponPocketList.GetWeaponPocketDataById("p1").level == 2);
		Assert.Null(Root.data.weaponPocketList.GetWeaponPocketDataById("p9"));
		// The compose animation plays, then the result page shows the base's new level.
		WaitFor(() => Deck.currentPage == Deck.result_kyouka_view, 30f);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EvolveFromTheDraggedWeaponTakesItsMaterialAndBecomesTheNextWeapon()
	{
		// Only a weapon at its max level evolves.
		OpenDeck(p => { Give(p, "p9", 8); p.Set("credit", 6000); p.pockets[0]["level"] = 40; });
		Do("tap homeview/btn4");
		WaitFor(() => Shown("sinkaview/layer_icon"));
		Drag("sinkaview", "p1", "sinkaview/droparea0");
		Assert.Equal("p1", Slot("sinkaview/droparea0").btn.pocketdata.m_pocket.id);
		// Only p1 was dragged, yet droparea1 holds p9: the page fills the material slot itself
		// with the owned weapon 8.
		Assert.Equal("p9", Slot("sinkaview/droparea1").btn.pocketdata.m_pocket.id);
		Assert.Contains("btn_kyouka [on]", Screen("sinkaview"));

		Do("tap sinkaview/btn_kyouka");
		Confirm();
		WaitFor(() => Player.pockets.Count == 4);
		// 6000 set above, less 5000 for the evolution, leaves 1000.
		Assert.Equal(1000, Player.Get("credit"));
		// The base pocket keeps its id p1 but now holds weapon 2.
		WaitFor(() => Root.data.weaponPocketList.GetWeaponPocketDataById("p1").weaponId == 2);
		// The evolution's animation starts; its second part shows the evolved card and, past its last cue, waits for a
		// touch, which ends on the evolved weapon's detail.
		WaitFor(() => Deck.currentPage == Deck.enshutu_sinka_view && Deck.enshutu_sinka_view.isPlaying);
		WaitFor(() => Shown("s5") && Deck.enshutu_sinka2_view.s5.AnimFrame > 120, 30f);
		// Any touch ends the waiting animation; this point is just a spot on the screen.
		Do("touch 160 240", "wait 2");
		Assert.False(Shown("s5"));
		Assert.True(Shown("shousaifloatview/floatview"));
		Assert.Contains("label_id \"2\"", Screen("shousaifloatview"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SellTheDraggedWeaponForItsPrice()
	{
		OpenDeck(p => Give(p, "p9", 8));
		Do("tap homeview/btn5");
		WaitFor(() => Shown("saleview/layer_icon"));
		Drag("saleview", "p9", "saleview/droparea0");
		Assert.Equal("p9", Slot("saleview/droparea0").btn.pocketdata.m_pocket.id);

		// No Confirm here: the sale goes through straight from the button.
		Do("tap saleview/btn_kyouka");
		WaitFor(() => Player.pockets.Count == 4);
		// The credit rises by p9's sale price, the server first and the client's status after it.
		Assert.Equal(3100, Player.Get("credit"));
		WaitFor(() => Root.data.userStatus.credit == 3100);
		Assert.Null(Root.data.weaponPocketList.GetWeaponPocketDataById("p9"));
		Assert.Empty(Engine.Errors);
	}
}

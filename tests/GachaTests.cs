/*
 * Drives the game through its gacha screen with the shell's tap and wait commands. After each draw
 * it checks both the server's player record and the client's data. Each test starts from OpenGacha
 * or OpenTutorialGacha, and may seed gacha points or credits on the server player first. A draw is
 * awaited by polling until gachaAwardWeaponDataList stops being null, and PlaySingle then walks
 * the staging to the card and back. The asserted costs are 200 points for a normal draw, 300
 * credits per paid card and 200 points for a free draw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Game.Player;
using UnityEngine;
using Xunit;

// The gacha screen (normal, paid, free draws, single and multiple), driven by the player's commands.
[Collection("Engine")]
public class GachaTests : GameTest
{
	/// <summary>
	/// Each WaitFor here polls for up to 30 seconds, where the base default is 20.
	/// </summary>
	public GachaTests() : base("gacha-tests", "200000014", 30f) { }

	// A device past the tutorials, signed in from the title, on the gacha top.
	void OpenGacha(Action<GameServer.Player> setUp = null)
	{
		Register();
		// setUp runs after registration but before the engine runs the title. The seeded values
		// are therefore already on the server when the start button signs in.
		if (setUp != null) setUp(Player);
		Engine.Run(1.5f);
		Do("tap startButton");
		WaitFor(() => Root.navigation.currentSceneName == "QuestScene");
		Do("wait 2");
		// The news and the login bonus are closed only if they are up, unlike CloseNews, which
		// waits for the news.
		if (Root.popup.webView.gameObject.activeSelf) Do("tap webView/closeButton", "wait 1");
		if (Root.popup.loginBonusView.gameObject.activeSelf) Do("tap loginBonusView/closeButton", "wait 1");
		Do("tap gachaSceneButton");
		// The paid button being shown marks the gacha top as ready.
		WaitFor(() => Shown("gachatop_cs/paidgachabtn"));
	}

	// A device at the tutorial's gacha step (flow_tutorial_state 1): the title opens the gacha screen.
	void OpenTutorialGacha()
	{
		// Register(1) leaves the flow tutorial at its gacha step and the compose and evolution
		// tutorials past. Zero credit lets the test show that the tutorial draw charges nothing.
		Register(1);
		Player.Set("credit", 0);
		Engine.Run(1.5f);
		Do("tap startButton");
		WaitFor(() => Root.navigation.currentSceneName == "GachaScene" && Shown("gachatop_cs/paidgachabtn"));
	}

	// A single draw's staging up to the card's details, then back.
	void PlaySingle()
	{
		// Taps go to the draw area only once its collider is enabled.
		WaitFor(() => Shell.Find("gachaareabtn_obj").GetComponent<BoxCollider>().enabled);
		Do("tap gachaareabtn_obj", "wait 1", "tap card_cs");
		Assert.True(Shown("carddetailbackbtn_obj"));
		Do("tap carddetailbackbtn_obj", "wait 1");
	}

	[Fact]
	public void TopShowsTheSchedulePanelsWithTheirImagesAndRates()
	{
		OpenGacha();
		Do("tap paidgachabtn", "wait 1");
		// The test reads the first schedule in the client's list and expects its name in the
		// gachaName label.
		GachaScheduleData schedule = Root.data.gachaScheduleList.list[0];
		Assert.Contains("gachaName \"" + schedule.name + "\"", Shell.Show());
		// Panel images are awaited as files under resourcePath/Temp/<schedule id>/.
		WaitFor(() => File.Exists(Root.api.resourcePath + "/Temp/" + schedule.id + "/" + schedule.panels[0]));
		Do("tap weaponlistBtn");
		Assert.True(Root.popup.webView.gameObject.activeSelf);
	}

	[Fact]
	public void NormalDrawTakesPointsPlaysAndAddsTheWeapon()
	{
		OpenGacha(p => p.Set("gacha_point", 450));
		Do("tap paidgachabtn", "wait 1");
		Assert.Equal("450", Text("gachapointNum"));
		Do("tap normalgachapanel_cs/singleBtn");
		WaitFor(() => Root.data.gachaAwardWeaponDataList != null);
		// 450 - 200 = 250 on the server, and the client's status must agree.
		Assert.Equal(250, Player.Get("gacha_point"));
		Assert.Equal(250, Root.data.userStatus.gachaPoint);
		GachaAwardWeaponData award = Assert.Single(Root.data.gachaAwardWeaponDataList);
		// The new pocket in the client's list holds the weapon that was awarded.
		Assert.Equal(award.weaponId, Root.data.weaponPocketList.GetWeaponPocketDataById(award.pocketId).weaponId);
		PlaySingle();
		Assert.Equal("250", Text("gachapointNum"));
		Assert.Contains(Player.pockets, x => (string)x["id"] == award.pocketId);
	}

	[Fact]
	public void PaidSingleAndElevenDrawsTakeCreditsAndShowEachCard()
	{
		OpenGacha(p => p.Set("credit", 5000));
		Do("tap paidgachabtn", "wait 1");
		// The panel offers single and 11 draws: the single-mode group is hidden with its buttons.
		Assert.False(Shown("singlemode_SingleBtn") || Shown("singlemode_11_MultiBtn") || Shown("singlemode_22_MultiBtn"));
		Do("tap multimode_SingleBtn");
		WaitFor(() => Root.data.gachaAwardWeaponDataList != null);
		// 5000 - 300 = 4700 for one paid card.
		Assert.Equal(4700, Player.Get("credit"));
		PlaySingle();

		int pockets = Player.pockets.Count;
		Do("tap multimode_MultiBtn_2");
		WaitFor(() => Root.data.gachaAwardWeaponDataList.Count == 11);
		// 4700 - 11 * 300 = 1400, with one new pocket per card.
		Assert.Equal(4700 - 11 * 300, Player.Get("credit"));
		Assert.Equal(pockets + 11, Player.pockets.Count);
		WaitFor(() => Shown("skipBtn"));
		Do("tap skipBtn");
		WaitFor(() => Shown("GachaMultiStaging/returnbtn"));
		// Only active clones count, which leaves out template icons; one icon per card gives 11.
		Assert.Equal(11, GameObject.FindObjectsOfType(typeof(KatanaIcon)).Cast<KatanaIcon>().Count(k => k.gameObject.activeInHierarchy && k.name.EndsWith("(Clone)")));
		Do("tap GachaMultiStaging/returnbtn", "wait 1");
		Assert.True(Shown("multimode_MultiBtn_2"));
	}

	[Fact]
	public void FreeDrawIsOfferedAfterTheTutorialAndTakesItsFee()
	{
		OpenGacha(p => p.Set("gacha_point", 200));
		Do("tap freegachabtn", "wait 1");
		Assert.Equal("200", Text("Freepoint"));
		Do("tap FreeGachaButton");
		WaitFor(() => Root.data.gachaAwardWeaponDataList != null);
		// A fee of 200 from 200 points leaves 0.
		Assert.Equal(0, Player.Get("gacha_point"));
		PlaySingle();
		Assert.Equal("0", Text("Freepoint"));
	}

	[Fact]
	public void TooFewPointsOrCreditsIsRefusedWithTheAlertAndTheOfferStaysUnpaid()
	{
		// Both balances are below their fees: 100 points against 200, and 100 credits against 300.
		OpenGacha(p => { p.Set("gacha_point", 100); p.Set("credit", 100); });
		int pockets = Player.pockets.Count;
		Do("tap freegachabtn", "wait 1", "tap FreeGachaButton", "wait 1");
		Assert.Equal("ガチャポイントが足りません。\nクエストをクリアしてガチャポイントを集めましょう。", Root.alert.current.messageString);
		// The confirm handler is called directly to close the alert.
		Root.alert.current.onClickConfirmButton();
		Do("wait 1", "tap BackButton", "wait 1", "tap paidgachabtn", "wait 1", "tap multimode_SingleBtn", "wait 1");
		// With too few credits, the paid draw opens the purchase alert instead of drawing.
		Assert.Same(Root.alert.purchase, Root.alert.current);
		Root.alert.current.onClickConfirmButton();
		Do("wait 2");
		Assert.Equal("購入がキャンセルされました。", Root.alert.current.messageString);
		Root.alert.current.onClickConfirmButton();
		Do("wait 1");
		// Neither refusal charged anything, added a pocket or set an award list.
		Assert.Equal(100, Player.Get("credit"));
		Assert.Equal(100, Player.Get("gacha_point"));
		Assert.Equal(pockets, Player.pockets.Count);
		Assert.Null(Root.data.gachaAwardWeaponDataList);
	}

	[Fact]
	public void TutorialDrawIsFreeAndMovesTheFlowOn()
	{
		OpenTutorialGacha();
		Assert.False(Shown("gachatop_cs/freegachabtn"));
		int pockets = Player.pockets.Count;
		// The loop taps through the tutorial dialogs and stops when they close, with a cap of 10
		// taps.
		for (int k = 0; k < 10 && Shown("TutorialManager/dialog"); k++) Do("tap dialog", "wait 1");
		Do("tap paidgachabtn", "wait 1", "tap multimode_SingleBtn");
		// The tutorial draw moves flow_tutorial_state from 1 to 2 on the server.
		WaitFor(() => Player.Get("flow_tutorial_state") == 2);
		Assert.Equal(pockets + 1, Player.pockets.Count);
		Assert.Equal(0, Player.Get("credit"));
		WaitFor(() => Shell.Find("gachaareabtn_obj").GetComponent<BoxCollider>().enabled);
		// These are the same steps as PlaySingle, but the card detail here offers the tutorial's
		// button instead of the back button.
		Do("tap gachaareabtn_obj", "wait 1", "tap card_cs");
		Assert.True(Shown("tutorialdomybtn_obj"));
		Do("tap tutorialdomybtn_obj", "wait 1");
		Assert.Equal(37, Root.tutorial.stepId);
	}
}

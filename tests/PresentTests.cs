using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Game.Player;
using UnityEngine;
using Xunit;

// The present box and the options screen, driven by the player's commands.
[Collection("Engine")]
public class PresentTests : GameTest
{
	readonly TextWriter console = Console.Out;
	// What the game prints (the stand-ins' reports of web views, pages and dialogs).
	readonly StringWriter printed = new StringWriter();

	public PresentTests() : base("present-tests", "200000015")
	{
		Console.SetOut(printed);
	}

	public override void Dispose()
	{
		Console.SetOut(console);
		base.Dispose();
	}

	// Signs in from the title (signed in earlier today: no login bonus joins the box), closes the news, then opens
	// the scene with its footer button.
	void Open(string button, string scene)
	{
		if (Start.Server == null) Register();
		Player.loginDay = (int)(Start.Server.State.Clock() / 86400);
		Engine.Run(1.5f);
		Do("tap startButton");
		WaitFor(() => Root.navigation.currentSceneName == "QuestScene" && Root.popup.webView.gameObject.activeSelf);
		Do("tap webView/closeButton", "wait 1");
		Do("tap " + button);
		WaitFor(() => Root.navigation.currentSceneName == scene && Root.navigation.backButtonEnabled);
	}

	// A present made by the server's own paths: a code's reward or the debug increment.
	void Give(string path, params string[] form)
	{
		var f = new Dictionary<string, string> { { "mobage_id", Device } };
		for (int i = 0; i < form.Length; i += 2) f[form[i]] = form[i + 1];
		Assert.False(Start.Server.State.Handle(path, f).Contains("error"));
	}

	static PresentViewController Box { get { return GameObject.Find("PresentViewController").GetComponent<PresentViewController>(); } }

	// The box lists the presents, newest first, each with its sender, shortened message and icon.
	[Fact]
	public void BoxListsPresentsWithTheirMessages()
	{
		Register();
		Give("debug/increment", "kind", "credit", "value", "1000");
		Give("serial/send", "type", "preregist", "code", "PREREG0001");
		Open("presentSceneButton", "PresentScene");
		Assert.Equal(3, Box.strips.Count);
		Assert.Equal(new[] { "事前登録の特典です。", "デバッグ用の追加です。", "ようこそ！はじめての方へのプレゼントです。" }, Box.strips.Select(x => x.data.message).ToArray());
		string screen = Shell.Show();
		Assert.Contains("label_title \"ようこそ！はじめての...\"", screen);
		Assert.Contains("label_sender \"運営より\"", screen);
		Assert.Contains("image_icon <iconimage_credit>", screen);
		Assert.Contains("image_icon <iconimage_box>", screen);
		Assert.Contains("btn_present_uketori [on]", screen);
		Do("tap gridroot/prefab_strip(Clone)");
		Assert.Equal("事前登録の特典です。", Text("PresentViewController/float_pst/label_message"));
		Assert.Equal("運営より", Text("PresentViewController/float_pst/label_title"));
	}

	// Receiving a credit present adds it to the header's figure and takes it out of the box and the server.
	[Fact]
	public void ReceivingAddsThePresentAndRemovesIt()
	{
		Register();
		Give("debug/increment", "kind", "credit", "value", "1000");
		Open("presentSceneButton", "PresentScene");
		Assert.Equal("3,000", Text("header/creditOutput"));
		Do("tap gridroot/prefab_strip(Clone)", "tap PresentViewController/float_pst/btn_receive");
		WaitFor(() => Root.alert.isOpened && Box.strips.Count == 1);
		Assert.Contains("プレゼントをうけとりました。", Shell.Show());
		Do("tap AlertManager/normal/confirmButton");
		Assert.False(Root.alert.isOpened);
		Assert.Equal(4000, Player.Get("credit"));
		Assert.Single(Player.presents);
		Assert.Equal("4,000", Text("header/creditOutput"));
		Assert.Equal("ようこそ！はじめての方へのプレゼントです。", Box.strips[0].data.message);
	}

	// The claim-all button receives every present at once.
	[Fact]
	public void ReceiveAllEmptiesTheBox()
	{
		Register();
		Give("debug/increment", "kind", "credit", "value", "1000");
		Open("presentSceneButton", "PresentScene");
		int pockets = Player.pockets.Count;
		// The button takes taps a second (30 frames) after the last one.
		Do("wait 1", "tap btn_present_uketori");
		WaitFor(() => Root.alert.isOpened && Box.strips.Count == 0);
		Assert.Contains("一括でプレゼントをうけとりました。", Shell.Show());
		Do("tap AlertManager/normal/confirmButton");
		Assert.Empty(Player.presents);
		Assert.Equal(4000, Root.data.userStatus.credit);
		Assert.Equal(500, Root.data.userStatus.gachaPoint);
		Assert.Equal(pockets + 1, Player.pockets.Count);
		Assert.Contains("btn_present_uketori [off]", Shell.Show());
	}

	// A weapon present goes to the player's weapons, unless the pockets are full: then the server refuses,
	// its message is shown, and the present stays.
	[Fact]
	public void WeaponPresentFillsAPocketAndFullPocketsRefuse()
	{
		Register();
		Player.Set("max_weapon_pocket", Player.pockets.Count);
		Open("presentSceneButton", "PresentScene");
		int pockets = Root.data.weaponPocketList.list.Count;
		Do("tap gridroot/prefab_strip(Clone)", "tap PresentViewController/float_pst/btn_receive");
		WaitFor(() => Root.alert.isOpened);
		Assert.Contains("精霊の所持数が上限に達しているため、受け取れません。", Shell.Show());
		Do("tap AlertManager/normal/confirmButton");
		Assert.Single(Box.strips);
		Assert.Single(Player.presents);
		Assert.Equal(pockets, Root.data.weaponPocketList.list.Count);

		Player.Set("max_weapon_pocket", 30);
		Do("tap gridroot/prefab_strip(Clone)", "tap PresentViewController/float_pst/btn_receive");
		WaitFor(() => Root.alert.isOpened && Box.strips.Count == 0);
		Do("tap AlertManager/normal/confirmButton");
		Assert.Equal(pockets + 1, Root.data.weaponPocketList.list.Count);
		Assert.Equal(6, Root.data.weaponPocketList.list.Last().weaponId);
		Assert.Equal(500, Root.data.userStatus.gachaPoint);
	}

	[Fact]
	public void BackReturnsToTheQuestScreen()
	{
		Open("presentSceneButton", "PresentScene");
		Do("key escape");
		WaitFor(() => Root.navigation.currentSceneName == "QuestScene" && Root.navigation.backButtonEnabled);
	}

	static OthersViewController Others { get { return GameObject.Find("OthersViewController").GetComponent<OthersViewController>(); } }

	static string Sprite(string path) { return Shell.Find(path).GetComponent<UISprite>().spriteName; }

	// BGM, sound effects, voice and the attribute display: switched off on the options page, obeyed by the sound
	// manager's sources, and still off after the game is started again on the same device.
	[Fact]
	public void OptionsAreObeyedAndKeptAcrossRuns()
	{
		Open("otherSceneButton", "OthersScene");
		Do("tap Contents_obj/btn_option");
		Assert.Equal(Vector3.zero, Others.page_option.transform.localPosition);
		Do("tap btn_off_bgm_cs", "tap btn_off_se_cs", "tap btn_off_voice_cs", "tap btn_off_atribure_cs");
		Assert.Equal("option_propertybtn_off_active", Sprite("btn_off_bgm_cs"));
		AudioSource[] sources = GameObject.Find("RootManager").GetComponents<AudioSource>();
		Assert.True(sources.All(x => x.mute));
		Do("tap btn_on_se_cs");
		Assert.Equal("option_propertybtn_on", Sprite("btn_on_se_cs"));
		Assert.Equal(new[] { true, true, false, false, false, false, false, false, false, false, true }, GameObject.Find("RootManager").GetComponents<AudioSource>().Select(x => x.mute).ToArray());

		// The back key closes the page, then leaves for the quest screen.
		Do("key escape");
		Assert.Equal(new Vector3(-1000, 0, 0), Others.page_option.transform.localPosition);
		Do("key escape");
		WaitFor(() => Root.navigation.currentSceneName == "QuestScene" && Root.navigation.backButtonEnabled);

		Start.Stop();
		Register();
		Open("otherSceneButton", "OthersScene");
		Assert.True(Root.sound.volume.MuteBGM);
		Assert.False(Root.sound.volume.MuteSE);
		Assert.True(Root.sound.volume.MuteVOICE);
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("ZokuseiVisibleKey"));
		string screen = Shell.Show();
		Assert.Contains("btn_off_bgm_cs <option_propertybtn_off_active>", screen);
		Assert.Contains("btn_on_se_cs <option_propertybtn_on>", screen);
		Assert.Contains("btn_off_voice_cs <option_propertybtn_off_active>", screen);
		Assert.Contains("btn_off_atribure_cs <option_propertybtn_off_active>", screen);
	}

	// A campaign code is accepted once, its reward arriving as a present; used again, empty or unknown, the
	// server's message is shown and the panel is given back empty.
	[Fact]
	public void CampaignCodeIsAcceptedOnceAndOthersAreRefused()
	{
		Open("otherSceneButton", "OthersScene");
		Do("tap btn_campaingcode_obj");
		Assert.Equal(Vector3.zero, Others.page_serial1.transform.localPosition);
		Do("send campaingcode_txt set_text CAMPAIGN2013", "tap page_serial1/sendbtn_obj");
		WaitFor(() => Root.alert.isOpened);
		Assert.Contains("コードを受け付けました。", Shell.Show());
		Do("tap AlertManager/normal/confirmButton", "wait 1");
		Assert.Equal(Vector3.zero, Others.page_serialcomplete.transform.localPosition);
		Assert.Contains(Player.presents, x => (string)x["message"] == "キャンペーンコードの特典です。");
		Assert.Equal(2, Root.data.presentList.list.Count);

		Do("tap page_serialcomplete/btn_close", "tap btn_campaingcode_obj");
		string[][] refused = { new[] { "CAMPAIGN2013", "このコードはすでに使用されています。" }, new[] { "", "コードを入力してください。" }, new[] { "NOSUCHCODE", "コードが正しくありません。" } };
		foreach (string[] r in refused)
		{
			Do("send campaingcode_txt set_text " + r[0], "tap page_serial1/sendbtn_obj");
			Assert.False(Others.page_serial1.sendbtn_obj.GetComponent<BoxCollider>().enabled);
			WaitFor(() => Root.alert.isOpened);
			Assert.Contains("messageOutput \"" + r[1] + "\"", Shell.Show());
			Do("tap AlertManager/normal/confirmButton", "wait 1");
			Assert.True(Others.page_serial1.sendbtn_obj.GetComponent<BoxCollider>().enabled);
		}
		Assert.Equal(2, Player.presents.Count);
	}

	// The player's own invitation code is shown; a friend's code and a pre-registration code bring their rewards.
	[Fact]
	public void InvitationAndPreRegistrationCodesBringTheirRewards()
	{
		Register();
		Start.Server.State.Handle("user/register", new Dictionary<string, string> { { "mobage_id", "200000016" }, { "char_id", "1" } });
		GameServer.Player friend = Start.Server.State.FindPlayer("200000016");
		Open("otherSceneButton", "OthersScene");
		Do("tap btn_invitation_obj");
		Assert.Contains("invitation_id_cs \"" + Player.inviteCode + "\"", Shell.Show());

		Do("tap page_invitation/btn_close", "tap btn_invitationcode_obj");
		Do("send invitationcode_txt set_text " + friend.inviteCode, "tap page_serial3/sendbtn_obj");
		WaitFor(() => Root.alert.isOpened);
		Do("tap AlertManager/normal/confirmButton", "wait 1");
		Assert.Contains(Player.presents, x => (string)x["message"] == "招待コードの特典です。");
		Assert.Equal(1, friend.inviteCount);

		Do("tap page_serialcomplete/btn_close", "tap btn_registcode_obj");
		Do("send registcode_txt set_text PREREG0001", "tap page_serial2/sendbtn_obj");
		WaitFor(() => Root.alert.isOpened);
		Do("tap AlertManager/normal/confirmButton", "wait 1");
		Assert.Contains(Player.presents, x => (string)x["message"] == "事前登録の特典です。");

		Do("tap presentSceneButton");
		WaitFor(() => Root.navigation.currentSceneName == "PresentScene" && Root.navigation.backButtonEnabled);
		Assert.Equal(3, Box.strips.Count);
	}

	// The news, help and friend pages open in the web view at the server's address, which serves them; the
	// official pages go to the browser; the platform's screens open and close; invitations carry the code.
	[Fact]
	public void PagesOpenInTheWebViewAndInvitationsCarryTheCode()
	{
		Open("otherSceneButton", "OthersScene");
		string[][] pages = { new[] { "Contents_obj/btn_news", "news", "お知らせ" }, new[] { "Contents_obj/btn_help", "help", "ヘルプ" }, new[] { "page_invitation/btn_privilege", "friend", "友達招待" } };
		foreach (string[] page in pages)
		{
			string url = Start.Server.BaseUrl + "contents/" + page[1] + "/";
			Do("tap " + page[0]);
			Assert.True(Root.popup.webView.gameObject.activeSelf);
			Assert.Contains("WebViewObject: shown " + url + "?buster=", printed.ToString());
			using (var http = new System.Net.Http.HttpClient())
				Assert.Contains(page[2], http.GetStringAsync(url).Result);
			Do("tap webView/closeButton", "wait 1");
			Assert.False(Root.popup.webView.gameObject.activeSelf);
			Assert.False(Root.popup.isOpened);
		}

		Do("tap btn_officialSite_obj", "tap btn_officialTwitter_obj", "tap btn_mobage_obj", "tap btn_support_obj", "tap page_support/btn_inquiry");
		Assert.Contains("OpenURL: http://official.example/", printed.ToString());
		Assert.Contains("OpenURL: https://twitter.com/example_official", printed.ToString());
		Assert.Contains("[Mobage] open community UI (dismissed)", printed.ToString());
		Assert.Contains("[Mobage] open document kContact (dismissed)", printed.ToString());

		PostMessageSNS.posts.Clear();
		Do("tap btn_invitation_obj", "tap page_invitation/btn_line", "tap page_invitation/btn_twitter", "tap page_invitation/btn_mail");
		Assert.Equal(new[] { "LINE", "Twitter", "Mail" }, PostMessageSNS.posts.Select(x => x.service).ToArray());
		Assert.All(PostMessageSNS.posts, x => Assert.EndsWith("招待ID : " + Player.inviteCode, x.message));
	}

	// Credits bought when a paid draw costs more than the player has: the purchase alert shows the offer and the
	// legal terms; the platform's billing answers unpaid, so the purchase is refused and nothing is credited.
	[Fact]
	public void CreditPurchaseShowsItsOfferAndIsRefusedAsUnpaid()
	{
		Register();
		Player.Set("credit", 0);
		Open("gachaSceneButton", "GachaScene");
		Do("tap paidgachabtn", "wait 1", "tap multimode_SingleBtn", "wait 1");
		Assert.True(Root.alert.purchase.gameObject.activeSelf);
		string screen = Shell.Show(Root.alert.purchase.gameObject);
		Assert.Contains("titleOutput \"クレジット不足\"", screen);
		Assert.Contains("300モバコインを使用して", screen);
		Assert.Contains("legalButton [on]", screen);
		Do("tap AlertManager/purchase/legalButton");
		Assert.Contains("[Mobage] open document kLegalTerms (dismissed)", printed.ToString());
		Assert.True(((PurchaseAlertViewController)Root.alert.purchase).isEnabled);

		Do("tap AlertManager/purchase/confirmButton", "wait 1");
		WaitFor(() => Root.alert.normal.gameObject.activeSelf);
		Assert.Contains("購入がキャンセルされました。", Shell.Show(Root.alert.normal.gameObject));
		Assert.Contains("purchase credit_3000 (クレジット3000) for 300 coins: Cancel", printed.ToString());
		Do("tap AlertManager/normal/confirmButton", "wait 1");
		Assert.False(Root.alert.isOpened);
		Assert.Equal(0, Player.Get("credit"));
		Assert.Equal(0, Root.data.userStatus.credit);
	}

	// The attribute display switched off on the options page is off on the battle header of the next quest.
	[Fact]
	public void BattleHeaderObeysTheAttributeDisplay()
	{
		Open("otherSceneButton", "OthersScene");
		Do("tap Contents_obj/btn_option", "tap btn_off_atribure_cs", "tap questSceneButton");
		WaitFor(() => Root.navigation.currentSceneName == "QuestScene" && Root.navigation.backButtonEnabled);
		Do("tap areaGrid/area1", "wait 1", "tap placeGrid/place1", "tap questGrid/quest1", "tap AreaMapViewController/startButton");
		WaitFor(() => Root.navigation.currentSceneName == "GameScene" && Root.navigation.backButtonEnabled);
		BattleHeaderController header = (BattleHeaderController)GameObject.FindObjectsOfType(typeof(BattleHeaderController)).Single();
		Assert.False(header.zokusei.gameObject.activeSelf);
	}
}

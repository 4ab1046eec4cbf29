using System;
using Game.Player;
using UnityEngine;
using Xunit;

// The game started as the player starts it, driven by the player's own commands.
[Collection("Engine")]
public class PlayerTests : GameTest
{
	public PlayerTests() : base("player-tests", "200000001") { }

	void Begin()
	{
		Start.Game(dir);
		Engine.Run(1.5f);
	}

	// A device the server already knows, past the tutorials, so the title routes to QuestScene.
	void BeginRegistered()
	{
		Register();
		Engine.Run(1.5f);
	}

	[Fact]
	public void TitleShowsVersionAndStartButton()
	{
		Begin();
		string screen = Shell.Show();
		Assert.Contains("versionOutput \"Version " + APIManager.VERSION_NAME + "\"", screen);
		Assert.Contains("startButton [on]", screen);
		Assert.Equal("TitleScene", Root.navigation.currentSceneName);
	}

	[Fact]
	public void StartButtonSignsInAndRoutes()
	{
		BeginRegistered();
		Do("tap startButton");
		Assert.DoesNotContain("did not land", output.ToString());
		WaitFor(() => Root.navigation.currentSceneName == "QuestScene" && GameObject.Find("TitleViewController") == null);
		Assert.Equal(Device, Root.data.mobageId);
		Assert.Equal(2, Root.data.profile.charId);
		Assert.True(Root.questTutorialFinished);
		Assert.Null(Root.popup.assetLoadingView);
		Assert.Equal(Root.data.userStatus.level.ToString(), Shell.Find("header/levelOutput").GetComponent<UILabel>().text);
	}

	[Fact]
	public void NewPlayerSignsUpAndTheNextRunKnowsThem()
	{
		Begin();
		Do("tap startButton");
		WaitFor(() => Root.navigation.currentSceneName == "RegisterScene" && Root.navigation.backButtonEnabled);
		// The back key, with no finger on the screen, asks whether to go back to the title; no gives the screen back.
		Do("key escape");
		Assert.Contains("タイトルに戻りますか？", Shell.Show());
		Do("tap AlertManager/normal/cancelButton", "wait 1");
		Do("tap playerSelect/confirmButton");
		Assert.Contains("あらしで妖刀を探す", Shell.Show());
		Do("tap AlertManager/normal/confirmButton", "wait 1");
		Assert.True(Root.alert.serial.gameObject.activeSelf);
		// Two wrong codes: each refusal takes its attempt's handlers with it and gives the code dialog back for the next.
		for (int k = 0; k < 2; k++)
		{
			Do("send serial/campaignInput set_text WRONG", "tap AlertManager/serial/submitButton", "wait 1");
			Assert.Contains("キャンペーンコードが正しくありません", Shell.Show());
			Do("tap AlertManager/normal/confirmButton", "wait 1");
			Assert.True(Root.alert.serial.gameObject.activeSelf);
			foreach (string e in new[] { "onCompleteRegisterNew", "onCancelRegisterNew" })
				Assert.Null(typeof(APIManager).GetField(e, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Root.api));
		}
		Do("tap AlertManager/serial/laterButton");
		WaitFor(() => Start.Server.State.FindPlayer(Root.data.mobageId) != null && GameObject.Find("prologue") != null);
		Assert.Equal(1, Start.Server.State.FindPlayer(Root.data.mobageId).charId);
		// Each skip moves the prologue one stage on: the title shown, the story shown, its fade ended, done.
		WaitFor(() => { Do("tap prologue"); return Root.navigation.currentSceneName == "GameScene"; });
		Assert.True(Root.tutorial.gameObject.activeSelf);

		// The game quits; the next run on this data folder signs the player in and goes on with the first tutorial.
		GameServer.Player player = Start.Server.State.FindPlayer(Root.data.mobageId);
		Begin();
		Do("tap startButton");
		WaitFor(() => Root.navigation.currentSceneName == "GameScene" && Root.tutorial.gameObject.activeSelf);
		Assert.Equal(player.userId, Start.Server.State.FindPlayer(Root.data.mobageId).userId);
		Assert.Equal(player.pockets.Count, Root.data.weaponPocketList.list.Count);
	}

	// Waits for the scene to load and appear (the navigation gives touch back) when its view controller is in the build.
	bool Loads(string scene)
	{
		string vc = scene.Replace("Scene", "ViewController");
		if (Type.GetType(vc + ", Game") == null) return false;
		WaitFor(() => Root.navigation.backButtonEnabled);
		Assert.True(GameObject.Find(vc).activeInHierarchy);
		return true;
	}

	[Fact]
	public void FooterSwitchesScenes()
	{
		BeginRegistered();
		Do("tap startButton");
		WaitFor(() => Root.navigation.currentSceneName == "QuestScene");
		Assert.True(Loads("QuestScene"), "QuestViewController is not in the build");
		string[][] hops = {
			new[] { "weaponSceneButton", "DeckScene" },
			new[] { "gachaSceneButton", "GachaScene" },
			new[] { "presentSceneButton", "PresentScene" },
			new[] { "otherSceneButton", "OthersScene" },
			new[] { "questSceneButton", "QuestScene" },
		};
		foreach (string[] hop in hops)
		{
			Do("tap " + hop[0]);
			Assert.DoesNotContain("did not land", output.ToString());
			WaitFor(() => Root.navigation.currentSceneName == hop[1]);
			Assert.True(Loads(hop[1]), hop[1] + "'s view controller is not in the build");
			Assert.Equal(Root.data.userStatus.credit.ToString("#,0"), GameObject.Find("header/creditOutput").GetComponent<UILabel>().text);
		}
	}

	[Fact]
	public void BackKeyOnTitleAsksToQuitAndCancelGivesTheButtonBack()
	{
		Begin();
		Do("key escape");
		string screen = Shell.Show();
		Assert.Contains("アプリケーション終了確認", screen);
		Assert.Contains("startButton [off]", screen);
		Do("tap AlertManager/normal/cancelButton");
		Assert.False(Root.alert.isOpened);
		Assert.Contains("startButton [on]", Shell.Show());
		Assert.False(Engine.QuitRequested);
	}

	[Fact]
	public void BackKeyOnTitleConfirmedQuitsCleanly()
	{
		Begin();
		Do("key escape", "tap AlertManager/normal/confirmButton");
		Assert.True(Engine.QuitRequested);
		Assert.Empty(Engine.Errors);
	}
}

using System;
using System.Collections.Generic;
using System.IO;
using Game.Player;
using UnityEngine;
using Xunit;

// Issue 16: the tutorials (title routing by the saved states, compose, evolution, unit art), driven by the player's commands.
[Collection("Engine")]
public class TutorialTests : IDisposable
{
	const string Device = "200000016";
	readonly string dir = Path.Combine(Path.GetTempPath(), "tutorial-tests-" + Guid.NewGuid().ToString("N"));
	readonly StringWriter output = new StringWriter();

	public void Dispose()
	{
		Start.Stop();
		Engine.Reset();
		try { Directory.Delete(dir, true); } catch (IOException) { }
	}

	static RootManager Root { get { return GameObject.Find("RootManager").GetComponent<RootManager>(); } }

	GameServer.Player Player { get { return Start.Server.State.FindPlayer(Device); } }

	void Do(params string[] lines)
	{
		foreach (string line in lines) Shell.Do(line, output);
	}

	void WaitFor(Func<bool> done, float seconds = 20f)
	{
		for (float t = 0; t < seconds && !done(); t += 0.5f) Do("wait 0.5");
		Assert.True(done(), "timed out; errors: " + string.Join("\n", Engine.Errors) + "\n" + output + "\n" + Shell.Show());
	}

	static bool Shown(string path)
	{
		GameObject go = Shell.Find(path);
		return go != null && go.activeInHierarchy;
	}

	// A device the server knows with the given tutorial states, started from the title.
	void SignIn(int flow, int compose, int evolution)
	{
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "mobage_user_id.txt"), Device);
		Start.Game(dir);
		Start.Server.State.Handle("user/register", new Dictionary<string, string> { { "mobage_id", Device }, { "char_id", "2" } });
		Player.Set("flow_tutorial_state", flow);
		Player.Set("compose_tutorial_state", compose);
		Player.Set("evolution_tutorial_state", evolution);
		Engine.Run(1.5f);
		Do("tap startButton onClickStartButton");
	}

	void CloseNews()
	{
		WaitFor(() => Root.navigation.currentSceneName == "QuestScene" && Shown("WorldMapViewController"));
		WaitFor(() => Root.popup.webView.gameObject.activeSelf);
		Do("tap webView/closeButton onClickCloseButton", "wait 1");
		if (Root.popup.loginBonusView.gameObject.activeSelf) Do("tap loginBonusView/closeButton onClickCloseButton", "wait 1");
	}

	TutorialManager Tutorial { get { return Root.tutorial; } }

	static string DialogText { get { return Shell.Find("TutorialManager/dialog/output").GetComponent<UILabel>().text; } }

	// The footer's buttons are locked while a tutorial leads: a tap on one does not land.
	void AssertFooterLocked()
	{
		foreach (string b in new[] { "questSceneButton", "weaponSceneButton", "gachaSceneButton", "presentSceneButton", "otherSceneButton" })
		{
			StringWriter said = new StringWriter();
			Shell.Do("tap " + b + " onClickGachaButton", said);
			Assert.Contains("did not land", said.ToString());
		}
	}

	[Fact]
	public void RestartAtTheQuestStepLeadsFromTheWorldMapIntoTheFirstQuest()
	{
		SignIn(3, 1, 1);
		WaitFor(() => Root.navigation.currentSceneName == "QuestScene" && Shown("TutorialManager/dialog"));
		Assert.Equal(47, Tutorial.stepId);
		Assert.False(Root.questTutorialFinished);
		Assert.Contains("始まりの小さな村", DialogText);
		Assert.Contains("まずは「始まりの小さな村」へ行って", Shell.Show());
		AssertFooterLocked();

		Do("tap dialog onClickDialog", "wait 1");
		Assert.False(Shown("TutorialManager/dialog"));
		Assert.Equal(48, Tutorial.stepId);
		Assert.True(Shown("TutorialManager/arrow13"));
		Do("tap areaGrid/area1");
		Assert.Equal(49, Tutorial.stepId);
		Assert.True(Shown("TutorialManager/arrow14"));
		Assert.False(Shown("TutorialManager/arrow13"));
		Do("tap placeGrid/place1");
		Assert.Equal(50, Tutorial.stepId);
		Assert.True(Shown("TutorialManager/arrow15"));
		Do("tap questGrid/quest1");
		Assert.Equal(51, Tutorial.stepId);
		Assert.True(Shown("TutorialManager/arrow16"));
		Do("tap AreaMapViewController/startButton", "wait 1");
		Assert.Equal(52, Tutorial.stepId);
		Assert.Contains("チュートリアルは終了です", DialogText);
		Assert.Equal("QuestScene", Root.navigation.currentSceneName);
		Assert.Null(Player.quest);

		Do("tap dialog onClickDialog");
		Assert.True(Root.questTutorialFinished);
		WaitFor(() => Root.navigation.currentSceneName == "GameScene");
		Assert.Equal(1, Root.data.questStartData.id);
		Assert.NotNull(Player.quest);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void RestartBeforeTheFirstBattleIsWonOpensItAgainUnderTheTutorial()
	{
		SignIn(0, 0, 0);
		WaitFor(() => Root.navigation.currentSceneName == "GameScene" && Shown("TutorialManager/dialog"));
		Assert.False(Root.questTutorialFinished);
		Assert.Equal(0, Tutorial.stepId);
		Assert.Equal("チュートリアル", Root.data.questStartData.name);
		Assert.StartsWith("「妖刀 あらしとふぶき」の世界へようこそ", DialogText);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void RestartAtTheGachaStepOpensTheGachaWithTheFooterLocked()
	{
		SignIn(1, 1, 1);
		WaitFor(() => Root.navigation.currentSceneName == "GachaScene" && Shown("GachaViewController"));
		Assert.False(Root.questTutorialFinished);
		Assert.Equal(33, Tutorial.stepId);
		Assert.Null(Root.data.questStartData);
		Assert.Single(Root.data.gachaAwardWeaponDataList);
		AssertFooterLocked();
		Assert.Empty(Engine.Errors);
	}

	static bool PuzzlePaused
	{
		get
		{
			GameManager gm = GameObject.Find("GameManagerObject").GetComponent<GameManager>();
			return (bool)typeof(GameManager).GetField("isPaused", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(gm);
		}
	}

	// The unit-art tutorial shows on the first start of quest 1, pausing the puzzle until it is closed, and never
	// again once prefs remember it, across a restart.
	[Fact]
	public void UnitArtTutorialShowsOnceAndPrefsRememberIt()
	{
		SignIn(4, 1, 1);
		CloseNews();
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt(PrefsKey.UNIT_ART_TUTORIAL_CLEARED_KEY));
		Do("tap areaGrid/area1", "tap placeGrid/place1", "tap questGrid/quest1", "tap AreaMapViewController/startButton");
		WaitFor(() => Root.popup.unitArtTutorial != null && Root.popup.unitArtTutorial.gameObject.activeInHierarchy);
		Assert.True(PuzzlePaused);
		Do("wait 1");
		Do("tap unitArtTutorial/closeButton onClickCloseButton", "wait 1");
		Assert.Null(Root.popup.unitArtTutorial);
		Assert.False(PuzzlePaused);
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt(PrefsKey.UNIT_ART_TUTORIAL_CLEARED_KEY));

		SignIn(4, 1, 1);
		CloseNews();
		Assert.Null(Root.popup.unitArtTutorial);
		Do("tap areaGrid/area1", "tap placeGrid/place1", "tap questGrid/quest1", "tap AreaMapViewController/startButton");
		WaitFor(() => Root.navigation.currentSceneName == "GameScene" && Root.navigation.backButtonEnabled);
		Assert.False(PuzzlePaused);
		Assert.Empty(Engine.Errors);
	}

	// The end of the compose and evolution tutorials as the deck screen leaves them (its enhance / evolve button clears
	// the tutorial on the server, its result page moves the step on): the closing messages, then the quest screen with
	// the bonus shown once and the bonus weapon in the present box. The deck screen itself does not open yet (see the
	// report), so the test makes the deck's two calls.
	[Theory]
	[InlineData("compose", 108, 6, "精霊カード「越中住兼明」をプレゼント")]
	[InlineData("evolution", 207, 7, "精霊カード「越中住兼明（真打）」をプレゼント")]
	public void TutorialEndShowsItsMessagesThenTheQuestScreenWithTheBonusOnce(string kind, int step, int weaponId, string bonus)
	{
		bool compose = kind == "compose";
		SignIn(4, compose ? 0 : 1, compose ? 1 : 0);
		CloseNews();
		Assert.True(Shown("TutorialManager"));
		Assert.Equal(!compose, Root.composeTutorialFinished);
		Assert.Equal(compose, Root.evolutionTutorialFinished);
		Do("tap presentSceneButton onClickPresentButton");
		WaitFor(() => Root.navigation.currentSceneName == "PresentScene" && Root.navigation.backButtonEnabled);
		int presents = Player.presents.Count;

		bool cleared = false;
		if (compose) Root.api.ClearComposeTutorial(() => cleared = true);
		else Root.api.ClearEvolutionTutorial(() => cleared = true);
		WaitFor(() => cleared);
		Assert.Equal(1, Player.Get(kind + "_tutorial_state"));
		Assert.True(compose ? Root.composeTutorialFinished && Root.needToShowComposeTutorialBonus : Root.evolutionTutorialFinished && Root.needToShowEvolutionTutorialBonus);
		Assert.Equal(presents + 1, Player.presents.Count);

		Tutorial.Next(step, null);
		Tutorial.Next();
		Do("wait 1");
		Assert.Contains(compose ? "精霊の「強化合成」に成功しました" : "精霊の「進化合成」に成功しました", DialogText);
		if (compose)
		{
			Do("tap dialog onClickDialog", "wait 1");
			Assert.Contains("以上が「強化合成」の方法で御座います", DialogText);
		}
		Assert.Equal("PresentScene", Root.navigation.currentSceneName);
		Do("tap dialog onClickDialog");
		WaitFor(() => Root.navigation.currentSceneName == "QuestScene" && Root.alert.isOpened);
		Assert.Contains(bonus, Shell.Show());
		Do("tap AlertManager/normal/confirmButton onClickConfirmButton", "wait 1");
		Assert.False(Root.alert.isOpened);
		Assert.False(Root.needToShowComposeTutorialBonus || Root.needToShowEvolutionTutorialBonus);
		Assert.Equal(weaponId, Convert.ToInt32(((System.Collections.IDictionary)((System.Collections.IList)((System.Collections.IDictionary)Player.presents[presents]["attach"])["WEAPON"])[0])["weapon_id"]));

		Do("tap presentSceneButton onClickPresentButton");
		WaitFor(() => Root.navigation.currentSceneName == "PresentScene" && Root.navigation.backButtonEnabled);
		Do("tap questSceneButton onClickQuestButton");
		WaitFor(() => Root.navigation.currentSceneName == "QuestScene" && Root.navigation.backButtonEnabled);
		Do("wait 1");
		Assert.False(Root.alert.isOpened);
		Assert.Empty(Engine.Errors);
	}

	// A new player after sign-up: the first battle opens under the tutorial, whose messages come one a tap (with the
	// arrows of their steps) until the battle starts. What follows waits on the battle (see the report).
	[Fact]
	public void NewPlayerMeetsTheFirstMessagesOneATapThenTheFirstBattleStarts()
	{
		Start.Game(dir);
		Engine.Run(1.5f);
		Do("tap startButton onClickStartButton");
		WaitFor(() => Root.navigation.currentSceneName == "RegisterScene" && Root.navigation.backButtonEnabled);
		Do("tap playerSelect/confirmButton onClickConfirmButton", "tap AlertManager/normal/confirmButton onClickConfirmButton", "wait 1", "tap AlertManager/serial/cancelButton onClickCancelButton");
		WaitFor(() => GameObject.Find("prologue") != null);
		for (int k = 0; k < 20 && Root.navigation.currentSceneName != "GameScene"; k++) Do("wait 1", "tap prologue onClickSkip");
		WaitFor(() => Root.navigation.currentSceneName == "GameScene" && Shown("TutorialManager/dialog"));
		Assert.False(Root.questTutorialFinished);
		Assert.Equal(0, Start.Server.State.FindPlayer(Root.data.mobageId).Get("flow_tutorial_state"));
		Assert.Equal("チュートリアル", Root.data.questStartData.name);
		Assert.Equal(4, Root.data.questStartData.battles.Count);

		string[] starts = { "「妖刀 あらしとふぶき」の世界へようこそ", "申し遅れました", "あらし様、事件です", "あらし様です", "「画面の下半分」", "あらし様とともに戦う精霊たちのHP", "リーダーを務める" };
		int[] arrows = { -1, -1, -1, 0, -1, 1, 2 };
		for (int step = 0; step < starts.Length; step++)
		{
			Do("wait 1");
			Assert.Equal(step, Tutorial.stepId);
			Assert.StartsWith(starts[step], DialogText);
			for (int a = 0; a < 3; a++) Assert.Equal(a == arrows[step], Shown("TutorialManager/arrow" + a));
			Do("tap dialog onClickDialog");
		}
		Do("wait 1");
		Assert.False(Shown("TutorialManager/dialog"));
		Assert.Equal(7, Tutorial.stepId);
		Assert.Empty(Engine.Errors);
	}
}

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
	public void RestartAtTheGachaStepOpensTheGachaWithTheFooterLocked()
	{
		SignIn(1, 1, 1);
		WaitFor(() => Root.navigation.currentSceneName == "GachaScene" && Shown("GachaViewController"));
		Assert.False(Root.questTutorialFinished);
		Assert.Equal(31, Tutorial.stepId);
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

	[Fact]
	public void Probe()
	{
		try {
			Start.Game(dir);
			Engine.Run(1.5f);
			Do("tap startButton onClickStartButton");
			WaitFor(() => Root.navigation.currentSceneName == "RegisterScene" && Root.navigation.backButtonEnabled);
			Do("tap playerSelect/confirmButton onClickConfirmButton", "tap AlertManager/normal/confirmButton onClickConfirmButton", "wait 1", "tap AlertManager/serial/cancelButton onClickCancelButton");
			WaitFor(() => GameObject.Find("prologue") != null);
			for (int k = 0; k < 20 && Root.navigation.currentSceneName != "GameScene"; k++) Do("wait 1", "tap prologue onClickSkip");
			output.WriteLine(Root.navigation.currentSceneName);
			for (int k = 0; k < 14; k++) {
				Do("wait 2");
				output.WriteLine("STEP " + Tutorial.stepId + " dialog " + Shown("TutorialManager/dialog") + " " + (Shown("TutorialManager/dialog") ? DialogText.Substring(0, 12) : ""));
				if (Shown("TutorialManager/dialog")) Do("tap dialog onClickDialog");
			}
		} finally { File.WriteAllText("/tmp/tut/out.txt", string.Join("\n", Engine.Errors) + "\n---\n" + output + "\n---\n" + Shell.Show()); }
	}
}

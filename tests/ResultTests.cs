using System;
using System.Collections.Generic;
using System.IO;
using Game.Player;
using UnityEngine;
using Xunit;

// Issue 12: the result screen after a cleared quest, opened as BattleStateManager.ResultEnd opens it after a win.
[Collection("Engine")]
public class ResultTests : IDisposable
{
	const string Device = "200000012";
	readonly string dir = Path.Combine(Path.GetTempPath(), "result-tests-" + Guid.NewGuid().ToString("N"));
	readonly StringWriter output = new StringWriter();

	public void Dispose()
	{
		Start.Stop();
		Engine.Reset();
		try { Directory.Delete(dir, true); } catch (IOException) { }
	}

	static RootManager Root { get { return GameObject.Find("RootManager").GetComponent<RootManager>(); } }

	static GameResultViewController Result { get { return GameObject.Find("GameResultViewController").GetComponent<GameResultViewController>(); } }

	GameServer.Player Player { get { return Start.Server.State.FindPlayer(Device); } }

	void Do(params string[] lines)
	{
		foreach (string line in lines) Shell.Do(line, output);
	}

	void WaitFor(Func<bool> done, float seconds = 30f)
	{
		for (float t = 0; t < seconds && !done(); t += 0.5f) Do("wait 0.5");
		Assert.True(done(), "timed out; errors: " + string.Join("\n", Engine.Errors) + "\n" + output);
	}

	static bool Shown(string path)
	{
		GameObject go = Shell.Find(path);
		return go != null && go.activeInHierarchy;
	}

	static string Text(string path)
	{
		return Shell.Find(path).GetComponent<UILabel>().text;
	}

	// Signs in past the tutorials with exp already earned, starts quest 1 (its bronze box dropped by the enemy at
	// dropIndex of the second battle), wins it with the given skill counts and opens the result as the battle does.
	void WinQuest1(int exp, int dropIndex, int great = 0, int good = 0, int finish = 0)
	{
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "mobage_user_id.txt"), Device);
		Start.Game(dir);
		Start.Server.State.Handle("user/register", new Dictionary<string, string> { { "mobage_id", Device }, { "char_id", "2" } });
		Player.Set("flow_tutorial_state", 4);
		Player.Set("compose_tutorial_state", 1);
		Player.Set("evolution_tutorial_state", 1);
		Player.Set("exp", exp);
		Engine.Run(1.5f);
		Do("tap startButton onClickStartButton");
		WaitFor(() => Root.navigation.currentSceneName == "QuestScene" && Shown("WorldMapViewController"));
		WaitFor(() => Root.popup.webView.gameObject.activeSelf);
		Do("tap webView/closeButton onClickCloseButton", "wait 1");
		if (Root.popup.loginBonusView.gameObject.activeSelf) Do("tap loginBonusView/closeButton onClickCloseButton", "wait 1");

		bool started = false;
		Root.api.onCompleteLoadQuestStartData += () => started = true;
		Root.api.LoadQuestStartData(1, 1, 1);
		WaitFor(() => started);
		((List<object>)Player.quest["drop_enemy_indices"])[1] = dropIndex;
		Root.data.questStatusData.isCleared = true;
		Root.data.questStatusData.skillGreatCount = great;
		Root.data.questStatusData.skillGoodCount = good;
		Root.data.questStatusData.skillFinishCount = finish;
		Root.navigation.PushViewController("GameResultScene");
		WaitFor(() => Root.data.questAwardsData != null && Shown("GameResultViewController"));
	}

	[Fact]
	public void ExpCountsUpIntoTheBarWithALevelUp()
	{
		WinQuest1(80, 0);
		WaitFor(() => Text("getexpnum_obj") == "50");
		Console.WriteLine(Shell.Show());
	}
}

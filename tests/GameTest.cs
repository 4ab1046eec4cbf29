using System;
using System.Collections.Generic;
using System.IO;
using Game.Player;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so tests that drive it must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the tests that start the game share: its data dir, the player's commands, a device the server knows.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dir;
	protected readonly string Device;
	protected readonly StringWriter output = new StringWriter();
	readonly float wait;

	protected GameTest(string name, string device = null, float wait = 20f)
	{
		dir = Path.Combine(Path.GetTempPath(), name + "-" + Guid.NewGuid().ToString("N"));
		Device = device;
		this.wait = wait;
	}

	public virtual void Dispose()
	{
		Start.Stop();
		Engine.Reset();
		// The per-frame callbacks sit in EnterFrameController's static registry, which outlives a run: a game
		// ends with its process, these tests start many in one, so what a run left pending goes with it.
		foreach (string field in new[] { "dictfunc", "dictremoval" })
			((Dictionary<System.Action, System.Action>)typeof(EnterFrameController).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
		try { Directory.Delete(dir, true); } catch (IOException) { }
	}

	protected static RootManager Root { get { return GameObject.Find("RootManager").GetComponent<RootManager>(); } }

	protected GameServer.Player Player { get { return Start.Server.State.FindPlayer(Device); } }

	protected void Do(params string[] lines)
	{
		foreach (string line in lines) Shell.Do(line, output);
	}

	protected void WaitFor(Func<bool> done, float? seconds = null)
	{
		for (float t = 0; t < (seconds ?? wait) && !done(); t += 0.5f) Do("wait 0.5");
		if (done()) return;
		string scene = GameObject.Find("RootManager") == null || Root.navigation == null ? "" : " in " + Root.navigation.currentSceneName;
		Assert.Fail("timed out" + scene + "; errors: " + string.Join("\n", Engine.Errors) + "\n" + output + "\n" + Shell.Show());
	}

	protected static bool Shown(string path)
	{
		GameObject go = Shell.Find(path);
		return go != null && go.activeInHierarchy;
	}

	protected static string Text(string path)
	{
		return Shell.Find(path).GetComponent<UILabel>().text;
	}

	// The game started on a device the server knows, at these steps of the tutorials (past them by default).
	protected void Register(int flow = 4, int compose = 1, int evolution = 1)
	{
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "mobage_user_id.txt"), Device);
		Start.Game(dir);
		Start.Server.State.Handle("user/register", new Dictionary<string, string> { { "mobage_id", Device }, { "char_id", "2" } });
		Player.Set("flow_tutorial_state", flow);
		Player.Set("compose_tutorial_state", compose);
		Player.Set("evolution_tutorial_state", evolution);
	}

	// Such a device signed in from the title onto the world map; the news and the login bonus are closed unless
	// asked to stay.
	protected void SignIn(bool closePopups = true, Action<GameServer.Player> setUp = null)
	{
		Register();
		if (setUp != null) setUp(Player);
		Engine.Run(1.5f);
		Do("tap startButton");
		if (closePopups) CloseNews();
		else WaitFor(() => Root.navigation.currentSceneName == "QuestScene" && Shown("WorldMapViewController"));
	}

	// Once the start is tapped: on the world map, the news closed, and the login bonus when the server gives one.
	protected void CloseNews()
	{
		WaitFor(() => Root.navigation.currentSceneName == "QuestScene" && Shown("WorldMapViewController"));
		WaitFor(() => Root.popup.webView.gameObject.activeSelf);
		Do("tap webView/closeButton", "wait 1");
		if (Root.popup.loginBonusView.gameObject.activeSelf) Do("tap loginBonusView/closeButton", "wait 1");
	}

	// From the quest screen: quest 1 of area 1 started, and the unit art tutorial it shows first closed.
	protected void StartQuest1()
	{
		Do("tap areaGrid/area1");
		WaitFor(() => Shown("placeGrid/place1"));
		Do("tap placeGrid/place1", "tap questGrid/quest1", "tap AreaMapViewController/startButton");
		WaitFor(() => Shown("unitArtTutorial/closeButton"), 30f);
		Do("tap unitArtTutorial/closeButton", "wait 1");
	}

	// The battle: its board, its parameters and the quest's status.
	protected static GameManager Board { get { GameObject o = GameObject.Find("GameManagerObject"); return o == null ? null : o.GetComponent<GameManager>(); } }
	protected static BattleParamManager Param { get { return GameObject.Find("UI Root (2D)Battle").GetComponent<BattleParamManager>(); } }
	protected static QuestStatusData Status { get { return Root.data.questStatusData; } }

	// The screen points of a path of coins, as "X Y X Y ...".
	protected static string Points(List<BlockData> path)
	{
		List<string> points = new List<string>();
		foreach (BlockData d in path)
		{
			Vector3 p = Board.Cam2.WorldToScreenPoint(d.block.transform.position);
			points.Add((int)Math.Round(p.x) + " " + (int)Math.Round(p.y));
		}
		return string.Join(" ", points);
	}

	// Extends the path over adjacent coins of its kind (diagonals count) until it has length coins.
	protected static bool Grow(GameManager gm, List<BlockData> path, int length)
	{
		if (path.Count == length) return true;
		BlockData last = path[path.Count - 1];
		for (int di = -1; di <= 1; di++)
			for (int dj = -1; dj <= 1; dj++)
			{
				int i = last.index_i + di, j = last.index_j + dj;
				if (i < 0 || j < 0 || i >= GameManager.WIDTH || j >= GameManager.HEIGHT) continue;
				BlockData d = gm.blocks[i, j];
				if (path.Contains(d) || d.block.get_dropnum() != last.block.get_dropnum()) continue;
				path.Add(d);
				if (Grow(gm, path, length)) return true;
				path.RemoveAt(path.Count - 1);
			}
		return false;
	}

	protected static int CoinsOnBoard()
	{
		int n = 0;
		foreach (BlockData d in Board.blocks) if (d != null && d.block != null) n++;
		return n;
	}
}

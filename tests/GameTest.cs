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
		Assert.True(done(), "timed out; errors: " + string.Join("\n", Engine.Errors) + "\n" + output);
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

	// The game started on a device the server knows, at this step of the flow tutorial and past the others.
	protected void Register(int flow = 4)
	{
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "mobage_user_id.txt"), Device);
		Start.Game(dir);
		Start.Server.State.Handle("user/register", new Dictionary<string, string> { { "mobage_id", Device }, { "char_id", "2" } });
		Player.Set("flow_tutorial_state", flow);
		Player.Set("compose_tutorial_state", 1);
		Player.Set("evolution_tutorial_state", 1);
	}

	// Such a device signed in from the title onto the world map; the news and the login bonus (when the server
	// gives one) are closed unless asked to stay.
	protected void SignIn(bool closePopups = true, Action<GameServer.Player> setUp = null)
	{
		Register();
		if (setUp != null) setUp(Player);
		Engine.Run(1.5f);
		Do("tap startButton onClickStartButton");
		WaitFor(() => Root.navigation.currentSceneName == "QuestScene" && Shown("WorldMapViewController"));
		if (!closePopups) return;
		WaitFor(() => Root.popup.webView.gameObject.activeSelf);
		Do("tap webView/closeButton onClickCloseButton", "wait 1");
		if (Root.popup.loginBonusView.gameObject.activeSelf) Do("tap loginBonusView/closeButton onClickCloseButton", "wait 1");
	}
}

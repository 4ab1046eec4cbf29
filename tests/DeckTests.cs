using System;
using System.Collections.Generic;
using System.IO;
using Game.Player;
using UnityEngine;
using Xunit;

// Issue 13: the deck screen (weapons, formation, enhance, evolve, sell, encyclopedia, pockets), driven by the player's commands.
[Collection("Engine")]
public class DeckTests : IDisposable
{
	const string Device = "200000013";
	readonly string dir = Path.Combine(Path.GetTempPath(), "deck-tests-" + Guid.NewGuid().ToString("N"));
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
		Assert.True(done(), "timed out; errors: " + string.Join("\n", Engine.Errors) + "\n" + output);
	}

	static bool Shown(string path)
	{
		GameObject go = Shell.Find(path);
		return go != null && go.activeInHierarchy;
	}

	// A device the server knows, past the tutorials, signed in from the title, then the footer's weapon button.
	void OpenDeck(Action<GameServer.Player> setUp = null)
	{
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "mobage_user_id.txt"), Device);
		Start.Game(dir);
		Start.Server.State.Handle("user/register", new Dictionary<string, string> { { "mobage_id", Device }, { "char_id", "2" } });
		Player.Set("flow_tutorial_state", 4);
		Player.Set("compose_tutorial_state", 1);
		Player.Set("evolution_tutorial_state", 1);
		if (setUp != null) setUp(Player);
		Engine.Run(1.5f);
		Do("tap startButton onClickStartButton");
		WaitFor(() => Root.navigation.currentSceneName == "QuestScene" && Shown("WorldMapViewController"));
		WaitFor(() => Root.popup.webView.gameObject.activeSelf);
		Do("tap webView/closeButton onClickCloseButton", "wait 1");
		if (Root.popup.loginBonusView.gameObject.activeSelf) Do("tap loginBonusView/closeButton onClickCloseButton", "wait 1");
		Do("tap weaponSceneButton onClickWeaponButton");
		WaitFor(() => Root.navigation.currentSceneName == "DeckScene" && Shown("homeview/btn2"));
	}

	[Fact]
	public void Probe()
	{
		StringWriter so = new StringWriter(); Console.SetOut(so);
		try { OpenDeck(); if (File.Exists("/tmp/deck-run/cmds.txt")) foreach (string l in File.ReadAllLines("/tmp/deck-run/cmds.txt")) { if (l == "show") output.WriteLine(Shell.Show()); else if (l == "dbg") output.WriteLine("useTouch=" + Root.alert.uicamera.useTouch + " back=" + Root.navigation.backButtonEnabled + " floating=" + DeckViewController.instance.isFloatingNum + " page=" + DeckViewController.instance.currentpagenum); else if (l == "b1") { GameObject g = Shell.Find("homeview/btn1"); for (Transform t = g.transform; t != null; t = t.parent) output.WriteLine(t.name + " self=" + t.gameObject.activeSelf + " h=" + t.gameObject.activeInHierarchy); } else if (l == "cams") { foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(UICamera))) { UICamera c = (UICamera)o; output.WriteLine(c.name + "/" + c.transform.parent?.name + " touch=" + c.useTouch + " en=" + c.enabled); } } else Do(l); } } finally { File.WriteAllText("/tmp/deck-run/out.txt", string.Join("\n", Engine.Errors) + "\n---\n" + output + "\n---\n" + Shell.Show() + "\n---STDOUT\n" + so); }
	}
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Game.Player;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

// Issue 15: the present box and the options screen, driven by the player's commands.
[Collection("Engine")]
public class PresentTests : IDisposable
{
	const string Device = "200000015";
	readonly string dir = Path.Combine(Path.GetTempPath(), "present-tests-" + Guid.NewGuid().ToString("N"));
	readonly StringWriter output = new StringWriter();
	readonly ITestOutputHelper log;

	public PresentTests(ITestOutputHelper log) { this.log = log; }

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

	// A device the server already knows, past the tutorials (the title routes it to QuestScene).
	void Begin()
	{
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "mobage_user_id.txt"), Device);
		Start.Game(dir);
		Start.Server.State.Handle("user/register", new Dictionary<string, string> { { "mobage_id", Device }, { "char_id", "2" } });
		Player.Set("flow_tutorial_state", 4);
		Player.Set("compose_tutorial_state", 1);
		Player.Set("evolution_tutorial_state", 1);
	}

	// Signs in from the title, then opens the scene with its footer button.
	void Open(string button, string method, string scene)
	{
		if (Start.Server == null) Begin();
		Engine.Run(1.5f);
		Do("tap startButton onClickStartButton");
		WaitFor(() => Root.navigation.currentSceneName == "QuestScene");
		Do("wait 3");
		Do("tap " + button + " " + method);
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

	static string Text(string path) { return Shell.Find(path).GetComponent<UILabel>().text; }

	//[Fact]
	public void Probe()
	{
		Open("presentSceneButton", "onClickPresentButton", "PresentScene");
		Do("wait 1");
		log.WriteLine(Shell.Show());
		log.WriteLine(string.Join("\n", Engine.Errors));
		log.WriteLine(output.ToString());
	}

	// The box lists the presents, newest first, each with its sender, shortened message and icon.
	[Fact]
	public void BoxListsPresentsWithTheirMessages()
	{
		Begin();
		Give("debug/increment", "kind", "credit", "value", "1000");
		Give("serial/send", "type", "preregist", "code", "PREREG0001");
		Open("presentSceneButton", "onClickPresentButton", "PresentScene");
		Assert.Equal(3, Box.strips.Count);
		Assert.Equal(new[] { "事前登録の特典です。", "デバッグ用の追加です。", "ようこそ！はじめての方へのプレゼントです。" }, Box.strips.Select(x => x.data.message).ToArray());
		string screen = Shell.Show();
		Assert.Contains("label_title \"ようこそ！はじめての...\"", screen);
		Assert.Contains("label_sender \"運営より\"", screen);
		Assert.Contains("image_icon <iconimage_credit>", screen);
		Assert.Contains("image_icon <iconimage_box>", screen);
		Assert.Contains("btn_present_uketori [on]", screen);
		Do("tap gridroot/prefab_strip(Clone) OnClickStrip");
		Assert.Equal("事前登録の特典です。", Text("PresentViewController/float_pst/label_message"));
		Assert.Equal("運営より", Text("PresentViewController/float_pst/label_title"));
	}

	// Receiving a credit present adds it to the header's figure and takes it out of the box and the server.
	[Fact]
	public void ReceivingAddsThePresentAndRemovesIt()
	{
		Begin();
		Give("debug/increment", "kind", "credit", "value", "1000");
		Open("presentSceneButton", "onClickPresentButton", "PresentScene");
		Assert.Equal("3,000", Text("header/creditOutput"));
		Do("tap gridroot/prefab_strip(Clone) OnClickStrip", "tap PresentViewController/float_pst/btn_receive OnClickReceive");
		WaitFor(() => Root.alert.isOpened && Box.strips.Count == 1);
		Assert.Contains("プレゼントをうけとりました。", Shell.Show());
		Do("tap AlertManager/normal/confirmButton onClickConfirmButton");
		Assert.False(Root.alert.isOpened);
		Assert.Equal(4000, Player.Get("credit"));
		Assert.Single(Player.presents);
		Assert.Equal("4,000", Text("header/creditOutput"));
		Assert.Equal("ようこそ！はじめての方へのプレゼントです。", Box.strips[0].data.message);
	}

	// A weapon present goes to the player's weapons, unless the pockets are full: then the server refuses,
	// its message is shown, and the present stays.
	[Fact]
	public void WeaponPresentFillsAPocketAndFullPocketsRefuse()
	{
		Begin();
		Player.Set("max_weapon_pocket", Player.pockets.Count);
		Open("presentSceneButton", "onClickPresentButton", "PresentScene");
		int pockets = Root.data.weaponPocketList.list.Count;
		Do("tap gridroot/prefab_strip(Clone) OnClickStrip", "tap PresentViewController/float_pst/btn_receive OnClickReceive");
		WaitFor(() => Root.alert.isOpened);
		Assert.Contains("精霊の所持数が上限に達しているため、受け取れません。", Shell.Show());
		Do("tap AlertManager/normal/confirmButton onClickConfirmButton");
		Assert.Single(Box.strips);
		Assert.Single(Player.presents);
		Assert.Equal(pockets, Root.data.weaponPocketList.list.Count);

		Player.Set("max_weapon_pocket", 30);
		Do("tap gridroot/prefab_strip(Clone) OnClickStrip", "tap PresentViewController/float_pst/btn_receive OnClickReceive");
		WaitFor(() => Root.alert.isOpened && Box.strips.Count == 0);
		Do("tap AlertManager/normal/confirmButton onClickConfirmButton");
		Assert.Equal(pockets + 1, Root.data.weaponPocketList.list.Count);
		Assert.Equal(6, Root.data.weaponPocketList.list.Last().weaponId);
		Assert.Equal(500, Root.data.userStatus.gachaPoint);
	}

	[Fact]
	public void BackReturnsToTheQuestScreen()
	{
		Open("presentSceneButton", "onClickPresentButton", "PresentScene");
		Do("key escape");
		WaitFor(() => Root.navigation.currentSceneName == "QuestScene" && Root.navigation.backButtonEnabled);
	}
}

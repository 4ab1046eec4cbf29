using System;
using Game.Player;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

[Collection("Engine")]
public class ZzBs2Scratch : IDisposable
{
	readonly ITestOutputHelper log;
	readonly BattleSpecialTests t = new BattleSpecialTests();
	public ZzBs2Scratch(ITestOutputHelper l) { log = l; }
	public void Dispose() { t.Dispose(); }

	[Fact]
	public void Explore()
	{
		t.StartQuestPublic();
		QuestStatusData s = GameObject.Find("RootManager").GetComponent<RootManager>().data.questStatusData;
		s.zanPoint = s.totsuPoint = s.saiPoint = s.gekiPoint = 99;
		t.DoPublic("tap PanelBattle/samurai OnPressPlayer", "wait 1");
		log.WriteLine("ERRORS:\n" + string.Join("\n----\n", Engine.Errors));
		log.WriteLine(Shell.Show(Shell.Find("UnitArtComponent")));
	}
}

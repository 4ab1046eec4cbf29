using System;
using System.Collections.Generic;
using System.IO;
using Game.Player;
using UnityEngine;
using Xunit;

// Issue 10: the puzzle battle (GameScene), started from the quest screen and played with the player's drags.
[Collection("Engine")]
public class BattleTests : IDisposable
{
	const string Device = "200000010";
	readonly string dir = Path.Combine(Path.GetTempPath(), "battle-tests-" + Guid.NewGuid().ToString("N"));
	readonly StringWriter output = new StringWriter();

	public void Dispose()
	{
		Start.Stop();
		Engine.Reset();
		try { Directory.Delete(dir, true); } catch (IOException) { }
	}

	static RootManager Root { get { return GameObject.Find("RootManager").GetComponent<RootManager>(); } }
	static GameManager Board { get { GameObject o = GameObject.Find("GameManagerObject"); return o == null ? null : o.GetComponent<GameManager>(); } }
	static BattleParamManager Param { get { return GameObject.Find("UI Root (2D)Battle").GetComponent<BattleParamManager>(); } }
	static QuestStatusData Status { get { return Root.data.questStatusData; } }
	GameServer.Player Player { get { return Start.Server.State.FindPlayer(Device); } }

	void Do(params string[] lines)
	{
		foreach (string line in lines) Shell.Do(line, output);
	}

	void WaitFor(Func<bool> done, float seconds = 20f)
	{
		for (float t = 0; t < seconds && !done(); t += 0.5f) Do("wait 0.5");
		Assert.True(done(), "timed out in " + Root.navigation.currentSceneName + "; errors: " + string.Join("\n", Engine.Errors) + "\n" + output + Shell.Show());
	}

	static bool Shown(string path)
	{
		GameObject go = Shell.Find(path);
		return go != null && go.activeInHierarchy;
	}

	// A device past the tutorials signs in from the title, opens quest 1 on the map and starts it; the unit art
	// tutorial that quest 1 shows first is closed.
	void StartQuest()
	{
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "mobage_user_id.txt"), Device);
		Start.Game(dir);
		Start.Server.State.Handle("user/register", new Dictionary<string, string> { { "mobage_id", Device }, { "char_id", "2" } });
		Player.Set("flow_tutorial_state", 4);
		Player.Set("compose_tutorial_state", 1);
		Player.Set("evolution_tutorial_state", 1);
		Engine.Run(1.5f);
		Do("tap startButton onClickStartButton");
		WaitFor(() => Root.navigation.currentSceneName == "QuestScene" && Shown("WorldMapViewController"));
		WaitFor(() => Root.popup.webView.gameObject.activeSelf);
		Do("tap webView/closeButton onClickCloseButton", "wait 1");
		if (Root.popup.loginBonusView.gameObject.activeSelf) Do("tap loginBonusView/closeButton onClickCloseButton", "wait 1");
		Do("tap areaGrid/area1");
		WaitFor(() => Shown("placeGrid/place1"));
		Do("tap placeGrid/place1", "tap questGrid/quest1", "tap AreaMapViewController/startButton");
		WaitFor(() => Shown("unitArtTutorial/closeButton"), 30f);
		Do("tap unitArtTutorial/closeButton onClickCloseButton", "wait 1");
		Assert.Empty(Engine.Errors);
	}

	// The screen points of a path over adjacent coins of one kind (the first found, row by row), as "X Y X Y ...".
	static string Chain(int length = 3)
	{
		GameManager gm = Board;
		for (int j = 0; j < GameManager.HEIGHT; j++)
			for (int i = 0; i < GameManager.WIDTH; i++)
			{
				List<BlockData> path = new List<BlockData> { gm.blocks[i, j] };
				if (Grow(gm, path, length)) return Points(path);
			}
		return null;
	}

	static string Points(List<BlockData> path)
	{
		List<string> points = new List<string>();
		foreach (BlockData d in path)
		{
			Vector3 p = Board.Cam2.WorldToScreenPoint(d.block.transform.position);
			points.Add((int)Math.Round(p.x) + " " + (int)Math.Round(p.y));
		}
		return string.Join(" ", points);
	}

	static bool Grow(GameManager gm, List<BlockData> path, int length)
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

	static int CoinsOnBoard()
	{
		int n = 0;
		foreach (BlockData d in Board.blocks) if (d != null && d.block != null) n++;
		return n;
	}

	// Plays turns (a chain each, then the turn runs out) until done holds.
	void PlayUntil(Func<bool> done, int turns = 40)
	{
		for (int n = 0; n < turns && !done(); n++)
		{
			WaitFor(() => done() || (Board != null && !Board.isLock && !Board.isWaitingNextTurnCall), 30f);
			if (done()) break;
			string chain = Chain();
			Assert.NotNull(chain);
			Do("drag " + chain);
			WaitFor(() => done() || Board == null || Board.isLock, 30f);
		}
		Assert.True(done(), "not reached; errors: " + string.Join("\n", Engine.Errors));
	}

	[Fact]
	public void QuestStartOpensGameSceneWithEnemiesLifeBarsAndBoard()
	{
		StartQuest();
		Assert.Equal("GameScene", Root.navigation.currentSceneName);
		string screen = Shell.Show();
		Assert.Contains("bg1_1 <bg1>", screen);							// the background of the quest's bg bundle
		Assert.Contains("zako_0 <zako1>", screen);						// the first battle's one enemy, from its atlas
		Assert.Contains("label_name \"小鬼\"", screen);					// its life bar
		Assert.Equal(Status.totalHp, Param.lifeBarController.GetLifeValue());	// the party's life bar, full
		Assert.Equal(1, Param.enemyManager.enemySum);
		Assert.Equal(300, Param.enemyManager.enemyLifeBarControllers[0].GetLifeValue());
		Assert.Equal(GameManager.WIDTH * GameManager.HEIGHT, CoinsOnBoard());
		Assert.False(Board.isLock);
	}

	[Fact]
	public void DragChainsCoinsTheAttackHitsTheBoardRefillsAndTheEnemyActsOnItsTurn()
	{
		StartQuest();
		int enemyHp = Status.enemies[0].hp;
		int turn = Status.enemies[0].turn;
		Do("drag " + Chain());
		Assert.Single(Param.comboActions);
		ComboAction combo = Param.comboActions[0];
		Assert.Equal(3, combo.dropCount);
		WaitFor(() => Status.enemies[0].hp < enemyHp);
		int expected = BattleFormula.CalcAttack(0, Param.comboActions, Param.questEnemies[0], Status.enemies[0]);
		Assert.Equal(expected, Param.attack);
		Assert.Equal(enemyHp - expected, Status.enemies[0].hp);
		Assert.Equal(Status.enemies[0].hp, Param.enemyManager.enemyLifeBarControllers[0].GetLifeValue());
		// The used coins fell away and new ones filled the board.
		WaitFor(() => CoinsOnBoard() == GameManager.WIDTH * GameManager.HEIGHT);
		foreach (BlockData d in Board.blocks) Assert.True(d.block.gameObject.activeSelf || d.step != BlockData.STEP.IDLE);

		// The turn runs out: the enemy's counter moves; when it reaches zero the enemy strikes the party.
		WaitFor(() => Status.enemies[0].turn == turn - 1 && !Board.isLock, 30f);
		int partyHp = Status.hp;
		PlayUntil(() => Status.hp < partyHp);
		Assert.Equal(partyHp - BattleFormula.CalcDamage(Param.questEnemies[0], Status.enemies[0]), Status.hp);
		Assert.Equal(Status.hp, Param.lifeBarController.GetLifeValue());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BeatenEnemiesLeadToTheNextBattleAndTheLastOneWinsTheQuest()
	{
		StartQuest();
		PlayUntil(() => Status.battleCount == 2 && Param.enemyManager.enemySum == 2);
		Assert.Equal(2, Root.data.questStartData.battles[1].enemies.Count);
		WaitFor(() => Shell.Show().Contains("label_name \"河童\""));		// the second battle's enemies and life bars
		PlayUntil(() => Root.alert.isOpened);
		Assert.True(Status.isCleared);
		Assert.Equal(Root.alert.tips, Root.alert.current);
		Do("tap AlertManager/tips/confirmButton onClickConfirmButton");
		WaitFor(() => Root.navigation.currentSceneName == "GameResultScene" && Root.data.questAwardsData != null, 40f);
		Assert.Equal(1, Root.data.questAwardsData.result);
		Assert.Equal('1', Player.cleared[1]);
		Assert.Null(GameObject.Find("GameManagerObject"));
	}

	[Fact]
	public void PartyAtZeroLosesOffersAContinueAndDecliningEndsTheQuestAsLost()
	{
		StartQuest();
		// A party with one life left (as after earlier blows): the enemy's next strike beats it.
		Param.lifeBarController.SetLifeValue(1);
		Status.hp = 1;
		PlayUntil(() => Root.alert.isOpened);
		Assert.Equal(0, Status.hp);
		Assert.True(Param.samuraiController.isDie);
		Assert.Contains("コンティニュー", Shell.Show(Shell.Find("AlertManager")));
		Do("tap AlertManager/normal/cancelButton onClickCancelButton", "wait 1");
		Assert.Contains("本当にあきらめますか", Shell.Show(Shell.Find("AlertManager")));
		Do("tap AlertManager/normal/confirmButton onClickConfirmButton", "wait 1");
		Assert.Equal(Root.alert.tips, Root.alert.current);
		Do("tap AlertManager/tips/confirmButton onClickConfirmButton");
		WaitFor(() => Root.navigation.currentSceneName == "QuestScene" && Shown("QuestViewController"), 40f);
		Assert.Null(Player.quest);							// the server took the quest's end
		Assert.Equal('0', Player.cleared[1]);
		Assert.True(string.IsNullOrEmpty(Status.puzzleTable));	// nothing left to resume
		Assert.Null(GameObject.Find("GameManagerObject"));
	}

	[Fact]
	public void MenuOpensWithTheQuestAndDeckClosesAndRetireEndsTheQuestAsLost()
	{
		StartQuest();
		WaitFor(() => Param.stateManager.isActiveBattle);
		Assert.False(Shown("float_menu"));
		Do("tap btn_menu OnClickMenuButton");
		Assert.True(Shown("float_menu"));
		string menu = Shell.Show(Shell.Find("float_menu"));
		Assert.Contains("label_qname \"はじまりの村\"", menu);
		Assert.Contains("bc_label_bc_bc \"1\"", menu);
		Assert.Contains("bc_label_bc_base \"2\"", menu);
		Assert.Contains("label_param_hp \"" + Root.data.deckList.GetCurrentDeckData().totalHp + "\"", menu);
		Do("tap float_menu/btn_close OnClickRetireNo");
		Assert.False(Shown("float_menu"));

		// Retire: the confirmation, declined, keeps the battle; accepted, the tips and the quest ends as lost.
		Do("tap btn_menu OnClickMenuButton", "tap float_menu/btn_retire OnClickRetireYes");
		Assert.Contains("本当にあきらめますか", Shell.Show(Shell.Find("AlertManager")));
		Do("tap AlertManager/normal/cancelButton onClickCancelButton", "wait 1");
		Assert.False(Root.alert.isOpened);
		Assert.True(Shown("float_menu"));
		Do("tap float_menu/btn_retire OnClickRetireYes", "tap AlertManager/normal/confirmButton onClickConfirmButton", "wait 1");
		Assert.False(Shown("float_menu"));
		Assert.True(Board.isLock);
		Assert.Equal(Root.alert.tips, Root.alert.current);
		Do("tap AlertManager/tips/confirmButton onClickConfirmButton");
		WaitFor(() => Root.navigation.currentSceneName == "QuestScene" && Shown("QuestViewController"), 40f);
		Assert.Null(Player.quest);
		Assert.Equal('0', Player.cleared[1]);
		Assert.Empty(Engine.Errors);
	}
}

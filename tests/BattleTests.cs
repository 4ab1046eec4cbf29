using System;
using System.Collections.Generic;
using Game.Player;
using UnityEngine;
using Xunit;

// The puzzle battle (GameScene), started from the quest screen and played with the player's drags.
[Collection("Engine")]
public class BattleTests : GameTest
{
	public BattleTests() : base("battle-tests", "200000010") { }


	// A device past the tutorials signs in from the title, opens quest 1 on the map and starts it; the unit art
	// tutorial that quest 1 shows first is closed.
	void StartQuest()
	{
		SignIn();
		StartQuest1();
		Assert.Empty(Engine.Errors);
	}

	// The screen points of a path over adjacent coins of one kind (the first found, row by row), as "X Y X Y ...".
	static string Chain(int length = 3, bool heal = true)
	{
		GameManager gm = Board;
		for (int j = 0; j < GameManager.HEIGHT; j++)
			for (int i = 0; i < GameManager.WIDTH; i++)
			{
				if (!heal && gm.blocks[i, j].block.get_dropnum() == ActionType.MEI) continue;
				List<BlockData> path = new List<BlockData> { gm.blocks[i, j] };
				if (Grow(gm, path, length)) return Points(path);
			}
		return null;
	}

	// Plays turns (a chain each, then the turn runs out) until done holds.
	void PlayUntil(Func<bool> done, int turns = 40, bool heal = true)
	{
		for (int n = 0; n < turns && !done(); n++)
		{
			WaitFor(() => done() || (Board != null && !Board.isLock && !Board.isWaitingNextTurnCall), 30f);
			if (done()) break;
			string chain = Chain(3, heal);
			if (chain == null) Board.SaveBlockTableData();
			Assert.True(chain != null, "no chain on the board: " + Status.puzzleTable + " lock " + Board.isLock);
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
		Do("drag " + Chain(3, false));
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
		WaitFor(() => { foreach (BlockData d in Board.blocks) if (!d.block.gameObject.activeSelf || d.step != BlockData.STEP.IDLE) return false; return true; });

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
		Do("tap AlertManager/tips/confirmButton");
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
		PlayUntil(() => Root.alert.isOpened, 40, false);
		Assert.Equal(0, Status.hp);
		Assert.True(Param.samuraiController.isDie);
		Assert.Contains("コンティニュー", Shell.Show(Shell.Find("AlertManager")));
		Do("tap AlertManager/normal/cancelButton", "wait 1");
		Assert.Contains("本当にあきらめますか", Shell.Show(Shell.Find("AlertManager")));
		Do("tap AlertManager/normal/confirmButton", "wait 1");
		Assert.Equal(Root.alert.tips, Root.alert.current);
		Do("tap AlertManager/tips/confirmButton");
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
		Do("tap btn_menu");
		Assert.True(Shown("float_menu"));
		string menu = Shell.Show(Shell.Find("float_menu"));
		Assert.Contains("label_qname \"はじまりの村\"", menu);
		Assert.Contains("bc_label_bc_bc \"1\"", menu);
		Assert.Contains("bc_label_bc_base \"2\"", menu);
		Assert.Contains("label_param_hp \"" + Root.data.deckList.GetCurrentDeckData().totalHp + "\"", menu);
		Do("tap float_menu/btn_close");
		Assert.False(Shown("float_menu"));

		// Retire: the confirmation, declined, keeps the battle; accepted, the tips and the quest ends as lost.
		Do("tap btn_menu", "tap float_menu/btn_retire");
		Assert.Contains("本当にあきらめますか", Shell.Show(Shell.Find("AlertManager")));
		Do("tap AlertManager/normal/cancelButton", "wait 1");
		Assert.False(Root.alert.isOpened);
		Assert.True(Shown("float_menu"));
		Do("tap float_menu/btn_retire", "tap AlertManager/normal/confirmButton", "wait 1");
		Assert.False(Shown("float_menu"));
		Assert.True(Board.isLock);
		Assert.Equal(Root.alert.tips, Root.alert.current);
		Do("tap AlertManager/tips/confirmButton");
		WaitFor(() => Root.navigation.currentSceneName == "QuestScene" && Shown("QuestViewController"), 40f);
		Assert.Null(Player.quest);
		Assert.Equal('0', Player.cleared[1]);
		Assert.Empty(Engine.Errors);
	}

	// A coin at (i, j) on the screen, as the drag command takes it.
	static string At(int i, int j)
	{
		return Points(new List<BlockData> { Board.blocks[i, j] });
	}

	static ActionType Kind(int i, int j)
	{
		return Board.blocks[i, j].block.get_dropnum();
	}

	// The rules of a touch on the board: a chain needs three adjacent coins of one kind; the finger going back to
	// the coin before takes the last one off; a coin of another kind or one not beside the last is passed over.
	[Fact]
	public void ChainRules()
	{
		StartQuest();
		List<ComboAction> combos = Param.comboActions;

		// Two coins of one kind: no chain, and they stay.
		string pair = Chain(2);
		Do("drag " + pair);
		Assert.Empty(combos);
		Assert.False(Board.isTouching);
		Assert.Equal(GameManager.WIDTH * GameManager.HEIGHT, CoinsOnBoard());

		// Three, then back onto the second: two left, no chain.
		string[] three = Chain(3).Split(' ');
		Do("drag " + string.Join(" ", three) + " " + three[2] + " " + three[3]);
		Assert.Empty(combos);

		// A coin two cells away across one of another kind is not beside the last: no chain.
		string jump = null;
		for (int j = 0; j < GameManager.HEIGHT && jump == null; j++)
			for (int i = 0; i + 2 < GameManager.WIDTH && jump == null; i++)
				if (Kind(i, j) == Kind(i + 2, j) && Kind(i + 1, j) != Kind(i, j)) jump = At(i, j) + " " + At(i + 2, j);
		Assert.NotNull(jump);
		Do("drag " + jump);
		Assert.Empty(combos);

		// Three of a kind and on to a coin of another kind: the chain is the three.
		List<BlockData> path = null;
		BlockData other = null;
		for (int j = 0; j < GameManager.HEIGHT && other == null; j++)
			for (int i = 0; i < GameManager.WIDTH && other == null; i++)
			{
				path = new List<BlockData> { Board.blocks[i, j] };
				if (!Grow(Board, path, 3)) continue;
				BlockData last = path[2];
				for (int di = -1; di <= 1 && other == null; di++)
					for (int dj = -1; dj <= 1 && other == null; dj++)
					{
						int x = last.index_i + di, y = last.index_j + dj;
						if (x >= 0 && y >= 0 && x < GameManager.WIDTH && y < GameManager.HEIGHT && Kind(x, y) != Kind(i, j)) other = Board.blocks[x, y];
					}
			}
		Assert.NotNull(other);
		ActionType kind = path[0].block.get_dropnum();
		path.Add(other);
		Do("drag " + Points(path));
		Assert.Single(combos);
		Assert.Equal(3, combos[0].dropCount);
		Assert.Equal(kind, combos[0].comboActionType);
		Assert.Equal(1, combos[0].comboCount);
		Assert.Empty(Engine.Errors);
	}

	// BattleFormula's branches, with the signed-in player's deck.
	[Fact]
	public void BattleFormulaRules()
	{
		SignIn();
		DeckData deck = Root.data.deckList.GetCurrentDeckData();
		QuestEnemyData enemy = new QuestEnemyData() { currentAtk = 40, currentDef = 10 };
		EnemyStatusData status = new EnemyStatusData();
		ComboAction zan = new ComboAction() { comboActionType = ActionType.ZAN };
		ComboAction geki5 = new ComboAction() { comboActionType = ActionType.GEKI, dropCount = 5, isPlusNum = 1, isPlus = true };
		List<ComboAction> combos = new List<ComboAction> { zan, geki5 };

		// A chain of three strikes with the deck's attack of its kind, less half the enemy's defence.
		Assert.Equal(deck.totalZAN - 5, BattleFormula.CalcAttack(0, combos, enemy, status));
		// Each coin past three adds a quarter (a plus coin counts twice); the second chain of a turn a tenth more.
		Assert.Equal((int)(deck.totalGEKI * 1.75f * 1.1f) - 5, BattleFormula.CalcAttack(1, combos, enemy, status));
		Assert.Equal(1, BattleFormula.CalcAttack(2, combos, enemy, status));
		// An enemy's enhancement of that kind scales what it takes; nothing hits for less than 1.
		status.enhancements.Add(new EnhancementData() { attr = (int)ActionType.ZAN, ratio = 50 });
		Assert.Equal((int)(deck.totalZAN * 0.5f) - 5, BattleFormula.CalcAttack(0, combos, enemy, status));
		Assert.Equal(1, BattleFormula.CalcAttack(0, combos, new QuestEnemyData() { currentDef = 1000000 }, status));

		// Heals: a chain of mei coins, out of range nothing; five chains or more heal a tenth each at the turn's end.
		List<ComboAction> mei = new List<ComboAction> { new ComboAction() { comboActionType = ActionType.MEI, dropCount = 4 } };
		Assert.Equal((int)(deck.totalHeal * 1.25f), BattleFormula.CalcHeal(0, mei));
		Assert.Equal(0, BattleFormula.CalcHeal(1, mei));
		Assert.Equal(0, BattleFormula.AutoHeal(combos));
		List<ComboAction> five = new List<ComboAction> { zan, zan, zan, zan, zan };
		Assert.Equal(deck.totalHeal * 5 / 10, BattleFormula.AutoHeal(five));

		// An enemy's strike: its attack, scaled by its own (attr 0) enhancements, at least 1.
		Assert.Equal(40, BattleFormula.CalcDamage(enemy, new EnemyStatusData()));
		EnemyStatusData raged = new EnemyStatusData();
		raged.enhancements.Add(new EnhancementData() { attr = 0, ratio = 200 });
		Assert.Equal(80, BattleFormula.CalcDamage(enemy, raged));
		Assert.Equal(1, BattleFormula.CalcDamage(new QuestEnemyData(), new EnemyStatusData()));

		// A special attack: power plus the leader's attack at its rate, a tenth more per chain after the first.
		Assert.Equal(250, BattleFormula.CalcSkill(150, 100, 1f, 1));
		Assert.Equal(300, BattleFormula.CalcSkill(150, 100, 1f, 3));
		// Unit arts: the deck's attack of the art's kind (all four with 0) at its ratio; heal and cost of full life.
		Assert.Equal((int)(deck.totalSAI * 2f) - 5, BattleFormula.CalcUnitArtAttack(new EnhancementData() { attr = 3, ratio = 200 }, enemy, new EnemyStatusData()));
		Assert.Equal((int)((deck.totalZAN + deck.totalTOTSU + deck.totalSAI + deck.totalGEKI) * 1f) - 5, BattleFormula.CalcUnitArtAttack(new EnhancementData() { attr = 0, ratio = 100 }, enemy, new EnemyStatusData()));
		Assert.Equal(deck.totalHp * 30 / 100, BattleFormula.CalcUnitArtHeal(new EnhancementData() { ratio = 30 }));
		Assert.Equal(deck.totalHp * 10 / 100, BattleFormula.CalcUnitArtDamage(new EnhancementData() { ratio = 10 }));
	}
}

using System;
using System.Collections.Generic;
using System.IO;
using Game.Player;
using UnityEngine;
using Xunit;

// Issue 11: special attacks, chase attacks, rage, unit arts, continue and resume, played through the player.
[Collection("Engine")]
public class BattleSpecialTests : IDisposable
{
	const string Device = "200000011";
	readonly string dir = Path.Combine(Path.GetTempPath(), "battle-special-" + Guid.NewGuid().ToString("N"));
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
		Assert.True(done(), "timed out in " + Root.navigation.currentSceneName + "; errors: " + string.Join("\n", Engine.Errors) + "\n" + Shell.Show());
	}

	static bool Shown(string path)
	{
		GameObject go = Shell.Find(path);
		return go != null && go.activeInHierarchy;
	}

	void SignIn()
	{
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "mobage_user_id.txt"), Device);
		if (Start.Server == null) Start.Game(dir);
		if (Player == null) {
			Start.Server.State.Handle("user/register", new Dictionary<string, string> { { "mobage_id", Device }, { "char_id", "2" } });
			Player.Set("flow_tutorial_state", 4);
			Player.Set("compose_tutorial_state", 1);
			Player.Set("evolution_tutorial_state", 1);
		}
		Engine.Run(1.5f);
		Do("tap startButton onClickStartButton");
	}

	void StartQuest()
	{
		SignIn();
		WaitFor(() => Root.navigation.currentSceneName == "QuestScene" && Shown("WorldMapViewController"));
		WaitFor(() => Root.popup.webView.gameObject.activeSelf);
		Do("tap webView/closeButton onClickCloseButton", "wait 1");
		if (Root.popup.loginBonusView.gameObject.activeSelf) Do("tap loginBonusView/closeButton onClickCloseButton", "wait 1");
		Do("tap areaGrid/area1");
		WaitFor(() => Shown("placeGrid/place1"));
		Do("tap placeGrid/place1", "tap questGrid/quest1", "tap AreaMapViewController/startButton");
		WaitFor(() => Shown("unitArtTutorial/closeButton"), 30f);
		Do("tap unitArtTutorial/closeButton onClickCloseButton", "wait 1");
		WaitFor(() => Param.stateManager.isActiveBattle && !Board.isLock);
		Assert.Empty(Engine.Errors);
	}

	// The screen points of a path over adjacent coins of one kind (of the given kind, if any), as "X Y X Y ...".
	static string Chain(int length = 3, ActionType kind = ActionType.NONE)
	{
		GameManager gm = Board;
		for (int j = 0; j < GameManager.HEIGHT; j++)
			for (int i = 0; i < GameManager.WIDTH; i++)
			{
				if (kind != ActionType.NONE && gm.blocks[i, j].block.get_dropnum() != kind) continue;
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

	// Sets the coin at (i, j) to a kind (a test's way to make a wanted chain possible).
	static void SetCoins(ActionType kind, params int[] cells)
	{
		for (int n = 0; n < cells.Length; n += 2) Board.blocks[cells[n], cells[n + 1]].block.set_dropnum(kind);
	}

	// A chain that attacks (of no healing mei coins).
	static string AttackChain()
	{
		foreach (ActionType kind in new[] { ActionType.ZAN, ActionType.TOTSU, ActionType.SAI, ActionType.GEKI })
		{
			string chain = Chain(3, kind);
			if (chain != null) return chain;
		}
		return null;
	}

	// Plays turns (an attacking chain each, then the turn runs out) until done holds.
	void PlayUntil(Func<bool> done, int turns = 40)
	{
		for (int n = 0; n < turns && !done(); n++)
		{
			WaitFor(() => done() || (Board != null && !Board.isLock && !Board.isWaitingNextTurnCall), 30f);
			if (done()) break;
			Do("drag " + AttackChain());
			WaitFor(() => done() || Board == null || Board.isLock, 30f);
		}
		Assert.True(done(), "not reached; errors: " + string.Join("\n", Engine.Errors));
	}

	// A party with one life left: the enemy's next strike beats it and the continue is offered.
	void LoseFirstBattle()
	{
		Param.lifeBarController.SetLifeValue(1);
		Status.hp = 1;
		PlayUntil(() => Root.alert.isOpened);
		Assert.Equal(0, Status.hp);
		Assert.True(Param.samuraiController.isDie);
		Assert.Contains("コンティニュー", Shell.Show(Shell.Find("AlertManager")));
	}

	[Fact]
	public void ContinueWithATicketRestoresThePartyAndTheBattleGoesOn()
	{
		StartQuest();
		Assert.Equal(1, Root.data.userStatus.continueTicket);
		LoseFirstBattle();
		int enemyHp = Status.enemies[0].hp;
		Do("tap AlertManager/normal/confirmButton onClickConfirmButton", "wait 1");
		WaitFor(() => Shell.Show(Shell.Find("AlertManager")).Contains("体力が回復しました"));
		Assert.Equal(0, Player.Get("continue_ticket"));
		Assert.Equal(0, Root.data.userStatus.continueTicket);
		Assert.Equal(Status.totalHp, Status.hp);
		Assert.Equal(Status.totalHp, Param.lifeBarController.GetLifeValue());
		Assert.False(Param.samuraiController.isDie);
		Do("tap AlertManager/normal/confirmButton onClickConfirmButton", "wait 1");
		Assert.False(Root.alert.isOpened);
		Assert.False(Board.isLock);
		Assert.Equal(enemyHp, Status.enemies[0].hp);
		Do("drag " + AttackChain());
		WaitFor(() => Status.enemies[0].hp < enemyHp);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WithoutATicketThePurchaseIsRefusedUnpaidAndTheLosePathGoesOn()
	{
		Directory.CreateDirectory(dir);
		Start.Game(dir);
		Start.Server.State.Handle("user/register", new Dictionary<string, string> { { "mobage_id", Device }, { "char_id", "2" } });
		Player.Set("flow_tutorial_state", 4);
		Player.Set("compose_tutorial_state", 1);
		Player.Set("evolution_tutorial_state", 1);
		Player.Set("continue_ticket", 0);
		StartQuest();
		LoseFirstBattle();
		Do("tap AlertManager/normal/confirmButton onClickConfirmButton", "wait 1");
		Assert.Equal(Root.alert.purchase, Root.alert.current);
		Assert.Contains("復活の水が不足しています", Shell.Show(Shell.Find("AlertManager")));
		Do("tap AlertManager/purchase/confirmButton onClickConfirmButton");
		WaitFor(() => Root.alert.isOpened && Root.alert.current == Root.alert.normal);
		Assert.Contains("購入がキャンセルされました", Shell.Show(Shell.Find("AlertManager")));
		Do("tap AlertManager/normal/confirmButton onClickConfirmButton", "wait 1");
		// Refused: the purchase is offered again, the party stays beaten, nothing was credited.
		WaitFor(() => Root.alert.isOpened && Root.alert.current == Root.alert.purchase);
		Assert.Equal(0, Player.Get("continue_ticket"));
		Assert.Equal(0, Status.hp);
		Do("tap AlertManager/purchase/cancelButton onClickCancelButton", "wait 1");
		Assert.Contains("本当にあきらめますか", Shell.Show(Shell.Find("AlertManager")));
		Do("tap AlertManager/normal/confirmButton onClickConfirmButton", "wait 1");
		Assert.Equal(Root.alert.tips, Root.alert.current);
		Do("tap AlertManager/tips/confirmButton onClickConfirmButton");
		WaitFor(() => Root.navigation.currentSceneName == "QuestScene" && Shown("QuestViewController"), 40f);
		Assert.Null(Player.quest);
	}

	[Fact]
	public void AQuestLeftInTheMiddleResumesFromTheTitle()
	{
		StartQuest();
		int enemyHp = Status.enemies[0].hp;
		Do("drag " + AttackChain());
		WaitFor(() => Status.enemies[0].hp < enemyHp);
		WaitFor(() => Board.isLock, 30f);
		WaitFor(() => !Board.isLock && !Board.isWaitingNextTurnCall, 30f);
		string table = Status.puzzleTable;
		int hp = Status.hp, left = Status.enemies[0].hp, turn = Status.enemies[0].turn;
		Assert.False(string.IsNullOrEmpty(table));
		Assert.Equal(1, Player.Get("act_state"));

		// The game quits and starts again on the same device and data folder; the server keeps its players.
		Engine.Reset();
		Application.persistentDataPath = dir;
		Application.loadedLevelName = "RootScene";
		GameObject rootScene = SceneBuilder.BuildScene("RootScene");
		foreach (string path in Start.Hidden)
		{
			Transform t = rootScene.transform.Find(path);
			if (t != null) t.gameObject.SetActive(false);
		}
		rootScene.transform.Find("RootManager").gameObject.tag = "RootManager";
		SignIn();
		WaitFor(() => Root.navigation.currentSceneName == "GameScene" && Board != null && Param.stateManager.isActiveBattle, 40f);
		Assert.True(Status.isResume);
		Assert.Equal(table, Status.puzzleTable);
		WaitFor(() => CoinsOnBoard() == GameManager.WIDTH * GameManager.HEIGHT);
		string[] cells = table.Split(',');
		for (int n = 0; n < cells.Length; n++)
			Assert.Equal(int.Parse(cells[n].TrimEnd('+')), (int)Board.blocks[n % GameManager.WIDTH, n / GameManager.WIDTH].block.get_dropnum());
		Assert.Equal(hp, Param.lifeBarController.GetLifeValue());
		Assert.Equal(left, Status.enemies[0].hp);
		Assert.Equal(left, Param.enemyManager.enemyLifeBarControllers[0].GetLifeValue());
		Assert.Equal(turn, Status.enemies[0].turn);
		Assert.Empty(Engine.Errors);
	}

	// Every cell holds a shown coin at rest (the fallen ones landed).
	static bool Settled()
	{
		foreach (BlockData d in Board.blocks)
			if (d == null || d.block == null || !d.block.gameObject.activeSelf || d.step != BlockData.STEP.IDLE) return false;
		return true;
	}

	static int CoinsOnBoard()
	{
		int n = 0;
		foreach (BlockData d in Board.blocks) if (d != null && d.block != null) n++;
		return n;
	}

	// The special attack is the leader weapon's skill whose chain kinds the turn's chains hold: skill 1 (of weapon 1,
	// the deck's leader) wants three chains in the turn, one of them zan (command type 1: in any order).
	[Fact]
	public void TheSpecialAttackIsTheLeaderSkillTheTurnsChainsMatch()
	{
		StartQuest();
		List<SkillData> skills = Param.deckdata.leaderSkills;
		Assert.Single(skills);
		Assert.Equal(1, skills[0].id);
		GetSkill gs = Param.gs;
		Assert.Equal(1, gs.GetCombo(new[] { ActionType.TOTSU, ActionType.SAI, ActionType.ZAN }).id);
		Assert.Equal(1, gs.GetCombo(new[] { ActionType.ZAN, ActionType.ZAN, ActionType.MEI, ActionType.GEKI }).id);
		Assert.Null(gs.GetCombo(new[] { ActionType.ZAN, ActionType.TOTSU }));				// too few chains
		Assert.Null(gs.GetCombo(new[] { ActionType.TOTSU, ActionType.SAI, ActionType.GEKI }));	// no zan
		Assert.Null(gs.GetCombo(new ActionType[0]));
		Assert.Equal(1, Param.battleEffectController.ef_skills.Count);	// its effect, loaded from skill_0001
	}

	// Played: three chains in one turn, one of zan; when the turn runs out the special attack starts with its name.
	[Fact]
	public void ThreeChainsWithAZanInATurnStartTheLeadersSpecialAttack()
	{
		StartQuest();
		ThreeChainsWithAZan();
		Assert.False(Param.isHissatsuTurn);
		WaitFor(() => Param.isHissatsuTurn, 10f);
		Assert.Equal(1, Param.hissatuID);
		Assert.Equal(1, Param.aid);
		Assert.Contains("\"斬撃\"", Shell.Show());
		Assert.Empty(Engine.Errors);
	}

	void ThreeChainsWithAZan()
	{
		SetCoins(ActionType.ZAN, 0, 4, 1, 4, 2, 4);
		Do("drag " + Chain(3, ActionType.ZAN));
		for (int n = 2; n <= 3; n++)
		{
			WaitFor(Settled);
			Do("drag " + Chain());
			Assert.Equal(n, Param.comboActionTypes.Count);
		}
	}

	// The special attack plays to its hit, which deals the skill's damage (its power, the leader's attack at its
	// reflect rate, raised by the turn's chains) to the enemy; then the turn goes on.
	[Fact]
	public void TheSpecialAttackPlaysAndDealsItsDamage()
	{
		StartQuest();
		ThreeChainsWithAZan();
		WaitFor(() => Param.isHissatsuTurn, 10f);
		int before = Param.enemyManager.enemyLifeBarControllers[0].GetLifeValue();
		SkillData skill = Root.masterData.skill.GetSkillDataById(1);
		int damage = BattleFormula.CalcSkill(skill.param0, Param.deckdata.leaderAtk, skill.reflectRate, Param.comboIndex);
		Assert.True(damage > 0);
		WaitFor(() => Param.enemyManager.enemyLifeBarControllers[0].GetLifeValue() < before, 10f);
		Assert.Equal(Math.Max(0, before - damage), Param.enemyManager.enemyLifeBarControllers[0].GetLifeValue());
		Assert.Equal(before - damage, Status.enemies[0].hp);
		WaitFor(() => !Param.battleEffectController.ef_skills[0].activeSelf, 10f);
		Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
	}

	// The first enemy takes many hits before it falls (a test's way to see each strike's damage).
	static void Sturdy(int life = 100000)
	{
		Param.enemyManager.enemyLifeBarControllers[0].SetMaxLifeValue(life);
		Param.enemyManager.enemyLifeBarControllers[0].SetLifeValue(life);
		Param.enemyManager.zakoControllers[0].power = life;
		Status.enemies[0].hp = life;
	}

	// The swipe (screen x, y from the centre) that answers the chase attack's arrow, by the angle it points at, long
	// enough to be judged great; the arrow points down when not turned.
	static readonly Dictionary<int, (int x, int y)> Swipes = new Dictionary<int, (int, int)> {
		{ 0, (0, -350) }, { 135, (250, 250) }, { 90, (350, 0) }, { 180, (0, 300) },
		{ 270, (-300, 0) }, { 315, (-250, -300) }, { 225, (-250, 300) }, { 45, (250, -300) } };

	static string SwipeFor(TsuigekiManager tm)
	{
		int angle = ((int)Math.Round(tm.arrowanimation_cs.transform.rotation.eulerAngles.z) % 360 + 360) % 360;
		(int x, int y) = Swipes[angle];
		return "drag 320 560 " + (320 + x) + " " + (560 + y);
	}

	// After the special attack the chase attack is offered; a swipe along its arrow strikes again for 80% of the
	// special attack's damage (great), which counts in the quest's status.
	[Fact]
	public void AfterTheSpecialAttackASwipeAlongTheArrowStrikesAChaseAttack()
	{
		StartQuest();
		Sturdy();
		ThreeChainsWithAZan();
		WaitFor(() => Param.isHissatsuTurn, 10f);
		int before = Status.enemies[0].hp;
		WaitFor(() => Status.enemies[0].hp < before, 10f);
		int special = Param.attack, hp = Status.enemies[0].hp;
		Assert.Equal(before - special, hp);
		TsuigekiManager tm = Board.tsuigekiManager;
		WaitFor(() => tm.ui_root.activeSelf, 10f);
		Do("wait 0.5");
		Do(SwipeFor(tm));
		WaitFor(() => Status.enemies[0].hp < hp, 10f);
		Assert.Equal(1, Status.skillGreatCount);
		Assert.Equal(hp - (int)(special * 0.8), Status.enemies[0].hp);
		Assert.Equal(Status.enemies[0].hp, Param.enemyManager.enemyLifeBarControllers[0].GetLifeValue());
		WaitFor(() => !Board.isLock && !Param.isHissatsuTurn, 20f);
		Assert.False(tm.ui_root.activeSelf);
		Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
	}

	// The leader's unit art, once charged (its points gathered, its recharge turns run out): a tap on the samurai
	// opens the panel, the run button fires it; its cut-in plays with its name, the points are spent, its recharge
	// starts again and its enhancement (zan life at 150% for 3 turns) joins the quest's; then the battle goes on.
	[Fact]
	public void AChargedUnitArtFiresFromThePanelAndAddsItsEnhancement()
	{
		StartQuest();
		UnitArtData art = Root.data.weaponPocketList.GetWeaponPocketDataById(Root.data.deckList.GetCurrentDeckData().leaderWeaponPocketId).unitArtData;
		Status.zanPoint = Status.totsuPoint = Status.saiPoint = Status.gekiPoint = 10;
		Status.rechargeTurn1 = 0;
		Do("tap PanelBattle/samurai OnPressPlayer", "wait 1");
		Assert.Contains("<unitskill_skillbtn>", Shell.Show(Shell.Find("UnitArtComponent/artrunbtn")));
		Do("tap UnitArtComponent/artrunbtn onClickRunArtBtn", "wait 0.5");
		Assert.Equal(10 - art.needZanPt, Status.zanPoint);
		Assert.Equal(art.rechargeTurn, Status.rechargeTurn1);
		WaitFor(() => Status.enhancements.Exists(e => e.pocketId == art.pocketId), 10f);
		EnhancementData added = Status.enhancements.Find(e => e.pocketId == art.pocketId);
		Assert.Equal(EnhancementData.EnhancementType.ZanHp, added.type);
		Assert.Equal(150, added.ratio);
		Assert.Equal(Root.data.deckList.GetCurrentDeckData().totalZanHp * 150 / 100 + Root.data.deckList.GetCurrentDeckData().totalTotsuHp
			+ Root.data.deckList.GetCurrentDeckData().totalSaiHp + Root.data.deckList.GetCurrentDeckData().totalGekiHp, Status.totalHp);
		WaitFor(() => !Board.isLock, 10f);
		int hp = Status.enemies[0].hp;
		Do("drag " + AttackChain());
		WaitFor(() => Status.enemies[0].hp < hp);
		Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
	}

	// An art is ready only with its recharge run out and its points gathered: otherwise the run button is off.
	[Fact]
	public void AUnitArtIsOffWhileRechargingOrShortOfPoints()
	{
		StartQuest();
		string leader = Root.data.deckList.GetCurrentDeckData().leaderWeaponPocketId;
		UnitArtData art = Root.data.weaponPocketList.GetWeaponPocketDataById(leader).unitArtData;
		Assert.True(art.rechargeTurn > 0 && art.needZanPt > 0);
		Status.zanPoint = Status.totsuPoint = Status.saiPoint = Status.gekiPoint = 10;
		Status.rechargeTurn1 = 1;
		Assert.False(ArtUtil.GetActive(leader));
		Status.rechargeTurn1 = 0;
		Assert.True(ArtUtil.GetActive(leader));
		Status.zanPoint = art.needZanPt - 1;
		Assert.False(ArtUtil.GetActive(leader));
		Do("tap PanelBattle/samurai OnPressPlayer", "wait 1");
		Assert.Contains("<unitskill_skillbtn_off>", Shell.Show(Shell.Find("UnitArtComponent/artrunbtn")));
	}

	// The server's side of the continue: a ticket is spent, none left is refused.
	[Fact]
	public void AContinueSpendsATicketAndWithoutOneIsRefused()
	{
		StartQuest();
		Dictionary<string, string> none = new Dictionary<string, string> { { "mobage_id", Device } };
		Assert.Equal(1, Player.Get("continue_ticket"));
		Start.Server.State.Handle("quest/continue", none);
		Assert.Equal(0, Player.Get("continue_ticket"));
		string refused = MiniJSON.Json.Serialize(Start.Server.State.Handle("quest/continue", none));
		Assert.Contains("no_ticket", refused);
		Assert.Equal(0, Player.Get("continue_ticket"));
	}

}

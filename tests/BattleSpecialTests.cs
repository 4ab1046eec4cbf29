using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Game.Player;
using UnityEngine;
using Xunit;

// Special attacks, chase attacks, rage, unit arts, continue and resume, played through the player.
[Collection("Engine")]
public class BattleSpecialTests : GameTest
{
	public BattleSpecialTests() : base("battle-special", "200000011") { }

	// From the title: the game started and the player registered first unless a set-up or a run before did so.
	void SignIn()
	{
		if (Start.Server == null) Register();
		Engine.Run(1.5f);
		Do("tap startButton");
	}

	void StartQuest()
	{
		SignIn();
		CloseNews();
		StartQuest1();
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
	void LoseTheBattle()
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
		LoseTheBattle();
		int enemyHp = Status.enemies[0].hp;
		Do("tap AlertManager/normal/confirmButton", "wait 1");
		WaitFor(() => Shell.Show(Shell.Find("AlertManager")).Contains("体力が回復しました"));
		Assert.Equal(0, Player.Get("continue_ticket"));
		Assert.Equal(0, Root.data.userStatus.continueTicket);
		Assert.Equal(Status.totalHp, Status.hp);
		Assert.Equal(Status.totalHp, Param.lifeBarController.GetLifeValue());
		Assert.False(Param.samuraiController.isDie);
		Do("tap AlertManager/normal/confirmButton", "wait 1");
		Assert.False(Root.alert.isOpened);
		Assert.False(Board.isLock);
		Assert.Equal(enemyHp, Status.enemies[0].hp);
		Do("drag " + AttackChain());
		WaitFor(() => Status.enemies[0].hp < enemyHp);
		Assert.Empty(Engine.Errors);
	}

	// Only the leader in the deck, the subs' slots empty ("0", as the deck screen sends them): each turn's unit-art
	// check passes them over, so the quest goes on to its second battle, and a continue there restores the party.
	[Fact]
	public void WithOnlyTheLeaderTheQuestReachesItsSecondBattleAndAContinueRestoresTheParty()
	{
		Register();
		var deck = new Dictionary<string, string> { { "mobage_id", Device }, { "deck_id", "1" }, { "leader_weapon_pocket_id", "p1" } };
		for (int i = 0; i < 3; i++) deck["sub_weapon_pocket_id" + i] = "0";
		Start.Server.State.Handle("deck/set", deck);
		StartQuest();
		Assert.Equal("0", Root.data.deckList.GetCurrentDeckData().subWeaponPocketId0);
		Frail(0);
		Do("drag " + AttackChain());
		WaitFor(() => Status.battleCount == 2 && Param.stateManager.isActiveBattle && !Board.isLock, 40f);
		LoseTheBattle();
		int firstTurn = Status.enemies[0].turn;
		Do("tap AlertManager/normal/confirmButton", "wait 1");
		WaitFor(() => Shell.Show(Shell.Find("AlertManager")).Contains("体力が回復しました"));
		Assert.Equal(Status.totalHp, Status.hp);
		Assert.False(Param.samuraiController.isDie);
		// The continue starts this battle's enemies' turns again; the first battle's enemy keeps its own.
		Assert.Equal(1, Status.enemyRemaining);
		Assert.Equal(firstTurn, Status.enemies[0].turn);
		for (int n = 0; n < 2; n++)
			Assert.Equal(Param.enemyManager.zakoControllers[n].attackCount, Status.enemies[1 + n].turn);
		Do("tap AlertManager/normal/confirmButton", "wait 1");
		int left = Status.enemies.Sum(e => e.hp);
		Do("drag " + AttackChain());
		WaitFor(() => Status.enemies.Sum(e => e.hp) < left);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WithoutATicketThePurchaseIsRefusedUnpaidAndTheLosePathGoesOn()
	{
		Register();
		Player.Set("continue_ticket", 0);
		StartQuest();
		LoseTheBattle();
		Do("tap AlertManager/normal/confirmButton", "wait 1");
		Assert.Equal(Root.alert.purchase, Root.alert.current);
		Assert.Contains("復活の水が不足しています", Shell.Show(Shell.Find("AlertManager")));
		Do("tap AlertManager/purchase/confirmButton");
		WaitFor(() => Root.alert.isOpened && Root.alert.current == Root.alert.normal);
		Assert.Contains("購入がキャンセルされました", Shell.Show(Shell.Find("AlertManager")));
		Do("tap AlertManager/normal/confirmButton", "wait 1");
		// Refused: the purchase is offered again, the party stays beaten, nothing was credited.
		WaitFor(() => Root.alert.isOpened && Root.alert.current == Root.alert.purchase);
		Assert.Equal(0, Player.Get("continue_ticket"));
		Assert.Equal(0, Status.hp);
		Do("tap AlertManager/purchase/cancelButton", "wait 1");
		Assert.Contains("本当にあきらめますか", Shell.Show(Shell.Find("AlertManager")));
		Do("tap AlertManager/normal/confirmButton", "wait 1");
		Assert.Equal(Root.alert.tips, Root.alert.current);
		Do("tap AlertManager/tips/confirmButton");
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
		Do("restart", "tap startButton");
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
		Do("tap PanelBattle/samurai", "wait 1");
		// The run button takes a touch where the screen shows it.
		Assert.Contains("artrunbtn <unitskill_skillbtn> @320,415", Shell.Show(Shell.Find("UnitArtComponent/artrunbtn")));
		Do("touch 320 415", "wait 0.5");
		Assert.Equal(10 - art.needZanPt, Status.zanPoint);
		Assert.Equal(art.rechargeTurn, Status.rechargeTurn1);
		WaitFor(() => Status.enhancements.Exists(e => e.pocketId == art.pocketId), 10f);
		EnhancementData added = Status.enhancements.Find(e => e.pocketId == art.pocketId);
		Assert.Equal(EnhancementData.EnhancementType.ZanHp, added.type);
		Assert.Equal(150, added.ratio);
		Assert.Equal(Root.data.deckList.GetCurrentDeckData().totalZanHp * 150 / 100 + Root.data.deckList.GetCurrentDeckData().totalTotsuHp
			+ Root.data.deckList.GetCurrentDeckData().totalSaiHp + Root.data.deckList.GetCurrentDeckData().totalGekiHp, Status.totalHp);
		// It lasts its turns: each turn's end counts it down, and at none left it is gone with its share of life.
		Assert.Equal(3, added.turn);
		for (int left = 2; left >= 0; left--)
		{
			WaitFor(() => !Board.isLock && !Board.isWaitingNextTurnCall, 30f);
			Do("drag " + AttackChain());
			WaitFor(() => added.turn == left, 30f);
		}
		Assert.DoesNotContain(added, Status.enhancements);
		Assert.Equal(Root.data.deckList.GetCurrentDeckData().totalHp, Status.totalHp);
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
		Do("tap PanelBattle/samurai", "wait 1");
		Assert.Contains("<unitskill_skillbtn_off>", Shell.Show(Shell.Find("UnitArtComponent/artrunbtn")));
	}

	// Drops, the leader tap and chain-drop floats, attack and heal unit arts.

	// An enemy of the running battle (its index in the battle) that the next strike beats.
	static void Frail(int i)
	{
		int id = Status.enemyRemaining + i;
		Param.enemyManager.enemyLifeBarControllers[i].SetLifeValue(1);
		if (Param.questEnemies[id].drawTypeId == 1) Param.enemyManager.bossController.power = 1;
		else Param.enemyManager.zakoControllers[i].power = 1;
		Status.enemies[id].hp = 1;
	}

	// Which enemy of each battle drops is the server's choice, sent with the quest start; the client keeps it.
	[Fact]
	public void TheServerChoosesWhichEnemyOfEachBattleDrops()
	{
		StartQuest();
		IList drops = (IList)Player.quest["drop_enemy_indices"];
		IList battles = (IList)Player.quest["battles"];
		Assert.Equal(battles.Count, drops.Count);
		Assert.Equal(battles.Count, Param.questStartData.dropEnemyIndices.Count);
		for (int n = 0; n < drops.Count; n++)
		{
			Assert.Equal(Convert.ToInt32(drops[n]), Param.questStartData.dropEnemyIndices[n]);
			Assert.InRange(Param.questStartData.dropEnemyIndices[n], 0, ((IList)((IDictionary)battles[n])["enemies"]).Count - 1);
		}
		// The quest's credit is shared by the battles, the last one taking what the shares leave.
		int total = 0;
		foreach (BattleData b in Param.questStartData.battles) total += b.awardCredit;
		Assert.Equal(Root.masterData.quest.GetQuestDataById(1).awardCredit, total);
		Assert.Equal(1, Param.questStartData.battles[1].bronzeDrop);
	}

	// The drop enemy, beaten, leaves its battle's coins (counted up in the header) and treasure boxes (bronze in
	// quest 1's second battle), which join the quest's totals; the other enemy leaves nothing.
	[Fact]
	public void ABeatenDropEnemyLeavesCoinsAndTreasureBoxes()
	{
		StartQuest();
		int credit1 = Param.questStartData.battles[0].awardCredit;
		Assert.True(credit1 > 0);
		Frail(0);
		Do("drag " + AttackChain());
		WaitFor(() => Status.credit == credit1);
		Assert.NotNull(Shell.Find("PanelBattle/item_coin"));
		WaitFor(() => Param.battleHeaderController.coin == credit1);
		Assert.Equal(0, Status.bronzeDrop);

		WaitFor(() => Status.battleCount == 2 && Param.enemyManager.enemyLifeBarControllers.Count == 2 && Param.stateManager.isActiveBattle && !Board.isLock, 40f);
		int drop = Param.questStartData.dropEnemyIndices[1], other = 1 - drop;
		int credit2 = Param.questStartData.battles[1].awardCredit;
		Frail(other);
		Param.enemyManager.enemyID = other;
		Do("drag " + AttackChain());
		WaitFor(() => Param.enemyManager.zakoControllers[other].isDie, 20f);
		Do("wait 1");
		Assert.Equal(credit1, Status.credit);
		Assert.Null(Shell.Find("PanelBattle/takara_bronze"));
		WaitFor(() => !Board.isLock && !Board.isWaitingNextTurnCall, 30f);
		Frail(drop);
		Do("drag " + AttackChain());
		WaitFor(() => Status.bronzeDrop == 1, 20f);
		Assert.Equal(credit1 + credit2, Status.credit);
		Assert.NotNull(Shell.Find("PanelBattle/takara_bronze"));
		WaitFor(() => Param.battleHeaderController.takara == 1, 5f);
		Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
	}

	// A tap on the life bar shows the leader weapon's skills: each slot its chain kinds, chains, name, attack at
	// one chain and description; a slot without a skill says so. A tap on the float closes it.
	[Fact]
	public void ATapOnTheLeaderShowsItsSkillsAndATapClosesIt()
	{
		StartQuest();
		GameViewController view = GameObject.Find("GameViewController").GetComponent<GameViewController>();
		GameFloatLeaderTapVIewController tap = view.float_leadertap;
		Assert.False(tap.image.gameObject.activeSelf);
		Do("tap PanelBattleUI/lifeBar");
		Assert.True(tap.image.gameObject.activeInHierarchy && tap.cam.enabled);
		Assert.Equal(1, view.floatingnum);
		SkillData skill = Root.masterData.skill.GetSkillDataById(1);
		Assert.Equal("攻撃力:" + BattleFormula.CalcSkill(skill.param0, Param.deckdata.leaderAtk, skill.reflectRate, 1), tap.label_a1.text);
		Assert.Equal(skill.description + "とは", tap.label_d1.text);
		Assert.Equal(skill.name, tap.rensaDropView1.label_m.text);
		Assert.Equal("3連鎖", tap.rensaDropView1.label_xrensa.text);
		Assert.Equal("drop_2", tap.rensaDropView1.drop1.spriteName);
		Assert.True(tap.rensaDropView1.drop1.gameObject.activeInHierarchy && !tap.rensaDropView1.drop2.gameObject.activeSelf);
		Assert.NotSame(tap.rensaDropView1, tap.rensaDropView2);
		Assert.Equal("game_leadertap_m1_slash", tap.rensaDropView1.head.spriteName);
		Assert.False(tap.label_a2.gameObject.activeSelf || tap.label_a3.gameObject.activeSelf);
		Assert.True(tap.rensaDropView2.label_nasi.gameObject.activeSelf && tap.rensaDropView3.label_nasi.gameObject.activeSelf);
		Do("tap float_leadertap/image");
		Assert.False(tap.image.gameObject.activeSelf || tap.cam.enabled);
		Assert.Equal(0, view.floatingnum);
		// Not while a chain is being drawn.
		view.gameManager.isTouching = true;
		Do("tap PanelBattleUI/lifeBar");
		Assert.False(tap.image.gameObject.activeSelf);
	}

	// The chain-drop float of the battle menu shows the leader's first skill and, every 91 frames, the next of
	// its three (none for an empty slot), back to the first.
	[Fact]
	public void TheMenusChainDropFloatCyclesThroughTheLeadersSkills()
	{
		StartQuest();
		Do("tap btn_menu");
		GameFloatRensaDropViewController view = Shell.Find("float_menu/rensa_drop_view").GetComponent<GameFloatRensaDropViewController>();
		Assert.True(view.isShowing);
		Assert.Equal("斬撃", view.label_m.text);
		Assert.Equal("game_leadertap_m1_slash", view.head.spriteName);
		Assert.True(view.drop1.gameObject.activeSelf && view.label_xrensa.gameObject.activeSelf && !view.label_nasi.gameObject.activeSelf);
		Engine.Run(91 / 30f);
		Assert.Equal("game_leadertap_m2_slash", view.head.spriteName);
		Assert.True(view.label_nasi.gameObject.activeSelf && !view.drop1.gameObject.activeSelf && !view.label_m.gameObject.activeSelf);
		Engine.Run(91 / 30f);
		Assert.Equal("game_leadertap_m3_slash", view.head.spriteName);
		Engine.Run(91 / 30f);
		Assert.Equal("game_leadertap_m1_slash", view.head.spriteName);
		Assert.Equal("斬撃", view.label_m.text);
		Assert.True(view.drop1.gameObject.activeSelf && !view.label_nasi.gameObject.activeSelf);
	}

	// Gives the deck's leader the unit art of a sub weapon's pocket (on the server, before the quest starts).
	void LeaderArt(int art)
	{
		Register();
		foreach (Dictionary<string, object> pocket in Player.pockets)
			if ((string)pocket["id"] == (string)Player.decks[0]["leader_weapon_pocket_id"]) pocket["unit_art"] = art;
	}

	void FireLeaderArt()
	{
		Status.zanPoint = Status.totsuPoint = Status.saiPoint = Status.gekiPoint = 10;
		Status.rechargeTurn1 = 0;
		Do("tap PanelBattle/samurai", "wait 1");
		Do("tap UnitArtComponent/artrunbtn", "wait 0.5");
	}

	// An attack art (8026000, totsu, ratio 300): when its cut-in ends the samurai strikes the target for the
	// deck's totsu attack at the art's ratio, less the enemy's defence; then the battle goes on.
	[Fact]
	public void AnAttackUnitArtStrikesTheTargetAsTheFormulaSays()
	{
		LeaderArt(2);
		StartQuest();
		UnitArtData art = Root.data.weaponPocketList.GetWeaponPocketDataById(Root.data.deckList.GetCurrentDeckData().leaderWeaponPocketId).unitArtData;
		Assert.Equal("突破", art.name);
		Sturdy();
		EnhancementData d = art.GetEnhancementDataList()[0];
		Assert.Equal(8026000, d.type);
		int expected = BattleFormula.CalcUnitArtAttack(d, Param.questEnemies[0], Status.enemies[0]);
		Assert.True(expected > 0);
		int hp = Status.enemies[0].hp;
		FireLeaderArt();
		Assert.Equal(10 - art.needTotsuPt, Status.totsuPoint);
		WaitFor(() => Status.enemies[0].hp < hp, 15f);
		Assert.Equal(hp - expected, Status.enemies[0].hp);
		Assert.Equal(hp - expected, Param.enemyManager.enemyLifeBarControllers[0].GetLifeValue());
		WaitFor(() => !Board.isLock && Param.id == "idle", 15f);
		Assert.Equal("idle", Param.id);
		Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
	}

	// A heal art (8296000, ratio 30): the party gets back 30% of its full life (the bar shows it); then the battle
	// goes on.
	[Fact]
	public void AHealUnitArtRestoresItsShareOfTheFullLife()
	{
		LeaderArt(3);
		StartQuest();
		UnitArtData art = Root.data.weaponPocketList.GetWeaponPocketDataById(Root.data.deckList.GetCurrentDeckData().leaderWeaponPocketId).unitArtData;
		Assert.Equal("癒し", art.name);
		EnhancementData d = art.GetEnhancementDataList()[0];
		int heal = BattleFormula.CalcUnitArtHeal(d);
		Assert.Equal(Root.data.deckList.GetCurrentDeckData().totalHp * 30 / 100, heal);
		Param.lifeBarController.SetLifeValue(10);
		Status.hp = 10;
		int enemyHp = Status.enemies[0].hp;
		FireLeaderArt();
		Assert.Equal(10 - art.needSaiPt, Status.saiPoint);
		WaitFor(() => Status.hp > 10, 15f);
		Assert.Equal(10 + heal, Status.hp);
		Assert.Equal(10 + heal, Param.lifeBarController.GetLifeValue());
		Assert.Equal(enemyHp, Status.enemies[0].hp);
		WaitFor(() => !Board.isLock && Param.id == "idle", 15f);
		Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
	}

	// The rage's slashes (OugiManager's count, handed to the board) are one chain of the leader weapon's attack kind:
	// with a totsu weapon leading, a totsu chain of that many coins.
	[Fact]
	public void TheRagesSlashesStrikeWithTheLeaderWeaponsKind()
	{
		Register();
		Dictionary<string, object> deck = Player.decks[0];
		(deck["leader_weapon_pocket_id"], deck["sub_weapon_pocket_id0"]) = (deck["sub_weapon_pocket_id0"], deck["leader_weapon_pocket_id"]);
		StartQuest();
		Assert.Equal(ActionType.TOTSU, (ActionType)Root.data.weaponPocketList.GetWeaponPocketDataById(Param.deckdata.leaderWeaponPocketId).atkTypeId);
		Board.SetIkariResultWithInvoke(4);
		Do("wait 0.5");
		Assert.Equal(new[] { ActionType.TOTSU }, Param.comboActionTypes);
		Assert.Equal(4, Param.comboActions[0].dropCount);
		Assert.Empty(Engine.Errors);
	}
}

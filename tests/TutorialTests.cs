using System;
using System.Collections.Generic;
using System.IO;
using Game.Player;
using UnityEngine;
using Xunit;

// The tutorials (title routing by the saved states, compose, evolution, unit art), driven by the player's commands.
[Collection("Engine")]
public class TutorialTests : GameTest
{
	public TutorialTests() : base("tutorial-tests", "200000016") { }

	// A device the server knows with the given tutorial states, started from the title.
	void SignIn(int flow, int compose, int evolution)
	{
		Register(flow, compose, evolution);
		Engine.Run(1.5f);
		Do("tap startButton");
	}

	TutorialManager Tutorial { get { return Root.tutorial; } }

	static string DialogText { get { return Shell.Find("TutorialManager/dialog/output").GetComponent<UILabel>().text; } }

	// The footer's buttons are locked while a tutorial leads: a tap on one does not land.
	void AssertFooterLocked()
	{
		foreach (string b in new[] { "questSceneButton", "weaponSceneButton", "gachaSceneButton", "presentSceneButton", "otherSceneButton" })
		{
			StringWriter said = new StringWriter();
			Shell.Do("tap " + b, said);
			Assert.Contains("did not land", said.ToString());
		}
	}

	[Fact]
	public void RestartAtTheQuestStepLeadsFromTheWorldMapIntoTheFirstQuest()
	{
		SignIn(3, 1, 1);
		WaitFor(() => Root.navigation.currentSceneName == "QuestScene" && Shown("TutorialManager/dialog"));
		Assert.Equal(47, Tutorial.stepId);
		Assert.False(Root.questTutorialFinished);
		Assert.Contains("始まりの小さな村", DialogText);
		Assert.Contains("まずは「始まりの小さな村」へ行って", Shell.Show());
		AssertFooterLocked();

		// The dialog lies over the world map: a tap on the area under it goes to the dialog, which moves on.
		StringWriter said = new StringWriter();
		Shell.Do("tap areaGrid/area1", said);
		Assert.Contains("did not land", said.ToString());
		Do("wait 1");
		Assert.False(Shown("TutorialManager/dialog"));
		Assert.False(Shown("placeGrid/place1"));
		Assert.Equal(48, Tutorial.stepId);
		Assert.True(Shown("TutorialManager/arrow13"));
		Do("tap areaGrid/area1");
		Assert.Equal(49, Tutorial.stepId);
		Assert.True(Shown("TutorialManager/arrow14"));
		Assert.False(Shown("TutorialManager/arrow13"));
		Do("tap placeGrid/place1");
		Assert.Equal(50, Tutorial.stepId);
		Assert.True(Shown("TutorialManager/arrow15"));
		Do("tap questGrid/quest1");
		Assert.Equal(51, Tutorial.stepId);
		Assert.True(Shown("TutorialManager/arrow16"));
		// No way back from the quest's detail while the tutorial leads to its start.
		Do("tap AreaMapViewController/backButton");
		Assert.True(Shown("AreaMapViewController/startButton"));
		Do("tap AreaMapViewController/startButton", "wait 1");
		Assert.Equal(52, Tutorial.stepId);
		Assert.Contains("チュートリアルは終了です", DialogText);
		Assert.Equal("QuestScene", Root.navigation.currentSceneName);
		Assert.Null(Player.quest);

		Do("tap dialog");
		Assert.True(Root.questTutorialFinished);
		WaitFor(() => Root.navigation.currentSceneName == "GameScene");
		Assert.Equal(1, Root.data.questStartData.id);
		Assert.NotNull(Player.quest);
		Assert.Equal(4, Player.Get("flow_tutorial_state"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void RestartBeforeTheFirstBattleIsWonOpensItAgainUnderTheTutorial()
	{
		SignIn(0, 0, 0);
		WaitFor(() => Root.navigation.currentSceneName == "GameScene" && Shown("TutorialManager/dialog"));
		Assert.False(Root.questTutorialFinished);
		Assert.Equal(0, Tutorial.stepId);
		Assert.Equal("チュートリアル", Root.data.questStartData.name);
		Assert.StartsWith("「妖刀 あらしとふぶき」の世界へようこそ", DialogText);
		Assert.Empty(Engine.Errors);
	}

	// The title's tutorial button replays the tutorials for a player who finished them all, the server's states with
	// them (its free draw follows them): the first tutorial played again to its end, where the first quest starts.
	[Fact]
	public void TutorialButtonReplaysTheFirstTutorialToItsEnd()
	{
		Register(4, 1, 1);
		Engine.Run(1.5f);
		Do("tap tutorialButton");
		WaitFor(() => Root.navigation.currentSceneName == "GameScene" && Shown("TutorialManager/dialog"));
		Assert.Equal(0, Tutorial.stepId);
		Assert.StartsWith("「妖刀 あらしとふぶき」の世界へようこそ", DialogText);
		Assert.Equal(0, Player.Get("flow_tutorial_state") + Player.Get("compose_tutorial_state") + Player.Get("evolution_tutorial_state"));
		PlayToTheQuestStep(Player);
		Do("tap dialog", "tap areaGrid/area1", "tap placeGrid/place1", "tap questGrid/quest1", "tap AreaMapViewController/startButton", "wait 1", "tap dialog");
		WaitFor(() => Root.navigation.currentSceneName == "GameScene");
		Assert.True(Root.questTutorialFinished);
		Assert.Equal(1, Root.data.questStartData.id);
		Assert.Equal(4, Player.Get("flow_tutorial_state"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void RestartAtTheGachaStepOpensTheGachaWithTheFooterLocked()
	{
		SignIn(1, 1, 1);
		WaitFor(() => Root.navigation.currentSceneName == "GachaScene" && Shown("GachaViewController") && Shown("TutorialManager/dialog"));
		Assert.False(Root.questTutorialFinished);
		Assert.Equal(33, Tutorial.stepId);
		Assert.Null(Root.data.questStartData);
		Assert.Single(Root.data.gachaAwardWeaponDataList);
		AssertFooterLocked();
		Assert.Empty(Engine.Errors);
	}

	static bool PuzzlePaused
	{
		get
		{
			GameManager gm = GameObject.Find("GameManagerObject").GetComponent<GameManager>();
			return (bool)typeof(GameManager).GetField("isPaused", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(gm);
		}
	}

	// The unit-art tutorial shows on the first start of quest 1, pausing the puzzle until it is closed, and never
	// again once prefs remember it: not when the next run resumes that quest.
	[Fact]
	public void UnitArtTutorialShowsOnceAndPrefsRememberIt()
	{
		SignIn(4, 1, 1);
		CloseNews();
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt(PrefsKey.UNIT_ART_TUTORIAL_CLEARED_KEY));
		Do("tap areaGrid/area1", "tap placeGrid/place1", "tap questGrid/quest1", "tap AreaMapViewController/startButton");
		WaitFor(() => Root.popup.unitArtTutorial != null && Root.popup.unitArtTutorial.gameObject.activeInHierarchy);
		Assert.True(PuzzlePaused);
		Do("wait 1");
		Do("tap unitArtTutorial/closeButton", "wait 1");
		Assert.Null(Root.popup.unitArtTutorial);
		Assert.False(PuzzlePaused);
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt(PrefsKey.UNIT_ART_TUTORIAL_CLEARED_KEY));

		SignIn(4, 1, 1);
		WaitFor(() => Root.navigation.currentSceneName == "GameScene" && Root.navigation.backButtonEnabled);
		Assert.True(Root.data.questStatusData.isResume);
		Assert.Null(Root.popup.unitArtTutorial);
		Assert.False(PuzzlePaused);
		Assert.Empty(Engine.Errors);
	}

	// The end of the compose and evolution tutorials as the deck screen leaves them (its enhance / evolve button clears
	// the tutorial on the server, its result page moves the step on): the closing messages, then the quest screen with
	// the bonus shown once and the bonus weapon in the present box. The test makes the deck's two calls itself, so the
	// tutorial's end is seen from another screen than the deck.
	[Theory]
	[InlineData("compose", 108, 6, "精霊カード「越中住兼明」をプレゼント")]
	[InlineData("evolution", 207, 7, "精霊カード「越中住兼明（真打）」をプレゼント")]
	public void TutorialEndShowsItsMessagesThenTheQuestScreenWithTheBonusOnce(string kind, int step, int weaponId, string bonus)
	{
		bool compose = kind == "compose";
		SignIn(4, compose ? 0 : 1, compose ? 1 : 0);
		CloseNews();
		Assert.True(Shown("TutorialManager"));
		Assert.Equal(!compose, Root.composeTutorialFinished);
		Assert.Equal(compose, Root.evolutionTutorialFinished);
		Do("tap presentSceneButton");
		WaitFor(() => Root.navigation.currentSceneName == "PresentScene" && Root.navigation.backButtonEnabled);
		int presents = Player.presents.Count;

		bool cleared = false;
		if (compose) Root.api.ClearComposeTutorial(() => cleared = true);
		else Root.api.ClearEvolutionTutorial(() => cleared = true);
		WaitFor(() => cleared);
		Assert.Equal(1, Player.Get(kind + "_tutorial_state"));
		Assert.True(compose ? Root.composeTutorialFinished && Root.needToShowComposeTutorialBonus : Root.evolutionTutorialFinished && Root.needToShowEvolutionTutorialBonus);
		Assert.Equal(presents + 1, Player.presents.Count);

		Tutorial.Next(step, null);
		Tutorial.Next();
		Do("wait 1");
		Assert.Contains(compose ? "精霊の「強化合成」に成功しました" : "精霊の「進化合成」に成功しました", DialogText);
		if (compose)
		{
			Do("tap dialog", "wait 1");
			Assert.Contains("以上が「強化合成」の方法で御座います", DialogText);
		}
		Assert.Equal("PresentScene", Root.navigation.currentSceneName);
		Do("tap dialog");
		WaitFor(() => Root.navigation.currentSceneName == "QuestScene" && Root.alert.isOpened);
		Assert.Contains(bonus, Shell.Show());
		Do("tap AlertManager/normal/confirmButton", "wait 1");
		Assert.False(Root.alert.isOpened);
		Assert.False(Root.needToShowComposeTutorialBonus || Root.needToShowEvolutionTutorialBonus);
		Assert.Equal(weaponId, Convert.ToInt32(((System.Collections.IDictionary)((System.Collections.IList)((System.Collections.IDictionary)Player.presents[presents]["attach"])["WEAPON"])[0])["weapon_id"]));

		Do("tap presentSceneButton");
		WaitFor(() => Root.navigation.currentSceneName == "PresentScene" && Root.navigation.backButtonEnabled);
		Do("tap questSceneButton");
		WaitFor(() => Root.navigation.currentSceneName == "QuestScene" && Root.navigation.backButtonEnabled);
		Do("wait 1");
		Assert.False(Root.alert.isOpened);
		Assert.Empty(Engine.Errors);
	}

	// A new player after sign-up: the first battle opens under the tutorial, whose messages come one a tap (with the
	// arrows of their steps) until the battle starts. What follows waits on the battle (see the report).
	[Fact]
	public void NewPlayerMeetsTheFirstMessagesOneATapThenTheFirstBattleStarts()
	{
		Start.Game(dir);
		Engine.Run(1.5f);
		Do("tap startButton");
		WaitFor(() => Root.navigation.currentSceneName == "RegisterScene" && Root.navigation.backButtonEnabled);
		Do("tap playerSelect/confirmButton", "tap AlertManager/normal/confirmButton", "wait 1", "tap AlertManager/serial/laterButton");
		WaitFor(() => GameObject.Find("prologue") != null);
		for (int k = 0; k < 20 && Root.navigation.currentSceneName != "GameScene"; k++) Do("wait 1", "tap prologue");
		WaitFor(() => Root.navigation.currentSceneName == "GameScene" && Shown("TutorialManager/dialog"));
		Assert.False(Root.questTutorialFinished);
		Assert.Equal(0, Start.Server.State.FindPlayer(Root.data.mobageId).Get("flow_tutorial_state"));
		Assert.Equal("チュートリアル", Root.data.questStartData.name);
		Assert.Equal(4, Root.data.questStartData.battles.Count);

		string[] starts = { "「妖刀 あらしとふぶき」の世界へようこそ", "申し遅れました", "あらし様、事件です", "あらし様です", "「画面の下半分」", "あらし様とともに戦う精霊たちのHP", "リーダーを務める" };
		int[] arrows = { -1, -1, -1, 0, -1, 1, 2 };
		for (int step = 0; step < starts.Length; step++)
		{
			Do("wait 1");
			Assert.Equal(step, Tutorial.stepId);
			Assert.StartsWith(starts[step], DialogText);
			for (int a = 0; a < 3; a++) Assert.Equal(a == arrows[step], Shown("TutorialManager/arrow" + a));
			Do("tap dialog");
		}
		Do("wait 1");
		Assert.False(Shown("TutorialManager/dialog"));
		Assert.Equal(7, Tutorial.stepId);
		Assert.Empty(Engine.Errors);
	}
	// ---------------------------------------------------------------- the first run played through (the board, the result,
	// the gacha, the deck), and the compose and evolution tutorials on the deck screen


	// The screen points of three adjacent coins of one kind (of the given kind, else an attack's before a heal's), as
	// "X Y X Y X Y".
	static string Chain(ActionType kind = ActionType.NONE)
	{
		if (kind == ActionType.NONE) return Chain(ActionType.ZAN) ?? Chain(ActionType.TOTSU) ?? Chain(ActionType.SAI) ?? Chain(ActionType.GEKI) ?? Chain(ActionType.MEI);
		GameManager gm = Board;
		for (int j = 0; j < GameManager.HEIGHT; j++)
			for (int i = 0; i < GameManager.WIDTH; i++)
			{
				if (gm.blocks[i, j] == null || gm.blocks[i, j].block == null) continue;
				if (gm.blocks[i, j].block.get_dropnum() != kind) continue;
				List<BlockData> path = new List<BlockData> { gm.blocks[i, j] };
				if (!Grow(gm, path)) continue;
				List<string> points = new List<string>();
				foreach (BlockData d in path)
				{
					Vector3 v = gm.Cam2.WorldToScreenPoint(d.block.transform.position);
					points.Add((int)Math.Round(v.x) + " " + (int)Math.Round(v.y));
				}
				return string.Join(" ", points);
			}
		return null;
	}

	static bool Grow(GameManager gm, List<BlockData> path)
	{
		if (path.Count == 3) return true;
		BlockData last = path[path.Count - 1];
		for (int i = last.index_i - 1; i <= last.index_i + 1; i++)
			for (int j = last.index_j - 1; j <= last.index_j + 1; j++)
			{
				if (i < 0 || j < 0 || i >= GameManager.WIDTH || j >= GameManager.HEIGHT) continue;
				BlockData d = gm.blocks[i, j];
				if (d == null || d.block == null || path.Contains(d) || d.block.get_dropnum() != last.block.get_dropnum()) continue;
				path.Add(d);
				if (Grow(gm, path)) return true;
				path.RemoveAt(path.Count - 1);
			}
		return false;
	}

	// The chase attack's swipe along its arrow (by the angle it points at).
	static readonly Dictionary<int, (int x, int y)> Swipes = new Dictionary<int, (int, int)> {
		{ 0, (0, -350) }, { 135, (250, 250) }, { 90, (350, 0) }, { 180, (0, 300) },
		{ 270, (-300, 0) }, { 315, (-250, -300) }, { 225, (-250, 300) }, { 45, (250, -300) } };

	static string Swipe(TsuigekiManager tm)
	{
		int angle = ((int)Math.Round(tm.arrowanimation_cs.transform.rotation.eulerAngles.z) % 360 + 360) % 360;
		return "drag 320 560 " + (320 + Swipes[angle].x) + " " + (560 + Swipes[angle].y);
	}

	// Where the player touches an object of the deck screen, as "X Y".
	static string At(GameObject go)
	{
		Vector3 p = Shell.Find("DeckViewController").GetComponent<DeckViewController>().cam.WorldToScreenPoint(go.transform.position);
		return (int)Math.Round(p.x) + " " + (int)Math.Round(p.y);
	}

	// The icons of a deck page's list that take a touch.
	static List<DeckIconBtnController> OpenIcons(string page)
	{
		List<DeckIconBtnController> open = new List<DeckIconBtnController>();
		foreach (Transform t in Shell.Find(page + "/layer_icon").transform)
			if (t.gameObject.activeSelf && !t.GetComponent<DeckIconBtnController>().isLocked) open.Add(t.GetComponent<DeckIconBtnController>());
		return open;
	}

	// Each step's first dialog line, as the player met it.
	readonly Dictionary<int, string> met = new Dictionary<int, string>();

	void Note()
	{
		if (Shown("TutorialManager/dialog") && !met.ContainsKey(Tutorial.stepId)) met[Tutorial.stepId] = DialogText.Split('\n')[0];
	}

	// A new player after sign-up plays the first run as the tutorial leads it, until the world map's step.
	[Fact]
	public void NewPlayerIsLedThroughTheFirstBattleTheGachaAndTheDeckToTheQuestStep()
	{
		Start.Game(dir);
		Engine.Run(1.5f);
		Do("tap startButton");
		WaitFor(() => Root.navigation.currentSceneName == "RegisterScene" && Root.navigation.backButtonEnabled);
		Do("tap playerSelect/confirmButton", "tap AlertManager/normal/confirmButton", "wait 1", "tap AlertManager/serial/laterButton");
		WaitFor(() => GameObject.Find("prologue") != null);
		for (int k = 0; k < 20 && Root.navigation.currentSceneName != "GameScene"; k++) Do("wait 1", "tap prologue");
		PlayToTheQuestStep(Start.Server.State.FindPlayer(Root.data.mobageId));
	}

	// The first tutorial from its first message as its steps lead, each step's target only, to the world map's step, the
	// server keeping each state: the board's chain each arrow asks for, a turn each (a heal at the sushi), the leader
	// icon and the command window, chains from step 29 until the quest is won, the chase attack (missed once in the boss
	// battle, then swiped along its arrow), the result, the free draw and its card, the leader dragged into the
	// formation and confirmed.
	void PlayToTheQuestStep(GameServer.Player player)
	{
		Dictionary<string, int> flowAt = new Dictionary<string, int>();
		bool gachaLocked = false, deckLocked = false, missed = false;
		Dictionary<int, int> chains = new Dictionary<int, int>();
		for (int n = 0; n < 300 && !(Root.navigation.currentSceneName == "QuestScene" && Tutorial.stepId == 47); n++)
		{
			Note();
			string scene = Root.navigation.currentSceneName;
			if (!flowAt.ContainsKey(scene)) flowAt[scene] = player.Get("flow_tutorial_state");
			int step = Tutorial.stepId;
			if (Shown("TutorialManager/dialog"))
			{
				if (step == 33 && !gachaLocked) { AssertFooterLocked(); gachaLocked = true; }
				Do("tap dialog");
			}
			else if (Shown("TutorialManager/leaderIcon")) Do("tap TutorialManager/leaderIcon");
			else if (Shown("TutorialManager/commandWindow")) Do("tap TutorialManager/commandWindow");
			else if (Root.alert.isOpened) Do("tap AlertManager/tips/confirmButton", "tap AlertManager/normal/confirmButton");
			else if (scene == "GameResultScene" && Shown("nextbtn_obj")) Do("tap nextbtn_obj");
			else if (scene == "GachaScene" && Shown("gachatop_cs/paidgachabtn") && Shell.Find("paidgachabtn").GetComponent<UIButtonMessage>().enabled) Do("tap paidgachabtn");
			else if (scene == "GachaScene" && Shown("multimode_SingleBtn")) Do("tap multimode_SingleBtn");
			else if (scene == "GachaScene" && Shown("gachaareabtn_obj") && Shell.Find("gachaareabtn_obj").GetComponent<BoxCollider>().enabled) Do("tap gachaareabtn_obj");
			else if (scene == "GachaScene" && Shown("tutorialdomybtn_obj")) Do("tap tutorialdomybtn_obj");
			else if (scene == "GachaScene" && Shown("card_cs")) Do("tap card_cs");
			else if (scene == "DeckScene" && step == 40 && Shown("homeview/btn2")) Do("tap homeview/btn2");
			else if (scene == "DeckScene" && step == 41)
			{
				// Only the drawn weapon takes a touch, and only the leader's slot a drop.
				List<DeckIconBtnController> open = OpenIcons("henseiview");
				Assert.Single(open);
				Assert.Equal(player.pockets.Count, Root.data.weaponPocketList.list.Count);
				if (!deckLocked) { AssertFooterLocked(); deckLocked = true; }
				Assert.True(Shown("TutorialManager/arrow9"));
				string from = At(open[0].gameObject);
				Do("drag " + from + " " + from + " " + At(Shell.Find("currentDeckInfoView/droparea0")));
				WaitFor(() => Tutorial.stepId == 43, 5f);
				Assert.True(Shown("TutorialManager/arrow11"));
				Assert.Equal(open[0].pocketdata.m_pocket.id, DeckMasterDataManagerProxy.leader_pocket_id);
			}
			else if (scene == "DeckScene" && step == 43) Do("tap henseiview/btn_kyouka");
			else if (Board != null && Board.tsuigekiManager != null && Board.tsuigekiManager.ui_root.activeSelf)
			{
				// In the boss battle the first chase is missed (swiped against the arrow): the miss ends it, and a swipe
				// along the arrow after it counts for nothing.
				if (step >= 29 && !missed)
				{
					int greats = Status.skillGreatCount;
					Do("wait 0.5", "drag 320 560 320 900", Swipe(Board.tsuigekiManager));
					Assert.Equal(greats, Status.skillGreatCount);
				}
				else Do("wait 0.5", Swipe(Board.tsuigekiManager));
				missed |= step >= 29;
			}
			else if (scene == "GameScene" && Board != null && !Board.isLock && !Board.isWaitingNextTurnCall)
			{
				// The chain each arrow asks for, a heal at the sushi, is a turn; from step 29 chains until the quest is won.
				// At the sushi a chain of an attack kind is not taken first: life, enemies and the arrow stay.
				if (step == 19 && !chains.ContainsKey(19))
				{
					Func<string> lives = () => Status.hp + " " + string.Join(",", Status.enemies.ConvertAll(e => e.hp));
					string before = lives();
					Do("drag " + (Chain(ActionType.ZAN) ?? Chain(ActionType.TOTSU) ?? Chain(ActionType.SAI) ?? Chain(ActionType.GEKI)), "wait 2");
					Assert.Equal(before, lives());
					Assert.True(Shown("TutorialManager/puzzleArrow2") && !Board.isLock);
				}
				Do("drag " + (step == 19 ? Chain(ActionType.MEI) : Chain()));
				chains[step] = chains.TryGetValue(step, out int c) ? c + 1 : 1;
				if (step == 10) Assert.False(Shown("TutorialManager/puzzleArrow0"));
			}
			Do("wait 0.5");
			Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
		}
		Note();
		Assert.True(Tutorial.stepId == 47, "at step " + Tutorial.stepId + (Board == null ? "" : " lock " + Board.isLock + " waiting " + Board.isWaitingNextTurnCall + " state " + GameObject.Find("UI Root (2D)Battle").GetComponent<BattleParamManager>().id));
		Assert.Equal("QuestScene", Root.navigation.currentSceneName);

		// The battle's messages each at its step: the first enemy when the battle's sign is gone, the leader's icon, the
		// several enemies of the second battle when its sign is gone, the kappa's attack, the boss, the win.
		Assert.StartsWith("敵妖怪があらわれました", met[8]);
		Assert.StartsWith("さあ、", met[9]);
		Assert.StartsWith("素晴らしい", met[11]);
		Assert.StartsWith("リーダー精霊のアイコンをタップすると", met[12]);
		Assert.StartsWith("敵妖怪が複数あらわれました", met[15]);
		Assert.StartsWith("きゃっ！攻撃されてしまいました", met[18]);
		Assert.StartsWith("いよいよ決戦です", met[27]);
		Assert.StartsWith("やりました！クエストクリアです", met[33]);
		Assert.StartsWith("おめでとう御座います", met[37]);
		Assert.StartsWith("編成では", met[39]);
		Assert.StartsWith("精霊の追加だけでなく", met[44]);
		Assert.StartsWith("これで編成は完ぺきです", met[45]);
		Assert.StartsWith("「妖刀 あらしとふぶき」には", met[47]);
		// One chain at each of the first two arrows was the turn; the arrows over the board went with their chains.
		Assert.Equal(1, chains[10]);
		Assert.Equal(1, chains[17]);
		for (int i = 0; i < 5; i++) Assert.False(Shown("TutorialManager/puzzleArrow" + i));
		Assert.True(gachaLocked && deckLocked);
		// The server moved on: the battle won (state 1) before the result's page, the draw (2), the formation (3).
		Assert.Equal(1, flowAt["GachaScene"]);
		Assert.Equal(2, flowAt["DeckScene"]);
		Assert.Equal(3, player.Get("flow_tutorial_state"));
		Assert.False(Root.questTutorialFinished);
		AssertFooterLocked();
	}

	// A device past the first tutorial opens the deck and taps enhance (compose) or evolve: that tutorial starts.
	void StartDeckTutorial(bool compose)
	{
		SignIn(4, compose ? 0 : 1, compose ? 1 : 0);
		CloseNews();
		Do("tap weaponSceneButton");
		WaitFor(() => Root.navigation.currentSceneName == "DeckScene" && Shown("homeview/btn3"));
		Do("wait 1", compose ? "tap homeview/btn3" : "tap homeview/btn4");
		WaitFor(() => Tutorial.stepId == (compose ? 101 : 201) && Shown("TutorialManager/dialog"));
	}

	// The page's one icon that takes a touch, dragged to a slot of the page.
	DeckIconBtnController DragOpenIcon(string page, string slot)
	{
		List<DeckIconBtnController> open = OpenIcons(page);
		Assert.Single(open);
		string from = At(open[0].gameObject);
		Do("drag " + from + " " + from + " " + At(Shell.Find(page + "/" + slot)), "wait 1");
		return open[0];
	}

	// The first visit to enhance (or evolve) on the deck screen starts its tutorial: the footer locked, its messages,
	// the sample weapons in the list with only the step's one taking a touch, the arrow on it; dragged to the base
	// slot, the next message and the next arrow.
	[Theory]
	[InlineData("compose", "kyoukaview", 2, "「強化合成」とは精霊を鍛え", 17, "わたくしが差し上げた、", 19)]
	[InlineData("evolution", "sinkaview", 4, "「進化合成」とは精霊を進化させ", 22, "進化させたい精霊をお選びいただくと", 24)]
	public void FirstEnhanceOrEvolveOnTheDeckScreenLeadsItsTutorial(string kind, string page, int samples, string second, int arrow, string third, int nextArrow)
	{
		bool compose = kind == "compose";
		StartDeckTutorial(compose);
		int first = compose ? 101 : 201;
		Assert.StartsWith(compose ? "ふぶき様。" : "さて、戦いにも慣れてきたところで", DialogText);
		AssertFooterLocked();
		Do("tap dialog", "wait 1");
		Assert.StartsWith(second, DialogText);
		Do("tap dialog", "wait 1");
		Assert.Equal(first + 2, Tutorial.stepId);
		Assert.True(Shown("TutorialManager/arrow" + arrow));
		DeckKyoukaPageViewController view = Shell.Find(page).GetComponent<DeckKyoukaPageViewController>();
		Assert.Equal(samples, view.pocketdatas.Count);
		Assert.All(view.pocketdatas, p => Assert.StartsWith("-", p.id));
		DeckIconBtnController dragged = DragOpenIcon(page, "droparea0");
		Assert.Equal(dragged.pocketdata.id, view.dropareas[0].btn.pocketdata.id);
		Assert.StartsWith(third, DialogText);
		Do("tap dialog", "wait 1");
		Assert.Equal(first + 5, Tutorial.stepId);
		Assert.True(Shown("TutorialManager/arrow" + nextArrow));
		Assert.False(compose ? Root.composeTutorialFinished : Root.evolutionTutorialFinished);
		Assert.Empty(Engine.Errors);
	}

	// The compose tutorial played through on the deck screen: the base and then the material dragged to their slots as
	// the arrows show, the enhance button, its animation and result, the closing messages, then the quest screen with the
	// bonus shown once; the server keeps the tutorial cleared.
	[Fact]
	public void ComposeTutorialRunsFromTheDeckToItsEndThenTheBonusShowsOnce()
	{
		StartDeckTutorial(true);
		Do("tap dialog", "wait 1", "tap dialog", "wait 1");
		DragOpenIcon("kyoukaview", "droparea0");
		Do("tap dialog", "wait 1");
		DragOpenIcon("kyoukaview", "droparea1");
		Assert.Equal(108, Tutorial.stepId);
		Assert.True(Shown("TutorialManager/arrow21"));
		Assert.True(Shell.Find("kyoukaview/btn_kyouka").GetComponent<UIImageButton>().isEnabled);
		Do("tap kyoukaview/btn_kyouka");
		WaitFor(() => Shown("TutorialManager/dialog"));
		Assert.Equal(1, Player.Get("compose_tutorial_state"));
		Assert.Equal("DeckScene", Root.navigation.currentSceneName);
		Assert.StartsWith("おめでとう御座います", DialogText);
		Do("tap dialog", "wait 1");
		Assert.Contains("以上が「強化合成」の方法で御座います", DialogText);
		Do("tap dialog");
		WaitFor(() => Root.navigation.currentSceneName == "QuestScene" && Root.alert.isOpened);
		Assert.Contains("精霊カード「越中住兼明」をプレゼント", Shell.Show());
		Do("tap AlertManager/normal/confirmButton", "wait 1");
		Assert.False(Root.alert.isOpened);
		Assert.True(Root.composeTutorialFinished);
		Assert.False(Root.needToShowComposeTutorialBonus);
		Assert.Empty(Engine.Errors);
	}

	// The evolution tutorial played through on the deck screen: the base dragged to its slot as the arrow shows, the
	// evolve button, the two-part animation and a touch past its end, the evolved weapon's detail and the closing
	// message, then the quest screen with the bonus shown once; the server keeps the tutorial cleared.
	[Fact]
	public void EvolutionTutorialRunsFromTheDeckToItsEndThenTheBonusShowsOnce()
	{
		StartDeckTutorial(false);
		Do("tap dialog", "wait 1", "tap dialog", "wait 1");
		DragOpenIcon("sinkaview", "droparea0");
		Do("tap dialog", "wait 1");
		Assert.Equal(206, Tutorial.stepId);
		Assert.True(Shown("TutorialManager/arrow24"));
		Do("tap sinkaview/btn_kyouka");
		WaitFor(() => Shown("s5") && Shell.Find("s5").GetComponent<SsSprite>().AnimFrame > 120, 30f);
		Assert.Equal(207, Tutorial.stepId);
		Do("touch 160 240");
		WaitFor(() => Shown("TutorialManager/dialog"));
		Assert.Equal(1, Player.Get("evolution_tutorial_state"));
		Assert.Equal("DeckScene", Root.navigation.currentSceneName);
		Assert.True(Shown("shousaifloatview/floatview"));
		Assert.Contains("精霊の「進化合成」に成功しました", DialogText);
		Do("tap dialog");
		WaitFor(() => Root.navigation.currentSceneName == "QuestScene" && Root.alert.isOpened);
		Assert.Contains("精霊カード「越中住兼明（真打）」をプレゼント", Shell.Show());
		Do("tap AlertManager/normal/confirmButton", "wait 1");
		Assert.False(Root.alert.isOpened);
		Assert.True(Root.evolutionTutorialFinished);
		Assert.False(Root.needToShowEvolutionTutorialBonus);
		Assert.Empty(Engine.Errors);
	}
}

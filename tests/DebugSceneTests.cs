using System;
using System.Collections.Generic;
using System.IO;
using Game.Player;
using UnityEngine;
using Xunit;

// The debug and test scenes, each opened as the player opens SCENE SCRIPT, with RootScene around it.
[Collection("Engine")]
public class DebugSceneTests : GameTest
{
	public DebugSceneTests() : base("debug-scene-tests", "200000017") { }

	static T Get<T>(string path) where T : Component { return Shell.Find(path).GetComponent<T>(); }

	void Open(string scene, params string[] scripts)
	{
		Directory.CreateDirectory(dir);
		Start.Game(dir, scene, scripts);
	}

	// A run before: this device signed up and signed in from the title, at these steps of the tutorials (past them by default).
	void SignedUpEarlier(int flow = 4)
	{
		Register(flow);
		Do("wait 1.5", "tap startButton");
		WaitFor(() => Root.navigation.currentSceneName != "TitleScene");
	}

	// What the editor's import left in the cache for the check scenes: the server stand-in's bundles.
	void Import(params string[] paths)
	{
		foreach (string path in paths)
		{
			string file = Application.temporaryCachePath + "/Imported" + path;
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, Start.Server.State.Resources.Manifest(path));
		}
	}

	[Fact]
	public void FPSCounterShowsFramesCountedOverASecond()
	{
		Open("FPSCounterScene", "FPSCounter");
		Engine.Run(1.5f);
		Assert.Equal("FPS:31", Get<UILabel>("FPSCounter/label_fps").text);
	}

	[Fact]
	public void SampleInfoShowsItsGuiAndItsButtonOpensTheLink()
	{
		Open("SampleInfoScene", "SampleInfo");
		Do("wait 0.5");
		Assert.Contains("  button \"http://itween.pixelplacement.com\"", Shell.Show(Shell.Find("SampleInfo")));
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try { Do("tap http://itween.pixelplacement.com", "wait 0.5"); }
		finally { Console.SetOut(console); }
		Assert.Equal("OpenURL: http://itween.pixelplacement.com\n", printed.ToString().Replace("\r", ""));
	}

	[Fact]
	public void RotateSampleTurnsAfterItsDelay()
	{
		Open("RotateSampleScene", "RotateSample");
		Transform t = Shell.Find("RotateSample").transform;
		Engine.Run(0.3f);
		Assert.Equal(0f, t.localEulerAngles.x, 3);
		Engine.Run(1.5f);
		Assert.NotEqual(0f, t.localEulerAngles.x, 3);
	}

	[Fact]
	public void GLScreenGridGizmoRemovesItselfInPlay()
	{
		Open("GLScreenGridGizmoScene", "GLScreenGridGizmo");
		Assert.NotNull(Shell.Find("GLScreenGridGizmo"));
		Engine.Step();
		Assert.Null(Shell.Find("GLScreenGridGizmo"));
	}

	[Fact]
	public void UIButtonActivateSetsItsTargetOnTap()
	{
		Open("UIButtonScene", "UIButtonActivate");
		GameObject target = Shell.Find("UIButtonActivate/target");
		target.SetActive(false);
		Engine.Run(0.5f);
		Do("tap UIButtonActivate");
		Assert.True(target.activeSelf);
		Get<UIButtonActivate>("UIButtonActivate").state = false;
		Do("tap UIButtonActivate");
		Assert.False(target.activeSelf);
	}

	[Fact]
	public void UIButtonKeyBindingClicksOnItsKey()
	{
		Open("UIButtonScene", "UIButtonKeyBinding");
		GameObject target = Shell.Find("UIButtonKeyBinding/target");
		Do("wait 0.5", "key escape");
		Assert.False(target.activeSelf);
	}

	[Fact]
	public void LanguageSelectionListsLanguagesAndKeepsTheChoice()
	{
		Open("LanguageSelectionScene", "LanguageSelection");
		Do("wait 0.5", "tap LanguageSelection");
		Assert.Equal("LanguageSelection =English\n  Drop-down List\n    English \"English\"\n    Japanese \"Japanese\"\n", Shell.Show(Shell.Find("LanguageSelection")));
		Do("tap Japanese");
		Assert.Equal("LanguageSelection =Japanese\n", Shell.Show(Shell.Find("LanguageSelection")));
		Assert.Equal("Japanese", PlayerPrefs.GetString("Language"));
	}

	[Fact]
	public void CheckAssetbundleTestShowsTheWeaponTextures()
	{
		Open("CheckAssetbundleScene", "CheckAssetbundleTest");
		Import("/weapons/body_0001.bin", "/weapons/body_0003.bin");
		Engine.Run(0.5f);
		UITexture texture = Get<UITexture>("CheckAssetbundleTest");
		Do("tap CheckAssetbundleTest/nextButton");
		Assert.Equal("body_0001", Get<UILabel>("CheckAssetbundleTest/debuglog").text);
		Assert.Equal("body_0001", texture.mainTexture.name);
		Assert.Equal(960, texture.height);
		Do("send CheckAssetbundleTest/inputNumber set_text 3", "tap CheckAssetbundleTest/loadButton");
		Assert.Equal("body_0003", texture.mainTexture.name);
	}

	[Fact]
	public void CheckEnemyBossAssetbundleTestPlaysTheBossMotions()
	{
		Open("CheckEnemyBossAssetbundleScene", "CheckEnemyBossAssetbundleTest");
		Import("/enemies/enemy_0004.bin");
		Engine.Run(0.5f);
		// Next and back before any boss is shown: the numbers not imported show nothing, and nothing throws.
		Do("tap CheckEnemyBossAssetbundleTest/nextButton", "tap CheckEnemyBossAssetbundleTest/backButton");
		Assert.Equal("enemy_0175", Get<UILabel>("CheckEnemyBossAssetbundleTest/debuglog").text);
		Assert.Empty(Engine.Errors);
		Do("send CheckEnemyBossAssetbundleTest/inputNumber set_text 4", "tap CheckEnemyBossAssetbundleTest/loadButton");
		CheckEnemyBossAssetbundleTest check = Get<CheckEnemyBossAssetbundleTest>("CheckEnemyBossAssetbundleTest");
		Assert.Equal(4, check.motions.Count);
		SsSprite boss = Shell.Find("bosscontroller").transform.GetChild(0).GetComponent<SsSprite>();
		Assert.Equal("boss_4_idle_idle_ssa", boss.Animation.name);
		Do("tap CheckEnemyBossAssetbundleTest/attackButton");
		Assert.Equal("boss_4_attack_attack_ssa", boss.Animation.name);
		Do("wait 5");
		Assert.Equal("boss_4_idle_idle_ssa", boss.Animation.name);
		Do("tap CheckEnemyBossAssetbundleTest/dieButton");
		Assert.Equal("boss_4_die_die_ssa", boss.Animation.name);
		Assert.True(Get<DebugBossController>("bosscontroller").isDie);
	}

	[Fact]
	public void CheckEnemyAssetbundleTestShowsEnemiesAndBosses()
	{
		Open("CheckEnemyAssetbundleScene", "CheckEnemyAssetbundleTest");
		Import("/enemies/enemy_0001.bin", "/enemies/enemy_0004.bin");
		Engine.Run(0.5f);
		Do("send CheckEnemyAssetbundleTest/inputCategory set_text enemies", "send CheckEnemyAssetbundleTest/inputName set_text enemy");
		// Next before any boss is shown loads the first enemy and throws nothing.
		Do("tap CheckEnemyAssetbundleTest/nextButton");
		Assert.Equal("zako1", Get<UISprite>("CheckEnemyAssetbundleTest/enemy_sprite").spriteName);
		Assert.Empty(Engine.Errors);
		Do("send CheckEnemyAssetbundleTest/inputNumber set_text 1", "tap CheckEnemyAssetbundleTest/loadButton");
		UISprite zako = Get<UISprite>("CheckEnemyAssetbundleTest/enemy_sprite");
		Assert.True(zako.gameObject.activeSelf);
		Assert.Equal("zako1", zako.spriteName);
		Assert.Equal("enemyZakoAtlas(Clone)", zako.atlas.name);

		Do("send CheckEnemyAssetbundleTest/inputNumber set_text 4", "tap CheckEnemyAssetbundleTest/loadButton");
		Assert.False(zako.gameObject.activeSelf);
		Assert.True(Shell.Find("CheckEnemyAssetbundleTest/animationButtons").activeSelf);
		Transform boss = Shell.Find("CheckEnemyAssetbundleTest/bosscontroller").transform;
		SsSprite sprite = boss.GetChild(boss.childCount - 1).GetComponent<SsSprite>();
		Do("tap animationButtons/damageButton");
		Assert.Equal("boss_4_damage_damage_ssa", sprite.Animation.name);
	}

	[Fact]
	public void OthersSceneTestRunsTheOthersViewAfterSignIn()
	{
		SignedUpEarlier();
		Open("OthersScene", "OthersSceneTest");
		OthersViewController others = Get<OthersViewController>("OthersViewController");
		bool appeared = false;
		others.onCompleteDidAppear += () => appeared = true;
		WaitFor(() => appeared);
		Assert.NotNull(Root.data.userStatus);
		Assert.Null(Shell.Find("OthersSceneTest"));
	}

	[Fact]
	public void RegisterSceneTestRunsTheRegisterViewAfterSignIn()
	{
		SignedUpEarlier();
		Open("RegisterScene", "RegisterSceneTest");
		RegisterViewController register = Get<RegisterViewController>("RegisterViewController");
		bool appeared = false;
		register.onCompleteDidAppear += () => appeared = true;
		WaitFor(() => appeared && Shell.Find("RegisterSceneTest") == null);
		Assert.True(Shown("RegisterScene/RegisterViewController/playerSelect/confirmButton"));
	}

	// A new device: the sign-in pushes RegisterScene once, without the script, and the sign-up through it loads the
	// first tutorial's battle once.
	[Fact]
	public void RegisterSceneTestOnANewDeviceSignsUpOnceIntoTheFirstTutorial()
	{
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try
		{
			Open("RegisterScene", "RegisterSceneTest");
			WaitFor(() => Shown("Panel/RegisterViewController/playerSelect") && Root.navigation.backButtonEnabled);
			Do("tap Panel/RegisterViewController/playerSelect/confirmButton", "tap AlertManager/normal/confirmButton", "wait 1", "tap AlertManager/serial/laterButton");
			for (int k = 0; k < 20 && Root.navigation.currentSceneName != "GameScene"; k++) Do("wait 1", "tap Panel/RegisterViewController/prologue");
			WaitFor(() => Shown("TutorialManager/dialog"));
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(printed.ToString(), "PushViewController RegisterScene"));
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(printed.ToString(), "loadScene GameScene START"));
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(GameViewController)));
	}

	[Fact]
	public void TutorialManagerTestWalksTheSteps()
	{
		// Signed up, the tutorials still ahead: the script walks the evolution tutorial's steps, a tap on each message. Its
		// steps go on at once, so the dialog that step 205 opens is opened while the one before unloads, which then drops
		// its handlers: that one stays.
		SignedUpEarlier(0);
		Open("TutorialManagerTestScene", "TutorialManagerTest");
		TutorialManager tutorial = Get<TutorialManager>("TutorialManagerTestScene/TutorialManager");
		WaitFor(() => Shown("TutorialManagerTestScene/TutorialManager/dialog"));
		Assert.Contains("dialog @320,568", Shell.Show(Shell.Find("TutorialManagerTestScene/TutorialManager")));
		Assert.Equal(201, tutorial.stepId);
		WaitFor(() => { Do("tap dialog"); return tutorial.stepId == 205; });
		Assert.StartsWith("進化させたい精霊", Text("TutorialManager/dialog/output"));
		Assert.Contains("questSceneButton [off]", Shell.Show(Shell.Find("TutorialManagerTestScene/FooterController")));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void IconManagerTestSceneShowsTheIconsFromTheAtlas()
	{
		Open("Test_IconManagerScene", "IconManagerTestSceneController");
		IconManagerTestSceneController c = Get<IconManagerTestSceneController>("IconManagerTestSceneController");
		WaitFor(() => c.icons.Count == 36);
		Assert.Equal("icon_0001", c.icons[0].image.spriteName);
		Assert.Same(IconManager.atlas_1, c.icons[0].image.atlas);
		Assert.Equal("36", c.icons[35].label.text);
		// A drag up scrolls the list on: the rows that leave the top come back below with the next icons.
		Do("drag 320 300 320 600", "wait 1");
		int last = int.Parse(c.icons[35].label.text);
		Assert.True(last > 36, "last icon " + last);
		Assert.Equal("icon_" + NumberUtil.StepDegits(last, 4), c.icons[35].image.spriteName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void GrayScaleTestDrawsTheAtlasThroughAGrayCopy()
	{
		Open("GrayScaleTestScene", "GrayScaleTest");
		GrayScaleTest gray = Get<GrayScaleTest>("GrayScaleTest");
		UIAtlas atlas = gray.sourcesprite.atlas;
		Material material = atlas.spriteMaterial;
		Do("wait 0.5");
		Assert.NotSame(atlas, gray.testsprite.atlas);
		Assert.NotSame(gray.grayMaterial, gray.testsprite.atlas.spriteMaterial);
		Assert.NotSame(material, gray.testsprite.atlas.spriteMaterial);
		Assert.Same(material, atlas.spriteMaterial);
		Assert.Empty(Engine.Errors);
	}

	// The result of quest 1, pushed as the quest's end; the player's tutorial is left as it was. Next goes to the quests.
	[Fact]
	public void DebugResultSignsInShowsQuest1sResultAndGoesOnToTheQuests()
	{
		SignedUpEarlier(0);
		Open("GameResultScene", "Debug_Result");
		WaitFor(() => Root.data != null && Root.data.questAwardsData != null && Text("getexpnum_obj") == "50", 30f);
		Assert.Equal("はじまりの村", Text("GameResultViewController/QuestName"));
		WaitFor(() => Shown("CardDetailBtn_obj"));
		Do("tap CardDetailBtn_obj", "wait 1", "tap returnbtn_obj");
		WaitFor(() => { Do("tap nextbtn_obj"); return Root.navigation.currentSceneName == "QuestScene"; });
		WaitFor(() => Shown("WorldMapViewController"));
		Assert.Equal(0, Player.Get("flow_tutorial_state"));
		Assert.Empty(Engine.Errors);
	}

	// The battle's debug panels run in GameScene. Opened by itself, before anyone has signed in, its GameManager waits for a
	// quest's data before it sets up its parts; the panels below do not need that battle.
	[Fact]
	public void DebugSkillWritesTheSkillIntoItsLabels()
	{
		Open("GameScene", "Debug_Skill");
		Engine.Run(0.5f);
		Do("send Debug_Skill set_skill_name 砕撃", "send Debug_Skill set_skill_needcommand 斬 砕", "send Debug_Skill set_skill_needcombonum 5");
		Assert.Equal("砕撃", Get<UILabel>("Debug_Skill/skillName").text);
		Assert.Equal("斬 砕", Get<UILabel>("Debug_Skill/skillNeedCommand").text);
		Assert.Equal("5", Get<UILabel>("Debug_Skill/skillNeedcomboNum").text);
	}

	[Fact]
	public void DebugTsuigekiSignsInAndPlaysTheLeadersChaseAttack()
	{
		SignedUpEarlier();
		Open("GameScene", "Debug_Tsuigeki");
		TsuigekiManager tsuigeki = Get<Debug_Tsuigeki>("GameScene/Debug_Tsuigeki").tsuigekimanager;
		WaitFor(() => tsuigeki.cutinchara_cs.mainTexture != null && tsuigeki.ui_root.activeSelf);
		Assert.True(tsuigeki.mycamera.enabled);
		int leader = Root.data.weaponPocketList.GetWeaponPocketDataById(Root.data.deckList.GetCurrentDeckData().leaderWeaponPocketId).weaponId;
		Assert.Equal("cutin_" + NumberUtil.StepDegits(leader, 4), tsuigeki.cutinchara_cs.mainTexture.name);
		Assert.Equal(920, tsuigeki.cutinchara_cs.width);
		// The battle's own chase attack: a swipe along the arrow (down) is judged, the flash and cut-in play, the round ends.
		Assert.Same(Get<GameViewController>("GameViewController").tsuigekiManager, tsuigeki);
		Do("wait 1", "drag 320 568 320 400 320 200");
		WaitFor(() => !tsuigeki.mycamera.enabled);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BattleTestSignsInLoadsTheQuestAndStartsTheBattle()
	{
		SignedUpEarlier();
		Open("GameScene", "BattleTest");
		GameManager board = Get<GameManager>("GameViewController/GameManagerObject");
		BattleParamManager param = Get<BattleParamManager>("GameViewController/UI Root (2D)Battle");
		WaitFor(() => board.blocks != null && board.blocks[0, 0] != null && param.enemyManager.enemyLifeBarControllers.Count > 0, 30f);
		// Quest 1 of type 1, loaded after sign-in, its first battle on screen and the board open for the first turn.
		Assert.Same(param.GetComponent<BattleStateManager>(), Get<BattleTest>("GameScene/BattleTest").battleStateManager);
		Assert.Equal(1, Root.data.questStartData.id);
		Assert.Equal(Root.data.questStartData.battleCount, param.battleMaxCount);
		Assert.Equal(300, param.enemyManager.enemyLifeBarControllers[0].GetLifeValue());
		Assert.Equal(Root.data.questStatusData.totalHp, param.lifeBarController.GetLifeValue());
		int coins = 0;
		foreach (BlockData d in board.blocks) if (d != null && d.block != null) coins++;
		Assert.Equal(GameManager.WIDTH * GameManager.HEIGHT, coins);
		Assert.False(board.isLock);
		Assert.Empty(Engine.Errors);
	}

	// The rage cut-in plays, its slash window opens; each swipe of 50 pixels or more counts, shown by the counter, and
	// the wave turns to the swipe. When the window closes the cut-in fades out and is ready again (no game manager).
	[Fact]
	public void DebugIKariPlaysTheRageCutInAndCountsTheSlashes()
	{
		Open("Debug_IKariScene", "Debug_IKari");
		OugiManager ougi = Get<Debug_IKari>("Debug_IKariScene/Debug_IKari").ougimanager;
		Assert.Null(ougi.gameManager);
		Assert.Same(ougi.gameObject, ougi.bg.GetComponent<Bg>().ikaricomponent);
		UISlider slider = ougi.slider.GetComponent<UISlider>();
		WaitFor(() => slider.value < 1f, 5f);
		Assert.Equal(1f, ougi.bg.GetComponent<UISprite>().alpha, 2);
		Do("drag 100 300 300 500", "wait 0.2", "drag 400 600 200 200", "wait 0.2", "drag 300 300 310 310", "wait 0.2");
		Assert.Equal("2", ougi.zancnt.GetComponent<ZanCount>().num.GetComponent<UILabel>().text);
		Assert.Equal("shockwave_00007", Get<UISprite>("ougimanager/wave/Wave").spriteName);
		Assert.Equal(45f, ougi.wave.transform.rotation.eulerAngles.z, 2);
		WaitFor(() => slider.value == 1f && ougi.chara2.transform.localScale.x == 876f, 10f);
		Assert.Equal(0f, ougi.bg.GetComponent<UISprite>().alpha, 2);
		Assert.False(ougi.zancnt.activeSelf);
		Assert.Empty(Engine.Errors);
	}
}

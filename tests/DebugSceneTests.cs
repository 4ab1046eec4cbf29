using System;
using System.Collections.Generic;
using System.IO;
using Game.Player;
using UnityEngine;
using Xunit;

// Issue 17: the debug and test scenes, each opened as the player opens SCENE SCRIPT, with RootScene around it.
[Collection("Engine")]
public class DebugSceneTests : GameTest
{
	public DebugSceneTests() : base("debug-scene-tests") { }

	static T Get<T>(string path) where T : Component { return Shell.Find(path).GetComponent<T>(); }

	void Open(string scene, params string[] scripts)
	{
		Directory.CreateDirectory(dir);
		Start.Game(dir, scene, scripts);
	}

	// A player already past the tutorials, signed in on this device.
	void Registered(string device)
	{
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "mobage_user_id.txt"), device);
	}

	void SetUp(string device)
	{
		Start.Server.State.Handle("user/register", new Dictionary<string, string> { { "mobage_id", device }, { "char_id", "2" } });
		GameServer.Player p = Start.Server.State.FindPlayer(device);
		p.Set("flow_tutorial_state", 4);
		p.Set("compose_tutorial_state", 1);
		p.Set("evolution_tutorial_state", 1);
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
		Get<UIButtonActivate>("UIButtonKeyBinding").state = false;
		Engine.Run(0.5f);
		Do("key escape");
		Assert.True(target.activeSelf);
		Get<UIButtonKeyBinding>("UIButtonKeyBinding").keyCode = KeyCode.Escape;
		Do("key escape");
		Assert.False(target.activeSelf);
	}

	[Fact]
	public void LanguageSelectionListsLanguagesAndKeepsTheChoice()
	{
		Open("LanguageSelectionScene", "LanguageSelection");
		GameObject go = Shell.Find("LanguageSelection");
		go.SetActive(false);
		// The language assets the scene's Localization held, from the server stand-in's bundle.
		bool loaded = false;
		Root.api.StartCoroutine(Root.api.LoadAssetBundle("/etc/languages.bin", (b) => {
			List<TextAsset> list = new List<TextAsset>();
			foreach (UnityEngine.Object o in b.LoadAll()) list.Add((TextAsset)o);
			Localization.instance.languages = list.ToArray();
			loaded = true;
		}));
		WaitFor(() => loaded);
		go.SetActive(true);
		Engine.Run(0.5f);
		UIPopupList popup = go.GetComponent<UIPopupList>();
		Assert.Equal(new[] { "English", "Japanese" }, popup.items);
		Assert.Equal("English", popup.value);
		popup.value = "Japanese";
		Assert.Equal("Japanese", Localization.instance.currentLanguage);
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
		Registered("200000017");
		Open("OthersScene", "OthersSceneTest");
		SetUp("200000017");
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
		Open("RegisterScene", "RegisterSceneTest");
		RegisterViewController register = Get<RegisterViewController>("RegisterViewController");
		bool appeared = false;
		register.onCompleteDidAppear += () => appeared = true;
		WaitFor(() => appeared && Shell.Find("RegisterSceneTest") == null);
	}

	[Fact]
	public void TutorialManagerTestWalksTheSteps()
	{
		Registered("200000027");
		Open("TutorialManagerTestScene", "TutorialManagerTest");
		Start.Server.State.Handle("user/register", new Dictionary<string, string> { { "mobage_id", "200000027" }, { "char_id", "2" } });
		// The tutorial's steps read the player's data: signed in before the script starts.
		GameObject script = Shell.Find("TutorialManagerTest");
		script.SetActive(false);
		Engine.Step();
		bool signedIn = false;
		Root.onInitComplete += () => signedIn = true;
		Root.Initialize();
		WaitFor(() => signedIn);
		script.SetActive(true);
		GameObject go = Shell.Find("TutorialManagerTestScene/TutorialManager");
		Assert.NotNull(go);
		TutorialManager tutorial = go.GetComponent<TutorialManager>();
		Engine.Run(1.5f);
		Assert.True(tutorial.stepId == 201, "stepId " + tutorial.stepId + "\n" + string.Join("\n", Engine.Errors));
	}

	[Fact]
	public void IconManagerTestSceneShowsTheIconsFromTheAtlas()
	{
		Open("Test_IconManagerScene", "IconManagerTestSceneController");
		IconManagerTestSceneController c = Get<IconManagerTestSceneController>("IconManagerTestSceneController");
		WaitFor(() => c.icons.Count == 36);
		Assert.Equal("IconAtlas1", IconManager.atlas_1.name);
		Assert.Equal("icon_0001", c.icons[0].image.spriteName);
		Assert.Same(IconManager.atlas_1, c.icons[0].image.atlas);
		Assert.Equal("36", c.icons[35].label.text);
		Assert.Equal(new Vector3(-125 + 3 * 75, 200 - 8 * 75, 0), c.icons[35].transform.localPosition);
		Assert.NotSame(IconManager.atlas_1, IconManager.atlas_1_gray);
	}

	[Fact]
	public void GrayScaleTestDrawsTheAtlasThroughAGrayCopy()
	{
		Open("GrayScaleTestScene", "GrayScaleTest");
		GrayScaleTest gray = Get<GrayScaleTest>("GrayScaleTest");
		gray.gameObject.SetActive(false);
		// What the scene held: the source sprite's atlas (its texture from the server stand-in) and the gray material.
		UIAtlas atlas = new GameObject("IconAtlas1").AddComponent<UIAtlas>();
		atlas.spriteMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
		Root.api.StartCoroutine(Root.api.LoadAssetBundle("/weapons/card_0001.bin", (b) => atlas.spriteMaterial.mainTexture = (Texture)b.mainAsset));
		WaitFor(() => atlas.texture != null);
		gray.sourcesprite.atlas = atlas;
		gray.grayMaterial = new Material(Shader.Find("Custom/Unlit-Transparent-GrayScale (SoftClip)"));
		gray.gameObject.SetActive(true);
		Engine.Step();
		Assert.NotSame(atlas, gray.testsprite.atlas);
		Assert.Same(atlas.texture, gray.testsprite.atlas.spriteMaterial.mainTexture);
		Assert.NotSame(atlas.spriteMaterial, gray.testsprite.atlas.spriteMaterial);
		Assert.Same(atlas, gray.sourcesprite.atlas);
	}

	[Fact]
	public void DebugResultSignsInAndShowsTheFirstQuestTutorialsResult()
	{
		Registered("200000037");
		Open("GameResultScene", "Debug_Result");
		// Signed up, the first quest tutorial not yet cleared: the result is the one its clearing gives.
		Start.Server.State.Handle("user/register", new Dictionary<string, string> { { "mobage_id", "200000037" }, { "char_id", "2" } });
		Func<string, string> text = (path) => Get<UILabel>(path).text;
		WaitFor(() => Root.data != null && Root.data.questAwardsData != null && text("getexpnum_obj") == "150", 30f);
		Assert.Null(Shell.Find("Debug_Result"));
		Assert.Equal("はじまりの村", text("GameResultViewController/QuestName"));
		Assert.Equal(1, Start.Server.State.FindPlayer("200000037").Get("flow_tutorial_state"));
		GameResultViewController result = Get<GameResultViewController>("GameResultViewController");
		Assert.Equal("icon_0003", result.katanapanel_cs.takaraicon_list[0].charaicon_obj.GetComponent<UISprite>().spriteName);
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
	public void DebugTsuigekiSignsInAndShowsTheLeadersChaseAttack()
	{
		Registered("200000047");
		Open("GameScene", "Debug_Tsuigeki");
		SetUp("200000047");
		TsuigekiManager tsuigeki = Get<Debug_Tsuigeki>("GameScene/Debug_Tsuigeki").tsuigekimanager;
		WaitFor(() => tsuigeki.cutinchara_cs.mainTexture != null && tsuigeki.ui_root.activeSelf);
		Assert.True(tsuigeki.mycamera.enabled);
		int leader = Root.data.weaponPocketList.GetWeaponPocketDataById(Root.data.deckList.GetCurrentDeckData().leaderWeaponPocketId).weaponId;
		Assert.Equal("cutin_" + NumberUtil.StepDegits(leader, 4), tsuigeki.cutinchara_cs.mainTexture.name);
		Assert.Equal(920, tsuigeki.cutinchara_cs.width);
		Assert.NotNull(Root.data.questStatusData);
	}

	[Fact]
	public void BattleTestSignsInLoadsTheQuestAndStartsTheBattle()
	{
		Registered("200000057");
		Open("GameScene", "BattleTest");
		SetUp("200000057");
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

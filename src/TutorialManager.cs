/*
 * Runs the scripted tutorial as a step machine over three lists of commands (quest, compose,
 * evolution), all addressed through the shared stepId. Initialize must run first. It seeds
 * scripted quest, gacha, compose and evolution data into RootManager or into this object's own
 * fields, depending on progress flags. It also places the alignment anchors and builds the command
 * lists. Each command shows dialogs and arrows, then either chains on with Next(callback) or stops
 * and returns control through its callback. Other code resumes the flow later by calling Next() or
 * Next(int).
 */
using UnityEngine;
using System.Collections;
using Cruise;

public class TutorialManager : MonoBehaviour {
	/// <summary>
	/// Reset to 0 in Destroy; nothing else in this class reads or writes it.
	/// </summary>
	public int tutorialId;
	/// <summary>
	/// Current command index: 0–99 selects questComands, 100–199 composeCommands and 200–299
	/// evolutionCommans (see getCommand).
	/// </summary>
	public int stepId;
	public UIRoot UIRoot;
	public UIRootScale UIRootScale;
	public Camera camera;
	public RootManager root;
	public DialogViewController dialog;
	/// <summary>
	/// Indexed by the first argument of ShowPointArrow; pointArrowPositions stores each arrow's
	/// starting local position at the same index.
	/// </summary>
	public UISprite[] pointArrows;
	public UISprite[] puzzleArrows;
	public UIImageButton leaderIcon;
	public UISprite commandWindow;
	public UISprite enemyTarget;
	/// <summary>
	/// Filled by initPointArrowPositions, which runs only when a RootManager was found, so
	/// ShowPointArrow depends on that path having run.
	/// </summary>
	Vector3[] pointArrowPositions;
	/// <summary>
	/// Set by ShowPointArrow and cleared by HidePointArrow, so at most one point arrow is tracked
	/// at a time.
	/// </summary>
	UISprite currentPointArrow;
	UISprite currentPuzzleArrow;
    public GameObject alignBattleBottom;
    public GameObject alignBattleCenter;
    public GameObject alignBattleTop;
    public GameObject alignScreenBottom;
	/// <summary>
	/// A slot holds either a command, which receives a completion callback, or null; Next() skips
	/// null slots and Next(int) stops on them.
	/// </summary>
	System.Collections.Generic.List<System.Action<System.Action>> questComands;
	System.Collections.Generic.List<System.Action<System.Action>> composeCommands;
	System.Collections.Generic.List<System.Action<System.Action>> evolutionCommans;
	public WeaponPocketData composePocketData;
	public WeaponPocketList composePocketList;
	public WeaponPocketList evolutionPocketList;
	public WeaponPocketData evolutionPocketData;
	/// <summary>
	/// Indexed directly by the commands in initCommands. Brace tokens such as {NAME} are passed
	/// unchanged to dialog.SetMessage.
	/// </summary>
	string[] messages = new string[] {
	"「妖刀 あらしとふぶき」の世界へようこそ！\n" 
	+ "魔界と人間界をつなぐ黄泉のトビラを\n" 
	+ "封じるため、{BROTHER}の{BROTHER_NAME}様と{HE}が持つ\n" 
	+ "妖刀を探す旅の始まりです！",
	
	"申し遅れました。わたくしは「刀の精霊」の\n"
	+ "村雲江（むらくもごう）と申します。\n"
	+ "せんえつながら、ゲームの案内係として\n"
	+ "{NAME}様のお手伝いをさせていただきます！",

	"{NAME}様、事件です！\n"
	+ "北の方にある村が敵妖怪に襲撃されて\n" 
	+ "いるようです！村人たちが危ない！\n" 
	+ "今すぐ助けに向かいましょう！", 
	
	"{NAME}様です。\n" 
	+ "わたくしたち精霊は刀を介して\n" 
	+ "{NAME}様にお力添えし、ともに戦います。", 
	
	"「画面の下半分」がパズル珠の操作部分です。\n" 
	+ "パズル珠は同じ色を縦か横に３つ以上\n" 
	+ "揃えると消えます。それが、{NAME}様の\n" 
	+ "一太刀となり妖怪を攻撃するのです！", 
	
	"{NAME}様とともに戦う精霊たちのHPです。\n" 
	+ "HPがなくなると精霊が戦えなくなって、\n" 
	+ "敵妖怪に負けてしまいます…。\n" 
	+ "くれぐれもご注意下さいませ。",

	"リーダーを務める\n"
	+ "精霊のアイコンで御座います。",

	"敵妖怪があらわれました！\n"
	+ "どうやら村で暴れている\n" 
	+ "ボス妖怪の手下のようです。", 
	
	"さあ、{NAME}様！お願いします。\n" 
	+ "パズル珠をタップして矢印の方向へ\n" 
	+ "スライドさせて下さいませ！", 
	
	"素晴らしい！\n" 
	+ "必殺技「水柱地昇斬」の一太刀、\n" 
	+ "お見事で御座います！\n"
	+ "この調子で、どんどん参りましょう！",

	"リーダー精霊のアイコンをタップすると\n"
	+ "必殺技コマンドを確認できます。",

	"敵妖怪が複数あらわれました。\n"
	+ "こういう時は弱そうな敵妖怪を\n" 
	+ "タップで選択して先に倒し、\n" 
	+ "敵妖怪の数を減らしましょう。",

	"あれは！\n"
	+ "かの有名な妖怪・河童があらわれました！\n"
	+ "少し様子を見てみましょう。",
	
	"きゃっ！攻撃されてしまいました…。\n"
	+ "カウントが０になると攻撃されて\n" 
	+ "しまいます。こんな時は、\n" 
	+ "お寿司を食べてHPを回復です！",

	"回復したところで、\n"
	+ "ちょっとかわいそうな気もしますが…\n"
	+ "河童をやっつけましょう！",

	"{NAME}様、\n"
	+ "パズル珠には、斬・突・砕・撃、\n"
	+ "４つの属性が御座います。",
	
	"同じく妖怪にも斬・突・砕・撃、\n"
	+ "４つの属性が御座います。",
	
	"いよいよ決戦です！\n"
	+ "これまでに倒した敵妖怪の親玉のようです。\n"
	+ "さすがに強そうですが、{NAME}様と\n"
	+ "精霊が力をあわせれば敵ではありません！",
	
	"属性の相性を示すアイコンです。\n"
	+ "パズル珠と敵妖怪の属性関係を\n"
	+ "把握していれば、きっと倒せるはず！",
	
	"敵妖怪の属性アイコンです。\n"
	+ "敵が弱点とするパズル珠を消して\n"
	+ "強力な一撃をお見舞いしましょう！",
	
	"やりました！クエストクリアです！\n"
	+ "どうぞ、プレミアムガチャチケットを\n"
	+ "受け取って下さい。これで、\n"
	+ "強力な精霊を仲間にしましょう！",
	
	"おめでとう御座います！\n"
	+ "強力な精霊が仲間入りしました！\n"
	+ "次の戦いに備えて、\n"
	+ "精霊を編成しましょう！",
	
	"編成では{NAME}様とともに\n"
	+ "戦う精霊を選びます。\n"
	+ "先ほど手に入れた精霊を\n"
	+ "追加してみましょう！！",
	
	"精霊の追加だけでなく\n"
	+ "リーダーに設定した精霊の\n"
	+ "必殺技コマンドを確認できますよ。",
	
	"これで編成は完ぺきです！\n"
	+ "さて、準備も整ったところで\n"
	+ "次のクエストへ出発です！",
	
	"「妖刀 あらしとふぶき」には、\n"
	+ "４つの場所があります。\n"
	+ "まずは「始まりの小さな村」へ行って\n"
	+ "クエストを選択しましょう。",

	"これでチュートリアルは終了です。\n"
	+ "お付き合い下さりありがとう御座いました。\n"
	+ "{NAME}様の旅がつつが無く進むことを\n"
	+ "お祈りしております。",

	// 精霊強化説明用メッセージ.
	"{NAME}様。\n"
	 + "そろそろお疲れではありませんか？\n"
	 + "ここで旅の休憩も兼ね、わたくしから\n"
	 + "「精霊の強化」についてご説明いたします。",

	"「強化合成」とは精霊を鍛え、\n"
	 + "強化させることで御座います。\n"
	 + "今、わたくしが差し上げた「精霊」\n"
	 + "を使って「強化合成」を行いましょう。",

	"わたくしが差し上げた、\n"
	 + "「精霊」を素材にお選び下さいませ。",

	"おめでとう御座います！\n"
	 + "精霊の「強化合成」に成功しました！\n"
	 + "{NAME}様の精霊は強化され、\n"
	 + "パワーアップしましたよ。",

	"以上が「強化合成」の方法で御座います。\n"
	 + "強化した精霊は、より一層\n"
	 + "{NAME}様に力をかしてくれるでしょう。\n"
	 + "それでは、旅へ戻りましょう！",

	// 精霊進化説明用メッセージ.
	"さて、戦いにも慣れてきたところで精霊を\n"
	  + "パワーアップさせてみましょう！\n"
	  + "わたくしから「精霊の進化」についてご説明\n"
	  + "致します。しばしお付き合い下さいませ。",
	  
	"「進化合成」とは精霊を進化させ\n"
	  + "強くすることです。今、わたくしが\n"
	  + "差し上げた「精霊」を使って\n"
	  + "「進化合成」を行いましょう！",

	"進化させたい精霊をお選びいただくと、\n"
	  + "進化に必要な精霊が表示されます。\n"
	  + "それではさっそく\n"
	  + "精霊を進化させてみましょう！",

	"精霊の「進化合成」に成功しました！\n"
	  + "この精霊は格段に強くなりましたので、\n"
	  + "{NAME}様の右腕となるでしょう。\n"
	  + "さぁ、旅へ戻りましょう。"
	};

	void Start() {
	}

	void Update() {
	}

	/// <summary>
	/// Must be called before any Next, because it builds the command lists and records the arrow
	/// positions that every step relies on.
	/// </summary>
	public void Initialize() {
		GameObject obj = GameObject.Find("RootManager");
		if(obj != null) {
			root = obj.GetComponent<RootManager>();

			//----------------------------
			// ここで戦闘のルーチンに入ります。
			//----------------------------
			EncryptedPlayerPrefs.SetInt(PrefsKey.TUTORIAL_STEP_KEY, 0);

		}

		if(root != null) {
			if(!root.questTutorialFinished) {
				// Only runs while the quest tutorial is unfinished. State 0 builds the scripted
				// quest. State 1 clears the quest data and builds a gacha award. Any other value
				// only clears the quest data.
				switch(root.data.userStatus.flowTutorialState) {
					// クエスト開始データ初期化
					case 0:
						initQuestData();
						break;

					// ガチャ開始データ初期化
					case 1:
						// クエスト周りのデータ初期クリア.
						root.data.questStartData = null;
						root.data.questStatusData = null;
						initGachaData();
						break;

					default:
						// クエスト周りのデータ初期クリア.
						root.data.questStartData = null;
						root.data.questStatusData = null;
						break;
				}
			}
			if(!root.composeTutorialFinished) {
				// The compose and evolution data are built independently of the quest flow, so
				// each can be prepared even when the quest tutorial is already done.
				initComposeData();
			}
			if(!root.evolutionTutorialFinished) {
				initEvolutionData();
			}

			initPointArrowPositions();
		}

		camera.enabled = true;
		camera.camera.enabled = true;

		// Width comes from UIRootScale and height from UIRoot; both come through root.navigation,
		// not from this object's own UIRoot fields.
		int i = root.navigation.UIRootScale.manualWidth;
		int j = root.navigation.UIRoot.manualHeight;
		float ratio = ((float)j / (float)i);

		Vector3 position = alignBattleTop.transform.localPosition;
		// The anchors are pinned to half the manual height. For example, a manual height of 960
		// puts alignBattleTop at y = 480 and alignScreenBottom at y = -480.
		position.y = (j * 0.5F);
		alignBattleTop.transform.localPosition = position;

		position = alignScreenBottom.transform.localPosition;
		position.y = -(j * 0.5F);
		alignScreenBottom.transform.localPosition = position;

		// The command lists are built last; their lambdas capture this instance and read fields
		// such as camera, root and evolutionPocketData when they run, not when they are built.
		initCommands();
	}

	void initQuestData() {
		// Stores 1 under this preference key before the quest is assembled.
		EncryptedPlayerPrefs.SetInt("ZokuseiVisibleKey", 1);
		
		// The tutorial quest is built in memory and stored on root.data; battleCount 4 matches the
		// four BattleData entries added below.
		root.data.questStartData = new QuestStartData();
		root.data.questStartData.name = "チュートリアル";
		root.data.questStartData.battleCount = 4; // バトル数
		root.data.questStartData.awardExp = 150; // クエスト終了時にもらえる経験値
		root.data.questStartData.awardCredit = 1000; // クエスト終了時にもらえるクレジット
		root.data.questStartData.awardGachaPoint = 200; // クエスト終了時にもらえるプレミアムガチャチケットのポイント
		root.data.questStartData.bgId = 1; // クエストの背景画像ID
		root.data.questStartData.bgmId = 1; // クエストのBGMのID

		BattleData battleData;
		QuestEnemyData enemyData;
		
		// ヒト斬りの剣 Lv1
		battleData = new BattleData();
		battleData.battleTypeId = 1;
		battleData.awardExp = 20;
		battleData.awardCredit = 200;
		enemyData = new QuestEnemyData();
		enemyData.enemyId = 61;
		enemyData.level = 1;
		enemyData.initTurn = 2;
		// CalcCurrentParams is called after enemyId and level are set, so the derived stats use
		// them.
		enemyData.CalcCurrentParams();
		battleData.enemies.Add(enemyData);
				
		root.data.questStartData.battles.Add(battleData);
		
		battleData = new BattleData();
		battleData.battleTypeId = 1;
		battleData.awardExp = 20;
		battleData.awardCredit = 200;
		enemyData = new QuestEnemyData();
		enemyData.enemyId = 63;
		enemyData.level = 1;
		enemyData.initTurn = 1;
		QuestEnemyData enemyData1 = new QuestEnemyData();
		enemyData1.enemyId = 62;
		enemyData1.level = 1;
		enemyData1.initTurn = 1;
		enemyData.CalcCurrentParams();
		enemyData1.CalcCurrentParams();
		battleData.enemies.Add(enemyData);
		battleData.enemies.Add(enemyData1);
		
		root.data.questStartData.battles.Add(battleData);
		
		// 河童 Lv1
		// 河童 Lv1
		battleData = new BattleData();
		battleData.battleTypeId = 1;
		battleData.awardExp = 20;
		battleData.awardCredit = 200;
		enemyData = new QuestEnemyData();
		enemyData.enemyId = 64;
		enemyData.level = 1;
		enemyData.initTurn = 2;	
		QuestEnemyData enemyData2 = new QuestEnemyData();
		enemyData2.enemyId = 64;
		enemyData2.level = 1;
		enemyData2.initTurn = 2;	
		enemyData.CalcCurrentParams();
		enemyData2.CalcCurrentParams();
		battleData.enemies.Add(enemyData);
		battleData.enemies.Add(enemyData2);
		
		root.data.questStartData.battles.Add(battleData);
		
		// 大おかめ面 Lv1
		battleData = new BattleData();
		// Only this last battle sets bronzeDrop and uses battleTypeId 2; the first three use type
		// 1 and half its experience and credit.
		battleData.bronzeDrop = 1;
		battleData.battleTypeId = 2;
		battleData.awardExp = 40;
		battleData.awardCredit = 400;
		enemyData = new QuestEnemyData();
		enemyData.enemyId = 48;
		enemyData.level = 1;
		enemyData.initTurn = 2;
		enemyData.CalcCurrentParams();
		battleData.enemies.Add(enemyData);
		
		root.data.questStartData.battles.Add(battleData);

		// One entry is added per battle, in battle order (0, 1, 0, 0). Each value is below that
		// battle's enemy count: the second battle has two enemies, so index 1 is in range.
		root.data.questStartData.dropEnemyIndices.Add(0);
		root.data.questStartData.dropEnemyIndices.Add(1);
		root.data.questStartData.dropEnemyIndices.Add(0);
		root.data.questStartData.dropEnemyIndices.Add(0);
		
		// Progress state is created fresh and initialised after the quest definition is complete.
		root.data.questStatusData = new QuestStatusData();
		root.data.questStatusData.Initialize();
	}


	void initGachaData() {
		root.data.gachaAwardWeaponDataList = new System.Collections.Generic.List<GachaAwardWeaponData>();
		var gachaAwardWeaponData = new GachaAwardWeaponData();
		// The award is built from the last entry in the player's weapon pocket list, so that list
		// must be non-empty here, or Count - 1 becomes -1.
		gachaAwardWeaponData.SetPocketData(root.data.weaponPocketList.list[root.data.weaponPocketList.list.Count - 1].id);
		root.data.gachaAwardWeaponDataList.Add(gachaAwardWeaponData);
	}

	void initComposeData() {
		// A separate pocket list is built for the compose lesson rather than reading the player's
		// real pockets. The entries use negative string ids so they stay distinct from each other.
		composePocketList = new WeaponPocketList();
		// This local root is looked up again here and hides the field, so this method works even
		// before the field is assigned.
		var root = GameObject.Find("RootManager").GetComponent<RootManager>();
		var weapon = root.masterData.weapon.GetWeaponDataById(73);
		var weaponPocketData1 = new WeaponPocketData();
		weaponPocketData1.id = "-1";
		weaponPocketData1.weaponId = weapon.id;
		weaponPocketData1.level = 1;
		weaponPocketData1.getTime = 2;
		weaponPocketData1.leaderArtId = weapon.defaultLeaderArt;
		weaponPocketData1.unitArtId = weapon.defaultUnitArt;
		weaponPocketData1.CalcCurrentParams();

		weapon = root.masterData.weapon.GetWeaponDataById(87);
		var weaponPocketData2 = new WeaponPocketData();
		weaponPocketData2.id = "-2";
		weaponPocketData2.weaponId = weapon.id;
		weaponPocketData2.level = 5;
		weaponPocketData2.getTime = 1;
		weaponPocketData2.leaderArtId = weapon.defaultLeaderArt;
		weaponPocketData2.unitArtId = weapon.defaultUnitArt;
		weaponPocketData2.CalcCurrentParams();

		composePocketList.list.Add(weaponPocketData1);
		composePocketList.list.Add(weaponPocketData2);




		// 強化されるやつ.
		weapon = root.masterData.weapon.GetWeaponDataById(73);
		// This uses the same weapon 73 and id "-1" as the first list entry, but at level 2, so it
		// describes that entry after one level of composing.
		composePocketData = new WeaponPocketData();
		composePocketData.id = "-1";
		composePocketData.weaponId = weapon.id;
		// 強化用.
		composePocketData.level = 2;
		composePocketData.getTime = 2;
		composePocketData.leaderArtId = weapon.defaultLeaderArt;
		composePocketData.unitArtId = weapon.defaultUnitArt;
		composePocketData.CalcCurrentParams();
	}

	void initEvolutionData() {
		// Four entries are built. Entries "-2" and "-3" share weapon 145 and differ only in
		// getTime, and entry "-4" uses weapon 151.
		evolutionPocketList = new WeaponPocketList();
		var root = GameObject.Find("RootManager").GetComponent<RootManager>();
		var weapon = root.masterData.weapon.GetWeaponDataById(73);
		var weaponPocketData1 = new WeaponPocketData();
		weaponPocketData1.id = "-1";
		weaponPocketData1.weaponId = weapon.id;
		weaponPocketData1.level = 20;
		weaponPocketData1.getTime = 4;
		weaponPocketData1.leaderArtId = weapon.defaultLeaderArt;
		weaponPocketData1.unitArtId = weapon.defaultUnitArt;
		weaponPocketData1.CalcCurrentParams();

		weapon = root.masterData.weapon.GetWeaponDataById(145);
		var weaponPocketData2 = new WeaponPocketData();
		weaponPocketData2.id = "-2";
		weaponPocketData2.weaponId = weapon.id;
		weaponPocketData2.level = 1;
		weaponPocketData2.getTime = 3;
		weaponPocketData2.leaderArtId = weapon.defaultLeaderArt;
		weaponPocketData2.unitArtId = weapon.defaultUnitArt;
		weaponPocketData2.CalcCurrentParams();
		
		var weaponPocketData3 = new WeaponPocketData();
		weaponPocketData3.id = "-3";
		weaponPocketData3.weaponId = weapon.id;
		weaponPocketData3.level = 1;
		weaponPocketData3.getTime = 2;
		weaponPocketData3.leaderArtId = weapon.defaultLeaderArt;
		weaponPocketData3.unitArtId = weapon.defaultUnitArt;
		weaponPocketData3.CalcCurrentParams();

		weapon = root.masterData.weapon.GetWeaponDataById(151);
		var weaponPocketData4 = new WeaponPocketData();
		weaponPocketData4.id = "-4";
		weaponPocketData4.weaponId = weapon.id;
		weaponPocketData4.level = 1;
		weaponPocketData4.getTime = 1;
		weaponPocketData4.leaderArtId = weapon.defaultLeaderArt;
		weaponPocketData4.unitArtId = weapon.defaultUnitArt;
		weaponPocketData4.CalcCurrentParams();

		evolutionPocketList.list.Add(weaponPocketData1);
		evolutionPocketList.list.Add(weaponPocketData2);
		evolutionPocketList.list.Add(weaponPocketData3);
		evolutionPocketList.list.Add(weaponPocketData4);


		// 進化されるやつ.
		weapon = root.masterData.weapon.GetWeaponDataById(74);
		// This is the result shown after evolving. Command 207 writes it over
		// evolutionPocketList.list[0], so the level-20 weapon 73 entry becomes a level-1 weapon 74
		// entry with id "-1".
		evolutionPocketData = new WeaponPocketData();
		evolutionPocketData.id = "-1";
		evolutionPocketData.weaponId = weapon.id;
		// 進化用.
		evolutionPocketData.level = 1;
		evolutionPocketData.getTime = 4;
		evolutionPocketData.leaderArtId = weapon.defaultLeaderArt;
		evolutionPocketData.unitArtId = weapon.defaultUnitArt;
		evolutionPocketData.CalcCurrentParams();
	}

	void initCommands() {
		// Each command ends in one of three ways. It can call Next(callback) to run the following
		// index at once. It can call stepIncrement() and callback() to hand control back with
		// stepId moved onto a null slot. Or it can call callback() alone, leaving stepId on itself
		// for an outside Next(). For example, index 20 increments to 21; an outside Next() moves
		// to 22, finds null, and recurses to 23. Click-driven steps, such as the leader icon,
		// attach a ClickButton handler that removes itself before advancing.
		questComands = new System.Collections.Generic.List<System.Action<System.Action>>() {
			(callback) => { StartCoroutine(delay(1.0F, () => { ShowDialog(messages[0], false, () => { Next(callback); }); })); },
			(callback) => { ShowDialog(messages[1], false, () => { Next(callback); }); },
			(callback) => { ShowDialog(messages[2], false, () => { Next(callback); }); },
			(callback) => { ShowPointArrow(0, 1); ShowDialog(messages[3], false, () => { HidePointArrow(); Next(callback); }); },
			(callback) => { ShowDialog(messages[4], false, () => { Next(callback); }); },
			(callback) => { ShowPointArrow(1, 1); ShowDialog(messages[5], false, () => { HidePointArrow(); Next(callback); }); },
			(callback) => { ShowPointArrow(2, 1); ShowDialog(messages[6], true, () => { HidePointArrow(); stepIncrement(); callback(); }); },
			null,
			(callback) => { if(root != null) { EncryptedPlayerPrefs.SetInt(PrefsKey.TUTORIAL_STEP_KEY, 7); } ShowPointArrow(3, 1); ShowDialog(messages[7], false, () => { HidePointArrow(); Next(callback); }); },
			(callback) => { ShowDialog(messages[8], true, () => { ShowPuzzleArrow(0); stepIncrement(); callback(); }); },
			null,
			(callback) => { ShowDialog(messages[9], false, () => { Next(callback); }); },
			(callback) => { ShowPointArrow(4, 1); leaderIcon.gameObject.SetActive(true); var btn = leaderIcon.GetComponent<ClickButton>(); ClickButton.onClickDelegate onClick = null; onClick = () => { btn.onClick -= onClick; leaderIcon.gameObject.SetActive(false); HidePointArrow(); Next(callback); }; btn.onClick += onClick; ShowDialog(messages[10], true, () => {  }); },
			(callback) => { ShowPointArrow(25, 3); commandWindow.gameObject.SetActive(true); var btn = commandWindow.GetComponent<ClickButton>(); ClickButton.onClickDelegate onClick = null; onClick = () => { btn.onClick -= onClick; HidePointArrow(); commandWindow.gameObject.SetActive(false); if(root != null) { EncryptedPlayerPrefs.SetInt(PrefsKey.TUTORIAL_STEP_KEY, 14); } stepIncrement(); callback(); }; btn.onClick += onClick; },
			null,
			(callback) => { enemyTarget.gameObject.SetActive(true); ShowDialog(messages[11], false, () => { enemyTarget.gameObject.SetActive(false); Next(callback); }); },
			(callback) => { ShowDialog(messages[12], true, () => { ShowPuzzleArrow(1); stepIncrement(); callback(); }); },
			null,
			(callback) => { ShowDialog(messages[13], true, () => { ShowPuzzleArrow(2); stepIncrement(); callback(); }); },
			null,
			(callback) => { ShowDialog(messages[14], true, () => { ShowPuzzleArrow(3); stepIncrement(); callback(); }); },
			null, null,
			(callback) => { if(root != null) { EncryptedPlayerPrefs.SetInt(PrefsKey.TUTORIAL_STEP_KEY, 22); } ShowDialog(messages[15], false, () => { Next(callback); }); },
			(callback) => { ShowDialog(messages[16], true, () => { ShowPuzzleArrow(4); stepIncrement(); callback(); }); },
			null, null,
			(callback) => { if(root != null) { EncryptedPlayerPrefs.SetInt(PrefsKey.TUTORIAL_STEP_KEY, 26); } ShowDialog(messages[17], false, () => { Next(callback); }); },
			(callback) => { ShowPointArrow(5, 2); ShowDialog(messages[18], false, () => { HidePointArrow(); Next(callback); }); },
			(callback) => { ShowPointArrow(6, 1); ShowDialog(messages[19], true, () => { HidePointArrow(); callback(); }); },
			(callback) => { camera.enabled = false; root.alert.camera.enabled = false; pushViewController("GameResultScene"); callback(); },
			(callback) => { camera.enabled = true;  pushViewController("GachaScene"); if(root != null) { EncryptedPlayerPrefs.SetInt(PrefsKey.TUTORIAL_STEP_KEY, 32); } stepIncrement(); },
			(callback) => { Next(callback); },
			(callback) => { lockFooterButtons(); ShowDialog(messages[20], true, () => { ShowPointArrow(7, 2); stepIncrement(); callback(); }); },
			null, null, null,
			(callback) => { ShowDialog(messages[21], true, () => { Next(callback); }); },
			(callback) => { if(root != null) { EncryptedPlayerPrefs.SetInt(PrefsKey.TUTORIAL_STEP_KEY, 38); } pushViewController("DeckScene"); callback(); },
			(callback) => { lockFooterButtons(); HidePointArrow(); ShowPointArrow(8, 2); ShowDialog(messages[22], true, () => { stepIncrement(); callback(); }); },
			null,
			(callback) => { HidePointArrow(); ShowPointArrow(9, 1); callback(); },
			(callback) => { HidePointArrow(); ShowPointArrow(10, 1); callback(); },
			(callback) => { HidePointArrow(); ShowPointArrow(11, 1); callback(); },
			(callback) => { HidePointArrow(); ShowPointArrow(12, 1); ShowDialog(messages[23], false, () => { HidePointArrow(); Next(callback); }); },
			(callback) => { ShowDialog(messages[24], true, () => { pushViewController("QuestScene"); callback(); }); },
			(callback) => { Next(callback); },
			(callback) => { lockFooterButtons(); ShowDialog(messages[25], true, () => { ShowPointArrow(13, 1); stepIncrement(); callback(); }); },
			null,
			(callback) => { HidePointArrow(); ShowPointArrow(14, 1); callback(); },
			(callback) => { HidePointArrow(); ShowPointArrow(15, 2); callback(); },
			(callback) => { HidePointArrow(); ShowPointArrow(16, 1); callback(); },
			(callback) => { HidePointArrow(); ShowDialog(messages[26], true, () => { callback(); }); }
		};
		
		// These are reached as steps 100–113. Slot 0 and slots 9 and 12 are null, and none of
		// these commands call stepIncrement, so the flow continues only through an outside Next or
		// a Next(callback) inside a command. The final command shows an alert and never invokes
		// its callback.
		composeCommands = new System.Collections.Generic.List<System.Action<System.Action>>() {
			// ここからチュートリアル用強化コマンドです.
			null,
			(callback) => { lockFooterButtons(); ShowDialog(messages[27], false, () => { Next(callback); }); },
			(callback) => { ShowDialog(messages[28], true, () => { callback(); }); },
			(callback) => { HidePointArrow(); ShowPointArrow(17, 1); callback(); },
			(callback) => { HidePointArrow(); ShowPointArrow(18, 1);  callback(); },
			(callback) => { HidePointArrow(); ShowDialog(messages[29], true, () => { callback(); }); },
			(callback) => { HidePointArrow(); ShowPointArrow(19, 1); callback(); },
			(callback) => { HidePointArrow(); ShowPointArrow(20, 1); callback(); },
			(callback) => { HidePointArrow(); ShowPointArrow(21, 1); callback(); },
			null,
			(callback) => { ShowDialog(messages[30], false, () => { Next(callback); }); },
			(callback) => { ShowDialog(messages[31], true, () => { pushViewController("QuestScene"); callback(); }); },
			null,
			(callback) => { if(root != null) { root.alert.ShowAlert(AlertType.NORMAL, "精霊をゲットしました！", "プレゼントボックスをご確認ください。", () => root.alert.HideAlert()); } }
		};


		// These are reached as steps 200–210 and follow the same pattern as the compose list.
		// Command 207 swaps in the evolved entry before the closing dialog returns to QuestScene.
		evolutionCommans = new System.Collections.Generic.List<System.Action<System.Action>>() {
			// ここからチュートリアル用進化コマンドです.
			null,
			(callback) => { lockFooterButtons(); ShowDialog(messages[32], false, () => { Next(callback); }); },
			(callback) => { ShowDialog(messages[33], true, () => { callback(); }); },
			(callback) => { HidePointArrow(); ShowPointArrow(22, 1); callback(); },
			(callback) => { HidePointArrow(); ShowPointArrow(23, 1); callback(); },
			(callback) => { HidePointArrow(); ShowDialog(messages[34], true, () => { callback(); }); },
			(callback) => { HidePointArrow(); ShowPointArrow(24, 1); callback(); },
			(callback) => { evolutionPocketList.list[0] = evolutionPocketData; callback(); },
			(callback) => { ShowDialog(messages[35], true, () => { pushViewController("QuestScene"); callback(); }); },
			null,
			(callback) => { if(root != null) { root.alert.ShowAlert(AlertType.NORMAL, "精霊をゲットしました！", "プレゼントボックスをご確認ください。", () => root.alert.HideAlert()); } }
		};
	}

	void initPointArrowPositions() {
		pointArrowPositions = new Vector3[pointArrows.Length];
		// Positions are captured once from the editor layout, so later tweens can restart from the
		// original spot instead of wherever the last bounce left the arrow.
		for(int i = 0; i   < pointArrows.Length; i++) {
			pointArrowPositions[i] = pointArrows[i].transform.localPosition;
		}
	}

	System.Collections.IEnumerator delay(float time, System.Action callback) {
		// WaitForSeconds uses scaled time, so the 1.0 second delay before the first dialog
		// stretches or stops with Time.timeScale.
		yield return new WaitForSeconds(time);
		callback();
	}
	
	/// <summary>
	/// Unlike Next, this only moves stepId; it is used just before returning control, so the next
	/// outside Next() lands past the null slot that follows.
	/// </summary>
	void stepIncrement() {
		Debug.Log("TutorialManager.Next : " + stepId);
		stepId++;
	}

	void unlockFooterButtons() {
		Debug.Log("TutorialManager.unlockFooterButtons");
		// Re-enables the same five footer buttons that lockFooterButtons disables; the controller
		// is looked up by object name on every call.
		var footerController = GameObject.Find("FooterController").GetComponent<FooterController>();
		if(footerController != null) {
			footerController.questSceneButton.GetComponent<UIImageButton>().isEnabled = true;
			footerController.weaponSceneButton.GetComponent<UIImageButton>().isEnabled = true;
			footerController.gachaSceneButton.GetComponent<UIImageButton>().isEnabled = true;
			footerController.presentSceneButton.GetComponent<UIImageButton>().isEnabled = true;
			footerController.otherSceneButton.GetComponent<UIImageButton>().isEnabled = true;
		}
		Debug.Log(footerController);
	}

	void lockFooterButtons() {
		Debug.Log("TutorialManager.lockFooterButtons");
		// Several commands call this right before their dialog, so the player cannot leave the
		// current scene through the footer while being guided.
		var footerController = GameObject.Find("FooterController").GetComponent<FooterController>();
		if(footerController != null) {
			footerController.questSceneButton.GetComponent<UIImageButton>().isEnabled = false;
			footerController.weaponSceneButton.GetComponent<UIImageButton>().isEnabled = false;
			footerController.gachaSceneButton.GetComponent<UIImageButton>().isEnabled = false;
			footerController.presentSceneButton.GetComponent<UIImageButton>().isEnabled = false;
			footerController.otherSceneButton.GetComponent<UIImageButton>().isEnabled = false;
		}
		Debug.Log(footerController);
	}
	
	/// <summary>
	/// Advances one slot and runs that command. When callback is null, a no-op is substituted, so a
	/// command can always invoke it.
	/// </summary>
	public void Next(System.Action callback = null)
	{
		Debug.Log("TutorialManager.Next : " + stepId);
		if(callback == null) {
			callback = () => {};
		}
		
		stepId++;
		// A null slot is skipped by recursing, so a run of nulls is crossed in one call. For
		// example, from 33, the slots 34, 35 and 36 are passed and 37 runs.
		System.Action<System.Action> command = getCommand(stepId);
		if(command != null) {
			command(callback);
		} else {
			Next(callback);
		}
	}

	/// <summary>
	/// Jumps straight to commandId. If that slot is null, nothing runs and stepId stays there until
	/// the next Next().
	/// </summary>
	public void Next(int commandId, System.Action callback = null) {
		if(callback == null) {
			callback = () => {};
		}
		
		stepId = commandId;
		System.Action<System.Action> command = getCommand(stepId);
		if(command != null) {
			command(callback);
		} else {
		}
	}

	System.Action<System.Action> getCommand(int step) {
		// The hundreds digit picks the list and the remainder picks the slot. For example, 113
		// maps to composeCommands[13] and 207 to evolutionCommans[7]; 300 and above give null.
		if(step < 100) { return questComands[step]; }
		else if(step < 200) { return composeCommands[step % 100]; }
		else if(step < 300) { return evolutionCommans[step % 100]; }
		
		return null;
	}
	
	/// <summary>
	/// The completion handler is one-shot. With willHide, the callback waits until the dialog has
	/// fully unloaded. Without it, the callback runs while the dialog stays visible, so the next
	/// ShowDialog reuses the open dialog.
	/// </summary>
	public void ShowDialog(string message, bool willHide, System.Action callback) {
		ViewController.onCompleteDelegate onCompleteDialog = null;
		onCompleteDialog = () => {
			if(willHide) {
				this.HideDialog(callback);
			} else {
				callback();
			}
			// The handler removes itself after the callback runs. A ShowDialog started from inside
			// that callback adds its own handler, and the removal here leaves that new handler in
			// place.
			this.dialog.onCompleteDialog -= onCompleteDialog;
		};
		this.dialog.onCompleteDialog += onCompleteDialog;


		ViewController.onCompleteDelegate onShowComplete = null;
		onShowComplete = () => {
			// The appearance steps are chained through the dialog's events: didLoad triggers
			// viewWillAppear, which triggers viewDidAppear. All three links are removed once the
			// dialog has appeared, so they do not fire again on a later show.
			this.dialog.onCompleteDidLoad -= this.dialog.viewWillAppear;
			this.dialog.onCompleteWillAppear -= this.dialog.viewDidAppear;
			this.dialog.onCompleteDidAppear -= onShowComplete;
		};
		this.dialog.onCompleteDidLoad += this.dialog.viewWillAppear;
		this.dialog.onCompleteWillAppear += this.dialog.viewDidAppear;
		this.dialog.onCompleteDidAppear += onShowComplete;
		// The dialog is activated first, then viewDidLoad starts the appearance chain, and then
		// the text is set.
		dialog.gameObject.SetActive(true);
		dialog.viewDidLoad();
		dialog.SetMessage(message);
	}
	
	public void HideDialog(System.Action callback) {
		ViewController.onCompleteDelegate onComplete = null;
		onComplete = () => {
			this.dialog.onCompleteWillDisappear -= this.dialog.viewDidDisappear;
			this.dialog.onCompleteDidDisappear -= this.dialog.viewDidUnload;
			this.dialog.onCompleteDidUnload -= onComplete;
			
			// The object is deactivated before the callback, so a ShowDialog started from the
			// callback turns it back on.
			this.dialog.gameObject.SetActive(false);
			
			callback();
		};
		// Mirrors the show chain: willDisappear leads to viewDidDisappear and then viewDidUnload,
		// and the final handler unhooks everything.
		this.dialog.onCompleteWillDisappear += this.dialog.viewDidDisappear;
		this.dialog.onCompleteDidDisappear += this.dialog.viewDidUnload;
		this.dialog.onCompleteDidUnload += onComplete;
		this.dialog.viewWillDisappear();
	}

	public void ShowPointArrow(int index, int vector) {
		Debug.Log("TutorialManager.ShowPointArrow : " + index + ", " + vector);
		// Any previously shown arrow is not hidden here; the commands call HidePointArrow first
		// when they switch arrows.
		currentPointArrow = pointArrows[index];
		Debug.Log("TutorialManager.ShowPointArrow : " + currentPointArrow.name);
		currentPointArrow.gameObject.SetActive(true);

		// The arrow is snapped back to its recorded start before tweening. Its bounce then spans a
		// fixed 10 units: an arrow recorded at y = 100 with vector 1 ping-pongs between 100 and
		// 110 every 0.3 seconds.
		currentPointArrow.transform.localPosition = pointArrowPositions[index];
		
		// Vector values other than 1–4 match no case, so the arrow is shown without motion.
		switch(vector) {
		case 1: // up
			iTween.MoveTo(currentPointArrow.gameObject, iTween.Hash(
			"time", 0.3F, "y", currentPointArrow.transform.localPosition.y + 10, 
			"easetype", iTween.EaseType.easeOutSine, 
			"looptype", iTween.LoopType.pingPong, "isLocal", true));
			break;
			
		case 2: // left
			iTween.MoveTo(currentPointArrow.gameObject, iTween.Hash(
				"time", 0.3F, "x", currentPointArrow.transform.localPosition.x - 10, 
				"easetype", iTween.EaseType.easeOutSine, 
				"looptype", iTween.LoopType.pingPong, "isLocal", true));
			break;
			
		case 3: // down
			iTween.MoveTo(currentPointArrow.gameObject, iTween.Hash(
				"time", 0.3F, "y", currentPointArrow.transform.localPosition.y - 10, 
				"easetype", iTween.EaseType.easeOutSine, 
				"looptype", iTween.LoopType.pingPong, "isLocal", true));
			break;
			
		case 4: // right
			iTween.MoveTo(currentPointArrow.gameObject, iTween.Hash(
				"time", 0.3F, "x", currentPointArrow.transform.localPosition.x + 10, 
				"easetype", iTween.EaseType.easeOutSine, 
				"looptype", iTween.LoopType.pingPong, "isLocal", true));
			break;
		}
	}
	
	public void HidePointArrow() {
		// Safe to call repeatedly; once the tracked arrow is cleared, later calls return at once.
		if(currentPointArrow == null) { return; }
		
		Debug.Log("TutorialManager.HidePointArrow : " + currentPointArrow.name);
		currentPointArrow.gameObject.SetActive(false);
		currentPointArrow = null;
	}
	
	public void ShowPuzzleArrow(int index) {
		// The puzzle arrow stays visible after its dialog closes; only HidePuzzleArrow turns it
		// off.
		currentPuzzleArrow = puzzleArrows[index];
		currentPuzzleArrow.gameObject.SetActive(true);
	}
	
	public void HidePuzzleArrow() {
		if(currentPuzzleArrow == null) { return; }
		
		currentPuzzleArrow.gameObject.SetActive(false);
		currentPuzzleArrow = null;
	}
	
	void pushViewController(string sceneName)
	{
		// Scene pushes happen only while RootScene is loaded; in any other level the call does
		// nothing and the command continues.
		if(Application.loadedLevelName != "RootScene") { return; }

		root.navigation.PushViewController(sceneName);
	}
	
	/// <summary>
	/// Destroys the UI objects this component manages and then its own GameObject, nulling each
	/// reference. Any command or dialog handler that runs afterwards will find these fields null.
	/// </summary>
	public void Destroy() {
		tutorialId = 0;
		stepId = 0;
		UIRoot = null;
		UIRootScale = null;
		camera = null;
		root = null;
		Object.Destroy(dialog.gameObject);
		dialog = null;
		pointArrows = null;
		puzzleArrows = null;
		Object.Destroy(leaderIcon.gameObject);
		leaderIcon = null;
		Object.Destroy(commandWindow.gameObject);
		commandWindow = null;
		Object.Destroy(enemyTarget.gameObject);
		enemyTarget = null;
		pointArrowPositions = null;
        Object.Destroy(alignBattleBottom.gameObject);
        alignBattleBottom = null;
        Object.Destroy(alignBattleCenter.gameObject);
        alignBattleCenter = null;
        Object.Destroy(alignBattleTop.gameObject);
        alignBattleTop = null;
        Object.Destroy(alignScreenBottom.gameObject);
        alignScreenBottom = null;
		questComands = null;
		composeCommands = null;
		evolutionCommans = null;
		composePocketData = null;
		composePocketList = null;
		evolutionPocketList = null;
		evolutionPocketData = null;
		Object.Destroy(this.gameObject);
	}
}

// The player's part of starting the game: the objects the first scene held, the server stand-in, the setting.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

namespace Game.Player
{
	public static class Start
	{
		/// <summary>
		/// Shared prefix for every Scene line that sits under the home view: the view itself, its
		/// header, its footer and the five footer buttons. Changing it moves all of those together,
		/// so a footer button's UIButtonMessage target ".." still points at FooterController.
		/// Hidden does not use it, and neither does the test scene's own footer, whose paths are
		/// written out in full.
		/// </summary>
		const string HomePath = "NavigationManager/HomeViewController";

		// What the scenes held beyond the builder's rule (DESIGN.md), a line each: the scene (path under its root
		// object) or "Class.field" (path under the object made for that field), the path, the components.
		// Line order is the order the components are added, so their Start runs in this order: the header, the
		// footer and its buttons start before RootManager initializes the navigation and hides the home view.
		public static readonly (string owner, string path, string[] components)[] Scene = {
			("RootScene", "NavigationManager", new[] { "NavigationManager" }),
			("RootScene", "NavigationManager/UIRoot", new[] { "UIRoot", "UIRootScale" }),
			("RootScene", "NavigationManager/Panel", new[] { "UIPanel" }),
			("RootScene", HomePath, new[] { "HomeViewController" }),
			("RootScene", HomePath + "/header", new[] { "HeaderController" }),
			("RootScene", HomePath + "/FooterController", new[] { "FooterController" }),
			("RootScene", HomePath + "/FooterController/questSceneButton", new[] { "FooterButton", "UIImageButton", "UISprite", "UIButtonMessage functionName=onClickQuestButton target=.." }),
			("RootScene", HomePath + "/FooterController/weaponSceneButton", new[] { "FooterButton", "UIImageButton", "UISprite", "UIButtonMessage functionName=onClickWeaponButton target=.." }),
			("RootScene", HomePath + "/FooterController/gachaSceneButton", new[] { "FooterButton", "UIImageButton", "UISprite", "UIButtonMessage functionName=onClickGachaButton target=..", "BadgeButton" }),
			("RootScene", HomePath + "/FooterController/presentSceneButton", new[] { "FooterButton", "UIImageButton", "UISprite", "UIButtonMessage functionName=onClickPresentButton target=..", "BadgeButton" }),
			("RootScene", HomePath + "/FooterController/otherSceneButton", new[] { "FooterButton", "UIImageButton", "UISprite", "UIButtonMessage functionName=onClickOthersButton target=.." }),
			("RootScene", "PopupManager", new[] { "PopupManager" }),
			("RootScene", "PopupManager/Panel", new[] { "UIPanel" }),
			("RootScene", "PopupManager/UIRoot", new[] { "UIRoot", "UIRootScale" }),
			("PopupManager.assetLoadingView", "", new[] { "UIPanel" }),
			("PopupManager.weaponLoadingView", "", new[] { "UIPanel" }),
			("RootScene", "AlertManager", new[] { "AlertManager" }),
			("RootScene", "AlertManager/normal", new[] { "AlertViewController" }),
			("RootScene", "AlertManager/serial", new[] { "SerialCodeAlertViewController" }),
			("RootScene", "AlertManager/tips", new[] { "TipsAlertViewController" }),
			("RootScene", "AlertManager/purchase", new[] { "PurchaseAlertViewController" }),
			("RootScene", "AlertManager/clearBonus", new[] { "ClearBonusAlertViewController" }),
			("RootScene", "AlertManager/review", new[] { "AlertViewController" }),
			("RootScene", "AlertManager/maintenance", new[] { "AlertViewController" }),
			("RootScene", "TutorialManager", new[] { "TutorialManager" }),
			("RootScene", "TutorialManager/UIRoot", new[] { "UIRoot", "UIRootScale" }),
			// The tutorial draws over the screens with its own camera; its dialog (which sits at the screen's bottom edge)
			// holds a collider over the whole screen, and a tap anywhere on it goes on.
			("TutorialManager.camera", "", new[] { "UnityEngine.Camera depth=1", "UICamera" }),
			("TutorialManager.dialog", "", new[] { "DialogViewController", "BoxCollider center=0,568,0 size=640,1136,1", "UIButtonMessage functionName=onClickDialog" }),
			("TutorialManager.leaderIcon", "", new[] { "ClickButton", "UIButtonMessage" }),
			("TutorialManager.commandWindow", "", new[] { "ClickButton", "UIButtonMessage" }),
			// The tutorial's arrows, each shown by its step; hidden below.
			("TutorialManager.pointArrows", "arrow0", new[] { "UISprite" }), ("TutorialManager.pointArrows", "arrow1", new[] { "UISprite" }), ("TutorialManager.pointArrows", "arrow2", new[] { "UISprite" }), ("TutorialManager.pointArrows", "arrow3", new[] { "UISprite" }), ("TutorialManager.pointArrows", "arrow4", new[] { "UISprite" }),
			("TutorialManager.pointArrows", "arrow5", new[] { "UISprite" }), ("TutorialManager.pointArrows", "arrow6", new[] { "UISprite" }), ("TutorialManager.pointArrows", "arrow7", new[] { "UISprite" }), ("TutorialManager.pointArrows", "arrow8", new[] { "UISprite" }), ("TutorialManager.pointArrows", "arrow9", new[] { "UISprite" }),
			("TutorialManager.pointArrows", "arrow10", new[] { "UISprite" }), ("TutorialManager.pointArrows", "arrow11", new[] { "UISprite" }), ("TutorialManager.pointArrows", "arrow12", new[] { "UISprite" }), ("TutorialManager.pointArrows", "arrow13", new[] { "UISprite" }), ("TutorialManager.pointArrows", "arrow14", new[] { "UISprite" }),
			("TutorialManager.pointArrows", "arrow15", new[] { "UISprite" }), ("TutorialManager.pointArrows", "arrow16", new[] { "UISprite" }), ("TutorialManager.pointArrows", "arrow17", new[] { "UISprite" }), ("TutorialManager.pointArrows", "arrow18", new[] { "UISprite" }), ("TutorialManager.pointArrows", "arrow19", new[] { "UISprite" }),
			("TutorialManager.pointArrows", "arrow20", new[] { "UISprite" }), ("TutorialManager.pointArrows", "arrow21", new[] { "UISprite" }), ("TutorialManager.pointArrows", "arrow22", new[] { "UISprite" }), ("TutorialManager.pointArrows", "arrow23", new[] { "UISprite" }), ("TutorialManager.pointArrows", "arrow24", new[] { "UISprite" }),
			("TutorialManager.pointArrows", "arrow25", new[] { "UISprite" }),
			("TutorialManager.puzzleArrows", "puzzleArrow0", new[] { "UISprite" }), ("TutorialManager.puzzleArrows", "puzzleArrow1", new[] { "UISprite" }), ("TutorialManager.puzzleArrows", "puzzleArrow2", new[] { "UISprite" }), ("TutorialManager.puzzleArrows", "puzzleArrow3", new[] { "UISprite" }), ("TutorialManager.puzzleArrows", "puzzleArrow4", new[] { "UISprite" }),
			("RootScene", "RootManager", new[] { "RootManager", "SoundManager", "ThreadManager" }),
			("TitleScene", "TitleViewController/assetLoadingView", new[] { "AssetLoadingViewController", "UIPanel" }),
			("QuestScene", "QuestViewController/WorldMapViewController", new[] { "WorldMapViewController" }),
			("QuestScene", "QuestViewController/AreaMapViewController", new[] { "AreaMapViewController" }),
			("WorldIndex.page_prefub", "", new[] { "UISprite" }),
			("WorldMapViewController.areaButtonPrefab", "", new[] { "AreaButton", "UIButtonMessage" }),
			("WorldMapViewController.eventQuestButtonPrefab", "", new[] { "UILabel", "UIButtonMessage" }),
			("AreaMapViewController.placeButtonPrefab", "", new[] { "UILabel", "UIButtonMessage" }),
			("AreaMapViewController.questButtonPrefab", "", new[] { "UILabel", "UIButtonMessage" }),
			("OthersScene", "OthersViewController", new[] { "OthersResizeManager" }),
			("OthersViewController.domybtn_obj", "", new[] { "UISprite" }),
			("OthersViewController.scrolldomyarea", "", new[] { "UISprite" }),
			("OthersViewController.scrollView_obj", "", new[] { "UIDraggablePanel", "UIPanel" }),
			("OthersSerialCodePanelController.serialInput_obj", "", new[] { "BoxCollider" }),
			("OthersSerialCodePanelController.closebtn_obj", "", new[] { "BoxCollider" }),
			// Array fields: a line per element, in order, under the object of the component holding the array.
			("AssetLoadingViewController.marks", "mark0", new[] { "UISprite" }),
			("AssetLoadingViewController.marks", "mark1", new[] { "UISprite" }),
			("AssetLoadingViewController.marks", "mark2", new[] { "UISprite" }),
			("AssetLoadingViewController.marks", "mark3", new[] { "UISprite" }),
			("AssetLoadingViewController.marks", "mark4", new[] { "UISprite" }),
			("AssetLoadingViewController.marks", "mark5", new[] { "UISprite" }),
			("AssetLoadingViewController.marks", "mark6", new[] { "UISprite" }),
			("PlayerSelectViewController.players", "playerContainer/player0", new[] { "UISprite", "UIButtonMessage" }),
			("PlayerSelectViewController.players", "playerContainer/player1", new[] { "UISprite", "UIButtonMessage" }),
			("PlayerSelectViewController.players", "playerContainer/player2", new[] { "UISprite", "UIButtonMessage" }),
			("PlayerSelectViewController.players", "playerContainer/player3", new[] { "UISprite", "UIButtonMessage" }),
			// ---- Begin of the battle block (GameScene): objects its classes find by name or path, and the components their code
			// takes from objects the builder makes for fields.
			("RootScene", "RootManager/SpriteStudioDatabase", new[] { "SsAssetDatabase" }),
			("GameScene", "GameViewController/GameManagerObject", new[] { "GameManager" }),
			("GameScene", "GameViewController/UnitArtComponent", new[] { "UnitArtComponent", "UnityEngine.Transform localScale=0.001760563,0.001760563,0.001760563" }),
			("GameScene", "GameViewController/UAEffect", new[] { "UAEffectController" }),
			("GameScene", "GameViewController/PanelBattleBG/EnemyManager", new[] { "EnemyManager" }),
			("GameScene", "GameViewController/PanelBattle/assetManager", new[] { "AssetManager" }),
			("GameScene", "GameViewController/PanelBattle/samurai/ss", new[] { "SsSprite" }),
			("GameScene", "GameViewController/PanelBattle/samurai", new[] { "SamuraiController", "UIButtonMessage trigger=OnPress functionName=OnPressPlayer" }),
			("GameScene", "GameViewController/PanelBattle/boss/ss", new[] { "SsSprite" }),
			("GameScene", "GameViewController/PanelBattle/boss", new[] { "BossController" }),
			// The first WhiteController placed is the special attack's; the battle's own is its field's child below.
			("GameScene", "GameViewController/PanelBattle/spriteWhiteHixtusatsu", new[] { "WhiteController", "UISprite", "UnityEngine.BoxCollider" }),
			("GameScene", "GameViewController/PanelBattleUI/Message", new[] { "MessageController" }),
			("GameScene", "GameViewController/PanelBattleUI/recoveryTxt", new[] { "RecoveryTxtController", "UILabel" }),
			("GameScene", "GameViewController/PanelBattleBG/bgs", new[] { "BGController" }),
			("GameScene", "GameViewController/PanelBattleUI/BattleHeader", new[] { "BattleHeaderController" }),
			("GameScene", "GameViewController/PanelBattleUI/lifeBar", new[] { "LifeBarController", "UIButtonMessage functionName=OnClickLifeBar" }),
			("GameScene", "GameViewController/PanelBattleUI/battleCount", new[] { "BattleCountController" }),
			("GameScene", "GameViewController/PanelBattleUI/hptxts", new[] { "HPtxtsController" }),
			("GameScene", "GameViewController/PanelBattleUI/targetIcon", new[] { "TargetIconController" }),
			("GameScene", "GameViewController/EFCamera/BattleEffect", new[] { "BattleEffectController" }),
			("GameScene", "GameViewController/UI Root (2D)Battle", new[] { "BattleStateManager", "BattleParamManager" }),
			("GameScene", "GameViewController/UI Root (2D)Battle/whiteController", new[] { "WhiteController", "UISprite", "UnityEngine.BoxCollider" }),
			("SamuraiController.UAFullLoop", "", new[] { "SsSprite" }),
			("TsuigekiManager.tsuigekiflash_cs", "", new[] { "UISprite" }),
			("CutInController.CutInChara", "", new[] { "UITexture" }),
			("CutInController.CutInCharaAdd", "", new[] { "UITexture" }),
			("CutInController.CutInCharaAdd2", "", new[] { "UITexture" }),
			("CutInController.bonusText1", "", new[] { "UILabel" }),
			("CutInController.bonusText2", "", new[] { "UILabel" }),
			("TsuigekiManager.bgimg", "", new[] { "UISprite" }),
			("UnitArtPanel.deckicon", "source", new[] { "UISprite" }),
			("UnitArtPanel.deckicon", "gray", new[] { "UISprite" }),
			// The battle's fade starts clear, its collider off (FadeController.To turns it on while the fade covers the screen).
			("GameViewController.fade", "colider", new[] { "UnityEngine.BoxCollider enabled=false" }),
			// The unit art panel is laid out in screen pixels (1/568 of the camera's world unit); its code places the run
			// button, the scene the close and arrow buttons (right of the list, the arrows at its top and bottom rows).
			("UnitArtComponent.unitartcamera", "", new[] { "UnityEngine.Camera", "UICamera" }),
			("UnitArtComponent.closebtn", "", new[] { "UISprite", "UnityEngine.BoxCollider size=60,60,1", "UnityEngine.Transform localPosition=260,200,0", "UIButtonMessage functionName=onClickCloseBtn target=.." }),
			("UnitArtComponent.artrunbtn", "", new[] { "UISprite", "UnityEngine.BoxCollider size=240,70,1", "UIButtonMessage functionName=onClickRunArtBtn target=.." }),
			("UnitArtComponent.upbtn", "", new[] { "UISprite", "UnityEngine.BoxCollider size=60,60,1", "UnityEngine.Transform localPosition=260,109,0", "UIButtonMessage functionName=onClickUpArrow target=.." }),
			("UnitArtComponent.downbtn", "", new[] { "UISprite", "UnityEngine.BoxCollider size=60,60,1", "UnityEngine.Transform localPosition=260,-61,0", "UIButtonMessage functionName=onClickDownArrow target=.." }),
			("EnemyManager.enemyLifeBarComponent", "", new[] { "EnemyLifeBarController" }),
			("UnitArtTutorialViewController.scrollView", "", new[] { "UIDraggablePanel", "UIPanel" }),
			("HPtxtsController.attackTxt", "", new[] { "UILabel" }),
			("UAEffectController.US_down_DOWN", "", new[] { "SsSprite" }),
			("UAEffectController.US_FULL_FULL", "", new[] { "SsSprite" }),
			("UAEffectController.US_FULL_loop_loop", "", new[] { "SsSprite" }),
			("UAEffectController.US_OTHER_OTHER", "", new[] { "SsSprite" }),
			("UAEffectController.US_UP_UP", "", new[] { "SsSprite" }),
			// The battle menu: what GameViewController.ShowMenu finds under float_menu, and its two buttons.
			("GameViewController.float_menu", "bc_label_bc_bc", new[] { "UILabel" }),
			("GameViewController.float_menu", "bc_label_bc_base", new[] { "UILabel" }),
			("GameViewController.float_menu", "Title/label_qname", new[] { "UILabel" }),
			("GameViewController.float_menu", "Title/label_level", new[] { "UILabel" }),
			("GameViewController.float_menu", "Title/label_stamina", new[] { "UILabel" }),
			("GameViewController.float_menu", "takara_label_exp", new[] { "UILabel" }),
			("GameViewController.float_menu", "takara_label_coin", new[] { "UILabel" }),
			("GameViewController.float_menu", "Weapon/label_param_hp", new[] { "UILabel" }),
			("GameViewController.float_menu", "Weapon/label_param_zan", new[] { "UILabel" }),
			("GameViewController.float_menu", "Weapon/label_param_totu", new[] { "UILabel" }),
			("GameViewController.float_menu", "Weapon/label_param_sai", new[] { "UILabel" }),
			("GameViewController.float_menu", "Weapon/label_param_geki", new[] { "UILabel" }),
			("GameViewController.float_menu", "Weapon/label_param_mei", new[] { "UILabel" }),
			("GameViewController.float_menu", "Weapon/label_param_cost_cost", new[] { "UILabel" }),
			("GameViewController.float_menu", "Weapon/label_param_cost_base", new[] { "UILabel" }),
			("GameViewController.float_menu", "Weapon/image_0", new[] { "UISprite" }),
			("GameViewController.float_menu", "Weapon/image_0_back", new[] { "UISprite" }),
			("GameViewController.float_menu", "Weapon/gtp_0", new[] { "UISprite" }),
			("GameViewController.float_menu", "Weapon/image_0_label", new[] { "UILabel" }),
			("GameViewController.float_menu", "Weapon/image_1", new[] { "UISprite" }),
			("GameViewController.float_menu", "Weapon/image_1_back", new[] { "UISprite" }),
			("GameViewController.float_menu", "Weapon/gtp_1", new[] { "UISprite" }),
			("GameViewController.float_menu", "Weapon/image_1_label", new[] { "UILabel" }),
			("GameViewController.float_menu", "Weapon/image_2", new[] { "UISprite" }),
			("GameViewController.float_menu", "Weapon/image_2_back", new[] { "UISprite" }),
			("GameViewController.float_menu", "Weapon/gtp_2", new[] { "UISprite" }),
			("GameViewController.float_menu", "Weapon/image_2_label", new[] { "UILabel" }),
			("GameViewController.float_menu", "Weapon/image_3", new[] { "UISprite" }),
			("GameViewController.float_menu", "Weapon/image_3_back", new[] { "UISprite" }),
			("GameViewController.float_menu", "Weapon/gtp_3", new[] { "UISprite" }),
			("GameViewController.float_menu", "Weapon/image_3_label", new[] { "UILabel" }),
			("GameViewController.float_menu", "takara_0", new[] { "UISprite" }),
			("GameViewController.float_menu", "takara_1", new[] { "UISprite" }),
			("GameViewController.float_menu", "takara_2", new[] { "UISprite" }),
			("GameViewController.float_menu", "takara_3", new[] { "UISprite" }),
			("GameViewController.float_menu", "takara_4", new[] { "UISprite" }),
			("GameViewController.float_menu", "takara_5", new[] { "UISprite" }),
			("GameViewController.float_menu", "takara_6", new[] { "UISprite" }),
			("GameViewController.float_menu", "takara_7", new[] { "UISprite" }),
			("GameViewController.float_menu", "takara_8", new[] { "UISprite" }),
			("GameViewController.float_menu", "takara_9", new[] { "UISprite" }),
			("GameViewController.float_menu", "rensa_drop_view", new[] { "GameFloatRensaDropViewController", "GameFloatRensaDropViewUpdateController" }),
			("GameViewController.float_menu", "btn_retire", new[] { "UISprite", "UIButtonMessage functionName=OnClickRetireYes target=../.." }),
			("GameViewController.float_menu", "btn_close", new[] { "UISprite", "UIButtonMessage functionName=OnClickRetireNo target=../.." }),
			// ---- end of the battle block
			// The result screen (GameResultScene).
			("GameResultScene", "GameResultViewController/QuestName", new[] { "QuestName", "UILabel" }),
			("GameResultScene", "GameResultViewController/CoinPanel_obj", new[] { "CoinPanel" }),
			("GameResultScene", "GameResultViewController/ExpPanel_obj", new[] { "ExpPanel" }),
			("GameResultScene", "GameResultViewController/GetKatanaPanel_obj", new[] { "KatanaPanel" }),
			("GameResultScene", "GameResultViewController/nextbtn_obj", new[] { "NextBtn", "UISprite", "UIButtonMessage functionName=NextBtnClick target=..", "UnityEngine.BoxCollider" }),
			("GameResultScene", "GameResultViewController/ResultcardDetailComponent", new[] { "ResultCardDetailComponent", "UISprite" }),
			("GameResultScene", "GameResultViewController/SkipBtn_obj", new[] { "UISprite", "UnityEngine.BoxCollider", "UIButtonMessage functionName=SkipBtnClick target=.." }),
			("GameResultScene", "GameResultViewController/CardDetailBtn_obj", new[] { "UISprite", "UnityEngine.BoxCollider", "UIButtonMessage functionName=CardDetailAppear target=.." }),
			("GameResultScene", "GameResultViewController/mycamera_obj", new[] { "UnityEngine.Camera" }),
			("CoinPanel.coinnum_obj", "", new[] { "UILabel" }),
			("CoinPanel.addcoin_addcoinnum_obj", "", new[] { "UILabel" }),
			("CoinPanel.addcoin_text2_obj", "", new[] { "UILabel" }),
			("CoinPanel.finishcount_countnum_obj", "", new[] { "UILabel" }),
			("CoinPanel.skillcount_greatnum_obj", "", new[] { "UILabel" }),
			("CoinPanel.skillcount_goodnum_obj", "", new[] { "UILabel" }),
			("ExpPanel.leveluptext_obj", "", new[] { "UISprite" }),
			("ExpPanel.getexpnum_obj", "", new[] { "UILabel" }),
			("ExpPanel.restexp_expnum_obj", "", new[] { "UILabel" }),
			("ExpPanel.costup_costnum_obj", "", new[] { "UILabel" }),
			("ExpPanel.staminaup_staminanum_obj", "", new[] { "UILabel" }),
			("GetTakaraBox.geticon_obj", "", new[] { "UISprite" }),
			("GetTakaraBox.yeticon_obj", "", new[] { "UISprite" }),
			("GetTakaraBox.newicon_obj", "", new[] { "UISprite" }),
			("GetTakaraBox.charaicon_obj", "", new[] { "UISprite" }),
			("GetTakaraBox.geteffect_obj", "", new[] { "UnityEngine.ParticleSystem" }),
			("ResultCardDetailComponent.returnbtn_obj", "", new[] { "UISprite", "UnityEngine.BoxCollider", "UIButtonMessage functionName=CardDetailClick target=../.." }),
			("ResultCardDetailComponent.shousaifloatview_obj", "", new[] { "DeckCommonShousaiFloatViewController" }),
			("ResultCardDetailComponent.shousaifloatview_obj", "skillInfoView_1", new[] { "GameFloatRensaDropViewController" }),
			("ResultCardDetailComponent.shousaifloatview_obj", "skillInfoView_2", new[] { "GameFloatRensaDropViewController" }),
			("ResultCardDetailComponent.shousaifloatview_obj", "skillInfoView_3", new[] { "GameFloatRensaDropViewController" }),
			("DeckCommonShousaiFloatViewController.scl_objects", "scl_objects/page0", new string[0]),
			("DeckCommonShousaiFloatViewController.scl_objects", "scl_objects/page1", new string[0]),
			("DeckCommonShousaiFloatViewController.scl_objects", "scl_objects/page2", new string[0]),
			("DeckCommonShousaiFloatViewController.dots", "dots/dot0", new[] { "UISprite", "TweenScale" }),
			("DeckCommonShousaiFloatViewController.dots", "dots/dot1", new[] { "UISprite", "TweenScale" }),
			("DeckCommonShousaiFloatViewController.dots", "dots/dot2", new[] { "UISprite", "TweenScale" }),
			// The present box and the options screen.
			("PresentScene", "PresentViewController", new[] { "PresentViewController" }),
			("PresentViewController.scrollBar", "", new[] { "UIScrollBar" }),
			("OthersScene", "OthersViewController", new[] { "OthersViewController", "OthersResizeManager" }),
			("OthersScene", "OthersViewController/page_serial1", new[] { "OthersSerialCodePanelController" }),
			("OthersScene", "OthersViewController/page_serial2", new[] { "OthersSerialCodePanelController" }),
			("OthersScene", "OthersViewController/page_serial3", new[] { "OthersSerialCodePanelController" }),
			("OthersViewController.domybtn_obj", "", new[] { "UISprite" }),
			("OthersViewController.scrolldomyarea", "", new[] { "UISprite" }),
			("OthersViewController.scrollView_obj", "", new[] { "UIDraggablePanel", "UIPanel" }),
			("OthersSerialCodePanelController.serialInput_obj", "", new[] { "UnityEngine.BoxCollider" }),
			("OthersSerialCodePanelController.closebtn_obj", "", new[] { "UnityEngine.BoxCollider", "UIButtonMessage functionName=OnClickClose target=../.." }),
			// The debug and test scenes.
			("CheckAssetbundleScene", "CheckAssetbundleTest", new[] { "UITexture" }),
			("CheckEnemyAssetbundleScene", "CheckEnemyAssetbundleTest", new[] { "UITexture" }),
			("CheckEnemyBossAssetbundleScene", "CheckEnemyBossAssetbundleTest", new[] { "UITexture" }),
			("TutorialManagerTestScene", "TutorialManager", new[] { "TutorialManager" }),
			("LanguageSelectionScene", "LanguageSelection", new[] { "UIPopupList" }),
			("UIButtonScene", "UIButtonActivate", new[] { "UnityEngine.BoxCollider" }),
			("UIButtonScene", "UIButtonKeyBinding", new[] { "UIButtonActivate" }),
			// The leader tap float's own three chain-drop rows, the drops' panel.
			("GameViewController.float_leadertap", "rensaDropView1", new[] { "GameFloatRensaDropViewController" }),
			("GameViewController.float_leadertap", "rensaDropView2", new[] { "GameFloatRensaDropViewController" }),
			("GameViewController.float_leadertap", "rensaDropView3", new[] { "GameFloatRensaDropViewController" }),
			// What a beaten enemy drops pops up on the battle panel, where the enemies stand.
			("EnemyManager.panelBattle", "../../PanelBattle", new string[0]),
			// The deck screen (DeckScene). List fields are keyed by the holder's own class.
			("RootScene", "EnterFrameController", new[] { "EnterFrameController" }),
			// The pages with weapon lists sit one level below the view controller, as deep as their icons count up to it
			// (icon, list layer, page, pages, view controller); the enhance page first, as the others are its kinds.
			("DeckScene", "DeckViewController/pages/kyoukaview", new[] { "DeckKyoukaPageViewController" }),
			("DeckScene", "DeckViewController/pages/henseiview", new[] { "DeckHenseiPageViewController" }),
			("DeckScene", "DeckViewController/pages/sinkaview", new[] { "DeckSinkaPageViewController" }),
			("DeckScene", "DeckViewController/pages/saleview", new[] { "DeckSalePageViewController" }),
			("DeckHenseiPageViewController.dropareas", "currentDeckInfoView/droparea0", new[] { "DeckDropAreaController", "UnityEngine.BoxCollider size=48,48,1", "UnityEngine.Transform localPosition=-78,110,0" }),
			("DeckHenseiPageViewController.dropareas", "currentDeckInfoView/droparea1", new[] { "DeckDropAreaController", "UnityEngine.BoxCollider size=48,48,1", "UnityEngine.Transform localPosition=-26,110,0" }),
			("DeckHenseiPageViewController.dropareas", "currentDeckInfoView/droparea2", new[] { "DeckDropAreaController", "UnityEngine.BoxCollider size=48,48,1", "UnityEngine.Transform localPosition=26,110,0" }),
			("DeckHenseiPageViewController.dropareas", "currentDeckInfoView/droparea3", new[] { "DeckDropAreaController", "UnityEngine.BoxCollider size=48,48,1", "UnityEngine.Transform localPosition=78,110,0" }),
			("DeckDeckInfoVIewController.dropareas", "droparea0", new[] { "DeckDropAreaController", "UnityEngine.BoxCollider" }),
			("DeckDeckInfoVIewController.dropareas", "droparea1", new[] { "DeckDropAreaController", "UnityEngine.BoxCollider" }),
			("DeckDeckInfoVIewController.dropareas", "droparea2", new[] { "DeckDropAreaController", "UnityEngine.BoxCollider" }),
			("DeckDeckInfoVIewController.dropareas", "droparea3", new[] { "DeckDropAreaController", "UnityEngine.BoxCollider" }),
			("DeckHenseiPageViewController.deckinfoviews", "currentDeckInfoView", new[] { "DeckDeckInfoVIewController" }),
			("DeckScene", "DeckViewController/pages/henseiview/rensadropview", new[] { "GameFloatRensaDropViewController", "GameFloatRensaDropViewUpdateController" }),
			("DeckKyoukaPageViewController.dropareas", "droparea0", new[] { "DeckDropAreaController", "UnityEngine.BoxCollider size=48,48,1", "UnityEngine.Transform localPosition=0,170,0" }),
			("DeckKyoukaPageViewController.dropareas", "droparea1", new[] { "DeckDropAreaController", "UnityEngine.BoxCollider size=48,48,1", "UnityEngine.Transform localPosition=-130,100,0" }),
			("DeckKyoukaPageViewController.dropareas", "droparea2", new[] { "DeckDropAreaController", "UnityEngine.BoxCollider size=48,48,1", "UnityEngine.Transform localPosition=-78,100,0" }),
			("DeckKyoukaPageViewController.dropareas", "droparea3", new[] { "DeckDropAreaController", "UnityEngine.BoxCollider size=48,48,1", "UnityEngine.Transform localPosition=-26,100,0" }),
			("DeckKyoukaPageViewController.dropareas", "droparea4", new[] { "DeckDropAreaController", "UnityEngine.BoxCollider size=48,48,1", "UnityEngine.Transform localPosition=26,100,0" }),
			("DeckKyoukaPageViewController.dropareas", "droparea5", new[] { "DeckDropAreaController", "UnityEngine.BoxCollider size=48,48,1", "UnityEngine.Transform localPosition=78,100,0" }),
			("DeckKyoukaPageViewController.dropareas", "droparea6", new[] { "DeckDropAreaController", "UnityEngine.BoxCollider size=48,48,1", "UnityEngine.Transform localPosition=130,100,0" }),
			("DeckSinkaPageViewController.dropareas", "droparea0", new[] { "DeckDropAreaController", "UnityEngine.BoxCollider size=48,48,1", "UnityEngine.Transform localPosition=0,170,0" }),
			("DeckSinkaPageViewController.dropareas", "droparea1", new[] { "DeckDropAreaController", "UnityEngine.BoxCollider size=48,48,1", "UnityEngine.Transform localPosition=-130,100,0" }),
			("DeckSinkaPageViewController.dropareas", "droparea2", new[] { "DeckDropAreaController", "UnityEngine.BoxCollider size=48,48,1", "UnityEngine.Transform localPosition=-78,100,0" }),
			("DeckSinkaPageViewController.dropareas", "droparea3", new[] { "DeckDropAreaController", "UnityEngine.BoxCollider size=48,48,1", "UnityEngine.Transform localPosition=-26,100,0" }),
			("DeckSinkaPageViewController.dropareas", "droparea4", new[] { "DeckDropAreaController", "UnityEngine.BoxCollider size=48,48,1", "UnityEngine.Transform localPosition=26,100,0" }),
			("DeckSinkaPageViewController.dropareas", "droparea5", new[] { "DeckDropAreaController", "UnityEngine.BoxCollider size=48,48,1", "UnityEngine.Transform localPosition=78,100,0" }),
			("DeckSinkaPageViewController.dropareas", "droparea6", new[] { "DeckDropAreaController", "UnityEngine.BoxCollider size=48,48,1", "UnityEngine.Transform localPosition=130,100,0" }),
			("DeckSalePageViewController.dropareas", "droparea0", new[] { "DeckDropAreaController", "UnityEngine.BoxCollider size=48,48,1", "UnityEngine.Transform localPosition=-104,170,0" }),
			("DeckSalePageViewController.dropareas", "droparea1", new[] { "DeckDropAreaController", "UnityEngine.BoxCollider size=48,48,1", "UnityEngine.Transform localPosition=-52,170,0" }),
			("DeckSalePageViewController.dropareas", "droparea2", new[] { "DeckDropAreaController", "UnityEngine.BoxCollider size=48,48,1", "UnityEngine.Transform localPosition=0,170,0" }),
			("DeckSalePageViewController.dropareas", "droparea3", new[] { "DeckDropAreaController", "UnityEngine.BoxCollider size=48,48,1", "UnityEngine.Transform localPosition=52,170,0" }),
			("DeckSalePageViewController.dropareas", "droparea4", new[] { "DeckDropAreaController", "UnityEngine.BoxCollider size=48,48,1", "UnityEngine.Transform localPosition=104,170,0" }),
			("DeckSalePageViewController.dropareas", "droparea5", new[] { "DeckDropAreaController", "UnityEngine.BoxCollider size=48,48,1", "UnityEngine.Transform localPosition=-104,118,0" }),
			("DeckSalePageViewController.dropareas", "droparea6", new[] { "DeckDropAreaController", "UnityEngine.BoxCollider size=48,48,1", "UnityEngine.Transform localPosition=-52,118,0" }),
			("DeckSalePageViewController.dropareas", "droparea7", new[] { "DeckDropAreaController", "UnityEngine.BoxCollider size=48,48,1", "UnityEngine.Transform localPosition=0,118,0" }),
			("DeckSalePageViewController.dropareas", "droparea8", new[] { "DeckDropAreaController", "UnityEngine.BoxCollider size=48,48,1", "UnityEngine.Transform localPosition=52,118,0" }),
			("DeckSalePageViewController.dropareas", "droparea9", new[] { "DeckDropAreaController", "UnityEngine.BoxCollider size=48,48,1", "UnityEngine.Transform localPosition=104,118,0" }),
			("DeckKyoukaPageViewController.scrollList", "", new[] { "UIPanel" }),
			("DeckDropInfoGTP.gtp_stars", "gtp_star0", new[] { "UISprite" }),
			("DeckDropInfoGTP.gtp_stars", "gtp_star1", new[] { "UISprite" }),
			("DeckDropInfoGTP.gtp_stars", "gtp_star2", new[] { "UISprite" }),
			("DeckDropInfoGTP.gtp_stars", "gtp_star3", new[] { "UISprite" }),
			("DeckDropInfoGTP.gtp_stars", "gtp_star4", new[] { "UISprite" }),
			("DeckCommonShousaiFloatViewController.gtp_stars", "gtp_star0", new[] { "UISprite" }),
			("DeckCommonShousaiFloatViewController.gtp_stars", "gtp_star1", new[] { "UISprite" }),
			("DeckCommonShousaiFloatViewController.gtp_stars", "gtp_star2", new[] { "UISprite" }),
			("DeckCommonShousaiFloatViewController.gtp_stars", "gtp_star3", new[] { "UISprite" }),
			("DeckCommonShousaiFloatViewController.gtp_stars", "gtp_star4", new[] { "UISprite" }),
			("DeckResultKyoukaPageViewController.gtp_stars", "gtp_star0", new[] { "UISprite" }),
			("DeckResultKyoukaPageViewController.gtp_stars", "gtp_star1", new[] { "UISprite" }),
			("DeckResultKyoukaPageViewController.gtp_stars", "gtp_star2", new[] { "UISprite" }),
			("DeckResultKyoukaPageViewController.gtp_stars", "gtp_star3", new[] { "UISprite" }),
			("DeckResultKyoukaPageViewController.gtp_stars", "gtp_star4", new[] { "UISprite" }),
			("DeckHomePageViewController.btn2", "a_kabuse", new[] { "UISprite" }),
			("DeckHomePageViewController.btn3", "a_kabuse", new[] { "UISprite" }),
			("DeckHomePageViewController.btn4", "a_kabuse", new[] { "UISprite" }),
			("DeckHomePageViewController.btn5", "a_kabuse", new[] { "UISprite" }),
			("DeckHomePageViewController.btn6", "a_kabuse", new[] { "UISprite" }),
			("DeckScene", "DeckViewController/sortfloatview/btn1", new[] { "DeckFloatSortBtnController", "UIButtonMessage functionName=OnClickSortBtn1 target=../.." }),
			("DeckScene", "DeckViewController/sortfloatview/btn2", new[] { "DeckFloatSortBtnController", "UIButtonMessage functionName=OnClickSortBtn2 target=../.." }),
			("DeckScene", "DeckViewController/sortfloatview/btn3", new[] { "DeckFloatSortBtnController", "UIButtonMessage functionName=OnClickSortBtn3 target=../.." }),
			("DeckScene", "DeckViewController/sortfloatview/btn4", new[] { "DeckFloatSortBtnController", "UIButtonMessage functionName=OnClickSortBtn4 target=../.." }),
			("DeckScene", "DeckViewController/sortfloatview/btn5", new[] { "DeckFloatSortBtnController", "UIButtonMessage functionName=OnClickSortBtn5 target=../.." }),
			("DeckScene", "DeckViewController/sortfloatview/btn6", new[] { "DeckFloatSortBtnController", "UIButtonMessage functionName=OnClickSortBtn6 target=../.." }),
			("DeckScene", "DeckViewController/sortfloatview/btn7", new[] { "DeckFloatSortBtnController", "UIButtonMessage functionName=OnClickSortBtn7 target=../.." }),
			("DeckScene", "DeckViewController/sortfloatview/btn8", new[] { "DeckFloatSortBtnController", "UIButtonMessage functionName=OnClickSortBtn8 target=../.." }),
			("DeckScene", "DeckViewController/sortfloatview/btn9", new[] { "DeckFloatSortBtnController", "UIButtonMessage functionName=OnClickSortBtn9 target=../.." }),
			("DeckScene", "DeckViewController/shousaifloatview/floatview", new[] { "DeckCommonShousaiFloatViewController" }),
			("DeckScene", "DeckViewController/shousaifloatview/floatview/skillInfoView_1", new[] { "GameFloatRensaDropViewController" }),
			("DeckScene", "DeckViewController/shousaifloatview/floatview/skillInfoView_2", new[] { "GameFloatRensaDropViewController" }),
			("DeckScene", "DeckViewController/shousaifloatview/floatview/skillInfoView_3", new[] { "GameFloatRensaDropViewController" }),
			("DeckScene", "DeckViewController/result_sinka_view/shousai/skillInfoView_1", new[] { "GameFloatRensaDropViewController" }),
			("DeckScene", "DeckViewController/result_sinka_view/shousai/skillInfoView_2", new[] { "GameFloatRensaDropViewController" }),
			("DeckScene", "DeckViewController/result_sinka_view/shousai/skillInfoView_3", new[] { "GameFloatRensaDropViewController" }),
			("DeckZukanPageViewController.zukanIcon", "", new[] { "DeckZukanIconController", "UnityEngine.BoxCollider", "UIButtonMessage trigger=OnPress functionName=OnPressFunc",
				"UIButtonMessage trigger=OnRelease functionName=OnReleaseFunc" }),
						// The UI camera's object holds the camera it sees through; the deck is laid out in half-size units (2 screen
			// pixels each, 1/284 of the camera's world unit); the icons and drop areas are pressed and dropped on by touch.
			("RootScene", "NavigationManager/uicamera", new[] { "UnityEngine.Camera" }),
			("DeckScene", "DeckViewController", new[] { "UnityEngine.Transform localScale=0.003521127,0.003521127,0.003521127" }),
			("DeckKyoukaPageViewController.Prefab_IconBtn", "", new[] { "UnityEngine.BoxCollider size=52,52,1", "UIButtonMessage trigger=OnPress functionName=OnPressIconBtn_Kyouka",
				"UIButtonMessage trigger=OnRelease functionName=OnReleaseIconBtn_Kyouka", "UIButtonMessage functionName=OnClickIconBtn_Kyouka" }),
			// The tutorials: the enhance result's rising "level up" sprite.
			("DeckViewController.Prefab_Sprite_LevelUp", "", new[] { "UISprite" }),
			// Animation lengths: the play ranges the scene gave the sprites whose
			// frames the deck's code follows past the stand-in's 30: the evolved card's (cues to 106, a tap after 120) and the
			// compose animations' card sprite (the material icons fade in after 61, out after 90).
			("DeckEnshutuSinka2PageViewController.s5", "", new[] { "SsSprite _endAnimeFrame=130" }),
			("DeckEnshutuKyoukaPageViewController.s1", "", new[] { "SsSprite _endAnimeFrame=120" }),
			("DeckEnshutuSinkaPageViewController.s1", "", new[] { "SsSprite _endAnimeFrame=120" }),
			// The gacha screen (GachaScene).
			("GachaScene", "GachaViewController/GachaMultiStaging", new[] { "GachaMultiStaging" }),
			("GachaViewController.gachatop_cs", "", new[] { "GachaCommonShowHide" }),
			("GachaTopComponent.freegachabtn", "", new[] { "UIButtonMessage" }),
			("GachaTopComponent.paidgachabtn", "", new[] { "UIButtonMessage" }),
			("GachaViewController.freegacha_cs", "", new[] { "GachaCommonShowHide" }),
			("GachaViewController.freegacha_cs", "Freepoint", new[] { "UILabel" }),
			("GachaViewController.freegacha_cs", "FreeGachaButton", new[] { "UIButtonMessage" }),
			("GachaViewController.freegacha_cs", "BackButton", new[] { "UIButtonMessage" }),
			("FreeGachaComponent.scrollView", "", new[] { "UIDraggablePanel" }),
			("GachaViewController.paidgacha_cs", "", new[] { "GachaCommonShowHide" }),
			("PaidGachaComponent.scrollView", "", new[] { "UIPanel" }),
			("PaidGachaComponent.backbtn_obj", "", new[] { "UISprite", "UIButtonMessage" }),
			("NormalGachaPanel.singleBtn", "", new[] { "UIImageButton", "UIButtonMessage" }),
			("NormalGachaPanel.multiBtn", "", new[] { "UIImageButton", "UIButtonMessage" }),
			// The premium panel's buttons sit under the group that shows them in each mode.
			("PremiumEventGachaPanel.singlemode_SingleBtn", "./singlemode_obj/singlemode_SingleBtn", new[] { "UISprite", "UIImageButton", "UIButtonMessage" }),
			("PremiumEventGachaPanel.singlemode_11_MultiBtn", "./singlemode_obj/singlemode_11_MultiBtn", new[] { "UISprite", "UIImageButton", "UIButtonMessage" }),
			("PremiumEventGachaPanel.singlemode_22_MultiBtn", "./singlemode_obj/singlemode_22_MultiBtn", new[] { "UISprite", "UIImageButton", "UIButtonMessage" }),
			("PremiumEventGachaPanel.multimode_SingleBtn", "./multimode_obj/multimode_SingleBtn", new[] { "UISprite", "UIImageButton", "UIButtonMessage" }),
			("PremiumEventGachaPanel.multimode_MultiBtn_1", "./multimode_obj/multimode_MultiBtn_1", new[] { "UISprite", "UIImageButton", "UIButtonMessage" }),
			("PremiumEventGachaPanel.multimode_MultiBtn_2", "./multimode_obj/multimode_MultiBtn_2", new[] { "UISprite", "UIImageButton", "UIButtonMessage" }),
			("PremiumEventGachaPanel.weaponlistBtn", "", new[] { "UIImageButton", "UIButtonMessage" }),
			("GachaViewController.gachastagebg_cs", "", new[] { "UISprite" }),
			("GachaViewController.gachastage_cs", "", new[] { "UISprite" }),
			("GachaStage.gachaareabtn_obj", "", new[] { "BoxCollider", "UIButtonMessage" }),
			("GachaMultiStaging.returnbtn", "", new[] { "UIImageButton", "UIButtonMessage" }),
			("GachaMultiStaging.skipBtn", "", new[] { "UIImageButton", "UIButtonMessage" }),
			("GachaMultiStaging.multiareaBtn", "", new[] { "UIButtonMessage" }),
			("GachaMultiStaging.mycamera_obj", "", new[] { "Camera" }),
			("GachaMultiStaging.mycamera2_obj", "", new[] { "Camera" }),
			("GachaMultiStaging.katanathumb", "", new[] { "KatanaThumbnail" }),
			("GachaMultiStaging.katanaicon", "", new[] { "KatanaIcon", "UIPanel", "BoxCollider", "UIButtonMessage" }),
			("KatanaIcon.effect", "", new[] { "ParticleSystem" }),
			("KatanaIcon.newmark", "", new[] { "UISprite" }),
			("GachaViewController.card_cs", "", new[] { "UISprite", "UIButtonMessage" }),
			("CardDetailComponent.carddetailbackbtn_obj", "", new[] { "UIButtonMessage" }),
			("CardDetailComponent.tutorialdomybtn_obj", "", new[] { "UIButtonMessage" }),
			("CardDetailComponent.listbackbtn_obj", "", new[] { "UIButtonMessage" }),
			// Special and chase attacks, rage, unit arts.
			// The chase attack's trail and flash objects carry their animations; the trail follows the camera named so.
			("TsuigekiManager.trailObject", "", new[] { "TrailAnimation" }),
			("TsuigekiManager.white", "", new[] { "TsuigekiFlash", "UISprite" }),
			("TsuigekiManager.infotext", "", new[] { "UISprite" }),
			("GameScene", "GameViewController/Main Camera", new[] { "UnityEngine.Camera" }),
			// The unit art panel's six backings, faded with it.
			("UnitArtComponent.bg_list", "bg0", new[] { "UISprite" }), ("UnitArtComponent.bg_list", "bg1", new[] { "UISprite" }), ("UnitArtComponent.bg_list", "bg2", new[] { "UISprite" }),
			("UnitArtComponent.bg_list", "bg3", new[] { "UISprite" }), ("UnitArtComponent.bg_list", "bg4", new[] { "UISprite" }), ("UnitArtComponent.bg_list", "bg5", new[] { "UISprite" }),
			// The debug scenes of the battle and the result.
			// The result scene's own view controller, which Debug_Result's field held.
			("GameResultScene", "GameResultViewController", new[] { "GameResultViewController" }),
			// Debug_Skill writes the skill it is given into these labels.
			("Debug_Skill.skillName", "", new[] { "UILabel" }),
			("Debug_Skill.skillNeedCommand", "", new[] { "UILabel" }),
			("Debug_Skill.skillNeedcomboNum", "", new[] { "UILabel" }),
			// The rage cut-in's debug scene (Debug_IKariScene). OugiManager is
			// only in this scene, which left its gameManager empty; its parts call back the object it is on ("..").
			("Debug_IKariScene", "IkariCamera", new[] { "UnityEngine.Camera" }),
			("OugiManager.gameManager", null, null),
			("OugiManager.bg", "", new[] { "Bg", "UISprite" }),
			("OugiManager.wave", "", new[] { "WaveAnimation" }),
			("OugiManager.wave", "Wave", new[] { "UISprite" }),
			("OugiManager.text1", "", new[] { "IkariText", "UISprite" }),
			("OugiManager.text2", "", new[] { "IkariText", "UISprite" }),
			("OugiManager.white", "", new[] { "White", "UISprite" }),
			("OugiManager.up", "", new[] { "FlickBG", "UISprite" }),
			("OugiManager.down", "", new[] { "FlickBG", "UISprite" }),
			("OugiManager.chara1", "", new[] { "Chara1", "UISprite" }),
			("OugiManager.chara2", "", new[] { "Chara2", "UISprite" }),
			("OugiManager.zancnt", "", new[] { "ZanCount" }),
			("OugiManager.slider", "", new[] { "TimeBarControl", "UISlider" }),
			("ZanCount.zan", "", new[] { "UISprite" }),
			("ZanCount.num", "", new[] { "UILabel" }),
			("TimeBarControl.bar", "", new[] { "UISprite" }),
			("Bg.ikaricomponent", "..", new string[0]),
			("IkariText.ikaricomponent", "..", new string[0]),
			("Chara1.ikaricomponent", "..", new string[0]),
			("Chara2.ikaricomponent", "..", new string[0]),
			// The buttons the scenes wired: each one's UIButtonMessage, its function name and, where the message
			// goes to another object, its target as a path from the button. Lines of other blocks carry the rest.
			("AssetLoadingViewController.leftButton", "", new[] { "UIButtonMessage functionName=onClickLeftButton target=.." }),
			("AssetLoadingViewController.rightButton", "", new[] { "UIButtonMessage functionName=onClickRightButton target=.." }),
			("TitleViewController.startButton", "", new[] { "UIButtonMessage functionName=onClickStartButton target=.." }),
			("PlayerSelectViewController.confirmButton", "", new[] { "UIButtonMessage functionName=onClickConfirmButton target=.." }),
			("PlayerSelectViewController.otherButton", "", new[] { "UIButtonMessage functionName=onClickOtherButton target=.." }),
			("PlayerSelectViewController.rightButton", "", new[] { "UIButtonMessage functionName=onClickRightButton target=.." }),
			("PlayerSelectViewController.leftButton", "", new[] { "UIButtonMessage functionName=onClickLeftButton target=.." }),
			("RegisterViewController.prologue", "", new[] { "UIButtonMessage functionName=onClickSkip" }),
			("AlertViewController.confirmButton", "", new[] { "UIButtonMessage functionName=onClickConfirmButton target=.." }),
			("AlertViewController.cancelButton", "", new[] { "UIButtonMessage functionName=onClickCancelButton target=.." }),
			("SerialCodeAlertViewController.submitButton", "", new[] { "UIButtonMessage functionName=onClickConfirmButton target=.." }),
			("SerialCodeAlertViewController.laterButton", "", new[] { "UIButtonMessage functionName=onClickCancelButton target=.." }),
			("PurchaseAlertViewController.legalButton", "", new[] { "UIButtonMessage functionName=onClickLegalButton target=.." }),
			("WebViewController.closeButton", "", new[] { "UIButtonMessage functionName=onClickCloseButton target=.." }),
			("LoginBonusViewController.closeButton", "", new[] { "UIButtonMessage functionName=onClickCloseButton target=.." }),
			("UnitArtTutorialViewController.closeButton", "", new[] { "UIButtonMessage functionName=onClickCloseButton target=.." }),
			("GameViewController.btn_menu", "", new[] { "UIButtonMessage functionName=OnClickMenuButton target=.." }),
			("GameFloatLeaderTapVIewController.image", "", new[] { "UIButtonMessage functionName=OnClickLeaderTap target=../.." }),
			("DeckHomePageViewController.btn1", "", new[] { "UIButtonMessage functionName=OnClickHomeBtn_1 target=../.." }),
			("DeckHomePageViewController.btn2", "", new[] { "UIButtonMessage functionName=OnClickHomeBtn_2 target=../.." }),
			("DeckHomePageViewController.btn3", "", new[] { "UIButtonMessage functionName=OnClickHomeBtn_3 target=../.." }),
			("DeckHomePageViewController.btn4", "", new[] { "UIButtonMessage functionName=OnClickHomeBtn_4 target=../.." }),
			("DeckHomePageViewController.btn5", "", new[] { "UIButtonMessage functionName=OnClickHomeBtn_5 target=../.." }),
			("DeckHomePageViewController.btn6", "", new[] { "UIButtonMessage functionName=OnClickHomeBtn_6 target=../.." }),
			("DeckScene", "DeckViewController/pages/henseiview/btn_kyouka", new[] { "UIButtonMessage functionName=OnClickHensei target=../../.." }),
			("DeckScene", "DeckViewController/pages/kyoukaview/btn_kyouka", new[] { "UIButtonMessage functionName=OnClickKyouka target=../../.." }),
			("DeckScene", "DeckViewController/pages/sinkaview/btn_kyouka", new[] { "UIButtonMessage functionName=OnClickSinka target=../../.." }),
			("DeckScene", "DeckViewController/pages/saleview/btn_kyouka", new[] { "UIButtonMessage functionName=OnClickSale target=../../.." }),
			("DeckKyoukaPageViewController.btn_sort", "", new[] { "UIButtonMessage functionName=OnClickSortBtn target=../../.." }),
			("DeckKyoukaPageViewController.btn_back", "", new[] { "UIButtonMessage functionName=OnClickBackBtn target=../../.." }),
			("DeckFloatShousaiViewController.btn_history", "", new[] { "UIButtonMessage functionName=OnClickHistoryOpen target=../.." }),
			("DeckFloatShousaiViewController.btn_close", "", new[] { "UIButtonMessage functionName=OnClickShousaiCloseBtn target=../.." }),
			("DeckFloatShousaiViewController.btn_fav", "", new[] { "UIButtonMessage functionName=OnClickFav target=../.." }),
			("DeckFloatShousaiViewController.btn_fav_off", "", new[] { "UIButtonMessage functionName=OnClickFavOff target=../.." }),
			("DeckZukanWebViewController.closeButton", "", new[] { "UIButtonMessage functionName=OnClickHistoryClose target=../.." }),
			("PresentViewController.prefab_strip", "", new[] { "UIButtonMessage functionName=OnClickStrip" }),
			("PresentFloatPresent.btn_receive", "", new[] { "UIButtonMessage functionName=OnClickReceive target=.." }),
			("PresentViewController.btn_present_uketori", "", new[] { "UIButtonMessage functionName=ReceiveAll target=.." }),
			("PresentViewController.btn_message_sakujo", "", new[] { "UIButtonMessage functionName=OnClickMessageSakujo target=.." }),
			("OthersViewController.btn_mobage_obj", "", new[] { "UIButtonMessage functionName=OnClickMobage target=.." }),
			("OthersViewController.btn_support_obj", "", new[] { "UIButtonMessage functionName=OnClickSupport target=.." }),
			("OthersViewController.btn_officialSite_obj", "", new[] { "UIButtonMessage functionName=OnClickOfficialSite target=.." }),
			("OthersViewController.btn_officialTwitter_obj", "", new[] { "UIButtonMessage functionName=OnClickOfficialTwitter target=.." }),
			("OthersViewController.btn_invitation_obj", "", new[] { "UIButtonMessage functionName=OnClickInvitation target=.." }),
			("OthersViewController.btn_campaingcode_obj", "", new[] { "UIButtonMessage functionName=OnClickCampaingCode target=.." }),
			("OthersViewController.btn_registcode_obj", "", new[] { "UIButtonMessage functionName=OnClickRegistCode target=.." }),
			("OthersViewController.btn_invitationcode_obj", "", new[] { "UIButtonMessage functionName=OnClickInvitationCode target=.." }),
			("OthersViewController.Contents_obj", "btn_news", new[] { "UIButtonMessage functionName=OnClickNews target=../.." }),
			("OthersViewController.Contents_obj", "btn_option", new[] { "UIButtonMessage functionName=OnClickOption target=../.." }),
			("OthersViewController.Contents_obj", "btn_help", new[] { "UIButtonMessage functionName=OnClickHelp target=../.." }),
			("OthersViewController.btn_on_bgm_cs", "", new[] { "UIButtonMessage functionName=BGM_ON_CLick target=.." }),
			("OthersViewController.btn_off_bgm_cs", "", new[] { "UIButtonMessage functionName=BGM_OFF_CLick target=.." }),
			("OthersViewController.btn_on_se_cs", "", new[] { "UIButtonMessage functionName=SE_ON_Click target=.." }),
			("OthersViewController.btn_off_se_cs", "", new[] { "UIButtonMessage functionName=SE_OFF_Click target=.." }),
			("OthersViewController.btn_on_voice_cs", "", new[] { "UIButtonMessage functionName=VOICE_ON_Click target=.." }),
			("OthersViewController.btn_off_voice_cs", "", new[] { "UIButtonMessage functionName=VOICE_OFF_Click target=.." }),
			("OthersViewController.btn_on_atribute_cs", "", new[] { "UIButtonMessage functionName=ATRIBUTE_ON_Click target=.." }),
			("OthersViewController.btn_off_atribure_cs", "", new[] { "UIButtonMessage functionName=ATRIBUTE_OFF_Click target=.." }),
			("OthersViewController.page_option", "btn_close", new[] { "UIButtonMessage functionName=OnClickClose target=../.." }),
			("OthersViewController.page_support", "btn_close", new[] { "UIButtonMessage functionName=OnClickClose target=../.." }),
			("OthersViewController.page_invitation", "btn_close", new[] { "UIButtonMessage functionName=OnClickClose target=../.." }),
			("OthersViewController.page_serialcomplete", "btn_close", new[] { "UIButtonMessage functionName=OnClickClose target=../.." }),
			("OthersViewController.page_support", "btn_inquiry", new[] { "UIButtonMessage functionName=Inquiry target=../.." }),
			("OthersViewController.page_invitation", "btn_privilege", new[] { "UIButtonMessage functionName=PrivilegeBtnClick target=../.." }),
			("OthersViewController.page_invitation", "btn_line", new[] { "UIButtonMessage functionName=LINEShare target=../.." }),
			("OthersViewController.page_invitation", "btn_twitter", new[] { "UIButtonMessage functionName=TwitterShare target=../.." }),
			("OthersViewController.page_invitation", "btn_mail", new[] { "UIButtonMessage functionName=MailShare target=../.." }),
			("OthersScene", "OthersViewController/page_serial1/sendbtn_obj", new[] { "UnityEngine.BoxCollider", "UIButtonMessage functionName=CampaingCodeSend_Click target=../.." }),
			("OthersScene", "OthersViewController/page_serial2/sendbtn_obj", new[] { "UnityEngine.BoxCollider", "UIButtonMessage functionName=RegistCodeSend_Click target=../.." }),
			("OthersScene", "OthersViewController/page_serial3/sendbtn_obj", new[] { "UnityEngine.BoxCollider", "UIButtonMessage functionName=InvitationCodeSend_Click target=../.." }),
			("TitleScene", "TitleViewController/tutorialButton", new[] { "UIImageButton", "UIButtonMessage functionName=onClickTutorialButton target=.." }),
			("CheckAssetbundleTest.nextButton", "", new[] { "UIButtonMessage functionName=NextAsset target=.." }),
			("CheckAssetbundleTest.backButton", "", new[] { "UIButtonMessage functionName=BackAsset target=.." }),
			("CheckAssetbundleTest.loadButton", "", new[] { "UIButtonMessage functionName=LoadAsset target=.." }),
			("CheckEnemyAssetbundleTest.nextButton", "", new[] { "UIButtonMessage functionName=NextAsset target=.." }),
			("CheckEnemyAssetbundleTest.backButton", "", new[] { "UIButtonMessage functionName=BackAsset target=.." }),
			("CheckEnemyAssetbundleTest.loadButton", "", new[] { "UIButtonMessage functionName=LoadAsset target=.." }),
			("CheckEnemyBossAssetbundleTest.nextButton", "", new[] { "UIButtonMessage functionName=NextAsset target=.." }),
			("CheckEnemyBossAssetbundleTest.backButton", "", new[] { "UIButtonMessage functionName=BackAsset target=.." }),
			("CheckEnemyBossAssetbundleTest.loadButton", "", new[] { "UIButtonMessage functionName=LoadAsset target=.." }),
			("CheckEnemyAssetbundleTest.bgnextButton", "", new[] { "UIButtonMessage functionName=SpriteNext target=.." }),
			("CheckEnemyAssetbundleTest.bgprevButton", "", new[] { "UIButtonMessage functionName=SpritePrev target=.." }),
			("CheckEnemyAssetbundleTest.animationButtons", "dieButton", new[] { "UIButtonMessage functionName=die target=../.." }),
			("CheckEnemyAssetbundleTest.animationButtons", "idleButton", new[] { "UIButtonMessage functionName=idle target=../.." }),
			("CheckEnemyAssetbundleTest.animationButtons", "attackButton", new[] { "UIButtonMessage functionName=attack target=../.." }),
			("CheckEnemyAssetbundleTest.animationButtons", "damageButton", new[] { "UIButtonMessage functionName=damage target=../.." }),
			("CheckEnemyBossAssetbundleTest.dieButton", "", new[] { "UIButtonMessage functionName=die target=.." }),
			("CheckEnemyBossAssetbundleTest.idleButton", "", new[] { "UIButtonMessage functionName=idle target=.." }),
			("CheckEnemyBossAssetbundleTest.attackButton", "", new[] { "UIButtonMessage functionName=attack target=.." }),
			("CheckEnemyBossAssetbundleTest.damageButton", "", new[] { "UIButtonMessage functionName=damage target=.." }),
			// The debug and test scenes from the player.
			// Debug_Tsuigeki shows the battle's own chase attack.
			("Debug_Tsuigeki.tsuigekimanager", "../GameViewController/tsuigekiManager", new string[0]),
			// The tutorial's test scene held its own tutorial dialog, and a footer, whose buttons its compose and evolution steps lock.
			("TutorialManagerTestScene", "TutorialManager/dialog", new[] { "DialogViewController", "BoxCollider center=0,568,0 size=640,1136,1", "UIButtonMessage functionName=onClickDialog" }),
			("TutorialManagerTestScene", "FooterController", new[] { "FooterController" }),
			("TutorialManagerTestScene", "FooterController/questSceneButton", new[] { "FooterButton", "UIImageButton" }),
			("TutorialManagerTestScene", "FooterController/weaponSceneButton", new[] { "FooterButton", "UIImageButton" }),
			("TutorialManagerTestScene", "FooterController/gachaSceneButton", new[] { "FooterButton", "UIImageButton" }),
			("TutorialManagerTestScene", "FooterController/presentSceneButton", new[] { "FooterButton", "UIImageButton" }),
			("TutorialManagerTestScene", "FooterController/otherSceneButton", new[] { "FooterButton", "UIImageButton" }),
			// The language list's Localization, with the two language files it held.
			("LanguageSelectionScene", "Localization", new[] { "Localization languages=English,Japanese" }),
			// GrayScaleTest's source sprite draws with an atlas; the gray material has the grayscale shader.
			("GrayScaleTest.sourcesprite", "", new[] { "UISprite atlas=atlas" }),
			("GrayScaleTest.sourcesprite", "atlas", new[] { "UIAtlas spriteMaterial=Unlit/Transparent Colored" }),
			("GrayScaleTestScene", "GrayScaleTest", new[] { "GrayScaleTest grayMaterial=Custom/Unlit-Transparent-GrayScale (SoftClip)" }),
			// The icon test scene is laid out in half-size units, like the deck; the icon it presses is set when pressed, and
			// an icon's encyclopedia page by the page that makes it.
			("Test_IconManagerScene", "", new[] { "UnityEngine.Transform localScale=0.003521127,0.003521127,0.003521127" }),
			("IconManagerTestSceneController.pressingIcon", null, null),
			("DeckZukanIconController.zukan", null, null),
		};

		// Lines held only by the scene made for one script, added when that script is opened: the script, a line as in Scene.
		public static readonly (string script, (string owner, string path, string[] components) line)[] ForScript = {
			// BattleTest's scene signs in a player past the tutorials, its RootManager marked so
			// (the title would set it), so the battle starts without the tutorial's steps.
			("BattleTest", ("RootScene", "RootManager", new[] { "RootManager questTutorialFinished=true" })),
			// Debug_Result's scene too: the result it shows is a quest's, not the first tutorial's.
			("Debug_Result", ("RootScene", "RootManager", new[] { "RootManager questTutorialFinished=true" })),
			// The key binding's button: the back key hides its target.
			("UIButtonKeyBinding", ("UIButtonScene", "UIButtonKeyBinding", new[] { "UIButtonKeyBinding keyCode=Escape", "UIButtonActivate state=False" })),
		};

		// Objects of RootScene the scene held inactive (their code shows them when needed), under RootScene; or of the
		// scene opened, under it, after its name.
		public static readonly string[] Hidden = {
			"AlertManager/normal", "AlertManager/serial", "AlertManager/tips", "AlertManager/purchase",
			"AlertManager/clearBonus", "AlertManager/review", "AlertManager/maintenance", "AlertManager/touchBlockCollider",
			"PopupManager/assetLoadingView", "PopupManager/weaponLoadingView", "PopupManager/loginBonusView",
			"TutorialManager/dialog", "TutorialManager", "TutorialManager/leaderIcon", "TutorialManager/commandWindow", "TutorialManager/enemyTarget",
			"TutorialManager/arrow0", "TutorialManager/arrow1", "TutorialManager/arrow2", "TutorialManager/arrow3", "TutorialManager/arrow4", "TutorialManager/arrow5", "TutorialManager/arrow6", "TutorialManager/arrow7", "TutorialManager/arrow8", "TutorialManager/arrow9", "TutorialManager/arrow10", "TutorialManager/arrow11", "TutorialManager/arrow12",
			"TutorialManager/arrow13", "TutorialManager/arrow14", "TutorialManager/arrow15", "TutorialManager/arrow16", "TutorialManager/arrow17", "TutorialManager/arrow18", "TutorialManager/arrow19", "TutorialManager/arrow20", "TutorialManager/arrow21", "TutorialManager/arrow22", "TutorialManager/arrow23", "TutorialManager/arrow24", "TutorialManager/arrow25",
			"TutorialManager/puzzleArrow0", "TutorialManager/puzzleArrow1", "TutorialManager/puzzleArrow2", "TutorialManager/puzzleArrow3", "TutorialManager/puzzleArrow4",
			// The tutorial's test scene's dialog.
			"TutorialManagerTestScene/TutorialManager/dialog",
		};

		/// <summary>
		/// Set by Game and cleared by Stop; Restart does not touch it, so one server object, with
		/// the state it keeps in server.json, lasts across every restart until Stop or the next
		/// Game. Null before the first Game and after Stop.
		/// </summary>
		public static GameServer.Server Server { get; private set; }
		/// <summary>
		/// The root object built by the last Restart, which Game returns as well. It is replaced on
		/// each Restart and left as it is by Stop. Shell.Roots puts its transform first among the
		/// roots it searches. That matters because Shell.Find returns the first active match, so
		/// objects under RootScene win over same-named objects in other roots.
		/// </summary>
		public static GameObject RootScene { get; private set; }

		// Starts the game as the player does: a fresh engine, the data folder, the server stand-in on a free port of
		// 127.0.0.1 (its state kept in the data folder) with the game's setting pointed at it, then RootScene built
		// from the table. With a scene name, that scene is opened inside RootScene instead of the title, each script
		// on its own object in it.
		public static GameObject Game(string dataDir, string scene = null, params string[] scripts)
		{
			// Stops any server left from an earlier Game before a new one is made, so calling Game
			// twice does not leave two servers running. With no earlier server this does nothing.
			Stop();
			Server = new GameServer.Server(Path.Combine(dataDir, "server.json"));
			// FreePort returns a loopback port that was free when it was probed, and the server
			// listens there, so several players can run side by side without fixing a port number.
			Server.Start(FreePort());
			APIManager.serverAddress = Server.BaseUrl;
			// Records the arguments that Restart replays. This has to come before the Restart call
			// below, which reads opened rather than taking parameters. A later Shell "restart"
			// gets the same folder, scene and scripts.
			opened = (dataDir, scene, scripts);
			return Restart();
		}

		/// <summary>
		/// Written only by Game and read by Restart. Before any Game it holds the default tuple,
		/// whose dataDir is null, and Restart would then fail at Directory.CreateDirectory with
		/// ArgumentNullException. So Game must run first.
		/// </summary>
		static (string dataDir, string scene, string[] scripts) opened;

		// The game quits and starts again as last opened, on the same device and data folder; the server stand-in keeps
		// running with its state, as the game's server would.
		public static GameObject Restart()
		{
			(string dataDir, string scene, string[] scripts) = opened;
			// Starts from a fresh engine before anything is built, so the objects of the previous
			// run do not sit beside the new ones. Shell's restart command then runs
			// Program.Opening simulated seconds, as Main does after Game, so the first screen
			// comes up again before the next command.
			Engine.Reset();
			// CreateDirectory does nothing when the folder already exists, so this is a no-op on
			// every restart after the first. On the first run it makes the folder that
			// persistentDataPath and the server's file live in.
			Directory.CreateDirectory(dataDir);
			// The game's own saved files land in the same data folder on every restart, which is
			// what keeps the same device and data across restarts.
			Application.persistentDataPath = dataDir;

			// Starts the builder's extra lines from empty on every Restart. The RemoveRange at the
			// end already drops the per-script lines, and this also clears anything else left in
			// the list, so the tables below are all that the builds see.
			SceneBuilder.Extra.Clear();
			// Copies the Scene table in its own order. The builder adds components in this order,
			// so their Start runs in it as well; that is the order the table's own comment relies
			// on, with the header and footer before RootManager.
			SceneBuilder.Extra.AddRange(Scene);
			// Marks where the shared lines end and the per-run lines begin. For example, if Scene
			// has N lines and the run opened one scene with two scripts, one of them BattleTest,
			// Extra ends up with N + 2 + 1 lines. The RemoveRange below then removes the 3 lines
			// from index N.
			int common = SceneBuilder.Extra.Count;
			// Scripts are placed only when a scene was named. With no scene, RootScene alone is
			// built and any scripts are ignored; Program passes an empty array in that case
			// anyway.
			if (scene != null)
				foreach (string s in scripts ?? new string[0]) SceneBuilder.Extra.Add((scene, s, new[] { s }));
			foreach (var f in ForScript)
				if (scene != null && Array.IndexOf(scripts ?? new string[0], f.script) >= 0) SceneBuilder.Extra.Add(f.line);

			// The level name is set before either build: the scene opened, or "RootScene" when
			// none was given. Code that reads it while the objects are built or started sees the
			// scene the player asked for.
			Application.loadedLevelName = scene ?? "RootScene";
			// RootScene is built on every start, even when a scene is named. The named scene is
			// built as a second root below rather than replacing it, so the managers of RootScene
			// (alerts, popups, tutorial, RootManager) are always present.
			RootScene = SceneBuilder.BuildScene("RootScene");
			// An empty prefix matches every Hidden path, so each one is looked up under RootScene.
			// Paths that exist only in other scenes, such as the test scene's dialog, are not
			// found and are skipped.
			Hide(RootScene, "");
			// RootManager is not in Hidden, so it stays active after the Hide above. Scene has a
			// RootScene line for "RootManager", so Find gets it; if that line were removed, Find
			// would return null and this line would throw NullReferenceException. The tag is set
			// before the named scene is built below.
			RootScene.transform.Find("RootManager").gameObject.tag = "RootManager";
			// The named scene is built after RootScene and tagged RootManager, with its script
			// objects and ForScript lines still in Extra. Only the Hidden paths that begin with
			// the scene's name and a slash apply to it; for example, "TutorialManagerTestScene"
			// hides its own TutorialManager/dialog. The scene's root object is not kept here:
			// Shell reaches it through the roots of the objects that exist.
			if (scene != null) Hide(SceneBuilder.BuildScene(scene), scene + "/");
			// The scripts are on the scene as opened here; a later load of it is the game's own.
			SceneBuilder.Extra.RemoveRange(common, SceneBuilder.Extra.Count - common);
			// Returns RootScene, not the named scene's root, both for Restart and through Game. A
			// caller that wants the opened scene finds it by path, as Shell.Find does.
			return RootScene;
		}

		// Hides the objects of Hidden whose path starts with prefix, found under root by the rest of it.
		static void Hide(GameObject root, string prefix)
		{
			// Every Hidden entry is checked on every call. Entries whose prefix does not match, or
			// whose object is not under root, are skipped, so one list serves RootScene and every
			// opened scene.
			foreach (string path in Hidden)
			{
				// The prefix is cut off and the rest is looked up under root. For example, prefix
				// "TutorialManagerTestScene/" and path
				// "TutorialManagerTestScene/TutorialManager/dialog" give
				// Find("TutorialManager/dialog"). With the empty prefix the whole path is used, as
				// in "AlertManager/normal".
				Transform t = path.StartsWith(prefix) ? root.transform.Find(path.Substring(prefix.Length)) : null;
				// The object is only deactivated, not removed, so the game's code can show it
				// again later. Shell.Find still returns it when no active object has the same
				// path, while Shell.Show skips it and its children.
				if (t != null) t.gameObject.SetActive(false);
			}
		}

		public static void Stop()
		{
			// Guards the case where there is nothing to stop: before any Game, after an earlier
			// Stop, or when Game threw before Server was set.
			if (Server != null) Server.Stop();
			// Clearing the property makes the next Stop a no-op and lets the next Game start a
			// fresh server.
			Server = null;
		}

		static int FreePort()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			// The port is only chosen once the listener starts; before Start, LocalEndpoint would
			// still show port 0.
			l.Start();
			// LocalEndpoint is typed as EndPoint, so it is cast to IPEndPoint to read the port the
			// system assigned.
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			// Closes the probe so the port is free again for the server's own listener, which Game
			// starts next on this number.
			l.Stop();
			// This number goes to Server.Start in Game, and the server then serves on it; BaseUrl,
			// which Game hands to the game's API setting, is read from that server.
			return port;
		}
	}
}

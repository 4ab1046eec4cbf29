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
			("RootScene", HomePath + "/FooterController/questSceneButton", new[] { "FooterButton", "UIImageButton", "UISprite" }),
			("RootScene", HomePath + "/FooterController/weaponSceneButton", new[] { "FooterButton", "UIImageButton", "UISprite" }),
			("RootScene", HomePath + "/FooterController/gachaSceneButton", new[] { "FooterButton", "UIImageButton", "UISprite", "BadgeButton" }),
			("RootScene", HomePath + "/FooterController/presentSceneButton", new[] { "FooterButton", "UIImageButton", "UISprite", "BadgeButton" }),
			("RootScene", HomePath + "/FooterController/otherSceneButton", new[] { "FooterButton", "UIImageButton", "UISprite" }),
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
			("TutorialManager.leaderIcon", "", new[] { "ClickButton", "UIButtonMessage" }),
			("TutorialManager.commandWindow", "", new[] { "ClickButton", "UIButtonMessage" }),
			("RootScene", "RootManager", new[] { "RootManager", "SoundManager", "ThreadManager" }),
			("TitleScene", "TitleViewController/assetLoadingView", new[] { "AssetLoadingViewController", "UIPanel" }),
			("QuestScene", "QuestViewController/WorldMapViewController", new[] { "WorldMapViewController" }),
			("QuestScene", "QuestViewController/AreaMapViewController", new[] { "AreaMapViewController" }),
			("WorldIndex.page_prefub", "", new[] { "UISprite" }),
			("WorldMapViewController.areaButtonPrefab", "", new[] { "AreaButton", "UIButtonMessage" }),
			("WorldMapViewController.eventQuestButtonPrefab", "", new[] { "UILabel", "UIButtonMessage" }),
			("AreaMapViewController.placeButtonPrefab", "", new[] { "UILabel", "UIButtonMessage" }),
			("AreaMapViewController.questButtonPrefab", "", new[] { "UILabel", "UIButtonMessage" }),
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
			// Issue 15, the present box and the options screen (helper "present"): begin
			("PresentScene", "PresentViewController", new[] { "PresentViewController" }),
			("PresentViewController.scrollBar", "", new[] { "UIScrollBar" }),
			// Issue 15: end
		};

		// Objects of RootScene the scene held inactive (their code shows them when needed), under RootScene.
		public static readonly string[] Hidden = {
			"AlertManager/normal", "AlertManager/serial", "AlertManager/tips", "AlertManager/purchase",
			"AlertManager/clearBonus", "AlertManager/review", "AlertManager/maintenance", "AlertManager/touchBlockCollider",
			"PopupManager/assetLoadingView", "PopupManager/weaponLoadingView", "PopupManager/loginBonusView",
			"TutorialManager/dialog", "TutorialManager",
		};

		public static GameServer.Server Server { get; private set; }
		public static GameObject RootScene { get; private set; }

		// Starts the game as the player does: a fresh engine, the data folder, the server stand-in on a free port of
		// 127.0.0.1 with the game's setting pointed at it, then RootScene built from the table. With a scene name,
		// that scene is opened inside RootScene instead of the title, each script on its own object in it.
		public static GameObject Game(string dataDir, string scene = null, params string[] scripts)
		{
			Stop();
			Engine.Reset();
			Directory.CreateDirectory(dataDir);
			Application.persistentDataPath = dataDir;

			Server = new GameServer.Server();
			Server.Start(FreePort());
			APIManager.serverAddress = Server.BaseUrl;

			SceneBuilder.Extra.Clear();
			SceneBuilder.Extra.AddRange(Scene);
			if (scene != null)
				foreach (string s in scripts ?? new string[0]) SceneBuilder.Extra.Add((scene, s, new[] { s }));

			Application.loadedLevelName = scene ?? "RootScene";
			RootScene = SceneBuilder.BuildScene("RootScene");
			foreach (string path in Hidden)
			{
				Transform t = RootScene.transform.Find(path);
				if (t != null) t.gameObject.SetActive(false);
			}
			RootScene.transform.Find("RootManager").gameObject.tag = "RootManager";
			if (scene != null) SceneBuilder.BuildScene(scene);
			return RootScene;
		}

		public static void Stop()
		{
			if (Server != null) Server.Stop();
			Server = null;
		}

		static int FreePort()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}
	}
}

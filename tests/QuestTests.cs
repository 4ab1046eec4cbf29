using System;
using Game.Player;
using UnityEngine;
using Xunit;

// The quest screen (world map, area map, quest start, its popups), driven by the player's commands.
[Collection("Engine")]
public class QuestTests : GameTest
{
	public QuestTests() : base("quest-tests", "200000009") { }

	static QuestViewController Quest { get { return GameObject.Find("QuestViewController").GetComponent<QuestViewController>(); } }

	void OpenQuest(int questId)
	{
		Do("tap areaGrid/area1");
		WaitFor(() => Shown("placeGrid/place1"));
		Do("tap placeGrid/place1");
		Do("tap questGrid/quest" + questId);
		Assert.True(Shown("AreaMapViewController/startButton"));
	}

	[Fact]
	public void MapsShowOpenWorldsAreasPlacesAndQuestsAndBackReturnsALevel()
	{
		SignIn();
		string screen = Shell.Show();
		Assert.Contains("worldName \"日ノ本\"", screen);
		Assert.Contains("areaname \"東の国\"", screen);

		Do("tap areaGrid/area1");
		WaitFor(() => Shown("placeGrid/place1"));
		Assert.False(Shown("WorldMapViewController"));
		screen = Shell.Show();
		Assert.Contains("areaName \"東の国\"", screen);
		Assert.Contains("place1 \"村はずれ\"", screen);
		Assert.DoesNotContain("天狗の山", screen);		// its quest needs quest 2 cleared

		Do("tap placeGrid/place1");
		screen = Shell.Show();
		Assert.Contains("quest1 \"はじまりの村  スタミナ 3  NEW\"", screen);
		Assert.DoesNotContain("竹林の小道", screen);	// needs quest 1 cleared

		Do("tap AreaMapViewController/backButton");
		Assert.True(Shown("placeGrid/place1"));
		Do("tap AreaMapViewController/backButton");
		WaitFor(() => Shown("areaGrid/area1"));
		Assert.False(Shown("AreaMapViewController"));
	}

	// A started history saved when the game had fewer quests: the quests past its end are new ones.
	[Fact]
	public void QuestsPastAShorterStartedHistoryShowAsNew()
	{
		SignIn(true, p => EncryptedPlayerPrefs.SetString(PrefsKey.QUEST_STARTED_HISTORY_KEY, "0"));
		OpenQuest(1);
		Assert.Contains("quest1 \"はじまりの村  スタミナ 3  NEW\"", Shell.Show());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void StartWithEnoughStaminaLoadsTheQuestAndPushesGameScene()
	{
		SignIn();
		int stamina = Player.Get("actpoint");
		OpenQuest(1);
		Assert.Contains("questCost \"スタミナ 3\"", Shell.Show());
		Do("tap AreaMapViewController/startButton");
		WaitFor(() => Root.navigation.currentSceneName == "GameScene");
		Assert.Equal(1, Root.data.questStartData.id);
		Assert.Equal(stamina - 3, Player.Get("actpoint"));
		Assert.NotNull(Player.quest);
	}

	[Fact]
	public void StartWithTooLittleStaminaShowsTheAlertAndSendsNothing()
	{
		SignIn(true, p => {
			p.Set("actpoint", 2);
			p.Set("actpoint_linetime", (int)Start.Server.State.Clock());
		});
		OpenQuest(1);
		Do("tap AreaMapViewController/startButton");
		Assert.True(Root.alert.isOpened);
		Assert.Contains("スタミナが足りません", Shell.Show());
		Do("wait 2");
		Assert.Equal("QuestScene", Root.navigation.currentSceneName);
		Assert.Null(Player.quest);
		Assert.Equal(2, Player.Get("actpoint"));
	}

	[Fact]
	public void AfterAClearedQuestTheMapOpensOnItsAreaWithTheNextQuestOpen()
	{
		SignIn();
		OpenQuest(1);
		Do("tap AreaMapViewController/startButton");
		WaitFor(() => Root.navigation.currentSceneName == "GameScene" && Root.navigation.backButtonEnabled);

		// The battle is won: it marks the quest cleared and shows the result, as BattleStateManager.ResultEnd does.
		Root.data.questStatusData.isCleared = true;
		Root.navigation.PushViewController("GameResultScene");
		WaitFor(() => Root.data.questAwardsData != null && Shown("GameResultViewController"), 40f);
		Next();
		WaitFor(() => Root.navigation.currentSceneName == "QuestScene" && Shown("AreaMapViewController"), 40f);

		Assert.Equal(1, Quest.selectedAreaId);
		Assert.True(Player.cleared[1] == '1');
		// The clear bonus of quest 1's first clear comes first among the popups.
		WaitFor(() => Root.alert.isOpened && Root.alert.current == Root.alert.clearBonus);
		Do("tap AlertManager/clearBonus/confirmButton", "wait 1");
		Do("tap placeGrid/place1");
		Assert.Contains("quest2 \"竹林の小道  スタミナ 4  NEW\"", Shell.Show());
		Assert.Contains("quest1 \"はじまりの村  スタミナ 3  CLEAR\"", Shell.Show());
	}

	// The quests before `last` cleared on the server before sign-in.
	static Action<GameServer.Player> ClearedUpTo(int last)
	{
		return p => {
			for (int id = 1; id <= last; id++) p.cleared[id] = '1';
			p.Set("cleared_quest_id", last);
			p.Set("actpoint", 30);
		};
	}

	// Plays a story quest from the map it is on and wins it (as BattleStateManager.ResultEnd would), back to the quest screen.
	void WinQuest(int areaId, int placeId, int questId)
	{
		Do("tap areaGrid/area" + areaId);
		WaitFor(() => Shown("placeGrid/place" + placeId));
		Do("tap placeGrid/place" + placeId, "tap questGrid/quest" + questId, "tap AreaMapViewController/startButton");
		WaitFor(() => Root.navigation.currentSceneName == "GameScene" && Root.navigation.backButtonEnabled);
		Root.data.questStatusData.isCleared = true;
		Root.navigation.PushViewController("GameResultScene");
		WaitFor(() => Root.data.questAwardsData != null && Shown("GameResultViewController"), 40f);
		Next();
		WaitFor(() => Root.navigation.currentSceneName == "QuestScene" && Root.alert.isOpened, 40f);
	}

	// The result run through: a new weapon's card opened and closed, then Next once it takes taps.
	void Next()
	{
		Func<bool> ready = () => Shown("nextbtn_obj") && Shell.Find("nextbtn_obj").GetComponent<UIButtonMessage>().enabled;
		WaitFor(() => ready() || Shown("CardDetailBtn_obj"), 40f);
		if (Shown("CardDetailBtn_obj")) Do("tap CardDetailBtn_obj", "tap returnbtn_obj");
		WaitFor(ready, 40f);
		Do("tap nextbtn_obj");
	}

	// Waits for the next popup of the queue and confirms it (or cancels it).
	void Answer(AlertViewController alert, string title = null, bool confirm = true)
	{
		WaitFor(() => Root.alert.isOpened && Root.alert.current == alert);
		if (title != null) Assert.Equal(title, alert.titleString);
		Do("tap AlertManager/" + alert.name + (confirm ? "/confirmButton" : "/cancelButton"), "wait 1");
	}

	// News and login bonus on arrival; clearing the first area's last quest then queues clear bonus, new area and review.
	[Fact]
	public void PopupQueueRunsInOrderAndTheNewAreaIsChosen()
	{
		SignIn(false, ClearedUpTo(2));
		WaitFor(() => Root.popup.webView.gameObject.activeSelf);
		Assert.False(Root.popup.loginBonusView.gameObject.activeSelf);
		Do("tap webView/closeButton", "wait 1");
		Assert.True(Root.popup.loginBonusView.gameObject.activeSelf);
		Do("tap loginBonusView/closeButton", "wait 1");
		Assert.False(Root.alert.isOpened);
		Assert.DoesNotContain("西の国", Shell.Show());

		WinQuest(1, 2, 3);
		// A new area opened, so the world map is shown with it as its newest area.
		Assert.True(Shown("WorldMapViewController"));
		Assert.False(Shown("AreaMapViewController"));
		Assert.Equal("西の国", Text("areaGrid/area2/areaname"));
		Answer(Root.alert.clearBonus);
		Answer(Root.alert.normal, "おめでとうございます！");
		Assert.False(Player.reviewed);
		Answer(Root.alert.review, "レビューのお願い");
		WaitFor(() => Player.reviewed && !Root.alert.isOpened && Root.data.questAwardsData == null);
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt(PrefsKey.REVIEW_SUGGESTED_KEY));

		Do("tap areaGrid/area2");
		WaitFor(() => Shown("placeGrid/place3"));
		Do("tap placeGrid/place3");
		Assert.Contains("quest4 \"西の関所  スタミナ 5  NEW\"", Shell.Show());
	}

	[Fact]
	public void DecliningTheReviewSendsNothingAndIsNotAskedAgain()
	{
		SignIn(true, ClearedUpTo(2));
		WinQuest(1, 2, 3);
		Answer(Root.alert.clearBonus);
		Answer(Root.alert.normal, "おめでとうございます！");
		Answer(Root.alert.review, "レビューのお願い", false);
		WaitFor(() => !Root.alert.isOpened && Root.data.questAwardsData == null);
		Assert.False(Player.reviewed);
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt(PrefsKey.REVIEW_SUGGESTED_KEY));
	}

	// The first world's last quest opens the second world, which the map then shows; the last quest gives its message.
	[Fact]
	public void ClearingAWorldOpensTheNextAndTheLastQuestSaysSo()
	{
		SignIn(true, ClearedUpTo(3));
		Assert.Contains("worldName \"日ノ本\"", Shell.Show());
		WinQuest(2, 3, 4);
		Assert.True(Shown("WorldMapViewController"));
		Assert.Equal("常世", Text("WorldMapViewController/worldName"));
		Assert.Equal("常世の里", Text("areaGrid/area3/areaname"));
		Assert.True(Shown("WorldMapViewController/prevWorldButton"));
		Answer(Root.alert.clearBonus);
		Answer(Root.alert.normal, "おめでとうございます！");
		WaitFor(() => !Root.alert.isOpened && Root.data.questAwardsData == null);
		// The arrows move between the open worlds.
		Assert.False(Shown("WorldMapViewController/nextWorldButton"));
		Do("tap WorldMapViewController/prevWorldButton");
		WaitFor(() => Text("WorldMapViewController/worldName") == "日ノ本" && Shown("areaGrid/area2"));
		Assert.True(Shown("WorldMapViewController/nextWorldButton"));
		Do("tap WorldMapViewController/nextWorldButton");
		WaitFor(() => Text("WorldMapViewController/worldName") == "常世" && Shown("areaGrid/area3"));

		WinQuest(3, 4, 5);
		Assert.True(Shown("AreaMapViewController"));
		Assert.Equal(3, Quest.selectedAreaId);
		Answer(Root.alert.clearBonus);
		Answer(Root.alert.normal, "物語の続きは・・・");
		WaitFor(() => !Root.alert.isOpened && Root.data.questAwardsData == null);
		Assert.Equal(5, EncryptedPlayerPrefs.GetInt(PrefsKey.FINAL_QUEST_CLEARED_KEY));
	}

	// The day's first sign-in, the day of registration too, shows the news, then that day's login bonus (day 1's
	// credits, tomorrow's gacha points), which joins the present box; signed in again that day, none.
	[Fact]
	public void PopupsComeInOrderNewsThenTheDaysLoginBonusOnce()
	{
		SignIn(false);
		WaitFor(() => Root.popup.webView.gameObject.activeSelf);
		Assert.True(Root.newsShowFinished);
		Assert.False(Root.popup.loginBonusView.gameObject.activeSelf);
		Do("tap webView/closeButton", "wait 1");
		Assert.False(Root.popup.webView.gameObject.activeSelf);
		string bonus = Shell.Show(Root.popup.loginBonusView.gameObject);
		Assert.Contains("todayIcon <icon_credit>", bonus);
		Assert.Contains("tomorrowIcon <icon_gacha_point>", bonus);
		Assert.Contains(Player.presents, x => (string)x["message"] == "1日目のログインボーナスです。");
		Do("tap loginBonusView/closeButton", "wait 1");
		Assert.Equal(0, Root.data.loginBonus);
		Assert.False(Root.alert.isOpened);

		Do("restart", "tap startButton");
		WaitFor(() => Root.navigation.currentSceneName == "QuestScene" && Root.popup.webView.gameObject.activeSelf);
		Do("tap webView/closeButton", "wait 1");
		Assert.False(Root.popup.loginBonusView.gameObject.activeSelf);
		Assert.Equal(1, Player.Get("login_count"));
	}

	// The sign-in reads the event schedule: the world map offers its quests with no other screen visited first.
	[Fact]
	public void EventQuestsOfTheScheduleAreListedWithTheirStamina()
	{
		SignIn();
		int stamina = Player.Get("actpoint");
		Assert.Contains(1, Root.data.eventScheduleList.list);
		Assert.True(Shown("WorldMapViewController/eventButton"));
		Do("tap WorldMapViewController/eventButton");
		Assert.True(Quest.world.eventSelect.gameObject.activeSelf);
		Assert.Contains("eventQuest1 \"月夜の宴  スタミナ 5\"", Shell.Show());
		Do("tap eventSelect/eventQuest1");
		WaitFor(() => Root.navigation.currentSceneName == "GameScene");
		Assert.Equal(2, Root.data.questStartData.questType);
		Assert.Equal(stamina - 5, Player.Get("actpoint"));
	}
}

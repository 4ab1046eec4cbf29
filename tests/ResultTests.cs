using System.Collections.Generic;
using Game.Player;
using UnityEngine;
using Xunit;

// The result screen after a cleared quest, opened as BattleStateManager.ResultEnd opens it after a win.
[Collection("Engine")]
public class ResultTests : GameTest
{
	public ResultTests() : base("result-tests", "200000012", 30f) { }

	static GameResultViewController Result { get { return GameObject.Find("GameResultViewController").GetComponent<GameResultViewController>(); } }

	// Signs in past the tutorials with some exp (weapon 6 already met, weapon 8 not), starts quest 1 whose bronze box
	// is dropped by the enemy at dropIndex of its second battle (0: weapon 8, 1: weapon 6), wins it with these skill
	// counts and opens the result as BattleStateManager.ResultEnd does.
	void WinQuest1(int exp, int dropIndex, int great = 0, int good = 0, int finish = 0)
	{
		SignIn(true, p => {
			p.Set("exp", exp);
			p.weaponHistory[6] = '1';
		});

		bool started = false;
		Root.api.onCompleteLoadQuestStartData += () => started = true;
		Root.api.LoadQuestStartData(1, 1, 1);
		WaitFor(() => started);
		((List<object>)Player.quest["drop_enemy_indices"])[1] = dropIndex;
		Root.data.questStatusData.isCleared = true;
		Root.data.questStatusData.skillGreatCount = great;
		Root.data.questStatusData.skillGoodCount = good;
		Root.data.questStatusData.skillFinishCount = finish;
		Root.navigation.PushViewController("GameResultScene");
		WaitFor(() => Root.data.questAwardsData != null && Shown("GameResultViewController"));
	}

	[Fact]
	public void ExpCountsIntoTheBarWithALevelUpThenCoinsBoxesAndTheNewWeaponsCardReveal()
	{
		WinQuest1(80, 0);
		WaitFor(() => Text("coinnum_obj") == "200");

		// 80 + 50 passes level 2's 100: the bar fills, levels up (cost 18 -> 21, stamina 12 -> 14) and counts the
		// 30 left into level 3's 150.
		ExpPanel exp = Result.exppanel_cs;
		WaitFor(() => Text("getexpnum_obj") == "50" && Text("restexp_expnum_obj") == "120");
		Assert.Equal((int)ExpPanel.upphase.LEVELUP_ALLPROPERTY, exp.levelup_state);
		Assert.Equal("3", Text("costup_costnum_obj"));
		Assert.Equal("2", Text("staminaup_staminanum_obj"));
		Assert.Equal(0.2f, exp.expslider.value, 2);
		Assert.Equal(2, Root.data.userStatus.level);
		Assert.Equal(21, Root.data.userStatus.maxDeckCost);
		Assert.Equal(14, Root.data.userStatus.maxActpoint);

		// The treasure box holds weapon 8, new: its card is revealed with its words, then its detail.
		GetTakaraBox box = Result.katanapanel_cs.takaraicon_list[0];
		Assert.True(box.isNew);
		Assert.Equal("icon_0008", box.charaicon_obj.GetComponent<UISprite>().spriteName);
		WaitFor(() => Shown("CardDetailBtn_obj"));
		Assert.Equal(1, Result.geteffect_cs.rarity);
		Assert.Contains("charatext_obj \"新たな精霊が加わった！\"", Shell.Show());
		Assert.False(Shown("nextbtn_obj"));
		Do("tap CardDetailBtn_obj");
		Assert.True(Shown("shousaifloatview_obj/skillInfoView_1"));
		// The detail shows weapon 8: its skill, its stats, its unit art and leader skill.
		Assert.Equal("砕撃", Text("skillInfoView_1/label_m"));
		Assert.Equal("5連鎖", Text("skillInfoView_1/label_xrensa"));
		Assert.Equal(new[] { "200", "50", "20", "2", "01" }, new[] { Text("shousaifloatview_obj/label_hp"), Text("shousaifloatview_obj/label_attack"), Text("shousaifloatview_obj/label_kaifuku"), Text("shousaifloatview_obj/label_cost"), Text("shousaifloatview_obj/label_level") });
		Assert.Equal("( 最大Lv.20 )", Text("shousaifloatview_obj/label_level_max"));
		Assert.Equal("一閃", Text("shousaifloatview_obj/label_ua_name"));
		Assert.Equal("鼓舞", Text("shousaifloatview_obj/label_ls_name"));
		Assert.True(Shown("returnbtn_obj"));
		Do("tap returnbtn_obj");
		WaitFor(() => Shown("nextbtn_obj"));
		Assert.False(Shown("shousaifloatview_obj/skillInfoView_1") || Shown("returnbtn_obj"));
		Assert.True(Shown("ExpPanel_obj") && Shown("CoinPanel_obj"));
		Assert.Equal(1, Root.data.questAwardsData.weapons.Count);
		Assert.NotNull(Root.data.weaponPocketList.GetWeaponPocketDataById(Root.data.questAwardsData.weapons[0].pocketId));
	}

	[Fact]
	public void SkillsRaisedInTheBattleAreShownWithTheirBonusCoins()
	{
		WinQuest1(0, 1, 2, 3, 1);
		// 2 great x 8 + 3 good x 5 + 1 finish x 10 = 41 coins on top of the quest's 200.
		WaitFor(() => Text("coinnum_obj") == "200" && Text("addcoin_addcoinnum_obj") == "41");
		Assert.Equal("2", Text("skillcount_greatnum_obj"));
		Assert.Equal("3", Text("skillcount_goodnum_obj"));
		Assert.Equal("1", Text("finishcount_countnum_obj"));
		Assert.Equal(3241, Player.Get("credit"));
		Assert.Equal(3241, Root.data.userStatus.credit);

		// No level up (50 of 100), and weapon 6 is no longer new: no reveal, straight to Next.
		WaitFor(() => Shown("nextbtn_obj"));
		Assert.Equal((int)ExpPanel.upphase.NOT_LEVELUP, Result.exppanel_cs.levelup_state);
		Assert.Equal("50", Text("restexp_expnum_obj"));
		Assert.False(Result.katanapanel_cs.takaraicon_list[0].isNew);
		Assert.False(Shown("CardDetailBtn_obj"));
	}

	[Fact]
	public void NextGoesBackToTheQuestScreenOnTheClearedQuestsArea()
	{
		WinQuest1(0, 1);
		WaitFor(() => Shown("nextbtn_obj"));
		Do("wait 1", "tap nextbtn_obj");
		WaitFor(() => Root.navigation.currentSceneName == "QuestScene" && Shown("AreaMapViewController"), 40f);
		Assert.Null(GameObject.Find("GameResultViewController"));
		Assert.Equal(1, GameObject.Find("QuestViewController").GetComponent<QuestViewController>().selectedAreaId);
		Assert.Contains("areaName \"東の国\"", Shell.Show());
		WaitFor(() => Root.alert.isOpened && Root.alert.current == Root.alert.clearBonus);
		Do("tap AlertManager/clearBonus/confirmButton", "wait 1");
		Do("tap placeGrid/place1");
		Assert.Contains("quest2 \"竹林の小道  スタミナ 4  NEW\"", Shell.Show());
	}
}

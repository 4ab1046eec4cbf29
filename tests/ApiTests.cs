using System;
using System.IO;
using System.Linq;
using Game.Player;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's client against the server stand-in, through RootManager.Initialize on the RootScene
/// the player builds (issue 7).
/// </summary>
[Collection("Engine")]
public class ApiTests : GameTest
{
	readonly RootManager root;

	GameServer.Server server { get { return Start.Server; } }

	public ApiTests() : base("apitests")
	{
		Start.Game(dir);
		Engine.Run(2f);
		root = GameObject.Find("RootManager").GetComponent<RootManager>();
	}

	// A new device: sign-in finds no player and the sign-up scene opens; the player registers, and the
	// next start signs in with the player's data.
	RootManager SignUp()
	{
		int inits = 0;
		root.onInitComplete += () => inits++;
		root.Initialize();
		Until(() => root.navigation.currentSceneName == "RegisterScene");
		Assert.Equal(0, inits);

		bool registered = false;
		root.api.onCompleteRegisterNew += () => registered = true;
		root.api.RegisterNew(2, string.Empty, string.Empty);
		Engine.Run(1f);
		Assert.True(registered);

		root.Initialize();
		Until(() => inits > 0);
		Assert.Empty(Engine.Errors);
		return root;
	}

	static void Until(Func<bool> done, float seconds = 10f)
	{
		for (float t = 0; t < seconds && !done(); t += 0.1f) Engine.Run(0.1f);
		Assert.True(done(), "timed out; errors: " + string.Join("\n", Engine.Errors));
	}

	void Confirm()
	{
		Assert.True(root.alert.isOpened);
		root.alert.current.onClickConfirmButton();
		Engine.Run(2f);
	}

	[Fact]
	public void NewDeviceSignsInAndDataIsFilled()
	{
		SignUp();
		GameServer.Player player = server.State.FindPlayer(root.data.mobageId);
		Assert.NotNull(player);
		Assert.Equal(player.userId, root.data.userId);
		Assert.Equal(player.inviteCode, root.data.inviteCode);
		Assert.Equal(2, root.data.profile.charId);
		Assert.Equal(1, root.data.userStatus.level);
		Assert.Equal(player.Get("credit"), root.data.userStatus.credit);
		Assert.True(root.data.userStatus.maxActpoint > 0);
		Assert.Equal(player.pockets.Count, root.data.weaponPocketList.list.Count);
		DeckData deck = root.data.deckList.GetCurrentDeckData();
		Assert.NotNull(root.data.weaponPocketList.GetWeaponPocketDataById(deck.leaderWeaponPocketId));
		Assert.NotNull(root.masterData.quest.GetQuestDataById(1));
		Assert.Equal(0, root.data.userStatus.flowTutorialState);
	}

	[Fact]
	public void ResourcesAreDownloadedOnce()
	{
		SignUp();
		string resources = root.api.resourcePath;
		string body = resources + "/weapons/body_0001.bin";
		Assert.True(File.Exists(body));
		Assert.True(File.Exists(resources + "/players/player_fubuki.bin"));
		DateTime written = File.GetLastWriteTimeUtc(body);

		bool checkedAgain = false;
		root.api.CheckResourceVersions(() => checkedAgain = true);
		Engine.Run(1f);
		Assert.True(checkedAgain);
		Assert.Equal(written, File.GetLastWriteTimeUtc(body));

		File.Delete(body);
		Texture2D texture = null;
		root.StartCoroutine(root.api.LoadAssetBundle("/weapons/body_0001.bin", bundle => {
			texture = bundle.Load("body_0001") as Texture2D;
			bundle.Unload(false);
		}));
		Engine.Run(1f);
		Assert.NotNull(texture);
		Assert.True(File.Exists(body));
	}

	[Fact]
	public void PresentIsReceived()
	{
		SignUp();
		GameServer.Player player = server.State.FindPlayer(root.data.mobageId);
		bool listed = false;
		root.api.onCompleteGetPresentList += () => listed = true;
		root.api.GetPresentList();
		Engine.Run(1f);
		Assert.True(listed);
		Assert.Equal(player.presents.Count, root.data.presentList.list.Count);
		PresentData present = root.data.presentList.list.First(p => p.attachList.Any(a => a.type == "GACHAPOINT"));
		int points = root.data.userStatus.gachaPoint;
		int pockets = root.data.weaponPocketList.list.Count;
		int before = player.presents.Count;

		bool received = false;
		root.api.onCompleteRecievePresent += () => received = true;
		root.api.RecievePresent(present.id);
		Engine.Run(1f);
		Assert.True(received);
		Assert.Equal(before - 1, player.presents.Count);
		Assert.DoesNotContain(root.data.presentList.list, p => p.id == present.id);
		int gained = present.attachList.First(a => a.type == "GACHAPOINT").value;
		Assert.Equal(points + gained, root.data.userStatus.gachaPoint);
		int weapons = present.attachList.Where(a => a.type == "WEAPON").Sum(a => a.weapons.Count);
		Assert.Equal(pockets + weapons, root.data.weaponPocketList.list.Count);
	}

	[Fact]
	public void SerialCodeIsAcceptedOnceAndWrongOneRefused()
	{
		SignUp();
		int completed = 0, cancelled = 0;
		root.api.onCompleteSendSerialCode += () => completed++;
		root.api.onCancelSendSerialCode += () => cancelled++;
		int presents = server.State.FindPlayer(root.data.mobageId).presents.Count;

		root.api.SendSerialPreRegist("PREREG0001");
		Engine.Run(1f);
		Confirm();
		Assert.Equal(1, completed);
		Assert.Equal(presents + 1, root.data.presentList.list.Count);

		root.api.SendSerialPreRegist("PREREG0001");
		Engine.Run(1f);
		Assert.Equal("このコードはすでに使用されています。", root.alert.current.messageString);
		Confirm();
		Assert.Equal(1, cancelled);

		root.api.SendSerialInvite("NOSUCHCODE");
		Engine.Run(1f);
		Assert.Equal("招待コードが正しくありません。", root.alert.current.messageString);
		Confirm();
		Assert.Equal(2, cancelled);
		Assert.Equal(1, completed);
		Assert.Equal(presents + 1, server.State.FindPlayer(root.data.mobageId).presents.Count);
	}

	[Fact]
	public void WeaponPocketPurchaseIsRefusedAsUnpaid()
	{
		SignUp();
		int max = root.data.userStatus.maxWeaponPocket;
		bool bought = false, cancelled = false;
		root.api.onCompleteBuyWeaponPocket += () => bought = true;
		root.api.onCancelTransaction += () => cancelled = true;
		root.api.BuyWeaponPocket();
		Engine.Run(1f);
		Assert.Equal("購入がキャンセルされました。", root.alert.current.messageString);
		Confirm();
		Assert.False(bought);
		Assert.True(cancelled);
		Assert.Equal(max, root.data.userStatus.maxWeaponPocket);
		Assert.Equal(max, server.State.FindPlayer(root.data.mobageId).Get("max_weapon_pocket"));
	}
}

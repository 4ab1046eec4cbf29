using System;
using System.IO;
using Game.Player;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's client against the server stand-in, through RootManager.Initialize on the RootScene
/// the player builds.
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
}

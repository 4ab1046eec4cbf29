/*
 * Handles every exchange with the game server. Each public method builds a field dictionary and
 * hands it to the Post coroutine, along with a success lambda and a cancel action. The success
 * lambda copies the JSON answer into root.data, mostly through ParseAnswer, and then raises the
 * matching event. Most failures (transport, server error or billing) go through Fail, which shows
 * an alert and then runs the cancel action. Start-up is one chain: Initialize signs in, loads
 * master data and updates bundles, then login reads the user and the schedule before
 * onInitComplete fires. Awake must run first, because it fills root and the address fields that
 * Post and download read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Mobage.Unity.Api;

/// <summary>
/// The game's client of its server. Each call posts a form to domain + "api/" + path, reads the
/// JSON answer into root.data / root.masterData and raises its event; a refused or failed call
/// shows the server's message and takes the cancel path. Bundles are downloaded once into
/// resourcePath. The addresses come from serverAddress, which the player (or a test) fills.
/// </summary>
public class APIManager : MonoBehaviour
{
	/// <summary>
	/// Sent as the "version" field of every Post.
	/// </summary>
	public const string VERSION_NAME = "1.0.0";
	public const string VERSION_ENV = "1.0.0";

	/// <summary>
	/// The server's address, e.g. "http://127.0.0.1:8080/"; set before RootScene starts.
	/// </summary>
	public static string serverAddress;

	/// <summary>
	/// domain is the base of every API call. htmlDomain only feeds appURL. resourceDomain is the
	/// base of bundle downloads. resourcePath is where bundles and the versions file are stored on
	/// the device.
	/// </summary>
	public string domain;
	public string htmlDomain;
	public string resourceDomain;
	public string resourcePath;
	public string appURL;

	/// <summary>
	/// Each event is raised only after the answer has been written into root.data, so handlers can
	/// read the new values. A null event is skipped.
	/// </summary>
	public delegate void onCompleteDelegate();
	public event onCompleteDelegate onInitComplete;
	public event onCompleteDelegate onCompleteRegisterNew;
	public event onCompleteDelegate onCancelRegisterNew;
	public event onCompleteDelegate onCompleteCheckState;
	public event onCompleteDelegate onCompleteGetEventSchedule;
	public event onCompleteDelegate onCompleteGetPresentList;
	public event onCompleteDelegate onCompleteRecievePresent;
	public event onCompleteDelegate onCompleteSendSerialCode;
	public event onCompleteDelegate onCancelSendSerialCode;
	public event onCompleteDelegate onCompleteBuyWeaponPocket;
	public event onCompleteDelegate onCompleteQuestContinue;
	public event onCompleteDelegate onCancelTransaction;
	public event onCompleteDelegate onCompleteLoadQuestStartData;
	public event onCompleteDelegate onCompletePushQuestEndData;
	public event onCompleteDelegate onCompleteClearTutorial;
	public event onCompleteDelegate onCompleteReview;
	/// <summary>
	/// Raised only by the debug increment path.
	/// </summary>
	public event onCompleteDelegate _onCompleteIncrement;

	/// <summary>
	/// Appended straight to resourcePath, which has no trailing slash, hence the leading slash.
	/// </summary>
	private const string VERSIONS_FILE = "/versions.json";

	private RootManager root;
	/// <summary>
	/// Loaded from disk once by loadVersions, then updated in memory by download and written back
	/// after each file. It is never reloaded, so it stays the one copy for the object's lifetime.
	/// </summary>
	private Dictionary<string, int> localVersions;

	void Awake()
	{
		// Needs a RootManager on the same GameObject; every parse and alert goes through it.
		root = GetComponent<RootManager>();
		string address = serverAddress ?? string.Empty;
		if (address.Length > 0 && !address.EndsWith("/")) address += "/";
		domain = address;
		htmlDomain = address;
		resourceDomain = address;
		appURL = htmlDomain + "contents/app/";
		// The server's bundle paths are appended directly, so "/weapon/1.unity3d" lands at
		// persistentDataPath + "/resources/weapon/1.unity3d".
		resourcePath = Application.persistentDataPath + "/resources";
	}

	// ---------------------------------------------------------------- start

	/// <summary>
	/// Signs in through the platform, loads the master data, brings the bundles up to date and
	/// reads the player's data; a device the server does not know goes to RegisterScene instead.
	/// </summary>
	public void Initialize()
	{
		// A failed sign-in passes Initialize itself as the cancel action, so closing the alert
		// restarts the whole chain.
		Session.Login((LoginResult result, string userId) => {
			if (result != LoginResult.Success)
			{
				Fail("ログインできませんでした。", Initialize);
				return;
			}
			// Set before the first Post because Post sends mobageId in every form.
			root.data.mobageId = userId;
			// onError is null here, so a failed master load shows its alert and nothing further
			// runs.
			StartCoroutine(Post("master/load", null, (res) => {
				ParseMaster((IDictionary)res["master"]);
				// tips are optional and read only when the answer holds an array.
				if (res["tips"] is IList) root.data.tips.ParseData((IList)res["tips"]);
				// login is handed over as the callback, so it runs only after every changed bundle
				// has been downloaded.
				CheckResourceVersions(login);
			}, null));
		});
	}

	private void login()
	{
		// The title's tutorial button: a player who finished the tutorials goes through them again, the server's
		// tutorial states with them (its free draw and rewards follow them).
		Dictionary<string, object> fields = null;
		// Without the debug flag, fields stays null and Post sends only the id and version.
		if (root.isTutorialDebug)
		{
			fields = new Dictionary<string, object>();
			fields["tutorial"] = "restart";
		}
		StartCoroutine(Post("user/login", fields, (res) => {
			// An unregistered device goes to RegisterScene and returns early. onInitComplete is
			// not raised on this path.
			if (System.Convert.ToInt32(res["registered"]) == 0)
			{
				root.navigation.PushViewController("RegisterScene");
				return;
			}
			root.data.loginBonus = System.Convert.ToInt32(res["login_bonus"]);
			// Bonus data is read only when loginBonus is positive; otherwise the earlier bonus
			// objects stay as they were.
			if (root.data.loginBonus > 0)
			{
				root.data.ParseBonusData(res["bonus"] as IDictionary);
				root.data.ParseNextBonusData(res["next_bonus"] as IDictionary);
			}
			ParseUser((IDictionary)res["user"]);
			// Runs after ParseUser because it checks userStatus.actState, which ParseUser fills
			// from the answer's "status".
			resumeQuest();
			// The world map's event quests come from the schedule, which the sign-in reads before it reports.
			StartCoroutine(Post("event/schedule", null, (schedule) => {
				parseSchedule(schedule);
				if (onInitComplete != null) onInitComplete();
			}, null));
		}, null));
	}

	/// <summary>
	/// A quest left running (actState 1) is read back from what RootManager.SaveQuestData kept.
	/// </summary>
	private void resumeQuest()
	{
		if (root.data.userStatus.actState != 1) return;
		// Both saved entries must exist. If either is missing, or its JSON is not an object, the
		// quest data in root.data is left untouched.
		if (!EncryptedPlayerPrefs.HasKey(PrefsKey.QUEST_START_DATA_KEY) || !EncryptedPlayerPrefs.HasKey(PrefsKey.QUEST_STATUS_DATA_KEY)) return;
		IDictionary start = MiniJSON.Json.Deserialize(EncryptedPlayerPrefs.GetString(PrefsKey.QUEST_START_DATA_KEY)) as IDictionary;
		IDictionary status = MiniJSON.Json.Deserialize(EncryptedPlayerPrefs.GetString(PrefsKey.QUEST_STATUS_DATA_KEY)) as IDictionary;
		if (start == null || status == null) return;
		// Fresh objects replace any earlier quest data before parsing.
		root.data.questStartData = new QuestStartData();
		root.data.questStartData.ParseData(start);
		root.data.questStatusData = new QuestStatusData();
		root.data.questStatusData.ParseData(status);
	}

	public void RegisterNew(int playerIndex, string invite, string campaign)
	{
		Dictionary<string, object> fields = new Dictionary<string, object>();
		fields["char_id"] = playerIndex;
		// Null codes are sent as empty strings rather than left out of the form.
		fields["invite_code"] = invite ?? string.Empty;
		fields["campaign_code"] = campaign ?? string.Empty;
		StartCoroutine(Post("user/register", fields, (res) => {
			// This path reads no bonus data, so loginBonus is reset to 0.
			root.data.loginBonus = 0;
			ParseUser((IDictionary)res["user"]);
			if (onCompleteRegisterNew != null) onCompleteRegisterNew();
		}, () => {
			if (onCancelRegisterNew != null) onCancelRegisterNew();
		}));
	}

	public void CheckState()
	{
		StartCoroutine(Post("user/state", null, (res) => {
			// Only the parts the answer carries are updated.
			ParseAnswer(res);
			if (onCompleteCheckState != null) onCompleteCheckState();
		}, null));
	}

	public void GetEventSchedule()
	{
		StartCoroutine(Post("event/schedule", null, (res) => {
			parseSchedule(res);
			if (onCompleteGetEventSchedule != null) onCompleteGetEventSchedule();
		}, null));
	}

	private void parseSchedule(IDictionary res)
	{
		// The schedule answer must contain both lists; the same parse feeds the sign-in chain and
		// GetEventSchedule.
		root.data.eventScheduleList.ParseData((IList)res["event_schedules"]);
		root.data.gachaScheduleList.ParseData((IList)res["gacha_schedules"]);
	}

	public void RequestReview()
	{
		StartCoroutine(Post("user/review", null, (res) => {
			ParseAnswer(res);
			if (onCompleteReview != null) onCompleteReview();
		}, null));
	}

	// ---------------------------------------------------------------- presents and codes

	public void GetPresentList()
	{
		StartCoroutine(Post("present/list", null, (res) => {
			ParseAnswer(res);
			if (onCompleteGetPresentList != null) onCompleteGetPresentList();
		}, null));
	}

	/// <summary>
	/// id -1 receives every present that can be received at once.
	/// </summary>
	public void RecievePresent(int id, System.Action onCancel = null)
	{
		Dictionary<string, object> fields = new Dictionary<string, object>();
		fields["present_id"] = id;
		StartCoroutine(Post("present/receive", fields, (res) => {
			ParseAnswer(res);
			if (onCompleteRecievePresent != null) onCompleteRecievePresent();
		}, onCancel));
	}

	public void SendSerialPreCampaign(string code)
	{
		// All three serial entry points share sendSerial and differ only in the "type" field.
		sendSerial("campaign", code);
	}

	public void SendSerialPreRegist(string code)
	{
		sendSerial("preregist", code);
	}

	public void SendSerialInvite(string code)
	{
		sendSerial("invite", code);
	}

	private void sendSerial(string type, string code)
	{
		Dictionary<string, object> fields = new Dictionary<string, object>();
		fields["type"] = type;
		fields["code"] = code ?? string.Empty;
		StartCoroutine(Post("serial/send", fields, (res) => {
			ParseAnswer(res);
			// The completion event fires only after the confirmation alert has been shown and
			// fully hidden. A refused code takes the cancel path instead.
			root.alert.ShowAlert(AlertType.NORMAL, "コード入力", "コードを受け付けました。\nプレゼントボックスをご確認ください。", () => {
				root.alert.HideAlert(() => {
					if (onCompleteSendSerialCode != null) onCompleteSendSerialCode();
				});
			});
		}, () => {
			if (onCancelSendSerialCode != null) onCancelSendSerialCode();
		}));
	}

	public void _IncCredit(int value, int count)
	{
		// Debug helpers that pass value and count to the server unchanged.
		increment("credit", value, count);
	}

	public void _IncGachaPoint(int value, int count)
	{
		increment("gacha_point", value, count);
	}

	private void increment(string kind, int value, int count)
	{
		Dictionary<string, object> fields = new Dictionary<string, object>();
		fields["kind"] = kind;
		fields["value"] = value;
		fields["count"] = count;
		StartCoroutine(Post("debug/increment", fields, (res) => {
			ParseAnswer(res);
			if (_onCompleteIncrement != null) _onCompleteIncrement();
		}, null));
	}

	// ---------------------------------------------------------------- purchases

	public void BuyWeaponPocket()
	{
		// andContinue false: only the item is bought.
		purchase("weapon_pocket", false, () => {
			if (onCompleteBuyWeaponPocket != null) onCompleteBuyWeaponPocket();
		});
	}

	public void BuyContinueTicketAndContinue()
	{
		// andContinue true sends continue=1 in the same shop/buy request. Completion raises
		// onCompleteQuestContinue, the same event as RequestContinue, so handlers cannot tell the
		// two apart.
		purchase("continue_ticket", true, () => {
			if (onCompleteQuestContinue != null) onCompleteQuestContinue();
		});
	}

	public void RequestContinue()
	{
		// A continue with no purchase; failure raises onCancelTransaction like the purchase steps.
		StartCoroutine(Post("quest/continue", null, (res) => {
			ParseAnswer(res);
			if (onCompleteQuestContinue != null) onCompleteQuestContinue();
		}, cancelTransaction));
	}

	/// <summary>
	/// The server names the item and its price, the platform's billing takes the payment, and
	/// only a paid transaction is sent back to be credited.
	/// </summary>
	private void purchase(string item, bool andContinue, System.Action onComplete)
	{
		// Three nested steps: shop/item, then the platform's Bank.Debit, then shop/buy. A failure
		// at any step ends in cancelTransaction.
		GetShopItem(item, (res) => {
			Bank.Debit(System.Convert.ToString(res["item_id"]), System.Convert.ToString(res["name"]), System.Convert.ToInt32(res["price"]), (TransactionResult result, string transactionId) => {
				if (result != TransactionResult.Success)
				{
					// A cancelled payment and a failed one only choose different messages; both
					// end in cancelTransaction.
					Fail(result == TransactionResult.Cancel ? "購入がキャンセルされました。" : "購入できませんでした。", cancelTransaction);
					return;
				}
				Dictionary<string, object> buy = new Dictionary<string, object>();
				buy["item"] = item;
				// The platform's transaction id goes back to the server with the item name so the
				// payment can be credited.
				buy["transaction_id"] = transactionId;
				buy["continue"] = andContinue ? 1 : 0;
				StartCoroutine(Post("shop/buy", buy, (res2) => {
					ParseAnswer(res2);
					onComplete();
				}, cancelTransaction));
			});
		});
	}

	// The item as the server names it: item_id, name and price.
	public void GetShopItem(string item, System.Action<IDictionary> onComplete)
	{
		Dictionary<string, object> fields = new Dictionary<string, object>();
		fields["item"] = item;
		// Even a direct caller of GetShopItem gets onCancelTransaction on failure, and onComplete
		// only on success.
		StartCoroutine(Post("shop/item", fields, onComplete, cancelTransaction));
	}

	/// <summary>
	/// The one cancel path shared by every purchase step and by RequestContinue.
	/// </summary>
	private void cancelTransaction()
	{
		if (onCancelTransaction != null) onCancelTransaction();
	}

	// ---------------------------------------------------------------- quests and tutorials

	public void LoadQuestStartData(int questType, int questId, int deckId, System.Action onCancel = null)
	{
		Dictionary<string, object> fields = new Dictionary<string, object>();
		fields["quest_type"] = questType;
		fields["quest_id"] = questId;
		fields["deck_id"] = deckId;
		StartCoroutine(Post("quest/start", fields, (res) => {
			ParseAnswer(res);
			// Start data is replaced from the answer's "quest", while status data starts fresh
			// through Initialize rather than being parsed as in resumeQuest.
			root.data.questStartData = new QuestStartData();
			root.data.questStartData.ParseData((IDictionary)res["quest"]);
			root.data.questStatusData = new QuestStatusData();
			root.data.questStatusData.Initialize();
			if (onCompleteLoadQuestStartData != null) onCompleteLoadQuestStartData();
		}, onCancel));
	}

	public void PushQuestEndData(int questType, int questId, int result, int score, int retryCount, int battleCount)
	{
		Dictionary<string, object> fields = new Dictionary<string, object>();
		fields["quest_type"] = questType;
		fields["quest_id"] = questId;
		fields["result"] = result;
		fields["score"] = score;
		fields["retry_count"] = retryCount;
		fields["battle_count"] = battleCount;
		// The token comes from the last quest/start answer; with no start data an empty string is
		// sent.
		fields["quest_token"] = root.data.questStartData != null ? root.data.questStartData.questToken : string.Empty;
		StartCoroutine(Post("quest/end", fields, (res) => {
			ParseAnswer(res);
			// ParseAnswer replaces questAwardsData only when the answer has "awards". The quest's
			// type, id and result are stamped on whichever object is there, or on nothing when it
			// is null.
			if (root.data.questAwardsData != null)
			{
				root.data.questAwardsData.questType = questType;
				root.data.questAwardsData.questId = questId;
				root.data.questAwardsData.result = result;
			}
			if (onCompletePushQuestEndData != null) onCompletePushQuestEndData();
		}, null));
	}

	public void ClearQuestTutorial1()
	{
		// Only this step raises an event; the other tutorial steps call the caller's callback
		// instead.
		clearTutorial("quest1", () => {
			if (onCompleteClearTutorial != null) onCompleteClearTutorial();
		});
	}

	public void ClearQuestTutorial3(System.Action callback)
	{
		clearTutorial("quest3", callback);
	}

	public void ClearComposeTutorial(System.Action callback)
	{
		clearTutorial("compose", () => {
			// The flags are set before the callback so the caller already sees them.
			root.composeTutorialFinished = true;
			root.needToShowComposeTutorialBonus = true;
			callback();
		});
	}

	public void ClearEvolutionTutorial(System.Action callback)
	{
		clearTutorial("evolution", () => {
			root.evolutionTutorialFinished = true;
			root.needToShowEvolutionTutorialBonus = true;
			callback();
		});
	}

	private void clearTutorial(string step, System.Action callback)
	{
		Dictionary<string, object> fields = new Dictionary<string, object>();
		fields["step"] = step;
		StartCoroutine(Post("tutorial/clear", fields, (res) => {
			ParseAnswer(res);
			// Only a tutorial answer that carried awards gets questType 0 and result 1 stamped on
			// its fresh awards object.
			if (root.data.questAwardsData != null && res.Contains("awards"))
			{
				root.data.questAwardsData.questType = 0;
				root.data.questAwardsData.result = 1;
			}
			if (callback != null) callback();
		}, null));
	}

	// ---------------------------------------------------------------- resources

	/// <summary>
	/// Downloads every bundle whose version on the server differs from the one kept in
	/// resourcePath, showing the progress on the loading view that is up, then calls back.
	/// </summary>
	public void CheckResourceVersions(System.Action callback)
	{
		// onError is null, so a failed version list shows its alert and the callback is not
		// called.
		StartCoroutine(Post("resource/versions", null, (res) => {
			StartCoroutine(downloadChanged((IList)res["resources"], callback));
		}, null));
	}

	private IEnumerator downloadChanged(IList resources, System.Action callback)
	{
		// The list the server sends is compared with the cached local versions.
		Dictionary<string, int> versions = loadVersions();
		List<string> paths = new List<string>();
		Dictionary<string, int> wanted = new Dictionary<string, int>();
		foreach (IDictionary r in resources)
		{
			string path = System.Convert.ToString(r["path"]);
			int version = System.Convert.ToInt32(r["version"]);
			wanted[path] = version;
			int have;
			// A bundle is fetched when it is unknown locally, its version differs, or its file is
			// gone. For example, saved {"/a":3} and a server version of 3 still downloads "/a" if
			// the file was deleted.
			if (!versions.TryGetValue(path, out have) || have != version || !File.Exists(resourcePath + path)) paths.Add(path);
		}

		if (paths.Count > 0)
		{
			// Whether the title's asset loading view exists picks which view shows progress, and
			// that choice holds for the whole loop.
			bool onTitle = root.popup.assetLoadingView != null;
			if (onTitle)
			{
				root.popup.AssetLoadingViewWillAppear();
				root.popup.assetLoadingView.StartProgress(paths.Count);
			}
			else
			{
				root.popup.WeaponLoadingViewWillAppear();
				root.popup.weaponLoadingView.StartProgress(paths.Count);
			}
			foreach (string path in paths)
			{
				bool ok = false;
				// Waits for one download at a time. ok turns true only through onDone, which
				// download calls after the file and its version are both written.
				yield return StartCoroutine(download(path, wanted[path], () => { ok = true; }));
				if (!ok)
				{
					if (!onTitle) root.popup.WeaponLoadingWillDisappear();
					// The retry fetches the version list again. Files already finished are
					// skipped, because their versions were saved as they completed.
					Fail("データのダウンロードに失敗しました。", () => { CheckResourceVersions(callback); });
					yield break;
				}
				// The title view is checked for null again on every step; the weapon view is not.
				if (onTitle && root.popup.assetLoadingView != null) root.popup.assetLoadingView.UpdateProgress(1f);
				else if (!onTitle) root.popup.weaponLoadingView.UpdateProgress(1f);
			}
			if (!onTitle) root.popup.WeaponLoadingWillDisappear();
		}
		// Also runs when nothing needed downloading, but not after a failed download, which breaks
		// out earlier.
		if (callback != null) callback();
	}

	/// <summary>
	/// Loads a bundle from resourcePath, downloading it first when it is not there yet.
	/// </summary>
	public IEnumerator LoadAssetBundle(string path, System.Action<AssetBundle> callback)
	{
		if (!File.Exists(resourcePath + path))
		{
			// Records version 0 for the file. The next CheckResourceVersions then downloads it
			// again unless the server's version is also 0.
			yield return StartCoroutine(download(path, 0, null));
			if (!File.Exists(resourcePath + path))
			{
				// The cancel action is null and the callback is not called, so the caller gets
				// nothing after the alert.
				Fail("データのダウンロードに失敗しました。", null);
				yield break;
			}
		}
		WWW www = new WWW("file://" + resourcePath + path);
		yield return www;
		AssetBundle bundle = www.error == null ? www.assetBundle : null;
		// A load error or an unreadable bundle is only logged; callback is not called.
		if (bundle == null)
		{
			Debug.Log("APIManager.LoadAssetBundle : " + path + " : " + www.error);
			yield break;
		}
		callback(bundle);
	}

	private IEnumerator download(string path, int version, System.Action onDone)
	{
		WWW www = new WWW(resourceDomain.TrimEnd('/') + path);
		yield return www;
		// On error nothing is written and onDone is not called, which is how downloadChanged
		// detects the failure.
		if (www.error != null)
		{
			Debug.Log("APIManager.download : " + path + " : " + www.error);
			yield break;
		}
		string file = resourcePath + path;
		// Creates nested folders a path like "/weapon/1.unity3d" needs.
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllBytes(file, www.bytes);
		// The versions file is rewritten after each file, so an interrupted run keeps the files
		// that finished.
		Dictionary<string, int> versions = loadVersions();
		versions[path] = version;
		saveVersions(versions);
		if (onDone != null) onDone();
	}

	private Dictionary<string, int> loadVersions()
	{
		// Later calls return the same cached dictionary, so every change made through it is
		// shared.
		if (localVersions != null) return localVersions;
		localVersions = new Dictionary<string, int>();
		string file = resourcePath + VERSIONS_FILE;
		if (File.Exists(file))
		{
			IDictionary saved = MiniJSON.Json.Deserialize(File.ReadAllText(file)) as IDictionary;
			// A file that is not a JSON object leaves the cache empty, so every bundle counts as
			// changed.
			if (saved != null) foreach (DictionaryEntry e in saved) localVersions[(string)e.Key] = System.Convert.ToInt32(e.Value);
		}
		return localVersions;
	}

	private void saveVersions(Dictionary<string, int> versions)
	{
		// Creates the folder before the first write, when no bundle has made it yet.
		Directory.CreateDirectory(resourcePath);
		File.WriteAllText(resourcePath + VERSIONS_FILE, MiniJSON.Json.Serialize(versions));
	}

	// ---------------------------------------------------------------- answers

	private void ParseMaster(IDictionary m)
	{
		// A new MasterDataManager replaces the old one before it is filled. Each table expects its
		// key to be present in the master answer.
		MasterDataManager md = new MasterDataManager();
		root.masterData = md;
		md.weaponTag.ParseData((IList)m["weapon_tag"]);
		md.enemyTag.ParseData((IList)m["enemy_tag"]);
		md.skill.ParseData((IList)m["skill"]);
		md.growth.ParseData((IList)m["growth"]);
		md.growthNeedExp.ParseData((IList)m["growth_need_exp"]);
		md.growthAwardExp.ParseData((IList)m["growth_award_exp"]);
		md.growthComposePrice.ParseData((IList)m["growth_compose_price"]);
		md.limitBreak.ParseData((IList)m["limit_break"]);
		md.artResult.ParseData((IList)m["art_result"]);
		md.leaderArt.ParseData((IList)m["leader_art"]);
		md.unitArt.ParseData((IList)m["unit_art"]);
		md.weapon.ParseData((IList)m["weapon"]);
		md.evolution.ParseData((IList)m["evolution"]);
		md.enemy.ParseData((IList)m["enemy"]);
		md.quest.ParseData((IList)m["quest"]);
		md.eventQuest.ParseData((IList)m["event_quest"]);
		md.place.ParseData((IList)m["place"]);
		md.area.ParseData((IList)m["area"]);
		md.world.ParseData((IList)m["world"]);
		md.evnt.ParseData((IList)m["event"]);
		md.gacha.ParseData((IList)m["gacha"]);
		md.gachaSchedule.ParseData((IList)m["gacha_schedule"]);
		md.userLevel.ParseData((IList)m["user_level"]);
		md.bonus.ParseData((IList)m["bonus"]);
	}

	private void ParseUser(IDictionary user)
	{
		// mobageId is overwritten from the answer, and Post sends that value from then on.
		root.data.mobageId = System.Convert.ToString(user["mobage_id"]);
		root.data.userId = System.Convert.ToString(user["user_id"]);
		root.data.inviteCode = System.Convert.ToString(user["invite_code"]);
		root.data.inviteCount = System.Convert.ToInt32(user["invite_count"]);
		// The user object may carry the same optional parts as any answer, so it also goes through
		// ParseAnswer.
		ParseAnswer(user);
	}

	/// <summary>
	/// Reads whichever parts of the player's data the answer carries. Awards are read before the
	/// weapon history, so their new marks compare with the history as it was.
	/// </summary>
	private void ParseAnswer(IDictionary res)
	{
		DataManager d = root.data;
		// Every key is optional: a part missing from the answer leaves the old data in root.data
		// unchanged.
		if (res.Contains("awards"))
		{
			d.questAwardsData = new QuestAwardsData();
			d.questAwardsData.ParseData((IDictionary)res["awards"]);
		}
		if (res.Contains("profile"))
		{
			d.profile.ParseData((IDictionary)res["profile"]);
			// charId is copied from the profile into userStatus; "status", if present, is parsed
			// afterwards.
			d.userStatus.charId = d.profile.charId;
		}
		if (res.Contains("weapon_history")) d.weaponHistoryData.ParseData(System.Convert.ToString(res["weapon_history"]));
		if (res.Contains("quest_history")) d.questHistoryData.ParseData(System.Convert.ToString(res["quest_history"]));
		if (res.Contains("event_quest_history")) d.eventQuestHistoryData.ParseData(System.Convert.ToString(res["event_quest_history"]));
		if (res.Contains("weapon_pockets")) d.weaponPocketList.ParseData((IList)res["weapon_pockets"]);
		if (res.Contains("decks")) d.deckList.ParseData((IList)res["decks"]);
		if (res.Contains("presents")) d.presentList.ParseData((IList)res["presents"]);
		if (res.Contains("status")) d.userStatus.ParseData((IDictionary)res["status"]);
	}

	// ---------------------------------------------------------------- transport

	/// <summary>
	/// Posts fields (with the player's id and the client version) and hands the JSON answer to
	/// onSuccess. A failed request or an answer with "error" shows its message (maintenance on
	/// its own alert) and then calls onError.
	/// </summary>
	private IEnumerator Post(string path, Dictionary<string, object> fields, System.Action<IDictionary> onSuccess, System.Action onError)
	{
		WWWForm form = new WWWForm();
		// Before sign-in sets mobageId, an empty id is sent.
		form.AddField("mobage_id", root.data.mobageId ?? string.Empty);
		form.AddField("version", VERSION_NAME);
		if (fields != null)
		{
			// Values go through Convert.ToString: ints become decimal text, and a null becomes an
			// empty string.
			foreach (KeyValuePair<string, object> f in fields) form.AddField(f.Key, System.Convert.ToString(f.Value));
		}
		WWW www = new WWW(domain + "api/" + path, form);
		yield return www;

		// A transport error and a body that is not a JSON object both count as failure. For
		// example, a body of "[]" deserializes to a list, the cast gives null, and the failure
		// alert follows.
		IDictionary res = www.error == null ? MiniJSON.Json.Deserialize(www.text) as IDictionary : null;
		if (res == null)
		{
			Debug.Log("APIManager." + path + " : " + www.error);
			Fail("通信に失敗しました。\n電波の良いところで再度お試しください。", onError);
			yield break;
		}
		// A missing "error" key reads as null through the non-generic dictionary, so normal
		// answers pass.
		IDictionary error = res["error"] as IDictionary;
		if (error != null)
		{
			Debug.Log("APIManager." + path + " : " + error["message"]);
			// A maintenance answer shows its own alert and stops: neither onSuccess nor onError
			// runs.
			if (System.Convert.ToString(error["code"]) == "maintenance")
			{
				APIErrorData data = new APIErrorData();
				data.ParseData(error);
				root.alert.ShowMaintenanceAlert(data);
				yield break;
			}
			Fail(System.Convert.ToString(error["message"]), onError);
			yield break;
		}
		// Reached only with a parsed object that has no "error".
		onSuccess(res);
	}

	/// <summary>
	/// Shows message and calls onCancel once the player closes it; an alert still closing (its touch
	/// block gone) is let finish first. When another alert stays up (the caller's own), onCancel is
	/// called at once and that alert stays.
	/// </summary>
	private void Fail(string message, System.Action onCancel)
	{
		Debug.Log("APIManager : " + message);
		// Runs as a coroutine so it can wait over frames for an alert that is closing.
		StartCoroutine(ShowFailure(message, onCancel));
	}

	private IEnumerator ShowFailure(string message, System.Action onCancel)
	{
		while (root.alert != null && root.alert.isOpened && !root.alert.touchBlockCollider.activeSelf) yield return null;
		// With no alert object, or another alert still up, the message is dropped and onCancel
		// runs at once.
		if (root.alert == null || root.alert.isOpened)
		{
			if (onCancel != null) onCancel();
			yield break;
		}
		// onCancel runs only after the error alert has finished hiding.
		root.alert.ShowAlert(AlertType.NORMAL, "エラー", message, () => {
			root.alert.HideAlert(() => {
				if (onCancel != null) onCancel();
			});
		});
	}

	// ---------------------------------------------------------------- gacha

	public event onCompleteDelegate onCompleteDrawGacha;
	public event onCompleteDelegate onCancelDrawGacha;
	public event onCompleteDelegate onCompleteBuyCredit;

	/// <summary>
	/// Draws count weapons: gachaType 0 from the normal gacha for gacha points, 1 from the paid gacha
	/// the schedule runs, for credits or a ticket. The weapons won go to root.data.gachaAwardWeaponDataList,
	/// their new marks read against the weapon history as it was before the draw.
	/// </summary>
	public void DrawGacha(int gachaType, int scheduleId, int count)
	{
		Dictionary<string, object> fields = new Dictionary<string, object>();
		fields["gacha_type"] = gachaType;
		fields["schedule_id"] = scheduleId;
		fields["count"] = count;
		StartCoroutine(Post("gacha/draw", fields, (res) => {
			// Pockets are read and the awards built from pocket ids before ParseAnswer runs, so
			// the weapon history is still the one from before the draw when each award is made.
			root.data.weaponPocketList.ParseData((IList)res["weapon_pockets"]);
			List<GachaAwardWeaponData> awards = new List<GachaAwardWeaponData>();
			foreach (IDictionary w in (IList)res["gacha_award_weapons"])
			{
				GachaAwardWeaponData award = new GachaAwardWeaponData();
				award.SetPocketData(System.Convert.ToString(w["pocket_id"]));
				awards.Add(award);
			}
			// Each draw replaces the whole list.
			root.data.gachaAwardWeaponDataList = awards;
			ParseAnswer(res);
			if (onCompleteDrawGacha != null) onCompleteDrawGacha();
		}, () => {
			// A failed draw raises onCancelDrawGacha after its alert.
			if (onCancelDrawGacha != null) onCancelDrawGacha();
		}));
	}

	public void BuyCredit()
	{
		// Buys credits through the same three-step purchase.
		purchase("credit", false, () => {
			if (onCompleteBuyCredit != null) onCompleteBuyCredit();
		});
	}

	// ---------------------------------------------------------------- deck

	public event onCompleteDelegate onCompleteSetDeck;
	public event onCompleteDelegate onCompleteComposeWeapon;
	public event onCompleteDelegate onCompleteEvolveWeapon;
	public event onCompleteDelegate onCompleteSellWeapon;

	/// <summary>
	/// Saves a deck's leader and subs (pocket ids, "0" or "" for an empty slot) and makes it current.
	/// </summary>
	public void SetDeck(DeckSubmitDataDeckHensei submit, DeckReceiveDataDeckHensei receive, System.Action onCancel = null)
	{
		Dictionary<string, object> fields = new Dictionary<string, object>();
		// Pocket ids are sent as given; an empty slot is whatever the submit object holds.
		fields["deck_id"] = submit.deck_id;
		fields["leader_weapon_pocket_id"] = submit.leader_weapon_pocket_id;
		fields["sub_weapon_pocket_id0"] = submit.sub_weapon_pocket_id0;
		fields["sub_weapon_pocket_id1"] = submit.sub_weapon_pocket_id1;
		fields["sub_weapon_pocket_id2"] = submit.sub_weapon_pocket_id2;
		StartCoroutine(Post("deck/set", fields, (res) => {
			ParseAnswer(res);
			if (onCompleteSetDeck != null) onCompleteSetDeck();
		}, onCancel));
	}

	/// <summary>
	/// Feeds the material pockets to the base pocket; what it gave goes to root.data.composeAwardData.
	/// </summary>
	public void ComposeWeapon(DeckSubmitDataKyoukaGousei submit, DeckReceiveDataKyoukaGousei receive, System.Action onCancel = null)
	{
		Dictionary<string, object> fields = new Dictionary<string, object>();
		fields["weapon_pocket_id"] = submit.weapon_pocket_id;
		// Material ids are joined with commas: {"12","15"} is sent as "12,15", and a null array as
		// an empty string.
		fields["mat_weapon_pocket_ids"] = string.Join(",", submit.mat_weapon_pocket_ids ?? new string[0]);
		StartCoroutine(Post("weapon/compose", fields, (res) => {
			ParseAnswer(res);
			IDictionary c = (IDictionary)res["compose"];
			root.data.composeAwardData = new ComposeAwardData();
			root.data.composeAwardData.ParseData(c);
			// The caller's receive object is filled from the freshly parsed award, and
			// weapon_pocket is read from the raw answer.
			receive.award_exp = root.data.composeAwardData.awardExp;
			receive.weapon_exp = root.data.composeAwardData.weaponExp;
			receive.weapon_level = root.data.composeAwardData.weaponLevel;
			receive.weapon_pocket = System.Convert.ToInt32(c["weapon_pocket"]);
			if (onCompleteComposeWeapon != null) onCompleteComposeWeapon();
		}, onCancel));
	}

	public void EvolveWeapon(DeckSubmitDataSinkaGousei submit, DeckReceiveDataSinkaGousei receive, System.Action onCancel = null)
	{
		Dictionary<string, object> fields = new Dictionary<string, object>();
		fields["evolution_id"] = submit.evolution_id;
		fields["weapon_pocket_id"] = submit.weapon_pocket_id;
		fields["mat_weapon_pocket_ids"] = string.Join(",", submit.mat_weapon_pocket_ids ?? new string[0]);
		StartCoroutine(Post("weapon/evolve", fields, (res) => {
			ParseAnswer(res);
			IDictionary e = (IDictionary)res["evolve"];
			// The evolved weapon's id and pocket count are read from the answer's "evolve" object
			// into the caller's receive object.
			receive.weapon_id = System.Convert.ToInt32(e["weapon_id"]);
			receive.weapon_pocket = System.Convert.ToInt32(e["weapon_pocket"]);
			if (onCompleteEvolveWeapon != null) onCompleteEvolveWeapon();
		}, onCancel));
	}

	public void SellWeapon(DeckSubmitDataSale submit, DeckReceiveDataSale receive, System.Action onCancel = null)
	{
		Dictionary<string, object> fields = new Dictionary<string, object>();
		// Sold pocket ids are joined with commas, as in compose.
		fields["weapon_pocket_ids"] = string.Join(",", submit.weapon_pocket_ids ?? new string[0]);
		StartCoroutine(Post("weapon/sell", fields, (res) => {
			ParseAnswer(res);
			IDictionary s = (IDictionary)res["sale"];
			// The credit earned and the remaining pocket count are copied from "sale" into the
			// caller's receive object.
			receive.credit = System.Convert.ToInt32(s["credit"]);
			receive.weapon_pocket = System.Convert.ToInt32(s["weapon_pocket"]);
			if (onCompleteSellWeapon != null) onCompleteSellWeapon();
		}, onCancel));
	}
}

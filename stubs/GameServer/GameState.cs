// Stand-in for the game server's rules and store: its players (kept by the server from one run to the next) and their answers, worked out from the request, the state and the sample data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public class Player
	{
		public string mobageId, userId, inviteCode;
		public int charId, inviteCount, loginDay;
		public Dictionary<string, object> status = new Dictionary<string, object>();
		public List<Dictionary<string, object>> pockets = new List<Dictionary<string, object>>();
		public List<Dictionary<string, object>> decks = new List<Dictionary<string, object>>();
		public List<Dictionary<string, object>> presents = new List<Dictionary<string, object>>();
		public char[] cleared, eventCleared, weaponHistory;
		public HashSet<string> serialsUsed = new HashSet<string>();
		public Dictionary<string, object> quest;
		public bool reviewed;
		public int nextPocket = 1, nextPresent = 1;

		public int Get(string key) { object v; return status.TryGetValue(key, out v) ? Convert.ToInt32(v) : 0; }
		public void Set(string key, int value) { status[key] = value; }
		public void Add(string key, int value) { status[key] = Get(key) + value; }
	}

	public partial class GameState
	{
		const int ActpointSeconds = 300;
		readonly IDictionary data;
		readonly IDictionary master;
		readonly Random random = new Random(1);
		readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
		public ResourceCatalog Resources { get; private set; }
		// Seconds since 1970; a test may set its own clock.
		public Func<long> Clock = () => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

		public GameState(IDictionary data)
		{
			this.data = data;
			master = (IDictionary)data["master"];
			Resources = new ResourceCatalog((IList)data["resources"], master);
		}

		public Player FindPlayer(string mobageId)
		{
			Player p;
			return mobageId != null && players.TryGetValue(mobageId, out p) ? p : null;
		}

		// The players as JSON, which the server keeps in a file from one run to the next.
		public string Store()
		{
			return MiniJSON.Json.Serialize(players.Values.Select(p => new Dictionary<string, object> {
				{ "mobage_id", p.mobageId }, { "user_id", p.userId }, { "invite_code", p.inviteCode }, { "char_id", p.charId },
				{ "invite_count", p.inviteCount }, { "login_day", p.loginDay }, { "status", p.status }, { "pockets", p.pockets },
				{ "decks", p.decks }, { "presents", p.presents }, { "cleared", new string(p.cleared) },
				{ "event_cleared", new string(p.eventCleared) }, { "weapon_history", new string(p.weaponHistory) },
				{ "serials_used", p.serialsUsed }, { "quest", p.quest }, { "reviewed", p.reviewed },
				{ "next_pocket", p.nextPocket }, { "next_present", p.nextPresent },
			}).ToList());
		}

		public void Restore(string json)
		{
			Func<object, List<Dictionary<string, object>>> rows = x => ((IList)x).Cast<Dictionary<string, object>>().ToList();
			foreach (IDictionary d in (IList)MiniJSON.Json.Deserialize(json)) {
				var p = new Player {
					mobageId = (string)d["mobage_id"], userId = (string)d["user_id"], inviteCode = (string)d["invite_code"], charId = I(d, "char_id"),
					inviteCount = I(d, "invite_count"), loginDay = I(d, "login_day"), status = (Dictionary<string, object>)d["status"],
					pockets = rows(d["pockets"]), decks = rows(d["decks"]), presents = rows(d["presents"]),
					cleared = ((string)d["cleared"]).ToCharArray(), eventCleared = ((string)d["event_cleared"]).ToCharArray(),
					weaponHistory = ((string)d["weapon_history"]).ToCharArray(), serialsUsed = new HashSet<string>(((IList)d["serials_used"]).Cast<string>()),
					quest = (Dictionary<string, object>)d["quest"], reviewed = (bool)d["reviewed"],
					nextPocket = I(d, "next_pocket"), nextPresent = I(d, "next_present"),
				};
				players[p.mobageId] = p;
			}
		}

		int Now { get { return (int)Clock(); } }

		static Dictionary<string, object> Error(string code, string message)
		{
			return new Dictionary<string, object> { { "error", new Dictionary<string, object> { { "code", code }, { "message", message } } } };
		}

		static int Int(Dictionary<string, string> form, string key, int fallback = 0)
		{
			string v; int n;
			return form.TryGetValue(key, out v) && int.TryParse(v, out n) ? n : fallback;
		}

		static string Str(Dictionary<string, string> form, string key)
		{
			string v;
			return form.TryGetValue(key, out v) ? v : string.Empty;
		}

		IList Table(string name) { return master.Contains(name) ? (IList)master[name] : new List<object>(); }

		IDictionary Row(string table, int id)
		{
			foreach (IDictionary r in Table(table)) if (Convert.ToInt32(r["id"]) == id) return r;
			return null;
		}

		static int I(IDictionary row, string key) { return row != null && row.Contains(key) ? Convert.ToInt32(row[key]) : 0; }

		public IDictionary Handle(string path, Dictionary<string, string> form)
		{
			IDictionary m = data["maintenance"] as IDictionary;
			if (m != null && Now >= I(m, "start") && (I(m, "is_urgent") > 0 || Now < I(m, "end"))) {
				var e = Error("maintenance", Convert.ToString(m["message"]));
				var err = (IDictionary)e["error"];
				err["start"] = I(m, "start"); err["end"] = I(m, "end"); err["is_urgent"] = I(m, "is_urgent");
				return e;
			}
			switch (path) {
			case "master/load": return MasterLoad();
			case "resource/versions": return new Dictionary<string, object> { { "resources", Resources.Versions() } };
			case "user/login": return Login(Str(form, "mobage_id"), Str(form, "tutorial") == "restart");
			case "user/register": return Register(form);
			}
			Player p = FindPlayer(Str(form, "mobage_id"));
			if (p == null) return Error("not_registered", "ユーザー登録が行われていません。");
			Recover(p);
			switch (path) {
			case "user/state": return Answer(p, "status", "profile");
			case "event/schedule": return Schedules();
			case "present/list": return Answer(p, "presents", "status");
			case "present/receive": return ReceivePresent(p, Int(form, "present_id", -1));
			case "serial/send": return Serial(p, Str(form, "type"), Str(form, "code").Trim());
			case "shop/item": return ShopItem(Str(form, "item"));
			case "shop/buy": return ShopBuy(p, Str(form, "item"), Str(form, "transaction_id"), Int(form, "continue") == 1);
			case "quest/continue": return Continue(p);
			case "quest/start": return QuestStart(p, Int(form, "quest_type", 1), Int(form, "quest_id"), Int(form, "deck_id"));
			case "quest/end": return QuestEnd(p, form);
			case "tutorial/clear": return ClearTutorial(p, Str(form, "step"));
			case "user/review": return Review(p);
			case "debug/increment": return Increment(p, Str(form, "kind"), Int(form, "value"), Int(form, "count", 1));
			case "gacha/draw": return DrawGacha(p, Int(form, "gacha_type"), Int(form, "schedule_id"), Int(form, "count", 1));
			case "deck/set": return DeckSet(p, form);
			case "weapon/compose": return DeckCompose(p, Str(form, "weapon_pocket_id"), Str(form, "mat_weapon_pocket_ids"));
			case "weapon/evolve": return DeckEvolve(p, Str(form, "weapon_pocket_id"), Str(form, "mat_weapon_pocket_ids"), Int(form, "evolution_id"));
			case "weapon/sell": return DeckSell(p, Str(form, "weapon_pocket_ids"));
			}
			return Error("unknown_api", "不明なリクエストです: " + path);
		}

		IDictionary MasterLoad()
		{
			return new Dictionary<string, object> { { "master", master }, { "tips", data["tips"] } };
		}

		// ---- players

		Dictionary<string, object> UserJson(Player p)
		{
			return new Dictionary<string, object> {
				{ "mobage_id", p.mobageId }, { "user_id", p.userId }, { "invite_code", p.inviteCode }, { "invite_count", p.inviteCount },
				{ "status", StatusJson(p) }, { "profile", new Dictionary<string, object> { { "char_id", p.charId } } },
				{ "weapon_pockets", p.pockets }, { "decks", p.decks }, { "presents", p.presents },
				{ "weapon_history", new string(p.weaponHistory) }, { "quest_history", new string(p.cleared) },
				{ "event_quest_history", new string(p.eventCleared) },
			};
		}

		Dictionary<string, object> StatusJson(Player p)
		{
			var s = new Dictionary<string, object>(p.status);
			s["present_num"] = p.presents.Count;
			return s;
		}

		// The answer carries the named parts of the player's data.
		Dictionary<string, object> Answer(Player p, params string[] parts)
		{
			Dictionary<string, object> user = UserJson(p);
			var a = new Dictionary<string, object>();
			foreach (string part in parts) a[part] = user[part];
			return a;
		}

		// restartTutorials: the title's tutorial button, the player's tutorials start again.
		IDictionary Login(string mobageId, bool restartTutorials)
		{
			if (mobageId.Length == 0) return Error("no_id", "ログインできませんでした。");
			Player p = FindPlayer(mobageId);
			if (p == null) return new Dictionary<string, object> { { "registered", 0 } };
			Recover(p);
			if (restartTutorials) foreach (string key in new[] { "flow_tutorial_state", "compose_tutorial_state", "evolution_tutorial_state" }) p.Set(key, 0);
			var a = new Dictionary<string, object> { { "registered", 1 } };
			int day = (int)(Clock() / 86400);
			int loginBonus = 0;
			IList bonuses = data["login_bonus"] as IList;
			if (day != p.loginDay) {
				p.loginDay = day;
				p.Add("login_count", 1);
				if (bonuses != null && bonuses.Count > 0) {
					IDictionary bonus = (IDictionary)bonuses[(p.Get("login_count") - 1) % bonuses.Count];
					AddPresent(p, "ログインボーナス", p.Get("login_count") + "日目のログインボーナスです。", bonus, 0);
					a["bonus"] = bonus;
					a["next_bonus"] = bonuses[p.Get("login_count") % bonuses.Count];
					loginBonus = 1;
				}
			}
			a["login_bonus"] = loginBonus;
			p.Set("last_login", Now);
			a["user"] = UserJson(p);
			return a;
		}

		IDictionary Register(Dictionary<string, string> form)
		{
			string mobageId = Str(form, "mobage_id");
			if (mobageId.Length == 0) return Error("no_id", "ログインできませんでした。");
			if (FindPlayer(mobageId) != null) return Error("registered", "すでに登録されています。");
			string invite = Str(form, "invite_code").Trim(), campaign = Str(form, "campaign_code").Trim();
			Player inviter = invite.Length > 0 ? players.Values.FirstOrDefault(x => x.inviteCode == invite) : null;
			if (invite.Length > 0 && inviter == null) return Error("serial", "招待コードが正しくありません。");
			IDictionary campaignRow = campaign.Length > 0 ? FindSerial("campaign", campaign) : null;
			if (campaign.Length > 0 && campaignRow == null) return Error("serial", "キャンペーンコードが正しくありません。");

			IDictionary np = (IDictionary)data["new_player"];
			var p = new Player { mobageId = mobageId, userId = (players.Count + 1).ToString(), charId = Math.Max(1, Math.Min(2, Int(form, "char_id", 1))) };
			p.inviteCode = "INV" + p.userId.PadLeft(6, '0');
			foreach (DictionaryEntry e in (IDictionary)np["status"]) p.status[(string)e.Key] = Convert.ToInt32(e.Value);
			IDictionary level = Row("user_level", p.Get("level"));
			p.Set("max_actpoint", I(level, "max_act_point"));
			p.Set("max_deck_cost", I(level, "max_deck_cost"));
			p.Set("actpoint", I(level, "max_act_point"));
			p.Set("actpoint_linetime", Now);
			p.Set("last_login", Now);
			// No sign-in yet: the first, on the day of registration too, gives the first day's bonus.
			p.Set("login_count", 0);
			p.cleared = new string('0', MaxId("quest") + 2).ToCharArray();
			p.eventCleared = new string('0', MaxId("event_quest") + 2).ToCharArray();
			p.weaponHistory = new string('0', MaxId("weapon") + 2).ToCharArray();
			foreach (object w in (IList)np["weapons"]) AddPocket(p, Convert.ToInt32(w));
			for (int d = 0; d < Math.Max(1, p.Get("max_deck")); d++) {
				var deck = new Dictionary<string, object> { { "id", d + 1 }, { "is_current", d == 0 ? 1 : 0 } };
				deck["leader_weapon_pocket_id"] = d == 0 && p.pockets.Count > 0 ? p.pockets[0]["id"] : "0";
				for (int i = 0; i < 3; i++) deck["sub_weapon_pocket_id" + i] = d == 0 && p.pockets.Count > i + 1 ? p.pockets[i + 1]["id"] : "0";
				p.decks.Add(deck);
			}
			if (np.Contains("presents")) foreach (IDictionary pr in (IList)np["presents"]) AddPresent(p, (string)pr["sender"], (string)pr["message"], (IDictionary)pr["attach"], I(pr, "is_important"));
			if (inviter != null) {
				IDictionary reward = (IDictionary)data["invite_reward"];
				AddPresent(p, "GameMaster", "招待コードの特典です。", reward, 0);
				AddPresent(inviter, "GameMaster", "お友達が招待コードで登録しました。", reward, 0);
				inviter.inviteCount++;
				p.serialsUsed.Add("invite");
			}
			if (campaignRow != null) {
				AddPresent(p, "GameMaster", Convert.ToString(campaignRow["message"]), (IDictionary)campaignRow["attach"], 0);
				p.serialsUsed.Add("campaign:" + campaign);
			}
			players[mobageId] = p;
			return new Dictionary<string, object> { { "user", UserJson(p) } };
		}

		int MaxId(string table)
		{
			int max = 0;
			foreach (IDictionary r in Table(table)) max = Math.Max(max, Convert.ToInt32(r["id"]));
			return max;
		}

		// Stamina comes back one point every 300 seconds from actpoint_linetime.
		void Recover(Player p)
		{
			int max = p.Get("max_actpoint"), ap = p.Get("actpoint"), line = p.Get("actpoint_linetime");
			if (ap >= max) { p.Set("actpoint_linetime", Now); return; }
			int gained = (Now - line) / ActpointSeconds;
			if (gained <= 0) return;
			p.Set("actpoint", Math.Min(max, ap + gained));
			p.Set("actpoint_linetime", p.Get("actpoint") >= max ? Now : line + gained * ActpointSeconds);
		}

		Dictionary<string, object> AddPocket(Player p, int weaponId, int level = 1)
		{
			IDictionary w = Row("weapon", weaponId);
			var pocket = new Dictionary<string, object> {
				{ "id", "p" + p.nextPocket++ }, { "weapon_id", weaponId }, { "level", level }, { "exp", 0 }, { "get_time", Now },
				{ "limit_break_count", 0 }, { "leader_art", I(w, "default_leader_art") }, { "unit_art", I(w, "default_unit_art") }, { "favorite", 0 },
			};
			p.pockets.Add(pocket);
			if (weaponId < p.weaponHistory.Length) p.weaponHistory[weaponId] = '1';
			return pocket;
		}

		void AddPresent(Player p, string sender, string message, IDictionary attach, int important)
		{
			p.presents.Add(new Dictionary<string, object> {
				{ "id", p.nextPresent++ }, { "sender", sender }, { "message", message }, { "attach", attach },
				{ "is_important", important }, { "get_time", Now },
			});
		}

		// ---- presents and codes

		static readonly Dictionary<string, string> AttachKeys = new Dictionary<string, string> {
			{ "CREDIT", "credit" }, { "GACHAPOINT", "gacha_point" }, { "GACHATICKET", "gacha_ticket" },
			{ "ONIGIRI", "onigiri" }, { "CONTINUETICKET", "continue_ticket" },
		};

		static int WeaponCount(IDictionary attach)
		{
			return attach.Contains("WEAPON") ? ((IList)attach["WEAPON"]).Count : 0;
		}

		void Give(Player p, IDictionary attach)
		{
			foreach (DictionaryEntry e in attach) {
				string key = (string)e.Key;
				if (AttachKeys.ContainsKey(key)) p.Add(AttachKeys[key], Convert.ToInt32(e.Value));
				else if (key == "WEAPON") foreach (IDictionary w in (IList)e.Value) {
					var pocket = AddPocket(p, I(w, "weapon_id"), Math.Max(1, I(w, "level")));
					pocket["exp"] = I(w, "exp");
				}
			}
		}

		IDictionary ReceivePresent(Player p, int id)
		{
			List<Dictionary<string, object>> take = id < 0
				? p.presents.Where(x => I(x, "is_important") == 0).ToList()
				: p.presents.Where(x => I(x, "id") == id).ToList();
			if (take.Count == 0) return Error("no_present", "プレゼントがありません。");
			int weapons = take.Sum(x => WeaponCount((IDictionary)x["attach"]));
			if (weapons > 0 && p.pockets.Count + weapons > p.Get("max_weapon_pocket"))
				return Error("pocket_full", "精霊の所持数が上限に達しているため、受け取れません。");
			foreach (var pr in take) {
				Give(p, (IDictionary)pr["attach"]);
				p.presents.Remove(pr);
			}
			var a = Answer(p, "presents", "status", "weapon_pockets", "weapon_history");
			a["received"] = take;
			return a;
		}

		IDictionary FindSerial(string type, string code)
		{
			IList serials = data["serials"] as IList;
			if (serials == null) return null;
			foreach (IDictionary s in serials) if ((string)s["type"] == type && (string)s["code"] == code) return s;
			return null;
		}

		IDictionary Serial(Player p, string type, string code)
		{
			if (code.Length == 0) return Error("serial", "コードを入力してください。");
			if (type == "invite") {
				Player inviter = players.Values.FirstOrDefault(x => x.inviteCode == code);
				if (inviter == null) return Error("serial", "招待コードが正しくありません。");
				if (inviter == p) return Error("serial", "ご自身の招待コードは入力できません。");
				if (p.serialsUsed.Contains("invite")) return Error("serial", "招待コードはすでに入力されています。");
				IDictionary reward = (IDictionary)data["invite_reward"];
				AddPresent(p, "GameMaster", "招待コードの特典です。", reward, 0);
				AddPresent(inviter, "GameMaster", "お友達が招待コードを入力しました。", reward, 0);
				inviter.inviteCount++;
				p.serialsUsed.Add("invite");
			} else {
				IDictionary s = FindSerial(type, code);
				if (s == null) return Error("serial", "コードが正しくありません。");
				if (p.serialsUsed.Contains(type + ":" + code)) return Error("serial", "このコードはすでに使用されています。");
				AddPresent(p, "GameMaster", Convert.ToString(s["message"]), (IDictionary)s["attach"], 0);
				p.serialsUsed.Add(type + ":" + code);
			}
			return Answer(p, "presents", "status");
		}

		IDictionary Schedules()
		{
			var a = new Dictionary<string, object>();
			foreach (string key in new[] { "event_schedules", "gacha_schedules" }) {
				var list = new List<object>();
				if (data[key] is IList)
					foreach (IDictionary s in (IList)data[key])
						if (I(s, "start_time") <= Now && (I(s, "end_time") == 0 || Now < I(s, "end_time"))) list.Add(s);
				a[key] = list;
			}
			return a;
		}

		// ---- purchases: the item's price is asked first, the platform's billing takes the payment, then shop/buy
		// credits it with the billing's transaction id.

		IDictionary ShopItem(string item)
		{
			IDictionary shop = (IDictionary)data["shop"];
			if (!shop.Contains(item)) return Error("no_item", "商品が見つかりません。");
			IDictionary it = (IDictionary)shop[item];
			return new Dictionary<string, object> { { "item", item }, { "item_id", it["item_id"] }, { "name", it["name"] }, { "price", it["price"] } };
		}

		IDictionary ShopBuy(Player p, string item, string transactionId, bool andContinue)
		{
			IDictionary shop = (IDictionary)data["shop"];
			if (!shop.Contains(item)) return Error("no_item", "商品が見つかりません。");
			if (transactionId.Length == 0) return Error("unpaid", "お支払いが確認できませんでした。");
			if (p.serialsUsed.Contains("tx:" + transactionId)) return Error("unpaid", "この購入はすでに処理されています。");
			p.serialsUsed.Add("tx:" + transactionId);
			IDictionary it = (IDictionary)shop[item];
			p.Add((string)it["status_key"], I(it, "count"));
			if (andContinue) return Continue(p);
			return Answer(p, "status");
		}

		IDictionary Continue(Player p)
		{
			if (p.Get("continue_ticket") <= 0) return Error("no_ticket", "復活の水が不足しています。");
			p.Add("continue_ticket", -1);
			if (p.quest != null) p.quest["continues"] = I(p.quest, "continues") + 1;
			return Answer(p, "status");
		}

		// ---- quests

		IDictionary QuestStart(Player p, int type, int id, int deckId)
		{
			IDictionary q = Row(type == 2 ? "event_quest" : "quest", id);
			if (q == null) return Error("no_quest", "クエストが見つかりません。");
			char[] cleared = type == 2 ? p.eventCleared : p.cleared;
			int need = I(q, "need_clear_quest_id");
			if (type == 1 && need > 0 && (need >= p.cleared.Length || p.cleared[need] != '1')) return Error("locked", "このクエストはまだ挑戦できません。");
			if (p.Get("actpoint") < I(q, "cost")) return Error("actpoint", "体力が足りません。");
			if (p.Get("actpoint") >= p.Get("max_actpoint")) p.Set("actpoint_linetime", Now);
			p.Add("actpoint", -I(q, "cost"));
			p.Set("act_state", 1);
			// The first tutorial's last step starts this quest: the tutorial is over from here.
			if (p.Get("flow_tutorial_state") == 3) p.Set("flow_tutorial_state", 4);

			IDictionary plan = ((IDictionary)data["quest_battles"])[type + "-" + id] as IDictionary;
			if (plan == null) return Error("no_quest", "クエストが見つかりません。");
			var battles = new List<object>();
			var drops = new List<object>();
			foreach (IDictionary b in (IList)plan["battles"]) {
				battles.Add(b);
				drops.Add(random.Next(((IList)b["enemies"]).Count));
			}
			var quest = new Dictionary<string, object> {
				{ "quest_token", Guid.NewGuid().ToString("N") }, { "quest_type", type }, { "id", id },
				{ "battle_count", battles.Count }, { "award_exp", I(q, "award_exp") }, { "award_credit", I(q, "award_credit") },
				{ "award_gacha_point", I(q, "award_gacha_point") }, { "battles", battles }, { "drop_enemy_indices", drops },
			};
			p.quest = quest;
			var a = Answer(p, "status");
			a["quest"] = quest;
			return a;
		}

		IDictionary QuestEnd(Player p, Dictionary<string, string> form)
		{
			IDictionary q = p.quest;
			if (q == null || I(q, "id") != Int(form, "quest_id") || I(q, "quest_type") != Int(form, "quest_type", 1)
				|| (Str(form, "quest_token").Length > 0 && Str(form, "quest_token") != (string)q["quest_token"]))
				return Error("no_quest", "クエストの情報が見つかりません。");
			p.quest = null;
			p.Set("act_state", 0);
			if (Int(form, "result") != 1) return Answer(p, "status");

			int type = I(q, "quest_type"), id = I(q, "id");
			char[] cleared = type == 2 ? p.eventCleared : p.cleared;
			bool first = id < cleared.Length && cleared[id] != '1';
			IDictionary row = Row(type == 2 ? "event_quest" : "quest", id);
			var weapons = new List<object>();
			IDictionary enemyDrops = (IDictionary)data["enemy_drops"];
			IList battles = (IList)q["battles"];
			IList drops = (IList)q["drop_enemy_indices"];
			for (int i = 0; i < battles.Count; i++) {
				IDictionary b = (IDictionary)battles[i];
				int src = I(b, "gold_drop") > 0 ? 1 : I(b, "silver_drop") > 0 ? 2 : I(b, "bronze_drop") > 0 ? 3 : 0;
				if (src == 0) continue;
				IDictionary enemy = (IDictionary)((IList)b["enemies"])[Convert.ToInt32(drops[i])];
				string key = Convert.ToString(enemy["enemy_id"]);
				if (!enemyDrops.Contains(key) || p.pockets.Count >= p.Get("max_weapon_pocket")) continue;
				int weaponId = Convert.ToInt32(enemyDrops[key]);
				bool isNew = weaponId < p.weaponHistory.Length && p.weaponHistory[weaponId] != '1';
				var pocket = AddPocket(p, weaponId);
				weapons.Add(new Dictionary<string, object> { { "src", src }, { "weapon_id", weaponId }, { "pocket_id", pocket["id"] }, { "is_new", isNew ? 1 : 0 } });
			}
			if (id < cleared.Length) cleared[id] = '1';
			if (type == 1 && id > p.Get("cleared_quest_id")) p.Set("cleared_quest_id", id);
			// The skills the battle raised (the client's score) come as bonus coins on top of the quest's award.
			var awards = Award(p, I(row, "award_exp"), I(row, "award_credit") + Math.Max(0, Int(form, "score")), I(row, "award_gacha_point"), weapons, first ? I(row, "bonus_id") : 0);
			var a = Answer(p, "status", "weapon_pockets", "weapon_history", type == 2 ? "event_quest_history" : "quest_history");
			a["awards"] = awards;
			return a;
		}

		Dictionary<string, object> Award(Player p, int exp, int credit, int gachaPoint, List<object> weapons, int bonusId)
		{
			p.Add("credit", credit);
			p.Add("gacha_point", gachaPoint);
			p.Add("exp", exp);
			IDictionary bonus = Row("bonus", bonusId);
			if (bonus != null) AddPresent(p, "GameMaster", Convert.ToString(bonus["title"]), BonusAttach(bonus), 0);
			for (IDictionary next = Row("user_level", p.Get("level") + 1); next != null && p.Get("exp") >= I(next, "need_exp"); next = Row("user_level", p.Get("level") + 1)) {
				p.Add("exp", -I(next, "need_exp"));
				p.Set("level", I(next, "id"));
				p.Set("max_actpoint", I(next, "max_act_point"));
				p.Set("max_deck_cost", I(next, "max_deck_cost"));
				p.Set("actpoint", Math.Max(p.Get("actpoint"), I(next, "max_act_point")));
			}
			return new Dictionary<string, object> { { "exp", exp }, { "credit", credit }, { "gacha_point", gachaPoint }, { "weapons", weapons }, { "bonus", bonusId } };
		}

		// A bonus row (as the client's BonusData reads it) as a present's attachments.
		static IDictionary BonusAttach(IDictionary bonus)
		{
			var attach = new Dictionary<string, object>();
			foreach (var kv in new[] { "CREDIT:credit", "GACHAPOINT:gacha_point", "GACHATICKET:gacha_ticket", "ONIGIRI:onigiri", "CONTINUETICKET:continue_ticket" }) {
				string[] k = kv.Split(':');
				if (I(bonus, k[1]) > 0) attach[k[0]] = I(bonus, k[1]);
			}
			var weapons = new List<object>();
			foreach (string w in Convert.ToString(bonus["weapons"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
				weapons.Add(new Dictionary<string, object> { { "weapon_id", int.Parse(w) }, { "level", 1 }, { "exp", 0 } });
			if (weapons.Count > 0) attach["WEAPON"] = weapons;
			return attach;
		}

		IDictionary ClearTutorial(Player p, string step)
		{
			IDictionary t = ((IDictionary)data["tutorial"])[step] as IDictionary;
			if (t == null) return Error("no_step", "チュートリアルが見つかりません。");
			string key = (string)t["status_key"];
			int value = I(t, "value");
			if (p.Get(key) >= value) return Answer(p, "status");
			p.Set(key, value);
			var a = Answer(p, "status", "weapon_pockets", "weapon_history");
			if (t.Contains("award_exp")) {
				var weapons = new List<object>();
				if (t.Contains("weapons")) foreach (object w in (IList)t["weapons"]) {
					int wid = Convert.ToInt32(w);
					var pocket = AddPocket(p, wid);
					weapons.Add(new Dictionary<string, object> { { "src", 3 }, { "weapon_id", wid }, { "pocket_id", pocket["id"] } });
				}
				a["awards"] = Award(p, I(t, "award_exp"), I(t, "award_credit"), I(t, "award_gacha_point"), weapons, 0);
				a["status"] = StatusJson(p);
				a["weapon_pockets"] = p.pockets;
			} else if (t.Contains("attach")) {
				AddPresent(p, "GameMaster", "チュートリアルクリアの報酬です。", (IDictionary)t["attach"], 0);
				a["status"] = StatusJson(p);
			}
			return a;
		}

		IDictionary Review(Player p)
		{
			if (!p.reviewed) {
				p.reviewed = true;
				AddPresent(p, "GameMaster", "レビューのお礼です。", (IDictionary)data["review_reward"], 0);
			}
			return Answer(p, "status");
		}

		IDictionary Increment(Player p, string kind, int value, int count)
		{
			string type = kind == "credit" ? "CREDIT" : kind == "gacha_point" ? "GACHAPOINT" : null;
			if (type == null || value <= 0) return Error("bad_request", "不正なリクエストです。");
			for (int i = 0; i < Math.Max(1, count); i++)
				AddPresent(p, "GameMaster", "デバッグ用の追加です。", new Dictionary<string, object> { { type, value } }, 0);
			return Answer(p, "status");
		}

		// ---- the web pages the game opens in its web view

		public string Page(string path, IEnumerable<KeyValuePair<string, string>> query)
		{
			if (!path.StartsWith("/contents/")) return null;
			var q = query.ToDictionary(kv => kv.Key, kv => kv.Value);
			string body;
			if (path.StartsWith("/contents/book/")) {
				int wid; int.TryParse(q.ContainsKey("wid") ? q["wid"] : "0", out wid);
				IDictionary w = Row("weapon", wid);
				if (w == null) return null;
				body = "<h1>" + w["name"] + "</h1><p>" + w["description"] + "</p>";
			} else {
				IDictionary pages = data["pages"] as IDictionary;
				string key = path.Substring(10).Trim('/');
				if (pages == null || !pages.Contains(key)) return null;
				body = Convert.ToString(pages[key]);
			}
			return "<!DOCTYPE html><html><head><meta charset=\"utf-8\"></head><body>" + body + "</body></html>";
		}
	}
}

// Stand-in for the game server's deck rules: saves a deck, enhances, evolves and sells weapons, worked out from the master tables.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class GameState
	{
		static readonly string[] DeckSlots = { "leader_weapon_pocket_id", "sub_weapon_pocket_id0", "sub_weapon_pocket_id1", "sub_weapon_pocket_id2" };

		// The client marks an empty slot "0" (or "-1"); the decks keep "0" for it, as the client does.
		static string DeckSlotId(string id)
		{
			id = (id ?? string.Empty).Trim();
			return id.Length == 0 || id == "-1" ? "0" : id;
		}

		static string[] DeckIdList(string ids)
		{
			return ids.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).Where(x => x.Length > 0).ToArray();
		}

		static Dictionary<string, object> DeckPocket(Player p, string id)
		{
			return p.pockets.FirstOrDefault(x => Convert.ToString(x["id"]) == id);
		}

		static bool DeckInAnyDeck(Player p, string id)
		{
			return p.decks.Any(d => DeckSlots.Any(k => d.ContainsKey(k) && Convert.ToString(d[k]) == id));
		}

		// As the client's GrowthData.CalcValue: base + coefficient * (level - 1) ^ exponent, truncated.
		int DeckGrown(string table, int rarity, int baseValue, int level)
		{
			IDictionary g = Row(table, rarity);
			if (level <= 1 || g == null) return baseValue;
			float coefficient = Convert.ToSingle(g["coefficient"]);
			float exponent = Convert.ToSingle(g["exponent"]);
			return baseValue + (int)(1 * coefficient * Math.Pow(level - 1, exponent));
		}

		int DeckAwardExp(Dictionary<string, object> pocket)
		{
			IDictionary w = Row("weapon", I(pocket, "weapon_id"));
			return DeckGrown("growth_award_exp", I(w, "rarity"), I(w, "award_exp"), I(pocket, "level"));
		}

		int DeckMaxLimitBreak(int rarity)
		{
			foreach (IDictionary r in Table("limit_break")) if (I(r, "rarity") == rarity) return I(r, "max_count");
			return 0;
		}

		// The materials: owned, each once, not the base, in no deck; null with the refusal in error.
		List<Dictionary<string, object>> DeckMaterials(Player p, string baseId, string ids, out IDictionary error)
		{
			error = null;
			var mats = new List<Dictionary<string, object>>();
			foreach (string id in DeckIdList(ids)) {
				Dictionary<string, object> m = DeckPocket(p, id);
				if (m == null || id == baseId || mats.Contains(m)) { error = Error("bad_request", "素材の精霊が正しくありません。"); return null; }
				if (DeckInAnyDeck(p, id)) { error = Error("in_deck", "装備に含まれている精霊は素材にできません。"); return null; }
				mats.Add(m);
			}
			if (mats.Count == 0) error = Error("no_material", "素材の精霊が選択されていません。");
			return error == null ? mats : null;
		}

		IDictionary DeckSet(Player p, Dictionary<string, string> form)
		{
			Dictionary<string, object> deck = p.decks.FirstOrDefault(d => I(d, "id") == Int(form, "deck_id", 1));
			if (deck == null) return Error("no_deck", "デッキが見つかりません。");
			string[] ids = DeckSlots.Select(k => DeckSlotId(Str(form, k))).ToArray();
			if (ids[0] == "0") return Error("no_leader", "リーダーが設定されていません。");
			int cost = 0;
			var seen = new HashSet<string>();
			foreach (string id in ids) {
				if (id == "0") continue;
				Dictionary<string, object> pocket = DeckPocket(p, id);
				if (pocket == null || !seen.Add(id)) return Error("bad_request", "デッキの内容が正しくありません。");
				cost += I(Row("weapon", I(pocket, "weapon_id")), "cost");
			}
			if (cost > p.Get("max_deck_cost")) return Error("cost_over", "コストが上限を超えています。");
			for (int i = 0; i < DeckSlots.Length; i++) deck[DeckSlots[i]] = ids[i];
			foreach (var d in p.decks) d["is_current"] = d == deck ? 1 : 0;
			return Answer(p, "decks");
		}

		// Each material gives its award exp (doubled for the base's attack type); one of the base's own
		// weapon adds a limit break up to the rarity's maximum. The price is the client's CalcComposePrice
		// of the plain award exp at the base's level.
		IDictionary DeckCompose(Player p, string baseId, string matIds)
		{
			Dictionary<string, object> basePocket = DeckPocket(p, baseId);
			if (basePocket == null) return Error("bad_request", "ベースの精霊が見つかりません。");
			IDictionary error;
			List<Dictionary<string, object>> mats = DeckMaterials(p, baseId, matIds, out error);
			if (mats == null) return error;
			IDictionary w = Row("weapon", I(basePocket, "weapon_id"));
			int rarity = I(w, "rarity"), level = I(basePocket, "level"), maxLevel = I(w, "max_level");
			int limitBreak = I(basePocket, "limit_break_count"), maxLimitBreak = DeckMaxLimitBreak(rarity);
			if (level >= maxLevel && limitBreak >= maxLimitBreak) return Error("max", "これ以上強化合成を行うことができません。");

			int exp = 0, priceExp = 0;
			foreach (var m in mats) {
				int award = DeckAwardExp(m);
				priceExp += award;
				exp += I(Row("weapon", I(m, "weapon_id")), "atk_type_id") == I(w, "atk_type_id") ? award * 2 : award;
				if (I(m, "weapon_id") == I(w, "id") && limitBreak < maxLimitBreak) limitBreak++;
			}
			IDictionary priceRow = Row("growth_compose_price", rarity);
			float expByValue = priceRow == null ? 0f : Convert.ToSingle(priceRow["exp_by_value"]);
			float rate = priceRow == null ? 0f : Convert.ToSingle(priceRow["rate"]);
			int price = Convert.ToInt32(Math.Floor(priceExp * expByValue * (1.0f + rate * (float)level)));
			if (p.Get("credit") < price) return Error("credit", "クレジットが足りません。");

			int newExp = I(basePocket, "exp") + exp, newLevel = level;
			while (newLevel < maxLevel) {
				int need = DeckGrown("growth_need_exp", rarity, I(w, "need_exp"), newLevel);
				if (newExp < need) break;
				newExp -= need;
				newLevel++;
			}
			if (newLevel >= maxLevel) newExp = 0;
			basePocket["level"] = newLevel;
			basePocket["exp"] = newExp;
			basePocket["limit_break_count"] = limitBreak;
			foreach (var m in mats) p.pockets.Remove(m);
			p.Add("credit", -price);
			var a = Answer(p, "status", "weapon_pockets");
			a["compose"] = new Dictionary<string, object> {
				{ "award_exp", exp }, { "weapon_level", newLevel }, { "weapon_exp", newExp }, { "weapon_pocket", p.pockets.Count },
			};
			return a;
		}

		// The evolution must be the base weapon's; each needed weapon takes one material of that weapon.
		// The pocket keeps its id and becomes the evolved weapon at level 1.
		IDictionary DeckEvolve(Player p, string baseId, string matIds, int evolutionId)
		{
			Dictionary<string, object> basePocket = DeckPocket(p, baseId);
			if (basePocket == null) return Error("bad_request", "進化元の精霊が見つかりません。");
			IDictionary evo = Row("evolution", evolutionId);
			if (evo == null || I(evo, "src_weapon_id") != I(basePocket, "weapon_id")) return Error("no_evolution", "この精霊はこれ以上進化することができません。");
			IDictionary error;
			List<Dictionary<string, object>> mats = DeckMaterials(p, baseId, matIds, out error);
			if (mats == null) return error;
			var left = new List<Dictionary<string, object>>(mats);
			foreach (string need in DeckIdList(Convert.ToString(evo["need_weapon_list"]))) {
				Dictionary<string, object> m = left.FirstOrDefault(x => I(x, "weapon_id") == int.Parse(need));
				if (m == null) return Error("no_material", "進化に必要な精霊が足りません。");
				left.Remove(m);
			}
			if (left.Count > 0) return Error("bad_request", "素材の精霊が正しくありません。");
			int price = I(evo, "price");
			if (p.Get("credit") < price) return Error("credit", "クレジットが足りません。");

			int dst = I(evo, "dst_weapon_id");
			IDictionary dw = Row("weapon", dst);
			basePocket["weapon_id"] = dst;
			basePocket["level"] = 1;
			basePocket["exp"] = 0;
			basePocket["limit_break_count"] = 0;
			basePocket["leader_art"] = I(dw, "default_leader_art");
			basePocket["unit_art"] = I(dw, "default_unit_art");
			if (dst < p.weaponHistory.Length) p.weaponHistory[dst] = '1';
			foreach (var m in mats) p.pockets.Remove(m);
			p.Add("credit", -price);
			var a = Answer(p, "status", "weapon_pockets", "weapon_history");
			a["evolve"] = new Dictionary<string, object> { { "weapon_id", dst }, { "weapon_pocket", p.pockets.Count } };
			return a;
		}

		// Each sold weapon gives its sale price; weapons in a deck are refused.
		IDictionary DeckSell(Player p, string ids)
		{
			var sold = new List<Dictionary<string, object>>();
			foreach (string id in DeckIdList(ids)) {
				Dictionary<string, object> pocket = DeckPocket(p, id);
				if (pocket == null || sold.Contains(pocket)) return Error("bad_request", "売却する精霊が正しくありません。");
				if (DeckInAnyDeck(p, id)) return Error("in_deck", "装備に含まれている精霊は売却できません。");
				sold.Add(pocket);
			}
			if (sold.Count == 0) return Error("no_weapon", "売却する精霊が選択されていません。");
			int credit = sold.Sum(x => I(Row("weapon", I(x, "weapon_id")), "sale_price"));
			foreach (var pocket in sold) p.pockets.Remove(pocket);
			p.Add("credit", credit);
			var a = Answer(p, "status", "weapon_pockets");
			a["sale"] = new Dictionary<string, object> { { "credit", credit }, { "weapon_pocket", p.pockets.Count } };
			return a;
		}
	}
}

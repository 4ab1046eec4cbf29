// Stand-in for the game server's gacha: draws by the gacha's rates, takes its price, and serves the schedules' panel images.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace GameServer
{
	public partial class GameState
	{
		const int PanelWidth = 600, PanelHeight = 300;

		// The open schedule with this id, from the sample data's "gacha_schedules".
		IDictionary OpenSchedule(int id)
		{
			if (data["gacha_schedules"] is IList)
				foreach (IDictionary s in (IList)data["gacha_schedules"])
					if (I(s, "id") == id && I(s, "start_time") <= Now && (I(s, "end_time") == 0 || Now < I(s, "end_time"))) return s;
			return null;
		}

		// gacha_type 0: the normal gacha (master gacha row of type 0), priced in its price_type per draw.
		// gacha_type 1: the paid gacha the schedule runs; a single draw takes a gacha ticket when the player
		// has one. The tutorial's draw (flow_tutorial_state 1) is one free draw and moves the state to 2.
		IDictionary DrawGacha(Player p, int type, int scheduleId, int count)
		{
			IDictionary gacha = null;
			if (type == 0) {
				foreach (IDictionary r in Table("gacha")) if (I(r, "type") == 0) { gacha = r; break; }
			} else {
				IDictionary s = OpenSchedule(scheduleId);
				if (s == null) return Error("no_gacha", "このガチャは開催されていません。");
				if (!(count == 1 && I(s, "enable_single_lot") == 1 || count == 11 && I(s, "enable_11_sequence_lot") == 1
					|| count == 22 && I(s, "enable_22_sequence_lot") == 1) && p.Get("flow_tutorial_state") != 1)
					return Error("bad_request", "このガチャはその回数では引けません。");
				gacha = Row("gacha", I(Row("gacha_schedule", scheduleId), "gacha_id"));
			}
			if (gacha == null) return Error("no_gacha", "ガチャが見つかりません。");
			bool tutorial = type != 0 && p.Get("flow_tutorial_state") == 1;
			if (tutorial) count = 1;
			if (count < 1 || count > 22) return Error("bad_request", "不正なリクエストです。");
			if (p.pockets.Count + count > p.Get("max_weapon_pocket"))
				return Error("pocket_full", "精霊の所持数が上限に達しているため、ガチャを引けません。");

			string key = (string)gacha["price_type"];
			int price = I(gacha, "price") * count;
			bool ticket = !tutorial && type != 0 && count == 1 && p.Get("gacha_ticket") > 0;
			if (!tutorial && !ticket && p.Get(key) < price)
				return Error(key, key == "gacha_point" ? "ガチャポイントが足りません。" : "クレジットが足りません。");
			if (tutorial) p.Set("flow_tutorial_state", 2);
			else if (ticket) p.Add("gacha_ticket", -1);
			else p.Add(key, -price);

			IList weapons = (IList)gacha["weapons"];
			int total = 0;
			foreach (IDictionary w in weapons) total += I(w, "rate");
			var awards = new List<object>();
			for (int i = 0; i < count; i++) {
				int roll = random.Next(total), weaponId = 0;
				foreach (IDictionary w in weapons) {
					weaponId = I(w, "weapon_id");
					roll -= I(w, "rate");
					if (roll < 0) break;
				}
				bool isNew = weaponId < p.weaponHistory.Length && p.weaponHistory[weaponId] != '1';
				var pocket = AddPocket(p, weaponId);
				awards.Add(new Dictionary<string, object> { { "pocket_id", pocket["id"] }, { "weapon_id", weaponId }, { "is_new", isNew ? 1 : 0 } });
			}
			var a = Answer(p, "status", "weapon_pockets", "weapon_history");
			a["gacha_award_weapons"] = awards;
			return a;
		}

		// /contents/gacha_panel/{schedule id}/{panel}: a plain PNG of the panel's size, tinted by the schedule.
		public byte[] Image(string path)
		{
			const string prefix = "/contents/gacha_panel/";
			if (!path.StartsWith(prefix)) return null;
			string[] parts = path.Substring(prefix.Length).Split('/');
			int id;
			if (parts.Length != 2 || !int.TryParse(parts[0], out id) || !(data["gacha_schedules"] is IList)) return null;
			foreach (IDictionary s in (IList)data["gacha_schedules"])
				if (I(s, "id") == id && ((IList)s["panels"]).Contains(parts[1]))
					return Png(PanelWidth, PanelHeight, (byte)(id * 70), 40, 90);
			return null;
		}

		static byte[] Png(int width, int height, byte r, byte g, byte b)
		{
			byte[] row = new byte[1 + width * 3];
			for (int x = 0; x < width; x++) { row[1 + x * 3] = r; row[2 + x * 3] = g; row[3 + x * 3] = b; }
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
				for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
			var ihdr = new MemoryStream();
			ihdr.Write(BigEndian(width), 0, 4);
			ihdr.Write(BigEndian(height), 0, 4);
			ihdr.Write(new byte[] { 8, 2, 0, 0, 0 }, 0, 5);
			Chunk(png, "IHDR", ihdr.ToArray());
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] body)
		{
			byte[] t = Encoding.ASCII.GetBytes(type);
			s.Write(BigEndian(body.Length), 0, 4);
			s.Write(t, 0, 4);
			s.Write(body, 0, body.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte[] part in new[] { t, body })
				foreach (byte x in part) {
					crc ^= x;
					for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
				}
			s.Write(BigEndian((int)~crc), 0, 4);
		}

		static byte[] BigEndian(int v)
		{
			return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
		}
	}
}

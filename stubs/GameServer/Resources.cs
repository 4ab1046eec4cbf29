// Stand-in for the game's resource server: the bundle manifests and their versions, expanded from the sample data's "resources" lines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace GameServer
{
	public class ResourceCatalog
	{
		// path -> (version, manifest JSON)
		readonly Dictionary<string, KeyValuePair<int, string>> bundles = new Dictionary<string, KeyValuePair<int, string>>();

		// Each line: {"path", "version", "each" (a master table whose ids fill {id} {id2} {id3} {id4}) or "ids",
		// "assets": [...as the bundle manifest holds them; an asset with "names" stands for one asset a name...], "main"}.
		// Placeholders are replaced in every string.
		public ResourceCatalog(IList lines, IDictionary master)
		{
			if (lines == null) return;
			foreach (IDictionary line in lines) {
				var ids = new List<string>();
				if (line.Contains("each")) {
					foreach (IDictionary row in (IList)master[(string)line["each"]]) ids.Add(Convert.ToString(row["id"]));
				} else if (line.Contains("ids")) {
					foreach (object id in (IList)line["ids"]) ids.Add(Convert.ToString(id));
				} else {
					ids.Add(string.Empty);
				}
				int version = line.Contains("version") ? Convert.ToInt32(line["version"]) : 1;
				foreach (string id in ids) {
					var manifest = new Dictionary<string, object>();
					foreach (DictionaryEntry e in line) {
						string k = (string)e.Key;
						if (k == "path" || k == "each" || k == "ids" || k == "version") continue;
						manifest[k] = k == "assets" ? Expand((IList)Fill(e.Value, id)) : Fill(e.Value, id);
					}
					bundles[(string)Fill(line["path"], id)] = new KeyValuePair<int, string>(version, MiniJSON.Json.Serialize(manifest));
				}
			}
		}

		static List<object> Expand(IList assets)
		{
			var list = new List<object>();
			foreach (IDictionary a in assets) {
				if (!a.Contains("names")) { list.Add(a); continue; }
				foreach (object name in (IList)a["names"]) {
					var one = new Dictionary<string, object>();
					foreach (DictionaryEntry e in a) if ((string)e.Key != "names") one[(string)e.Key] = e.Value;
					one["name"] = name;
					list.Add(one);
				}
			}
			return list;
		}

		static object Fill(object value, string id)
		{
			string s = value as string;
			if (s != null) {
				int n;
				bool numeric = int.TryParse(id, out n);
				return s.Replace("{id4}", numeric ? n.ToString("D4") : id).Replace("{id3}", numeric ? n.ToString("D3") : id)
					.Replace("{id2}", numeric ? n.ToString("D2") : id).Replace("{id}", id);
			}
			IDictionary d = value as IDictionary;
			if (d != null) {
				var r = new Dictionary<string, object>();
				foreach (DictionaryEntry e in d) r[(string)e.Key] = Fill(e.Value, id);
				return r;
			}
			IList l = value as IList;
			if (l != null) {
				var r = new List<object>();
				foreach (object o in l) r.Add(Fill(o, id));
				return r;
			}
			return value;
		}

		public string Manifest(string path)
		{
			KeyValuePair<int, string> b;
			return bundles.TryGetValue(path, out b) ? b.Value : null;
		}

		public List<object> Versions()
		{
			var list = new List<object>();
			foreach (var kv in bundles) list.Add(new Dictionary<string, object> { { "path", kv.Key }, { "version", kv.Value.Key } });
			return list;
		}
	}
}

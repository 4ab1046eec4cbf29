// Stand-in for the game engine's AssetBundle (see DESIGN.md): the bundle file is a JSON manifest of its assets.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;

namespace UnityEngine {
	// Manifest: {"main": "name", "assets": [{"name": "card_0001", "type": "Texture2D", "width": 512, "height": 512},
	//   {"name": "bgm_title", "type": "AudioClip", "length": 30.5}, {"name": "notes", "type": "TextAsset", "text": "..."},
	//   {"name": "enemyAtlas", "type": "GameObject", "components": ["UIAtlas"]}]}.
	// "main" names the main asset (the first asset when left out). Each asset is made on its first load.
	public class AssetBundle : Object {
		class Entry {
			public string name;
			public string type;
			public JsonElement json;
			public Object loaded;
		}

		readonly List<Entry> entries = new List<Entry>();
		Entry main;
		bool unloaded;

		AssetBundle() { }

		// Null (with an error logged) when the bytes are not a manifest.
		internal static AssetBundle FromBytes(byte[] bytes, string source) {
			if (bytes == null) return null;
			try {
				using (JsonDocument doc = JsonDocument.Parse(Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'))) {
					JsonElement root = doc.RootElement;
					AssetBundle bundle = new AssetBundle();
					bundle.name = source;
					foreach (JsonElement a in root.GetProperty("assets").EnumerateArray()) {
						Entry e = new Entry();
						e.name = a.GetProperty("name").GetString();
						e.type = a.GetProperty("type").GetString();
						e.json = a.Clone();
						bundle.entries.Add(e);
					}
					JsonElement m;
					string mainName = root.TryGetProperty("main", out m) ? m.GetString() : null;
					foreach (Entry e in bundle.entries)
						if (mainName == null || e.name == mainName) { bundle.main = e; break; }
					return bundle;
				}
			} catch (Exception ex) when (ex is JsonException || ex is KeyNotFoundException || ex is InvalidOperationException || ex is ArgumentException) {
				Debug.LogError("The asset bundle '" + source + "' can't be loaded: not a bundle manifest (" + ex.Message + ")");
				return null;
			}
		}

		static int IntOf(JsonElement json, string key, int otherwise) {
			JsonElement v;
			return json.TryGetProperty(key, out v) ? v.GetInt32() : otherwise;
		}

		Object Make(Entry e) {
			if (unloaded) return null;
			if (e.loaded != null) return e.loaded;
			JsonElement v;
			switch (e.type) {
				case "Texture2D":
				case "Texture":
					e.loaded = new Texture2D(IntOf(e.json, "width", 1), IntOf(e.json, "height", 1));
					break;
				case "AudioClip":
					e.loaded = new AudioClip(e.name, e.json.TryGetProperty("length", out v) ? v.GetSingle() : 1f);
					break;
				case "TextAsset":
					e.loaded = new TextAsset(e.name, e.json.TryGetProperty("text", out v) ? v.GetString() : "");
					break;
				case "GameObject":
					List<string> components = new List<string>();
					if (e.json.TryGetProperty("components", out v))
						foreach (JsonElement c in v.EnumerateArray()) components.Add(c.GetString());
					e.loaded = SceneBuilder.CreateObject(e.name, components.ToArray());
					break;
				default:
					Debug.LogError("AssetBundle " + name + ": asset '" + e.name + "' has an unknown type " + e.type);
					return null;
			}
			e.loaded.name = e.name;
			return e.loaded;
		}

		public Object mainAsset { get { return main == null ? null : Make(main); } }

		public bool Contains(string name) {
			foreach (Entry e in entries) if (e.name == name) return true;
			return false;
		}

		public Object Load(string name) {
			foreach (Entry e in entries) if (e.name == name) return Make(e);
			return null;
		}

		public Object[] LoadAll() {
			List<Object> list = new List<Object>();
			foreach (Entry e in entries) {
				Object o = Make(e);
				if (o != null) list.Add(o);
			}
			return list.ToArray();
		}

		public AssetBundleRequest LoadAsync(string name, Type type) {
			Object found = null;
			foreach (Entry e in entries) {
				if (e.name != name) continue;
				Object o = Make(e);
				if (o != null && type.IsInstanceOfType(o)) { found = o; break; }
			}
			return new AssetBundleRequest(found);
		}

		// With true, the assets made from the bundle are destroyed as well.
		public void Unload(bool unloadAllLoadedObjects) {
			if (unloadAllLoadedObjects)
				foreach (Entry e in entries)
					if (e.loaded != null) DestroyImmediate(e.loaded, true);
			unloaded = true;
		}
	}
}

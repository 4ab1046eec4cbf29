// Stand-in for the game engine's WWWForm (see DESIGN.md): fields posted url-encoded by WWW.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine {
	public class WWWForm {
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) {
			fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		}

		internal string contentType { get { return "application/x-www-form-urlencoded"; } }

		/// <summary>
		/// Internal here, while Unity's WWWForm exposes data and headers publicly.
		/// </summary>
		internal byte[] data {
			get {
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> f in fields) {
					if (sb.Length > 0) sb.Append('&');
					sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}
}

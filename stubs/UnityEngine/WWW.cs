// Stand-in for the game engine's WWW (see DESIGN.md): file:// reads a file, http(s):// a real request, done in the constructor.
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine {
	// The request completes before the constructor returns, so a coroutine waiting on it goes on
	// the next frame and runs repeat exactly.
	public class WWW : IDisposable {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		readonly string url;
		byte[] data;
		AssetBundle bundle;
		bool bundleRead;

		public WWW(string url) : this(url, (WWWForm)null) { }

		public WWW(string url, WWWForm form) {
			this.url = url;
			if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) {
				ReadFile(url.Substring("file://".Length));
			} else {
				Request(form);
			}
		}

		WWW(string url, byte[] cached) {
			this.url = url;
			data = cached;
		}

		void ReadFile(string path) {
			try {
				data = File.ReadAllBytes(path);
			} catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException) {
				error = "Couldn't open file " + path;
			}
		}

		void Request(WWWForm form) {
			try {
				using (HttpRequestMessage req = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url)) {
					if (form != null) {
						req.Content = new ByteArrayContent(form.data);
						req.Content.Headers.ContentType = new MediaTypeHeaderValue(form.contentType);
					}
					using (HttpResponseMessage res = client.Send(req))
					using (Stream s = res.Content.ReadAsStream())
					using (MemoryStream ms = new MemoryStream()) {
						s.CopyTo(ms);
						data = ms.ToArray();
						if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
					}
				}
			} catch (Exception e) when (e is HttpRequestException || e is System.Threading.Tasks.TaskCanceledException || e is InvalidOperationException || e is UriFormatException || e is IOException) {
				error = e.Message;
			}
		}

		/// <summary>
		/// Always true in this stub, because the constructor finishes the request; Unity's isDone
		/// stays false until the download completes.
		/// </summary>
		public bool isDone { get { return true; } }

		// Null when the request succeeded.
		public string error { get; private set; }

		public byte[] bytes { get { return data ?? new byte[0]; } }

		public string text {
			get { return data == null ? "" : Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); }
		}

		// A blank placeholder of the image's size (PNG or JPEG header); 8 x 8 when the data is no image.
		public Texture2D texture {
			get {
				int w, h;
				if (!ImageSize(bytes, out w, out h)) { w = 8; h = 8; }
				return new Texture2D(w, h);
			}
		}

		public AssetBundle assetBundle {
			get {
				if (!bundleRead) {
					bundleRead = true;
					bundle = AssetBundle.FromBytes(data, url);
				}
				return bundle;
			}
		}

		public void Dispose() {
			data = null;
			bundle = null;
		}

		// Kept under Application.temporaryCachePath by url and version; downloaded only when missing.
		public static WWW LoadFromCacheOrDownload(string url, int version) {
			string key;
			using (SHA1 sha = SHA1.Create())
				key = BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(url))).Replace("-", "");
			string dir = Path.Combine(Application.temporaryCachePath, "AssetBundleCache");
			string file = Path.Combine(dir, key + "_" + version);
			if (File.Exists(file)) return new WWW(url, File.ReadAllBytes(file));
			WWW www = new WWW(url);
			if (www.error == null && www.data != null) {
				Directory.CreateDirectory(dir);
				File.WriteAllBytes(file, www.data);
			}
			return www;
		}

		static bool ImageSize(byte[] b, out int w, out int h) {
			w = h = 0;
			if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G') {
				w = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
				h = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
				return true;
			}
			if (b.Length >= 4 && b[0] == 0xFF && b[1] == 0xD8) {
				int i = 2;
				while (i + 9 < b.Length && b[i] == 0xFF) {
					int marker = b[i + 1];
					int len = (b[i + 2] << 8) | b[i + 3];
					if (marker >= 0xC0 && marker <= 0xC3) {
						h = (b[i + 5] << 8) | b[i + 6];
						w = (b[i + 7] << 8) | b[i + 8];
						return true;
					}
					i += 2 + len;
				}
			}
			return false;
		}
	}
}

// Stand-in for the game's server and its resource server: an HttpListener on 127.0.0.1 answering APIManager's posts from its state, kept in a file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace GameServer
{
	public class Server
	{
		HttpListener listener;
		Thread thread;
		readonly object gate = new object();
		readonly string stateFile;
		string stored;

		public GameState State { get; private set; }
		public int Port { get; private set; }
		// The address the player hands to APIManager.serverAddress, e.g. "http://127.0.0.1:8080/".
		public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }

		// stateFile: where the players are kept from one run to the next, read here and written when a post changes them;
		// dataFile: the sample data; defaults to GameServer/sampledata.json beside the assembly.
		public Server(string stateFile, string dataFile = null)
		{
			if (dataFile == null) dataFile = Path.Combine(AppContext.BaseDirectory, "GameServer", "sampledata.json");
			IDictionary data = (IDictionary)MiniJSON.Json.Deserialize(File.ReadAllText(dataFile));
			if (data == null) throw new InvalidDataException("sample data is not JSON: " + dataFile);
			State = new GameState(data);
			this.stateFile = stateFile;
			if (File.Exists(stateFile)) State.Restore(stored = File.ReadAllText(stateFile));
		}

		public void Start(int port)
		{
			Port = port;
			listener = new HttpListener();
			listener.Prefixes.Add(BaseUrl);
			listener.Start();
			thread = new Thread(Serve) { IsBackground = true, Name = "GameServer" };
			thread.Start();
			Console.WriteLine("[GameServer] listening on " + BaseUrl);
		}

		public void Stop()
		{
			if (listener == null) return;
			listener.Close();
			listener = null;
			if (thread != null) thread.Join(2000);
			thread = null;
		}

		void Serve()
		{
			HttpListener l = listener;
			while (l != null && l.IsListening) {
				HttpListenerContext ctx;
				try { ctx = l.GetContext(); }
				catch (HttpListenerException) { return; }
				catch (ObjectDisposedException) { return; }
				catch (InvalidOperationException) { return; }
				try { Answer(ctx); }
				catch (Exception e) {
					Console.WriteLine("[GameServer] " + ctx.Request.Url.AbsolutePath + " failed: " + e);
					Write(ctx.Response, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
				}
			}
		}

		void Answer(HttpListenerContext ctx)
		{
			string path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath);
			if (path.StartsWith("/api/")) {
				Dictionary<string, string> form = ReadForm(ctx.Request);
				foreach (var kv in QueryPairs(ctx.Request.Url.Query)) if (!form.ContainsKey(kv.Key)) form[kv.Key] = kv.Value;
				IDictionary answer;
				lock (gate) {
					answer = State.Handle(path.Substring(5), form);
					string state = State.Store();
					if (state != stored) File.WriteAllText(stateFile, stored = state);
				}
				Console.WriteLine("[GameServer] " + path + " -> " + (answer.Contains("error") ? "error" : "ok"));
				Write(ctx.Response, 200, "application/json", Encoding.UTF8.GetBytes(MiniJSON.Json.Serialize(answer)));
				return;
			}
			string manifest;
			lock (gate) manifest = State.Resources.Manifest(path);
			if (manifest != null) {
				Write(ctx.Response, 200, "application/octet-stream", Encoding.UTF8.GetBytes(manifest));
				return;
			}
			byte[] image;
			lock (gate) image = State.Image(path);
			if (image != null) {
				Write(ctx.Response, 200, "image/png", image);
				return;
			}
			string page;
			lock (gate) page = State.Page(path, QueryPairs(ctx.Request.Url.Query));
			if (page != null) {
				Write(ctx.Response, 200, "text/html; charset=utf-8", Encoding.UTF8.GetBytes(page));
				return;
			}
			Write(ctx.Response, 404, "text/plain", Encoding.UTF8.GetBytes("not found: " + path));
		}

		static void Write(HttpListenerResponse res, int status, string type, byte[] body)
		{
			try {
				res.StatusCode = status;
				res.ContentType = type;
				res.ContentLength64 = body.Length;
				res.OutputStream.Write(body, 0, body.Length);
				res.Close();
			} catch (HttpListenerException) {
			} catch (ObjectDisposedException) {
			}
		}

		// Reads the url-encoded form body (as WWWForm posts it) into name -> value.
		static Dictionary<string, string> ReadForm(HttpListenerRequest req)
		{
			var form = new Dictionary<string, string>();
			if (!req.HasEntityBody) return form;
			string text;
			using (var reader = new StreamReader(req.InputStream, Encoding.UTF8)) text = reader.ReadToEnd();
			foreach (var kv in QueryPairs(text)) form[kv.Key] = kv.Value;
			return form;
		}

		static IEnumerable<KeyValuePair<string, string>> QueryPairs(string query)
		{
			if (string.IsNullOrEmpty(query)) yield break;
			foreach (string pair in query.TrimStart('?').Split('&')) {
				if (pair.Length == 0) continue;
				int eq = pair.IndexOf('=');
				string k = eq < 0 ? pair : pair.Substring(0, eq);
				string v = eq < 0 ? string.Empty : pair.Substring(eq + 1);
				yield return new KeyValuePair<string, string>(WebUtility.UrlDecode(k), WebUtility.UrlDecode(v));
			}
		}
	}
}

// Stand-in for the phone platform SDK's sign-in: this device's user id, made once and kept in a file under persistentDataPath.
using System;
using System.IO;
using System.Security.Cryptography;

namespace Mobage.Unity.Api
{
	public enum LoginResult { Success, Cancel, Error }

	public delegate void OnLoginComplete(LoginResult result, string userId);

	public static class Session
	{
		const string FileName = "mobage_user_id.txt";

		// null until Login succeeds.
		public static string userId { get; private set; }

		public static void Login(OnLoginComplete callback)
		{
			string id = null;
			try {
				string dir = UnityEngine.Application.persistentDataPath;
				Directory.CreateDirectory(dir);
				string path = Path.Combine(dir, FileName);
				if (File.Exists(path)) id = File.ReadAllText(path).Trim();
				if (string.IsNullOrEmpty(id)) {
					id = RandomNumberGenerator.GetInt32(100000000, int.MaxValue).ToString();
					File.WriteAllText(path, id);
				}
			} catch (IOException e) {
				Console.WriteLine("[Mobage] login failed: " + e.Message);
			} catch (UnauthorizedAccessException e) {
				Console.WriteLine("[Mobage] login failed: " + e.Message);
			}
			userId = id;
			if (id != null) Console.WriteLine("[Mobage] signed in as " + id);
			if (callback != null) callback(id != null ? LoginResult.Success : LoginResult.Error, id);
		}
	}
}

// Stand-in for the device share sheet plug-in (LINE, Twitter, mail): records each post and reports success.
using System;
using System.Collections.Generic;

public static class PostMessageSNS
{
	public class Post
	{
		public string service;
		public string title;
		public string message;
		public string url;
	}

	public static readonly List<Post> posts = new List<Post>();

	public static void PostMessage2LINE(string message, string url, System.Action onSuccess)
	{
		Share("LINE", null, message, url, onSuccess);
	}

	public static void PostMessage2Twitter(string message, string url, string imagePath, System.Action onSuccess)
	{
		Share("Twitter", null, message, url, onSuccess);
	}

	public static void PostMessage2Mail(string title, string message, string url, System.Action onSuccess)
	{
		Share("Mail", title, message, url, onSuccess);
	}

	static void Share(string service, string title, string message, string url, System.Action onSuccess)
	{
		posts.Add(new Post { service = service, title = title, message = message, url = url });
		Console.WriteLine("[SNS] " + service + ": " + (title != null ? title + " / " : "") + message + " " + url);
		if (onSuccess != null) onSuccess();
	}
}

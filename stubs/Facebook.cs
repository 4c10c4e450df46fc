// Stand-in for the Facebook SDK (Facebook.Unity), a sign-in and sharing service that can't be had
// here: sign-in succeeds, a share succeeds with a post id, a graph post is kept and answered with
// success; each is printed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result);

	public enum HttpMethod { GET, POST, DELETE }

	public interface ILoginResult { string Error { get; } }

	public interface IShareResult
	{
		bool Cancelled { get; }
		string Error { get; }
		string PostId { get; }
	}

	public interface IGraphResult
	{
		string Error { get; }
		Texture2D Texture { get; }
	}

	public class Result : ILoginResult, IShareResult, IGraphResult
	{
		public bool Cancelled { get; set; }
		public string Error { get; set; }
		public string PostId { get; set; }
		public Texture2D Texture { get; set; }
		public string RawResult { get; set; }
		public override string ToString() { return RawResult; }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken;
		public string UserId;
	}

	public static class FB
	{
		public static bool IsInitialized, IsLoggedIn;
		public static List<byte[]> photos = new List<byte[]>();
		static int shares;

		static FB() { Engine.Resetting += () => { IsInitialized = IsLoggedIn = false; AccessToken.CurrentAccessToken = null; }; }

		public static void Init() { IsInitialized = true; Console.WriteLine("FB.Init"); }
		public static void ActivateApp() { Console.WriteLine("FB.ActivateApp"); }

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			IsLoggedIn = true;
			AccessToken.CurrentAccessToken = new AccessToken { UserId = "player" };
			Console.WriteLine("FB: signed in as player");
			if (callback != null) callback(new Result { RawResult = "{\"user_id\":\"player\"}" });
		}

		public static void ShareLink(Uri contentURL, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			string id = "post_" + ++shares;
			Console.WriteLine("FB: shared " + contentURL + " as " + id);
			if (callback != null) callback(new Result { PostId = id, RawResult = "{\"id\":\"" + id + "\"}" });
		}

		/// <summary>
		/// The query is only printed, never sent, and every binary field is kept, so the id counts
		/// all files kept so far: a second one-file post answers photo_2.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
		{
			photos.AddRange(formData.binaryData.Values);
			string id = "photo_" + photos.Count;
			Console.WriteLine("FB: " + method + " " + query + " kept " + formData.binaryData.Values.Sum(b => b.Length) + " bytes as " + id);
			if (callback != null) callback(new Result { RawResult = "{\"id\":\"" + id + "\"}" });
		}
	}
}

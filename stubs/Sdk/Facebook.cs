// Stand-in for the Facebook Unity SDK (FB, FBResult, FacebookDelegate, HttpMethod): a local session over the user and friends it holds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Facebook
{
	public enum HttpMethod { GET }

	public delegate void FacebookDelegate(FBResult result);

	public class FBResult
	{
		public string Text, Error;
		public FBResult(string text, string error = null) { Text = text; Error = error; }
	}

	public static class FB
	{
		public static bool IsInitialized, IsLoggedIn;
		public static string UserId = "";
		// The held account {id, name}, its friends and the friends it may invite.
		public static string[] User = { "100001", "Player" };
		public static List<string[]> Friends = new() { new[] { "100002", "Aria" }, new[] { "100003", "Bran" } };
		public static List<string[]> Invitable = new() { new[] { "inv-1", "Cleo" }, new[] { "inv-2", "Dain" } };
		static int requests;

		public static void Init(Action onInitComplete = null)
		{
			IsInitialized = true;
			onInitComplete?.Invoke();
		}

		public static void Login(string scope, FacebookDelegate callback)
		{
			if (!IsInitialized) { callback?.Invoke(new FBResult("", "FB.Init() has not been called")); return; }
			// Login succeeds at once and grants every scope asked for; the real FB.Login shows a
			// login dialog the user may decline.
			IsLoggedIn = true;
			UserId = User[0];
			callback?.Invoke(new FBResult(Json(new Dictionary<string, object> { ["user_id"] = UserId, ["granted_scopes"] = scope })));
		}

		public static void Logout() { IsLoggedIn = false; UserId = ""; }

		public static void API(string query, HttpMethod method, FacebookDelegate callback)
		{
			if (!IsLoggedIn) { callback?.Invoke(new FBResult("", "An active access token must be used to query information about the current user.")); return; }
			int q = query.IndexOf('?');
			string path = q < 0 ? query : query.Substring(0, q);
			var args = (q < 0 ? "" : query.Substring(q + 1)).Split('&', StringSplitOptions.RemoveEmptyEntries)
				.Select(p => p.Split('=', 2)).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : "");
			string[] fields = args.TryGetValue("fields", out var f) ? f.Split(',') : new[] { "id", "name" };
			int limit = args.TryGetValue("limit", out var l) ? int.Parse(l) : 25;
			// Only /me, /me/friends and /me/invitable_friends are answered, from the held lists;
			// the real FB.API sends the query to the Graph API.
			List<string[]> list = path == "/me/friends" ? Friends : path == "/me/invitable_friends" ? Invitable : null;
			if (path == "/me") callback?.Invoke(new FBResult(Json(Fields(User, fields))));
			else if (list != null) callback?.Invoke(new FBResult(Json(new Dictionary<string, object> { ["data"] = list.Take(limit).Select(u => Fields(u, fields)).ToList() })));
			else callback?.Invoke(new FBResult("", "Unknown path components: " + path));
		}

		public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
		{
			string bad = to?.FirstOrDefault(id => !Invitable.Concat(Friends).Any(u => u[0] == id));
			if (!IsLoggedIn) callback?.Invoke(new FBResult("", "User is not logged in"));
			else if (string.IsNullOrEmpty(message) || bad != null) callback?.Invoke(new FBResult("", "Invalid request: " + (bad ?? "empty message")));
			else callback?.Invoke(new FBResult(Json(new Dictionary<string, object> { ["request"] = (++requests).ToString(), ["to"] = to })));
		}

		static Dictionary<string, object> Fields(string[] u, string[] fields)
		{
			var o = new Dictionary<string, object>();
			if (fields.Contains("id")) o["id"] = u[0];
			if (fields.Contains("name")) o["name"] = u[1];
			return o;
		}

		static string Json(object o) => JsonSerializer.Serialize(o);
	}
}

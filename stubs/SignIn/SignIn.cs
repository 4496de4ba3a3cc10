// Stand-in for Google's OAuth 2.0 token endpoint (/o/oauth2/token) and the Play Developer API in-app product list, on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;

public static class SignIn
{
	// Issued tokens: refresh token -> client id, access token -> client id.
	static readonly Dictionary<string, string> refresh = new(), access = new();

	public static int Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8091;
		Start(port);
		Console.WriteLine("SignIn listening on http://127.0.0.1:" + port + "/");
		Thread.Sleep(Timeout.Infinite);
		return 0;
	}

	public static HttpListener Start(int port)
	{
		var listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(() => { while (listener.IsListening) { try { Answer(listener.GetContext()); } catch (Exception) { } } }) { IsBackground = true }.Start();
		return listener;
	}

	static void Answer(HttpListenerContext ctx)
	{
		string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
		var form = body.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(kv => kv.Split('=', 2))
			.ToDictionary(kv => WebUtility.UrlDecode(kv[0]), kv => kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "");
		string path = ctx.Request.Url.AbsolutePath;
		// Every route, the product list too, is answered only on POST, with access_token taken
		// from the form body; the Play Developer API lists in-app products on GET.
		var (status, reply) = ctx.Request.HttpMethod != "POST" ? (405, Error("method_not_allowed", ctx.Request.HttpMethod))
			: path == "/o/oauth2/token" ? Token(form)
			: path.StartsWith("/androidpublisher/v2/applications/") && path.EndsWith("/inappproducts") ? Products(form, path.Split('/')[4])
			: (404, Error("not_found", path));
		byte[] bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(reply));
		ctx.Response.StatusCode = status;
		ctx.Response.ContentType = "application/json; charset=utf-8";
		ctx.Response.OutputStream.Write(bytes);
		ctx.Response.Close();
	}

	static (int, object) Token(Dictionary<string, string> form)
	{
		string grant = form.GetValueOrDefault("grant_type");
		string[] need = grant == "authorization_code" ? new[] { "code", "client_id", "client_secret", "redirect_uri" }
			: grant == "refresh_token" ? new[] { "refresh_token", "client_id", "client_secret" } : null;
		if (need == null) return (400, Error("unsupported_grant_type", "Invalid grant_type: " + grant));
		// Only the presence of code and client_secret is checked; Google rejects an unknown or
		// reused code and a wrong secret.
		string missing = need.FirstOrDefault(k => !form.ContainsKey(k));
		if (missing != null) return (400, Error("invalid_request", "Missing required parameter: " + missing));
		string client = form["client_id"];
		// expires_in says 3600, but tokens issued here are never expired or removed.
		var reply = new Dictionary<string, object> { ["token_type"] = "Bearer", ["expires_in"] = 3600 };
		lock (refresh)
		{
			if (grant == "refresh_token")
			{
				if (!refresh.TryGetValue(form["refresh_token"], out var owner) || owner != client) return (400, Error("invalid_grant", "Bad Request"));
			}
			else
			{
				string r = "1/" + Mint(form["code"] + client);
				refresh[r] = client;
				reply["refresh_token"] = r;
			}
			string a = "ya29." + Mint(client);
			access[a] = client;
			reply["access_token"] = a;
		}
		return (200, reply);
	}

	static (int, object) Products(Dictionary<string, string> form, string package)
	{
		bool ok;
		lock (refresh) ok = access.ContainsKey(form.GetValueOrDefault("access_token") ?? "");
		if (!ok) return (401, new Dictionary<string, object> { ["error"] = new Dictionary<string, object> { ["code"] = 401, ["message"] = "Login Required" } });
		return (200, new Dictionary<string, object> { ["kind"] = "androidpublisher#inappproductsListResponse", ["packageName"] = package, ["inappproduct"] = new object[0] });
	}

	static string Mint(string seed) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(seed + Guid.NewGuid()))).Substring(0, 32).ToLowerInvariant();

	static Dictionary<string, object> Error(string error, string description) => new() { ["error"] = error, ["error_description"] = description };
}

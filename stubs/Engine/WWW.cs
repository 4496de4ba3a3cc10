// Stand-in for the Unity engine (UnityEngine): WWW/WWWForm over HttpClient; GAME_WWW_BASE points scheme, host and port at this machine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task m_task;
		readonly int m_frame;
		byte[] m_bytes = new byte[0];
		string m_error;
		Dictionary<string, string> m_headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		public string url { get; }

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			m_frame = Time.frameCount;
			var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, Rewrite(url));
			if (postData != null)
			{
				req.Content = new ByteArrayContent(postData);
				req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			if (headers != null)
				foreach (var kv in headers)
					if (kv.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase) && req.Content != null) { req.Content.Headers.Remove(kv.Key); req.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value); }
					else req.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
			m_task = Send(req);
		}

		static string Rewrite(string url)
		{
			// Unset, it points at the sign-in stand-in's default port on this machine.
			var b = Environment.GetEnvironmentVariable("GAME_WWW_BASE");
			if (string.IsNullOrEmpty(b)) b = "http://127.0.0.1:8091";
			if (!Uri.TryCreate(url, UriKind.Absolute, out var u)) return url;
			return b.TrimEnd('/') + u.PathAndQuery;
		}

		async Task Send(HttpRequestMessage req)
		{
			try
			{
				using var resp = await s_http.SendAsync(req).ConfigureAwait(false);
				m_bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				var h = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { ["STATUS"] = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase };
				foreach (var kv in resp.Headers.Concat(resp.Content.Headers)) h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
				m_headers = h;
				if (!resp.IsSuccessStatusCode) m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
			}
			catch (Exception e) { m_error = e.InnerException?.Message ?? e.Message; }
		}

		bool Finished() { if (Time.frameCount <= m_frame) return false; m_task.Wait(); return true; }
		public bool isDone => Finished();
		public string error => Finished() ? m_error : null;
		public byte[] bytes => Finished() ? m_bytes : new byte[0];
		public string text => Finished() ? Encoding.UTF8.GetString(m_bytes) : "";
		public Dictionary<string, string> responseHeaders => Finished() ? m_headers : new Dictionary<string, string>();
		public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
		public void Dispose() { }
	}

	public class WWWForm
	{
		readonly List<string> m_fields = new List<string>();
		public void AddField(string fieldName, string value) => m_fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? ""));
		public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", m_fields));
		public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };
	}
}

// Stands in for UnityEngine.WWW: a real HTTP request, made when it is created. The game-server hosts go to GAME_SERVER;
// every other host, and every host when OFFLINE=1, fails as it would with no network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		// The hosts named in GenURL.
		static readonly string[] GameServerHosts = { "https://www.game-server.example", "https://stg.game-server.example", "https://dev.game-server.example" };
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };

		public WWW(string url) : this(url, null, null)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			responseHeaders = new Dictionary<string, string>();
			string server = Environment.GetEnvironmentVariable("GAME_SERVER"), target = null;
			foreach (string host in GameServerHosts)
				if (!string.IsNullOrEmpty(server) && url.StartsWith(host) && (url.Length == host.Length || "/?".IndexOf(url[host.Length]) >= 0))
					target = server.TrimEnd('/') + url.Substring(host.Length);
			if (target == null || Environment.GetEnvironmentVariable("OFFLINE") == "1")
			{
				error = "Cannot resolve destination host";
				return;
			}
			try
			{
				var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, target);
				if (postData != null) req.Content = new ByteArrayContent(postData);
				if (headers != null)
					foreach (var h in headers)
						if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null) req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
				using (HttpResponseMessage res = client.Send(req))
				{
					var body = new MemoryStream();
					res.Content.ReadAsStream().CopyTo(body);
					bytes = body.ToArray();
					int code = (int)res.StatusCode;
					responseHeaders["STATUS"] = "HTTP/" + res.Version + " " + code + " " + res.ReasonPhrase;
					foreach (var h in res.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					foreach (var h in res.Content.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					if (code >= 400) error = code + " " + res.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public string url { get; }
		public bool isDone { get { return true; } }
		public string error { get; }
		public byte[] bytes { get; } = new byte[0];
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Dictionary<string, string> responseHeaders { get; }
		// Its one caller asks a host that always fails here, so the picture is a blank 8x8.
		public Texture2D texture { get { return new Texture2D(8, 8); } }

		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}

		public void Dispose()
		{
		}
	}
}

// Stands in for the game's server: the timing files and the clover/chrysoberyl API that GenURL addresses, on 127.0.0.1.
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
	public static class Server
	{
		private static readonly string[] APIS = { "initialize", "possession_list", "acquisition", "consumption", "exchange", "package_deal", "package_list" };
		private static HttpListener listener;

		// The base URL GAME_SERVER should hold while running, else null.
		internal static string Url { get; private set; }

		// Starts on a free port and returns the base URL.
		public static string Start()
		{
			if (listener != null) {
				return Url;
			}
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			var l = new HttpListener();
			l.Prefixes.Add("http://127.0.0.1:" + port + "/");
			l.Start();
			listener = l;
			Url = "http://127.0.0.1:" + port;
			// written at once so that an operator finds every setting in the file
			State.Save(State.Load());
			new Thread(() => {
				while (l.IsListening) {
					HttpListenerContext ctx;
					try {
						ctx = l.GetContext();
					} catch (Exception) {
						return;
					}
					Answer(ctx);
				}
			}) { IsBackground = true }.Start();
			return Url;
		}

		private static void Answer(HttpListenerContext ctx)
		{
			int status;
			string body;
			try {
				lock (APIS) {
					body = Handle(ctx.Request.Url.AbsolutePath, ctx.Request.QueryString, out status)?.ToJsonString() ?? string.Empty;
				}
			} catch (Exception e) {
				status = 500;
				body = e.Message;
			}
			var bytes = Encoding.UTF8.GetBytes(body);
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = "application/json; charset=utf-8";
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}

		// The reply to one request, or null with status 404 (unknown path or file) or 503 (maintenance).
		private static JsonNode Handle(string path, NameValueCollection q, out int status)
		{
			status = 200;
			var s = State.Load();
			var files = s["files"];
			if (path == "/") {
				var file = q["name"] == null ? null : files[q["name"]];
				if (file == null) {
					status = 404;
				}
				return file;
			}
			string name = path == "/-/clover/initialize.json" ? "initialize" :
				path.StartsWith("/-/chrysoberyl/") && path.EndsWith(".json") ? path[15..^5] : null;
			if (!APIS.Contains(name)) {
				status = 404;
				return null;
			}
			var code = q["access_code"];
			var user = code == null ? null : s["users"][code] as JsonObject;
			// while the information file says maintenance, the API answers 503 to all but the ignore list's users
			var ignore = files["maintenance"]?["ignore"] as JsonArray;
			if (Int(files["information"]?["maintenance"]) != 0 &&
			    !(user != null && ignore != null && ignore.Any(i => i?.ToString() == user["deviceName"].ToString()))) {
				status = 503;
				return null;
			}
			if (name == "initialize") {
				if (user != null) {
					// a known access code must come with its secret key
					return user["secretKey"].ToString() == q["secret_key"] ? Credentials(code, user) : Result(Network.WEBAPI_VERIFY_ERROR);
				}
				// a first start, or an access code this server never issued: a new user
				do {
					code = RandomNumberGenerator.GetHexString(32, true);
				} while (s["users"][code] != null);
				user = new JsonObject {
					["deviceName"] = RandomNumberGenerator.GetString("ABCDEFGHJKLMNPQRSTUVWXYZ23456789", 10),
					["secretKey"] = RandomNumberGenerator.GetHexString(32, true),
					["orichalcum"] = 0,
					["support"] = 0,
				};
				s["users"][code] = user;
				State.Save(s);
				return Credentials(code, user);
			}
			if (user == null) {
				return Result(Network.WEBAPI_ERROR);
			}
			int count;
			switch (name) {
			case "acquisition":
				if (q["point_type"] != "orichalcum" || !int.TryParse(q["point_value"], out int value) || value < 0 ||
				    !int.TryParse(q["item_count"] ?? "1", out count) || count < 1) {
					return Result(Network.WEBAPI_ERROR);
				}
				user["orichalcum"] = Int(user["orichalcum"]) + value * count;
				break;
			case "consumption":
				// cause_type lists item codes; item_count multiplies the whole
				if (q["point_type"] != "orichalcum" || !int.TryParse(q["item_count"] ?? "1", out count) || count < 1) {
					return Result(Network.WEBAPI_ERROR);
				}
				int cost = 0;
				foreach (var c in (q["cause_type"] ?? string.Empty).Split(',')) {
					if (s["prices"][c] == null) {
						return Result(Network.WEBAPI_ERROR);
					}
					cost += Int(s["prices"][c]) * count;
				}
				if (cost > Int(user["orichalcum"])) {
					return Result(Network.WEBAPI_ERROR);
				}
				user["orichalcum"] = Int(user["orichalcum"]) - cost;
				break;
			case "exchange":
				// the support an operator gave becomes the user's orichalcum
				if (q["rate_type"] != "get_orichalcum") {
					return Result(Network.WEBAPI_ERROR);
				}
				user["orichalcum"] = Int(user["orichalcum"]) + Int(user["support"]);
				user["support"] = 0;
				break;
			case "package_deal":
				// receipt: the store's purchase JSON in Base64; its productId names a pack of suite; each receipt counts once
				string receipt = q["receipt"], product = null;
				try {
					product = JsonNode.Parse(Convert.FromBase64String(receipt))["productId"].ToString();
				} catch (Exception) {
				}
				var pack = product == null ? null : s["suite"][product];
				var used = s["receipts"].AsArray();
				if (pack == null || used.Any(r => r.ToString() == receipt)) {
					return Result(Network.WEBAPI_VERIFY_ERROR);
				}
				used.Add(receipt);
				user["orichalcum"] = Int(user["orichalcum"]) + pack["cause"].AsObject().Sum(kv => Int(kv.Value["pointValue"]));
				break;
			case "package_list":
				var list = Result(Network.WEBAPI_SUCCESS);
				list["suite"] = s["suite"].DeepClone();
				return list;
			}
			if (name != "possession_list") {
				State.Save(s);
			}
			var ret = Result(Network.WEBAPI_SUCCESS);
			ret["detail"] = new JsonObject {
				["orichalcum"] = new JsonObject { ["value"] = Int(user["orichalcum"]).ToString() },
				["orichalcum_support"] = new JsonObject { ["value"] = Int(user["support"]).ToString() },
			};
			return ret;
		}

		private static JsonObject Credentials(string code, JsonObject user)
		{
			var ret = Result(Network.WEBAPI_SUCCESS);
			ret["deviceName"] = user["deviceName"].ToString();
			ret["accessCode"] = code;
			ret["secretKey"] = user["secretKey"].ToString();
			ret["cacheLimit"] = "0";
			ret["api"] = new JsonObject();
			return ret;
		}

		private static JsonObject Result(int statusCode)
		{
			return new JsonObject { ["statusCode"] = statusCode.ToString() };
		}

		// a number the operator may write as a JSON number or a string
		private static int Int(JsonNode n)
		{
			return n == null ? 0 : int.Parse(n.ToString());
		}
	}
}

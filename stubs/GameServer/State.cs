// Stands in for the game server's storage: one JSON file holding the users and what an operator sets.
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class State
	{
		// in GAME_DATA_DIR, the folder PlayerPrefs uses
		internal static string FilePath {
			get { return Path.Combine(UnityEngine.Application.persistentDataPath, "gameserver.json"); }
		}

		// The file as it is now; top-level keys and files it lacks come from the defaults.
		public static JsonObject Load()
		{
			var def = Defaults();
			if (!File.Exists(FilePath)) {
				return def;
			}
			var s = JsonNode.Parse(File.ReadAllText(FilePath)).AsObject();
			foreach (var kv in def) {
				if (s[kv.Key] == null) {
					s[kv.Key] = kv.Value.DeepClone();
				}
			}
			foreach (var kv in def["files"].AsObject()) {
				if (s["files"][kv.Key] == null) {
					s["files"][kv.Key] = kv.Value.DeepClone();
				}
			}
			return s;
		}

		public static void Save(JsonObject s)
		{
			File.WriteAllText(FilePath, s.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
		}

		private static JsonObject Defaults()
		{
			// timing files are served as written here: numbers as strings, as the game's parsers read them
			var s = JsonNode.Parse("""
			{
				"files": {
					"version": {},
					"information": {"maintenance": "0", "url": ""},
					"maintenance": {"ignore": []},
					"newadratio": {
						"MovieAd": {"Tapjoy": "1", "Adfurikun": "0"},
						"Interstitial": {"Time": "60", "Count": "0"},
						"NewMovieAd": {
							"Tapjoy": {"version": "0", "ratioAfter": "1", "ratioBefore": "0"},
							"Adfurikun": {"version": "0", "ratioAfter": "0", "ratioBefore": "0"},
							"AdColony": {"version": "0", "ratioAfter": "1", "ratioBefore": "0"}
						}
					},
					"unlock": {"item": "0", "mission": "0", "character": "0"},
					"share": {"total": "0"},
					"extra": {"localpush": "1"}
				},
				"prices": {},
				"suite": {},
				"receipts": [],
				"users": {}
			}
			""").AsObject();
			var files = s["files"];
			files["version"]["code"] = Define.CURRENT_VERSION.ToString();
			files["version"]["version"] = Define.CURRENT_VERSION_LABEL;
			files["adratio"] = files["newadratio"].DeepClone();
			// the prices of the items the game spends orichalcum on
			foreach (var d in Network.ItemDetails.Values) {
				s["prices"][d.code] = d.rate;
			}
			// the orichalcum packs on sale, by store product ID (market and development IDs)
			int[] amounts = { 100, 310, 550, 1200, 2500 };
			for (int i = 0; i < amounts.Length; i++) {
				foreach (var id in new[] { "jp.ne.talratro.games.wsn", "jp.co.solmenix.game.wisno" }) {
					s["suite"][id + ".item.pack" + (i + 1)] = JsonNode.Parse("{\"cause\":{\"onerous\":{\"pointValue\":\"" + amounts[i] + "\"},\"free\":{\"pointValue\":\"0\"}}}");
				}
			}
			return s;
		}
	}
}

/*
 * Turns a JSON string into ad settings: an interstitial time and count, a flag for each of two
 * networks, and a version plus before/after ratio for each of three networks. Parse is the only
 * way to build an instance. It reads the "MovieAd"/"Interstitial" blocks and the optional
 * "NewMovieAd" block in two separate try blocks, so a failure in one still lets the other fill its
 * fields, and any value that fails keeps its default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdRatioResponse
{
	private int _interstitialTime;
	private int _interstitialCount;
	private int _tapjoy = 1;
	private int _adfurikun = 1;
	/// <summary>
	/// One entry per network, in the same order as AD_NAMES and the ID_ constants (0, 1, 2);
	/// Version, RatioBefore and RatioAfter take one of those IDs.
	/// </summary>
	private NewAdratio[] adratios = new [] {
		new NewAdratio(), new NewAdratio(), new NewAdratio ()
	};

	public static readonly int ID_TAPJOY = 0;
	public static readonly int ID_ADFURIKUN = ID_TAPJOY + 1;
	public static readonly int ID_ADCOLONY = ID_ADFURIKUN + 1;

	public static readonly string KEY_TAPJOY = "Tapjoy";
	public static readonly string KEY_ADFURIKUN = "Adfurikun";
	public static readonly string KEY_ADCOLONY = "AdColony";
	public static readonly string[] AD_NAMES = new [] {
		KEY_TAPJOY,
		KEY_ADFURIKUN,
		KEY_ADCOLONY
	};

	public int Tapjoy { get { return _tapjoy; } }

	public int AdFurikun { get { return _adfurikun; } }

	public int InterstitialTime { get { return _interstitialTime; } }

	public int InterstitialCount { get { return _interstitialCount; } }

	public int Version(int i) { return adratios[i].version; }

	public int RatioAfter(int i) { return adratios[i].ratioAfter; }

	public int RatioBefore(int i) { return adratios[i].ratioBefore; }

	private AdRatioResponse() {
	}

	public static AdRatioResponse Parse(string json_str)
	{
		Debug.Log("json_str str: " + json_str.ToString());

		AdRatioResponse ret = new AdRatioResponse();
		try {
			// Each value is cast to string before int.Parse, so numbers must arrive as JSON
			// strings. A missing key or any other type throws and is logged; fields already set
			// keep their parsed values and the rest keep their defaults.
			Dictionary<string, System.Object> json = (Dictionary<string, System.Object>)MiniJSON.Json.Deserialize(json_str);
			Dictionary<string, System.Object> movieAd = (Dictionary<string, System.Object>)json["MovieAd"];
			ret._tapjoy = int.Parse((string)movieAd["Tapjoy"]);
			ret._adfurikun = int.Parse((string)movieAd["Adfurikun"]);
			Dictionary<string, System.Object> interstitial = (Dictionary<string, System.Object>)json["Interstitial"];
			ret._interstitialTime = int.Parse((string)interstitial["Time"]);
			ret._interstitialCount = int.Parse((string)interstitial["Count"]);
		} catch (System.Exception e) {
			Debug.LogException(e);
		}

		try {
			Dictionary<string, System.Object> json = (Dictionary<string, System.Object>)MiniJSON.Json.Deserialize(json_str);
			if (json.ContainsKey("NewMovieAd")) {
				Dictionary<string, System.Object> newMovieAd = (Dictionary<string, System.Object>)json["NewMovieAd"];
				for (int i = 0; i < AD_NAMES.Length; ++i) {
					var adname = AD_NAMES[i];
					if (!newMovieAd.ContainsKey(adname)) {
						continue;
					}
					Dictionary<string, System.Object> adratio = (Dictionary<string, System.Object>)newMovieAd[adname];
					// An exception on one network ends the loop. With all three entries and a bad
					// Adfurikun "ratioAfter", Tapjoy keeps its parsed values, Adfurikun keeps the
					// version already written, and AdColony stays at version 0, before 0, after 1.
					ret.adratios[i].version = int.Parse((string)adratio["version"]);
					ret.adratios[i].ratioAfter = int.Parse((string)adratio["ratioAfter"]);
					ret.adratios[i].ratioBefore = int.Parse((string)adratio["ratioBefore"]);
					Debug.Log(adname + string.Format(
						" - ver: {0} / after: {1} / before: {2}",
						ret.adratios[i].version,
						ret.adratios[i].ratioAfter,
						ret.adratios[i].ratioBefore));
				}
			}
		} catch (System.Exception e) {
			Debug.LogException(e);
		}

		return ret;
	}

	private class NewAdratio
	{
		public int version = 0;
		public int ratioBefore = 0;
		public int ratioAfter = 1;
	}
}

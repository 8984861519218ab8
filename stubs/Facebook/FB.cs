// Stands in for the Facebook SDK's FB class: signed out until the game logs in; with no Graph server, every API call fails as offline.
using System.Collections.Generic;
using UnityEngine;

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isGameShown);
public delegate void FacebookDelegate(FBResult result);

public static class FB
{
	public static string AppId { get { return "YOUR_FACEBOOK_APP_ID"; } }
	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		IsInitialized = true;
		Debug.Log("FB: initialized");
		if (onInitComplete != null) onInitComplete();
	}

	/// <summary>
	/// Login succeeds at once with no dialog, a fixed user id and an empty result, unlike the
	/// Facebook SDK, which asks the user and can report an error or a cancel.
	/// </summary>
	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		IsLoggedIn = true;
		UserId = "me";
		Debug.Log("FB: logged in, scope " + scope);
		if (callback != null) callback(new FBResult(null, null));
	}

	public static void Logout()
	{
		IsLoggedIn = false;
		UserId = null;
		Debug.Log("FB: logged out");
	}

	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		Debug.Log("FB: " + method + " " + query + " failed: offline");
		if (callback != null) callback(new FBResult(null, "offline"));
	}

	public static class AppEvents
	{
		public static void LogEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			Debug.Log("FB: event " + logEvent + (valueToSum.HasValue ? " " + valueToSum : "") + Format(parameters));
		}

		public static void LogPurchase(float logPurchase, string currency = "USD", Dictionary<string, object> parameters = null)
		{
			Debug.Log("FB: purchase " + logPurchase + " " + currency + Format(parameters));
		}

		static string Format(Dictionary<string, object> parameters)
		{
			string s = "";
			if (parameters != null) foreach (var p in parameters) s += " " + p.Key + "=" + p.Value;
			return s;
		}
	}
}

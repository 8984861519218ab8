// Stands in for the AdColony plugin: every configured zone has a video ready, and a shown video is watched to the end.
using System.Collections.Generic;
using UnityEngine;

public static class AdColony
{
	public delegate void VideoStartedDelegate();
	public delegate void VideoFinishedDelegate(bool adWasShown);
	public delegate void AdAvailabilityChangeDelegate(bool available, string zoneId);

	public static VideoStartedDelegate OnVideoStarted;
	public static VideoFinishedDelegate OnVideoFinished;
	public static AdAvailabilityChangeDelegate OnAdAvailabilityChange;
	static HashSet<string> zones = new HashSet<string>();

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
		Debug.Log("AdColony: configured " + appId + " " + appVersion);
		foreach (string zoneId in zoneIds) {
			zones.Add(zoneId);
			if (OnAdAvailabilityChange != null) OnAdAvailabilityChange(true, zoneId);
		}
	}

	public static bool IsV4VCAvailable(string zoneId)
	{
		return zones.Contains(zoneId);
	}

	public static bool IsVideoAvailable(string zoneId)
	{
		return zones.Contains(zoneId);
	}

	public static string StatusForZone(string zoneId)
	{
		return zones.Contains(zoneId) ? "active" : "unknown";
	}

	/// <summary>
	/// Nothing plays in this stub, and popupResult is not used: the started and finished handlers
	/// run before it returns, whereas AdColony plays the video and reports its end later.
	/// </summary>
	public static bool ShowV4VC(bool popupResult, string zoneId)
	{
		if (!zones.Contains(zoneId)) return false;
		Debug.Log("AdColony: video " + zoneId + " watched");
		if (OnVideoStarted != null) OnVideoStarted();
		if (OnVideoFinished != null) OnVideoFinished(true);
		return true;
	}
}

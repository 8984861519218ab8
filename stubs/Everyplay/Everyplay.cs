// Stands in for the Everyplay SDK: ready to record at once; recording and sharing are printed.
using UnityEngine;

public static class Everyplay
{
	public delegate void ReadyForRecordingDelegate(bool enabled);
	static bool recording;

	// Readiness is told to each handler as it subscribes; nothing is kept to remove.
	public static event ReadyForRecordingDelegate ReadyForRecording
	{
		add { value(true); }
		remove { }
	}

	public static bool IsSupported()
	{
		return true;
	}

	public static bool IsRecordingSupported()
	{
		return true;
	}

	public static bool IsRecording()
	{
		return recording;
	}

	public static void StartRecording()
	{
		recording = true;
		Debug.Log("Everyplay: recording");
	}

	public static void StopRecording()
	{
		recording = false;
		Debug.Log("Everyplay: recording stopped");
	}

	public static void SetMetadata(string key, object val)
	{
		Debug.Log("Everyplay: " + key + "=" + val);
	}

	public static void ShowSharingModal()
	{
		Debug.Log("Everyplay: share the recording");
	}
}

// Stands in for the EncryptedPlayerPrefs helper script: keeps the values in PlayerPrefs, unencrypted, under the keys given.
using UnityEngine;

public static class EncryptedPlayerPrefs
{
	// The callers' encryption keys; nothing is encrypted here, so they are not read.
	public static string[] keys;

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	public static string GetString(string key)
	{
		return PlayerPrefs.GetString(key);
	}

	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}
}

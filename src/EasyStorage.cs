/*
 * Stores a language string and two integer flags in Unity PlayerPrefs under fixed keys, flushing
 * to disk after every write.
 */
using UnityEngine;

public class EasyStorage {
	static readonly string LANGUAGE = "language";
	static readonly string GPG_SIGN_IN = "gpg_sign_in";
	static readonly string FIRST_GPG_SIGN_IN_CHECK = "first_gpg_sign_in_check";

	/// <summary>
	/// Deletes all three keys and flushes, so later loads fall back to null or 0.
	/// </summary>
	public static void Reset ()
	{
		PlayerPrefs.DeleteKey (LANGUAGE);
		PlayerPrefs.DeleteKey (GPG_SIGN_IN);
		PlayerPrefs.DeleteKey (FIRST_GPG_SIGN_IN_CHECK);

		PlayerPrefs.Save ();
	}

	public static void SaveLanguage (string str) 
	{
		Save (LANGUAGE, str);
	}

	public static string LoadLanguage ()
	{
		return Load (LANGUAGE);
	}

	public static void SaveGPGSignIn (int i) 
	{
		Save (GPG_SIGN_IN, i);
	}

	public static int LoadGPGSignIn ()
	{
		// Returns 0 when the key was never saved or after Reset.
		return Load (GPG_SIGN_IN, 0);
	}

	public static void SaveFirstGpgSignInCheck (int i) 
	{
		Save (FIRST_GPG_SIGN_IN_CHECK, i);
	}

	public static int LoadFirstGpgSignInCheck ()
	{
		return Load (FIRST_GPG_SIGN_IN_CHECK, 0);
	}

	static void Save (string key, string str)
	{
		PlayerPrefs.SetString(key, str);
		// Flushes right away rather than waiting for PlayerPrefs' own save.
		PlayerPrefs.Save ();
	}

	static string Load (string key)
	{
		// A missing key yields null rather than an empty string.
		return PlayerPrefs.GetString (key, null);
	}

	static void Save (string key, int i)
	{
		PlayerPrefs.SetInt(key, i);
		PlayerPrefs.Save ();
	}

	static int Load (string key, int defValue)
	{
		return PlayerPrefs.GetInt(key, defValue);
	}
}

using UnityEngine;
using System;
using System.Collections;
using System.Reflection;

/// <summary>
/// ゲームサービス連携 (Social): sign-in, leaderboard and achievements. The saved sign-in flag
/// (EasyStorage.GPGSignIn) decides whether the game signs in by itself at the next start.
/// </summary>
public static class GameCenter
{
	// 起動時の有効化: Social is the game service here, so there is nothing to switch.
	public static void Activate()
	{
		Debug.Log("GameCenter: game service active");
	}

	public static bool IsSignIn()
	{
		return Social.localUser.authenticated;
	}

	/// <summary>
	/// サインイン: onSignedIn runs only when the sign-in succeeds.
	/// </summary>
	public static void GameSignIn(GenURL genURL, Action onSignedIn)
	{
		Social.localUser.Authenticate((bool success) => {
			Debug.Log("GameCenter sign-in: " + success);
			EasyStorage.SaveGPGSignIn(success ? 1 : 0);
			if (success && onSignedIn != null) {
				onSignedIn();
			}
		});
	}

	public static void ShowLeaderBoard()
	{
		Social.ShowLeaderboardUI();
	}

	public static void ShowAchievementsUI()
	{
		Social.ShowAchievementsUI();
	}

	/// <summary>
	/// 解禁済みオートマタの実績を送る: character id N reports GPGSIds.achievement_characterNNNN_unlocked,
	/// one a frame; characters with no achievement are skipped.
	/// </summary>
	public static IEnumerator UnlockCheck(Character[] characters, Storage storage, GameManager gameManager)
	{
		for (int i = 0; i < characters.Length && IsSignIn(); i++) {
			if (storage.LoadUnlockCharaList(i) == Define.AUTOMATA_UNLOCK_CLOSE) {
				continue;
			}
			FieldInfo field = typeof(GPGSIds).GetField(string.Format("achievement_character{0:0000}_unlocked", characters[i].id));
			if (field == null) {
				continue;
			}
			string id = (string)field.GetValue(null);
			Social.ReportProgress(id, 100.0, (bool success) => {
				if (!success) Debug.Log("GameCenter achievement not reported: " + id);
			});
			yield return null;
		}
	}

	/// <summary>
	/// 復帰時: a sign-out made in the platform's UI while paused clears the saved sign-in flag.
	/// </summary>
	public static IEnumerator OnResume()
	{
		yield return null;
		if (EasyStorage.LoadGPGSignIn() != 0 && !IsSignIn()) {
			EasyStorage.SaveGPGSignIn(0);
		}
	}
}

// Stands in for UnityEngine.Social: the platform game service. Signed out until authenticated (which fails offline);
// scores, achievements and the service's screens are printed.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		public static ILocalUser localUser { get; private set; } = new LocalUser();

		internal static void Reset()
		{
			localUser = new LocalUser();
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Console.Out.WriteLine("Social.ReportScore " + board + " " + score);
			// The callback gets the sign-in state, while Unity's reports whether the report
			// reached the service; nothing is sent here.
			if (callback != null) callback(localUser.authenticated);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Console.Out.WriteLine("Social.ReportProgress " + achievementID + " " + progress);
			if (callback != null) callback(localUser.authenticated);
		}

		public static void ShowLeaderboardUI()
		{
			Console.Out.WriteLine("Social.ShowLeaderboardUI");
		}

		public static void ShowAchievementsUI()
		{
			Console.Out.WriteLine("Social.ShowAchievementsUI");
		}

		class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = Application.internetReachability != NetworkReachability.NotReachable;
				Console.Out.WriteLine("Social.Authenticate " + (authenticated ? "signed in" : "failed"));
				if (callback != null) callback(authenticated);
			}
		}
	}
}

// Stands in for UnityEngine.Application: platform, data folder, network, language, URLs, quit and scene loads.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		// The folder named by GAME_DATA_DIR, read on each use; by default one under the home directory.
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static NetworkReachability internetReachability
		{
			get { return Environment.GetEnvironmentVariable("OFFLINE") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				string s = Environment.GetEnvironmentVariable("SYSTEM_LANGUAGE");
				return string.IsNullOrEmpty(s) ? SystemLanguage.English : Enum.TryParse(s, true, out SystemLanguage l) ? l : SystemLanguage.Unknown;
			}
		}

		public static int targetFrameRate { get; set; } = -1;

		public static void OpenURL(string url)
		{
			Console.Out.WriteLine("OpenURL " + url);
		}

		// The run ends at the end of the frame.
		public static void Quit()
		{
			Player.quit = true;
		}

		// The named scene replaces this one at the end of the frame.
		public static void LoadLevel(string name)
		{
			Player.nextScene = name;
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum SystemLanguage
	{
		Chinese, ChineseSimplified, ChineseTraditional, English, French, German, Japanese, Korean, Portuguese, Russian, Spanish, Thai, Unknown
	}
}

using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// Engine state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	// Each test gets a new, empty data folder and its own capture of what the program prints.
	public abstract class Fresh : IDisposable
	{
		readonly TextWriter console = Console.Out;
		readonly string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		protected readonly StringWriter output = new StringWriter();

		protected Fresh()
		{
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
			Restart();
			Console.SetOut(output);
		}

		// What a new run of the program starts from: PlayerPrefs read again from the data folder.
		protected static void Restart()
		{
			typeof(PlayerPrefs).GetMethod("Reload", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
		}

		protected static void LoadLocalization(string language)
		{
			Localization.LoadCSV(Resources.Load("Localization") as TextAsset, false);
			Localization.language = language;
		}

		// Runs player commands and gives what they printed.
		protected string Run(params string[] commands)
		{
			output.GetStringBuilder().Clear();
			foreach (string c in commands) Player.Command(c);
			return output.ToString();
		}

		public void Dispose()
		{
			Console.SetOut(console);
			if (Directory.Exists(dir)) Directory.Delete(dir, true);
		}
	}
}

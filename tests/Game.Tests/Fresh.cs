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
		static readonly FieldInfo sequence = typeof(GameManager).GetField("sequence", BindingFlags.NonPublic | BindingFlags.Instance);
		// The game of the last StartGame.
		protected GameManager game;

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

		// The save as the next run reads it.
		protected static Storage Saved()
		{
			Restart();
			var s = new Storage();
			s.MasterLoad();
			return s;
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

		// Starts the game in that system language against the game server at that URL (by default the stand-in, started
		// once: its state follows GAME_DATA_DIR) and taps the intro away; the game is then on its way to the title.
		protected string StartGame(string language = "English", string server = null)
		{
			Environment.SetEnvironmentVariable("GAME_SERVER", server ?? GameServer.Server.Start());
			Environment.SetEnvironmentVariable("SYSTEM_LANGUAGE", language);
			// NGUI's text table is static: a new run starts without it
			Localization.dictionary = null;
			Localization.localizationHasBeenSet = false;
			Player.Load("GameManager");
			game = GameObject.Find("GameManager").GetComponent<GameManager>();
			return RunUntil("INIT_SDK") + Run("tap tapIntroduction");
		}

		// Runs frames until the game's sequence is the one named, the run ends or that many seconds pass; gives what they printed.
		protected string RunUntil(string name, double seconds = 10)
		{
			output.GetStringBuilder().Clear();
			for (int i = 0; i < seconds * 60 && !Player.Quitting && sequence.GetValue(game).ToString() != name; i++) Player.Frame();
			return output.ToString();
		}

		public void Dispose()
		{
			Console.SetOut(console);
			if (Directory.Exists(dir)) Directory.Delete(dir, true);
		}
	}
}

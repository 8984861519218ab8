using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using GameServer;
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
		const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
		static readonly FieldInfo sequence = typeof(GameManager).GetField("sequence", Private);
		static readonly MethodInfo reload = typeof(PlayerPrefs).GetMethod("Reload", BindingFlags.NonPublic | BindingFlags.Static);
		static readonly IDictionary resources = (IDictionary)typeof(Resources).GetField("cache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		readonly Dictionary<string, TextAsset> tables = new Dictionary<string, TextAsset>();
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
			reload.Invoke(null, null);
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

		// Tables as the scenes of Load read them, with rows to skip: a stage row above the unlocked version between two rows of
		// its map, and a character row with a negative id.
		protected void WithSkippedRows()
		{
			void Copy(string path, int row, Func<string, string> change)
			{
				var lines = ((TextAsset)Resources.Load(path)).text.Split('\n').ToList();
				lines.Insert(row, change(lines[row]));
				tables[path] = new TextAsset(string.Join("\n", lines));
			}
			Copy("CSV/stage", 2, row => "0,1," + row.Substring(4));
			Copy("CSV/character", 1, row => "-1," + row.Substring(2));
		}

		// Loads a scene that reads this test's changed tables.
		protected void Load(string scene)
		{
			Player.Load(scene);
			foreach (var table in tables) resources[table.Key] = table.Value;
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
			Load("GameManager");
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

		// Starts the game and runs it to the title; gives what was printed.
		protected string ToTitle(double seconds = 10, string language = "English")
		{
			return StartGame(language) + RunUntil("TITLE", seconds);
		}

		// Runs a coroutine through at once.
		protected static void Finish(IEnumerator routine)
		{
			while (routine.MoveNext()) { }
		}

		// GameManager's private fields and methods, on the game of the last StartGame.
		protected object Get(string field)
		{
			return typeof(GameManager).GetField(field, Private).GetValue(game);
		}

		protected void Set(string field, object value)
		{
			typeof(GameManager).GetField(field, Private).SetValue(game, value);
		}

		protected object Call(string method, params object[] args)
		{
			return typeof(GameManager).GetMethod(method, Private).Invoke(game, args);
		}

		// Clears that many work stages with three stars through the debug screen.
		protected void ClearStages(int count)
		{
			Player.Load("DebugScene");
			Run("wait 1");
			for (int i = 0; i < count; i++) Run("gui Clear Work ★★★", "frames 2");
		}

		// Changes the server's state file as an operator would.
		protected static void Operate(Action<JsonObject> change)
		{
			JsonObject s = State.Load();
			change(s);
			State.Save(s);
		}

		// A user the server knows with that orichalcum and support, stored on this device as after an earlier start.
		protected static void Registered(int orichalcum = 0, int support = 0, int localOrichalcum = 0)
		{
			Operate(s => s["users"]["CODE"] = new JsonObject { ["deviceName"] = "DEVICE", ["secretKey"] = "KEY", ["orichalcum"] = orichalcum, ["support"] = support });
			var st = new Storage();
			st.MasterLoad();
			st.SaveUserID("DEVICE");
			st.SaveAccessCode("CODE");
			st.SaveSecretKey("KEY");
			st.SaveLocalOrichalcum(localOrichalcum);
			st.MasterSave();
		}

		// The orichalcum the server holds for the one user it knows.
		protected static int ServerOrichalcum()
		{
			return (int)State.Load()["users"].AsObject().Single().Value["orichalcum"];
		}

		public void Dispose()
		{
			Console.SetOut(console);
			if (Directory.Exists(dir)) Directory.Delete(dir, true);
		}
	}
}

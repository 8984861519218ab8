using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Consts;
using Xunit;

namespace Game.Tests
{
	// Work-mode play: stage select, stage info, mining, clear or fail, result, pause, and the rules under them.
	public class PlayTests : Fresh
	{
		static readonly string[] Info = { "press TITLE TITLE_GAMEPLAY", "wait 2", "press MISSION_WORK MISSION_WORK_SELECT", "wait 2" };
		static readonly string[] Play = { "press MISSION_INFORMATION MISSION_PLAY", "wait 4" };
		static readonly string[] GateDialog = { "press TITLE TITLE_GAMEPLAY", "wait 2", "press MISSION_SELECT PAGE_NEXT", "wait 1", "press MISSION_WORK MISSION_GATE", "wait 1", "show" };
		const string Gate = "messageLabel: Earn {0} more stars on map 1 to open the next map.\\n\\n\\nStars: {1} / 15";
		const string NotReached = "messageLabel: Clear every stage of map 1 first.";

		// Runs commands given singly or in groups.
		string Do(params object[] commands)
		{
			return Run(commands.SelectMany(c => c as string[] ?? new[] { (string)c }).ToArray());
		}

		static string[] Digs(string tap, int n)
		{
			return Enumerable.Repeat(new[] { "tap " + tap, "wait 0.2" }, n).SelectMany(c => c).ToArray();
		}

		// The save as earlier plays left it: the tutorial option, rubies, and stage i (from 0) cleared with that score.
		static void Seed(bool skipTutorial, int rubies, params (int stage, long score)[] clears)
		{
			var s = new Storage();
			s.MasterLoad();
			var m = new StorageMission();
			m.MasterLoad();
			s.SaveTutorial(skipTutorial);
			s.SaveGem(RockType.RUBY, rubies);
			foreach (var (i, score) in clears) {
				m.SaveScoreN(i, score, MaxScore(i));
				s.SaveMission(i, true, false);
			}
			s.MasterSave();
		}

		static int MaxScore(int stage)
		{
			using (var csv = new CSVLoader("CSV/stage")) return Convert.ToInt32(csv.convert()[stage]["maxscore"]);
		}

		// What `show` printed for the objects whose path ends so, in screen order.
		static string[] Shown(string screen, string path)
		{
			return Regex.Matches(screen, "/" + Regex.Escape(path) + ": (.*)").Select(m => m.Groups[1].Value).ToArray();
		}

		static string Label(string screen, LabelCategory c)
		{
			return Shown(screen, "gameLabels[" + (int)c + "]")[0];
		}

		// Breaks and depth.
		static (string, string) Dug(string screen)
		{
			return (Label(screen, LabelCategory.GAME_COUNTER), Label(screen, LabelCategory.GAME_METER));
		}

		// A number drawn in digit sprites.
		static string Number(string screen, string path)
		{
			return string.Concat(Shown(screen, path + "/Num").Select(v => v.Trim('[', ']').Substring(4)));
		}

		static string Number(string screen, NumCategory c)
		{
			return Number(screen, "numsViews[" + (int)c + "]");
		}

		[Fact]
		public void TheStagePagesMoveAndAMapNotReachedAsksForTheStagesBeforeItThoughItsStarsAreMet()
		{
			// five gold stages: map 1's 15 stars, but not its ten stages
			Seed(true, 0, Enumerable.Range(0, 5).Select(i => (i, (long)MaxScore(i))).ToArray());
			ToTitle();
			string s = Do("press TITLE TITLE_GAMEPLAY", "wait 2", "show", "state");
			Assert.EndsWith("sequence STAGEWAIT\n", s);
			Assert.Contains("[btn MISSION_WORK MISSION_WORK_SELECT]", s);
			s = Do("press MISSION_SELECT PAGE_NEXT", "wait 1", "show");
			Assert.Contains("[btn MISSION_WORK MISSION_GATE]", s);
			Assert.Equal(new[] { "[pagelight]", "[pagelight-on]" }, Shown(s, "PageLight"));
			Assert.Contains(NotReached, Do("press MISSION_WORK MISSION_GATE", "wait 1", "show"));
			s = Do("click MessageDialog.OnCloseHandler", "press MISSION_SELECT PAGE_PREV", "wait 1", "show", "state");
			Assert.Contains("[btn MISSION_WORK MISSION_WORK_SELECT]", s);
			Assert.Equal(new[] { "[pagelight-on]", "[pagelight]" }, Shown(s, "PageLight"));
			Assert.EndsWith("sequence STAGEWAIT\n", s);
		}

		// Stage info, the first-play tutorial, digging, the clear and its result, then a new run on the same save.
		[Fact]
		public void TheFirstMissionIsTaughtClearedAndKeptAcrossARestart()
		{
			Seed(false, 5);
			ToTitle();
			string s = Do(Info, "show");
			Assert.Equal(new[] { "Break 20 xells" }, Shown(s, "managePopups[8]/explains[0]"));
			Assert.Equal("1", Number(s, NumCategory.MISSION_INFO_NUMBER));
			Assert.EndsWith("sequence STAGEWAIT\n", Do("press MISSION_INFORMATION CANCEL_SQUARE", "wait 2", "state"));

			s = Do(Info.Skip(2).ToArray(), Play, "show", "state");
			Assert.EndsWith("sequence TUTORIALWAIT\n", s);
			// analytics count stages from 1, as the screen does
			Assert.Contains("FB: event GameMode-Work SubEvent=Play Param1=1\n", s);
			Assert.Contains("announce/explain: Tap the right side to dig.", s);
			s = Do("tap tapRight", "wait 1.5", "show");
			Assert.Contains("announce/explain: Tap the left side to dig.", s);
			Assert.Equal(("1", "1.5m"), Dug(s));
			// the next page takes no digs
			s = Do("tap tapLeft", "wait 1.5", "tap tapRight", "wait 0.5", "show");
			Assert.Contains("announce/explain: Fill the mission gauge to clear.", s);
			Assert.Equal(("2", "3.0m"), Dug(s));
			Assert.Contains("announce/explain: Tap NEXT to go on.", Do("tap tapTutorial", "wait 1.5", "show"));
			Assert.EndsWith("sequence WAIT\n", Do("tap tapTutorial", "wait 0.5", "state"));

			// the fourth row holds stage 1's fixed ruby on the left (rockfix.csv)
			s = Do("tap tapRight", "wait 0.2", "tap tapLeft", "wait 0.2", "show");
			Assert.Contains("UpMessageGem: +1 Ruby", s);
			Assert.Equal(("4", "6.0m"), Dug(s));
			s = Do(Digs("tapRight", 16), "wait 7", "show", "state");
			Assert.EndsWith("sequence GAMERESULTWAIT\n", s);
			Assert.Equal(new[] { "[GAMEINFO-RATE-01-GOLD]" }, Shown(s, "scoreboards[0]/rateIcon"));
			Assert.Contains("[btn RESULT GAME_NEXTLV]", s);
			var m = new StorageMission();
			m.MasterLoad();
			long score = m.LoadScoreN(0);
			Assert.True(score >= MaxScore(0));
			Assert.Equal(1, m.LoadRate(0));
			Assert.Equal(score.ToString(), Number(s, "scoreboards[0]/numViews[6]"));
			int found = int.Parse(Number(s, "scoreboards[0]/numViews[0]"));
			Assert.True(found > 0);
			string rubies = (5 + found).ToString();
			Assert.Equal(rubies, Label(s, LabelCategory.GEM_RUBY));
			Assert.EndsWith("sequence TITLE\n", Do("press RESULT GAME_TITLE", "wait 3", "state"));

			ToTitle();
			s = Do("show");
			Assert.Equal(rubies, Label(s, LabelCategory.GEM_RUBY));
			Assert.Equal(score.ToString(), Number(s, NumCategory.INFO_HIGHSCORE));
			s = Do(Info, "show");
			Assert.Equal(new[] { "Reach depth level 5" }, Shown(s, "managePopups[8]/explains[0]"));
			Assert.Equal("2", Number(s, NumCategory.MISSION_INFO_NUMBER));
			s = Do("press MISSION_INFORMATION CANCEL_SQUARE", "wait 2", GateDialog.Skip(2).ToArray());
			Assert.Contains(NotReached, s);
		}

		// Stage 4 holds a special rock (rockfix.csv): breaking it fills the burst meter, and the burst tap breaks ten rows.
		[Fact]
		public void AFullBurstMeterAndTheBurstTapBreakManyRowsAtOnce()
		{
			Seed(false, 0, (0, MaxScore(0)), (1, MaxScore(1)), (2, MaxScore(2)));
			ToTitle();
			string s = Do(Info, Play, Digs("tapRight", 10), "show");
			Assert.Equal("4", Number(s, NumCategory.MISSION_INFO_NUMBER));
			Assert.Equal(("10", "15.0m"), Dug(s));
			Assert.Equal(new[] { "[burst_full]" }, Shown(s, "burst"));
			Assert.Equal(new[] { "[burst_charge]" }, Shown(Do("tap tapBurst", "frames 20", "show"), "burst"));
			s = Do("wait 1.5", "show", "state");
			Assert.EndsWith("sequence WAIT\n", s);
			Assert.True(int.Parse(Label(s, LabelCategory.GAME_COUNTER)) >= 20);
			Assert.Equal("30.0m", Label(s, LabelCategory.GAME_METER));
		}

		[Fact]
		public void AShortedPlayCanBeRetriedAndLeavingFromPauseAsksFirstAndLosesTheGems()
		{
			Seed(true, 0);
			ToTitle();
			Do(Info, Play);
			Assert.Contains("message: [MESSAGE-SHORTED]", Do("wait 31", "show"));
			string s = Do("wait 4", "show", "state");
			Assert.EndsWith("sequence GAMERESULTWAIT\n", s);
			Assert.Contains("[btn RESULT GAME_CONTINUE]", s);
			Assert.Empty(Shown(s, "scoreboards[0]/rateIcon"));
			var saved = new Storage();
			saved.MasterLoad();
			Assert.False(saved.LoadMissionIsAchieved(0));

			Assert.EndsWith("sequence WAIT\n", Do("press RESULT GAME_RETRY", "wait 4", "state"));
			s = Do(Digs("tapRight", 3), Digs("tapLeft", 1), "show");
			Assert.Equal("1", Number(s, NumCategory.MISSION_INFO_NUMBER));
			Assert.Equal(("4", "6.0m"), Dug(s));
			Assert.Contains("UpMessageGem: +1 Ruby", s);

			Assert.EndsWith("sequence PAUSEMENU\n", Do("press GAME GAME_PAUSE", "wait 1.5", "state"));
			Assert.EndsWith("sequence WAIT\n", Do("press PAUSE GAME_PLAY", "wait 1.5", "state"));
			s = Do("press GAME GAME_PAUSE", "wait 1.5", "press PAUSE GAME_TITLE", "wait 1", "show", "state");
			Assert.Contains("messageLabel: " + Utility.LocalizeText("DIALOG-WORK-EXIT"), s);
			Assert.EndsWith("sequence PAUSEMENU\n", s);
			Assert.EndsWith("sequence PAUSEMENU\n", Do("click MessageDialog.OnNoHandler", "wait 1", "state"));
			s = Do("press PAUSE GAME_TITLE", "wait 1", "click MessageDialog.OnYesHandler", "wait 5", "show", "state");
			Assert.EndsWith("sequence TITLE\n", s);
			Assert.Equal("0", Label(s, LabelCategory.GEM_RUBY));
		}

		// NewRock: the categories come with the weights of the depth level's Incidence row; a stage draws only its own types.
		[Fact]
		public void RockCategoriesFollowTheIncidenceOfTheDepthLevel()
		{
			ToTitle();
			string Of(object rock, string field) => rock.GetType().GetField(field).GetValue(rock).ToString();
			List<object> Rocks(int stage, int lv)
			{
				Set("missionNo", stage - 1);
				// before the first fixed rock of rockfix.csv
				Set("rockCounter", 0);
				return Enumerable.Range(0, 3000).Select(i => Call("NewRock", i % 2, lv)).ToList();
			}
			// incidence.csv rows 1 and 20, in percent; stage 20 draws every category
			string[] names = { "DEATH", "UNIQUE", "OTHER", "JEWEL" };
			foreach (var (lv, weights) in new[] { (1, new[] { 2, 2, 2, 12 }), (20, new[] { 12, 8, 8, 17 }) }) {
				List<object> rocks = Rocks(20, lv);
				for (int k = 0; k < names.Length; k++)
					Assert.InRange(rocks.Count(r => Of(r, "category") == names[k]) * 100.0 / rocks.Count, weights[k] - 2.5, weights[k] + 2.5);
			}
			// stage 1 has plain rock and rubies only
			List<object> first = Rocks(1, 20);
			Assert.All(first, r => Assert.Contains(Of(r, "category"), new[] { "PLAIN", "JEWEL" }));
			Assert.All(first.Where(r => Of(r, "category") == "JEWEL"), r => Assert.Equal("RUBY", Of(r, "type")));
		}

		// A stage counts 3 stars from its maxscore, 2 from half of it, 1 below; map 1, reached once map 0's ten stages are
		// cleared, opens at gates[1] = 15 stars of map 0, and that is saved.
		[Fact]
		public void StarsFollowTheMissionThresholdsAndOpenTheReachedNextMapAtTheGateValue()
		{
			Seed(true, 0, (0, MaxScore(0)), (1, MaxScore(1) / 2), (2, MaxScore(2) / 2 - 1), (3, MaxScore(3) / 2), (4, 1), (5, 1), (6, 1), (7, 1), (8, 1), (9, 1));
			ToTitle();
			Assert.Contains(string.Format(Gate, 1, 14), Do(GateDialog));

			Seed(true, 0, (1, MaxScore(1)));
			ToTitle();
			string s = Do("press TITLE TITLE_GAMEPLAY", "wait 2", "press MISSION_SELECT PAGE_NEXT", "wait 1", "show");
			Assert.Contains("[btn MISSION_WORK MISSION_WORK_SELECT]", s);
			s = Do("press MISSION_WORK MISSION_WORK_SELECT", "wait 2", "show", "state");
			Assert.EndsWith("sequence STAGEINFOWAIT\n", s);
			Assert.Equal("11", Number(s, NumCategory.MISSION_INFO_NUMBER));
			Restart();
			var saved = new Storage();
			saved.MasterLoad();
			Assert.True(saved.LoadUnlockGate(1));
		}

		// Power 15 (level 5 bought) breaks a hardness-3 xell in 2 taps, not 3; alchemy 15 gives 1.5 gems a gem xell, so the
		// fourth break (stage 1's fixed ruby) gives 2.
		[Fact]
		public void BoughtPowerBreaksHardXellsInFewerTapsAndBoughtAlchemyYieldsMoreGems()
		{
			Seed(true, 0);
			var s = new Storage();
			s.MasterLoad();
			s.SavePowerUpKit(PowerUpType.POWER, 4);
			s.SavePowerUpKit(PowerUpType.ALCHEMY, 4);
			ToTitle();
			Do(Info, Play);
			var cells = (Array)Get("rockCells");
			object hard = cells.GetValue(1, Define.ROCK_MAX_Y_OFFSET);
			hard.GetType().GetField("life").SetValue(hard, 3);
			cells.SetValue(hard, 1, Define.ROCK_MAX_Y_OFFSET);
			Assert.Equal(("0", "0.0m"), Dug(Do(Digs("tapRight", 1), "show")));
			Assert.Equal(("1", "1.5m"), Dug(Do(Digs("tapRight", 1), "show")));
			string s4 = Do(Digs("tapLeft", 1), Digs("tapRight", 1), Digs("tapLeft", 1), "show");
			Assert.Equal(("4", "6.0m"), Dug(s4));
			Assert.Contains("UpMessageGem: +2 Ruby", s4);
		}

		// OnRelease: once the battery is out, a tap made while the automaton digs is not queued; the play then ends shorted.
		[Fact]
		public void ATapIsRefusedOnceTheBatteryIsOut()
		{
			Seed(true, 0);
			ToTitle();
			Do(Info, Play, Digs("tapRight", 2));
			var taps = (IList)Get("tapstack");
			Do("tap tapRight", "frames 1", "tap tapLeft");
			Assert.Single(taps);
			Set("batteryCount", 0);
			Do("frames 1", "tap tapLeft");
			Assert.Single(taps);
			string s = Do("wait 1", "show");
			Assert.Contains("message: [MESSAGE-SHORTED]", s);
			Assert.Equal("3", Label(s, LabelCategory.GAME_COUNTER));
		}
	}
}

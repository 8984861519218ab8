/*
 * Plays endless and challenge modes, continues, presents and title bonuses through scripted
 * commands, and checks the screens, the save and the server's state. Seed writes a server user and
 * a save with stages cleared before the game starts. SavedNow, Missions and Item read the save as
 * it stands, without the reload from the data folder that Saved does. The server's orichalcum is
 * changed and read through its state file, so a test can spend it without the game's knowledge.
 * Gems lists the four gem types in the order the present's gem array uses, with orichalcum last.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Consts;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Endless and challenge modes, the continue after a failed play, presents and bonuses.
	public class ModeTests : Fresh
	{
		static readonly RockType[] Gems = { RockType.RUBY, RockType.EMERALD, RockType.SAPPHIRE, RockType.ORICHALCUM };

		// A user the server knows with that orichalcum, and that many stages cleared (silver) as the debug screen leaves them:
		// tutorials seen (stage tutorials off), and unless asked, the install and gold-rate bonuses taken.
		static void Seed(int cleared, GameMode mode = GameMode.NORMAL, int orichalcum = 0, int lv = 0, bool bonuses = true)
		{
			// The server user and the device's credentials come first, so the storage read next
			// already holds them.
			Registered(orichalcum);
			Storage s = SavedNow();
			var m = new StorageMission();
			m.MasterLoad();
			for (int i = 0; i < cleared; i++) {
				s.SaveMission(i, true, false);
				m.SaveScoreN(i, 1, 2);
			}
			s.SaveShowFirst(2);
			s.SaveShowEndless(3);
			s.SaveTutorial(true);
			s.SaveSelectMode(mode);
			s.SaveEndlessLV(lv);
			// The local orichalcum count is set to the server's amount, so the two agree at the
			// start.
			s.SaveGem(RockType.ORICHALCUM, orichalcum);
			s.MasterSave();
			StorageItem it = Item();
			it.SaveTutorial(2);
			// With bonuses set to false, both title bonuses are left untaken, so the title opens
			// their dialogs.
			it.SaveInstallBonus(bonuses ? 1 : 0);
			it.SaveGoldRateBonus(bonuses ? 1 : 0);
			it.MasterSave();
		}

		// What the game has saved so far.
		static Storage SavedNow()
		{
			// Unlike Saved, this does no Restart, so it reads PlayerPrefs as the running game left
			// them.
			var s = new Storage();
			s.MasterLoad();
			return s;
		}

		static StorageMission Missions()
		{
			var m = new StorageMission();
			m.MasterLoad();
			return m;
		}

		static StorageItem Item()
		{
			var s = new StorageItem();
			s.MasterLoad();
			return s;
		}

		static void Shows(string screen, params string[] parts)
		{
			foreach (string p in parts) Assert.Contains(p, screen);
		}

		// From the title into an endless or challenge play.
		void Play()
		{
			Run("press TITLE TITLE_GAMEPLAY", "wait 3", "press MISSION_INFORMATION MISSION_PLAY", "wait 5");
		}

		// Digs the left side until the play ends; gives what was printed.
		string DigOut()
		{
			string log = string.Empty;
			// Taps while the play is running; 12 frames is a fifth of a simulated second, so 300
			// taps cap the dig at 60 seconds. Run("state") returns exactly the sequence line, so
			// any other sequence ends the loop.
			for (int i = 0; i < 300 && Run("state") == "sequence WAIT\n"; i++) log += Run("tap tapLeft", "frames 12");
			return log;
		}

		// Work stage 1 (break 20 xells) from the title, dug until it is cleared.
		void Stage1()
		{
			Run("press TITLE TITLE_GAMEPLAY", "wait 3", "press MISSION_WORK MISSION_WORK_SELECT", "wait 3", "press MISSION_INFORMATION MISSION_PLAY", "wait 5");
			DigOut();
		}

		[Fact]
		public void EndlessShowsWhyItIsLockedUntilTenStagesAreClearedThenIsChosenAndSaved()
		{
			// Nine clears: one short of the ten that open endless mode.
			Seed(9);
			ToTitle();
			string screen = Run("press TITLE_MODECHANGE MODECHANGE_ENDLESS_NOT", "wait 1", "show");
			Shows(screen, "titleLabel: Endless mode and map 2 are open!", "messageLabel: Clear 10 stages.");
			Assert.DoesNotContain("MODECHANGE_ENDLESS]", screen);

			// The tenth stage is marked cleared, and a new start then reads it, so the endless
			// button becomes active.
			SavedNow().SaveMission(9, true, false);
			ToTitle();
			Assert.Contains("titleLabelGameMode: Work", Run("show"));
			screen = Run("press TITLE_MODECHANGE MODECHANGE_ENDLESS", "wait 3", "show", "state");
			Assert.Contains("titleLabelGameMode: Endless", screen);
			Assert.EndsWith("sequence TITLE\n", screen);
			// Restart rereads the data folder, so the mode check sees what was written to disk.
			Restart();
			Assert.Equal(GameMode.ENDLESS, SavedNow().LoadSelectMode());
		}

		[Fact]
		public void AnEndlessPlayAtTheLevelChosenPaysItsBonusThenShowsAndSavesTheNewBest()
		{
			Seed(12, GameMode.ENDLESS, lv: 2);
			ToTitle();
			string info = Run("press TITLE TITLE_GAMEPLAY", "wait 3", "show");
			Shows(info, "[TEXT-ENDLESS-LV2]", "MISSION_ENDLESS_LVDOWN]");
			Assert.DoesNotContain("MISSION_ENDLESS_LVUP]", info);
			// Going down saves level 1 at once; going up brings back level 2.
			info = Run("press MISSION_INFORMATION MISSION_ENDLESS_LVDOWN", "wait 1", "show");
			Shows(info, "[TEXT-ENDLESS-LV1]", "MISSION_ENDLESS_LVUP]");
			Assert.DoesNotContain("MISSION_ENDLESS_LVDOWN]", info);
			Assert.Equal(1, SavedNow().LoadEndlessLV());
			Assert.Contains("[TEXT-ENDLESS-LV2]", Run("press MISSION_INFORMATION MISSION_ENDLESS_LVUP", "wait 1", "show"));

			Run("press MISSION_INFORMATION MISSION_PLAY", "wait 5");
			DigOut();
			Run("wait 4");
			// the gems found are saved; the bonus dialog is open, the new-record dialog waits for it
			int[] found = Gems.Select(g => SavedNow().LoadGem(g)).ToArray();
			// The bonus is the sum of all four found counts times the offset for level 2, rounded
			// up, and it is then added to each of the first three gem types only.
			int bonus = (int)Math.Ceiling(found.Sum() * Define.ENDLESSBONUS_OFFSET[2]);
			Assert.True(bonus > 0, "no gems found");
			string screen = Run("show");
			// The bonus dialog comes first; the new-record dialog waits until the bonus is taken.
			Assert.Contains("[btn ENDLESS_BONUS ENDLESSBONUS_GET]", screen);
			Assert.DoesNotContain("newrecordDialog", screen);
			Run("press ENDLESS_BONUS ENDLESSBONUS_GET");
			RunUntil("GAMERESULTWAIT");
			Assert.Contains("newrecordDialog/dialog/labelText: New high score!", Run("wait 1", "show"));
			Storage s = SavedNow();
			Assert.Equal(found.Take(3).Select(n => n + bonus), Gems.Take(3).Select(g => s.LoadGem(g)));
			// The saved endless depth is the game's depth meter divided by ten in integer
			// division; the score is saved as counted.
			Assert.Equal(((long)Get("scoreCounter"), (int)Get("depthMeter") / 10), (s.LoadScoreENDLESS(), s.LoadDepthENDLESS()));
			Assert.True(s.LoadScoreENDLESS() > 0 && s.LoadDepthENDLESS() > 0);
			// the leaderboard event's best
			Assert.Equal(s.LoadScoreENDLESS(), Missions().LoadHiScoreE(0));
		}

		[Fact]
		public void ChallengeIsPlayedAsItsOwnStageToTheEndAndKeepsAHigherBest()
		{
			// the title has no challenge button (the first commit hides it): the choice is a saved one
			Seed(20, GameMode.CHALLENGE);
			Storage s = SavedNow();
			// This best is far above any single play, so the play must not replace it and no
			// new-record dialog opens.
			s.SaveScoreCHALLENGE(1000000);
			s.MasterSave();
			ToTitle();
			Assert.Contains("titleLabelGameMode: Challenge", Run("show"));
			// stage 1 of its own, not work stage 21; no endless levels
			string info = Run("press TITLE TITLE_GAMEPLAY", "wait 3", "show");
			Assert.Contains("numsViews[18]/Num: [num_1]", info);
			Assert.DoesNotContain("numsViews[18]/Num: [num_2]", info);
			Assert.DoesNotContain("MISSION_ENDLESS_LV", info);
			Run("press MISSION_INFORMATION MISSION_PLAY", "wait 5");
			// The challenge play ends in a death, not a clear, so the result offers no next level.
			Assert.Contains("Death-Challenge Died 1", DigOut() + RunUntil("GAMERESULTWAIT"));
			string screen = Run("wait 1", "show");
			Assert.Contains("[btn RESULT GAME_NOTNEXTLV]", screen);
			Assert.DoesNotContain("newrecordDialog", screen);
			s = SavedNow();
			// The challenge play counts as an endless play in the total.
			Assert.Equal((GameMode.CHALLENGE, 1000000L, 1), (s.LoadSelectMode(), s.LoadScoreCHALLENGE(), s.LoadTotalEndlessPlay()));
			// the play is recorded with the missions too
			Assert.Equal((long)Get("scoreCounter"), Missions().LoadHiScoreC(0));
		}

		[Fact]
		public void AFailedPlayContinuesWithOrichalcumSpentOnTheServerOrAMovieAndOtherwiseReturnsToTheResult()
		{
			// Both the server and the device hold 25 orichalcum, and a continue is priced at 10.
			Seed(12, GameMode.ENDLESS, orichalcum: 25);
			ToTitle();
			Play();
			RunUntil("GAMERESULTWAIT", 40);
			Assert.Contains("[btn RESULT GAME_CONTINUE]", Run("show"));
			Shows(Run("press RESULT GAME_CONTINUE", "wait 2", "show", "state"), "explains[0]: 10 Orichalcum", "explains[1]: 25 / 10", "sequence RECHARGEWAIT");
			// The server spends 10 and the game saves the 15 that remain.
			Shows(Run("press CONTINUE CONTINUE_USEORICHALCUM", "wait 5", "state"), "UseOrichalcum. orichalcum: 15", "sequence WAIT");
			Assert.Equal((15, 15), (ServerOrichalcum(), SavedNow().LoadGem(RockType.ORICHALCUM)));

			// the next continue of this play costs more; too little offers the shop
			RunUntil("GAMERESULTWAIT", 40);
			// The second continue in the same play costs 20, more than the 15 left, so the
			// purchase prompt opens.
			Assert.Contains("explains[0]: 20 Orichalcum", Run("press RESULT GAME_CONTINUE", "wait 2", "show"));
			string prompt = Run("press CONTINUE CONTINUE_USEORICHALCUM", "wait 1", "show", "state");
			Shows(prompt, "PurchasePrompt-Continue", "titleLabel: Buy Orichalcum");
			Assert.EndsWith("sequence RECHARGEWAIT\n", prompt);
			Assert.EndsWith("sequence PURCHASEWAIT\n", Run("click MessageDialog.OnYesHandler", "wait 2", "state"));
			// Leaving the shop returns to the continue offer, and cancelling that returns to the
			// result.
			Assert.EndsWith("sequence RECHARGEWAIT\n", Run("press PURCHASE_INFORMATION CANCEL_SQUARE", "wait 2", "state"));
			Assert.EndsWith("sequence GAMERESULTWAIT\n", Run("press CONTINUE CONTINUE_CANCEL", "wait 2", "state"));
			Assert.Contains("explains[0]: 20 Orichalcum", Run("press RESULT GAME_CONTINUE", "wait 2", "show"));
			string log = Run("press CONTINUE CONTINUE_USEMOVIE", "wait 5", "state");
			Assert.Contains("MovieManager | Play", log);
			Assert.EndsWith("sequence WAIT\n", log);
			// The movie continue spends no orichalcum.
			Assert.Equal(15, ServerOrichalcum());
		}

		[Fact]
		public void APresentAfterAPlayComesWithTheMovieAdAndIsSavedThenWaits()
		{
			Seed(0);
			ToTitle();
			// Stage 1 after a fresh seed, so this present is the first one claimed.
			Stage1();
			RunUntil("GAMERESULTWAIT");
			string window = Run("press RESULT GAME_PRESENT", "wait 2", "show", "state");
			Assert.Contains("[btn PRESENT PRESENT_GET]", window);
			Assert.EndsWith("sequence PRESENTWAIT\n", window);
			Shows(Run("press PRESENT PRESENT_GET", "wait 3", "show"), "MovieManager | Play", "[btn PRESENT PRESENT_CLOSE]");
			// Read before closing; gems[3] is orichalcum, which is 5 on a first claim.
			int[] gems = game.managePresent.GetGems();
			int[] before = Gems.Select(g => SavedNow().LoadGem(g)).ToArray();
			Assert.True(gems.Take(3).Sum() > 0 && gems[3] == 5);
			// a second close during the close animation pays nothing more
			Assert.Contains("Present: span = 180", Run("press PRESENT PRESENT_CLOSE", "frames 2", "press PRESENT PRESENT_CLOSE", "wait 3"));
			string result = Run("show", "state");
			Assert.Contains("[btn RESULT GAME_PRESENT_WAIT]", result);
			Assert.EndsWith("sequence GAMERESULTWAIT\n", result);
			Storage s = SavedNow();
			Assert.Equal(before.Zip(gems, (a, b) => a + b), Gems.Select(g => s.LoadGem(g)));
			// The orichalcum also goes to the local count, and the claim count becomes 1.
			Assert.Equal((gems[3], 1), (s.LoadLocalOrichalcum(), Item().LoadPresent()));
		}

		// Before the ads manager's Start has made the banner, showing or hiding it does nothing.
		[Fact]
		public void BannerCallsBeforeTheAdsManagerStartsDoNothing()
		{
			// The component is added outside the frame loop, so Start has not run and no banner
			// exists.
			var ads = new GameObject("ads").AddComponent<MobileAdsManager>();
			ads.ShowBannerView();
			ads.HideBannerView();
			Assert.False(ads.IsBannerShow());
		}

		[Fact]
		public void TheVersionUpBonusTheMissionBonusAndTheGoldRateBonusArePaidAndSaved()
		{
			// There is no Seed here: the bonuses are untaken, so the title opens the install
			// bonus.
			Storage s = SavedNow();
			s.SaveTutorial(true);
			s.SaveShowFirst(2);
			s.MasterSave();
			ToTitle();
			Assert.Contains("[btn ENDLESS_BONUS ENDLESSBONUS_GET]", Run("wait 1", "show"));
			Shows(Run("press ENDLESS_BONUS ENDLESSBONUS_GET", "wait 1", "show"), "gameLabels[0]: 100\n", "gameLabels[3]: 5\n");
			Assert.True(Item().LoadInstallBonus());

			// the battery left at the clear becomes score
			Stage1();
			// Read at the clear, before the result turns the batteries into score.
			int battery = (int)Get("batteryCount");
			long score = (long)Get("scoreCounter");
			Assert.True(battery > 0);
			RunUntil("GAMERESULTWAIT");
			// Each battery left is worth 100 points in the saved stage score; for example, 3
			// batteries add 300.
			Assert.Equal(score + battery * 100, Missions().LoadScoreN(0));
			// gold on a stage not paid for yet: one more orichalcum
			Assert.Contains("goldrateDialog/dialog/labelExplain: Gold rate up to level 1!", Run("wait 1", "show"));
			Run("press GOLDRATE GOLDRATE_GET", "wait 1");
			// The install bonus's 5 orichalcum plus 1 for gold on stage 1 makes 6.
			Assert.Equal((6, 100), (SavedNow().LoadGem(RockType.ORICHALCUM), SavedNow().LoadGem(RockType.EMERALD)));
			Assert.True(Item().LoadGoldRateLevel(0));
		}

		[Fact]
		public void TheEndlessLevelStaysWithinWhatTheClearedStagesUnlock()
		{
			// 13 stages unlock level 2: a saved 9 is held there
			Seed(13, GameMode.ENDLESS, lv: 9);
			ToTitle();
			string info = Run("press TITLE TITLE_GAMEPLAY", "wait 3", "show");
			Assert.Contains("[TEXT-ENDLESS-LV2]", info);
			Assert.DoesNotContain("MISSION_ENDLESS_LVUP]", info);
			// 18 unlock the last, 5
			Seed(18, GameMode.ENDLESS, lv: 4);
			ToTitle();
			// One step up from level 4 reaches 5, and the up button disappears.
			info = Run("press TITLE TITLE_GAMEPLAY", "wait 3", "press MISSION_INFORMATION MISSION_ENDLESS_LVUP", "wait 1", "show");
			Assert.Contains("[TEXT-ENDLESS-LV5]", info);
			Assert.DoesNotContain("MISSION_ENDLESS_LVUP]", info);
			Assert.Equal(5, SavedNow().LoadEndlessLV());
		}

		// A stage row keeps its charger range, each endless level its hardness range; the challenge sets both afresh.
		[Fact]
		public void TheChargerAndHardnessRangesOfAStageRowAndAnEndlessLevelAreKept()
		{
			System.Collections.Generic.Dictionary<string, object> row;
			using (var csv = new CSVLoader("CSV/stage")) row = csv.convert()[0];
			row["chargerlvmax"] = "3";
			var m = new MissionStageData(row);
			Assert.Equal((0, 3), (m.chargerlvmin, m.chargerlvmax));
			m.SetEndless(3);
			// SetEndless(3) sets the hardness range to 1..3 and replaces the charger range with
			// 0..1.
			Assert.Equal((1, 3, 0, 1), (m.lvmin, m.lvmax, m.chargerlvmin, m.chargerlvmax));
			m.SetChallenge();
			Assert.Equal((0, 0), (m.lvmin, m.lvmax));
		}

		[Fact]
		public void AContinueTheServerRefusesOrAMovieOfflineLeavesTheOfferOpenAndSpendsNothing()
		{
			Seed(12, GameMode.ENDLESS, orichalcum: 25);
			ToTitle();
			Play();
			RunUntil("GAMERESULTWAIT", 40);
			Run("press RESULT GAME_CONTINUE", "wait 2");
			// spent elsewhere since the start: the server has 5 left
			Operate(s => s["users"]["CODE"]["orichalcum"] = 5);
			// The server refuses with status 1; the game shows an error and leaves the offer open.
			Shows(Run("press CONTINUE CONTINUE_USEORICHALCUM", "wait 5", "show"), "UseOrichalcum. statusCode: 1", "messageLabel: Orichalcum could not be used.");
			Assert.EndsWith("sequence RECHARGEWAIT\n", Run("click MessageDialog.OnOKHandler", "wait 1", "state"));
			Assert.Equal(5, ServerOrichalcum());
			// OFFLINE is set only for the movie press, so the movie is refused with a network
			// message and nothing plays.
			Environment.SetEnvironmentVariable("OFFLINE", "1");
			string log = Run("press CONTINUE CONTINUE_USEMOVIE", "wait 2", "show", "state");
			Environment.SetEnvironmentVariable("OFFLINE", null);
			Assert.Contains("messageLabel: This needs a network connection.", log);
			Assert.DoesNotContain("MovieManager | Play", log);
			Assert.EndsWith("sequence RECHARGEWAIT\n", log);
		}

		[Fact]
		public void PresentWaitsGrowWithEachClaimAndItsGemsWithTheStagesCleared()
		{
			StorageItem item = Item();
			var present = new GameObject("present").AddComponent<Present>();
			// A fresh item store, so the first present is available before any claim.
			present.Init(item);
			Assert.True(present.CanGetPresent());
			for (int i = 0; i < 12; i++) {
				// Each reservation starts the next wait and prints it as a span line; the spans
				// grow and then stay at 21600.
				present.Reservation();
				Assert.False(present.CanGetPresent());
			}
			var spans = Regex.Matches(output.ToString(), @"span = (\d+)").Select(m => int.Parse(m.Groups[1].Value));
			Assert.Equal(new[] { 180, 360, 900, 1800, 3600, 10800, 21600, 21600, 21600, 21600, 21600, 21600 }, spans);
			// Twelve claims leave the saved claim count at 10.
			Assert.Equal(10, item.LoadPresent());
			// A claim time one second in the past means the wait is over.
			item.SaveDateTime(DateTime.UtcNow.AddSeconds(-1));
			Assert.True(present.CanGetPresent());

			// the first claim brings 5 orichalcum; the other gems come to about 3 times the offset of every 10 stages cleared
			item.SavePresent(0);
			foreach (var (cleared, offset) in new[] { (10, 150), (200, 300) }) {
				Finish(present.MakeGems(cleared));
				int[] gems = present.GetGems();
				// The first three gems must total between 2.7 and 3.3 times the offset, plus 3 of
				// slack at the top: for 10 cleared and offset 150 that is 405 to 498, and for 200
				// cleared and offset 300 it is 810 to 993.
				Assert.InRange(gems.Take(3).Sum(), offset * 27 / 10, offset * 33 / 10 + 3);
				Assert.Equal(5, gems[3]);
			}
		}

		[Fact]
		public void TheTitleBonusesArePaidOnceAndTheGoldRateCountsTheGoldStagesNotYetPaid()
		{
			// 4 stages cleared, 3 of them gold, the first already paid for
			Seed(4, bonuses: false);
			var m = new StorageMission();
			m.MasterLoad();
			// Stages 0 to 2 are rewritten with the gold rank, while stage 3 stays as Seed left it.
			for (int i = 0; i < 3; i++) m.SaveScoreN(i, 2, 2);
			StorageItem it = Item();
			// Gold-rate level 0 is marked paid, which covers the first gold stage.
			it.SaveGoldRateLevel(0, 1);
			it.MasterSave();
			ToTitle();
			// Two gold stages are not yet paid, so the gold-rate dialog shows 2.
			Assert.Contains("goldrateDialog/dialog/numView/Num: [num_2]", Run("wait 1", "press ENDLESS_BONUS ENDLESSBONUS_GET", "wait 1", "show"));
			Run("press GOLDRATE GOLDRATE_GET", "wait 1");
			// 5 orichalcum from the install bonus, taken first, plus one for each of the two
			// unpaid gold stages.
			Assert.Equal(5 + 2, SavedNow().LoadGem(RockType.ORICHALCUM));
			it = Item();
			// Levels 1 and 2 are now paid; level 3 stays unpaid because stage 4 is not gold.
			Assert.Equal((true, true, false), (it.LoadGoldRateLevel(1), it.LoadGoldRateLevel(2), it.LoadGoldRateLevel(3)));

			// A second start, with both bonuses taken, opens neither dialog.
			ToTitle();
			string screen = Run("wait 2", "show");
			Assert.DoesNotContain("ENDLESSBONUS_GET", screen);
			Assert.DoesNotContain("GOLDRATE_GET", screen);
		}
	}
}

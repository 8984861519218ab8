/*
 * Drives the game through scripted player commands from the title and checks character selection,
 * the options screen, sharing, rankings and achievements, app migration and pausing. Each test
 * seeds a save through Title, acts with Run and RunUntil, then compares printed lines, the screen
 * dump and the save that a new run would read through Saved. Run returns only what its own
 * commands printed, so a test that needs a longer log joins the strings itself. OFFLINE is set
 * only around the one step that must fail and is cleared right after, so later steps have the
 * network again.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Consts;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Character change, options, share, rankings and achievements, app migration and app pause.
	public class CharaOptionTests : Fresh
	{
		/// <summary>
		/// Goes from the title to work stage select and then into the play; each wait lets a
		/// screen's transition finish before the next press.
		/// </summary>
		static readonly string[] WorkPlay = { "press TITLE TITLE_GAMEPLAY", "wait 3", "press MISSION_WORK MISSION_WORK_SELECT", "wait 3", "press MISSION_INFORMATION MISSION_PLAY" };
		/// <summary>
		/// Switches the title to endless mode before starting, so the play that follows is an
		/// endless one.
		/// </summary>
		static readonly string[] EndlessPlay = { "press TITLE_MODECHANGE MODECHANGE_ENDLESS", "wait 4", "press TITLE TITLE_GAMEPLAY", "wait 3", "press MISSION_INFORMATION MISSION_PLAY", "wait 5" };

		// Clears that many stages with three stars through the debug scene, lets seed change the save, then starts the
		// game and runs to the title, closing the bonus dialogs that open there.
		string Title(int cleared = 0, Action<Storage> seed = null)
		{
			// The clears are made in the debug scene before the game starts, so the title reads
			// them on its first load.
			if (cleared > 0) ClearStages(cleared);
			if (seed != null)
			{
				// Saved reloads PlayerPrefs first, and MasterSave writes the seed's change back
				// before the game reads it.
				Storage s = Saved();
				seed(s);
				s.MasterSave();
			}
			// This allows twenty seconds instead of the default ten to reach the title.
			string log = ToTitle(20);
			return log + Run("wait 1", "press ENDLESS_BONUS ENDLESSBONUS_GET", "press GOLDRATE GOLDRATE_GET", "frames 2");
		}

		// Taps away in an endless play until it ends.
		string DigUntilTheEnd()
		{
			string log = "";
			// Each pass taps once and waits half a second, so the cap of 60 allows about 30
			// simulated seconds; the loop stops early on either line that marks the end of the
			// play. Run clears the capture on every call, so the whole log is built up here.
			for (int i = 0; i < 60 && !log.Contains("Social.ReportScore") && !log.Contains("GameMode-Endless Die"); i++) log += Run("tap tapLeft", "wait 0.5");
			return log + Run("wait 3");
		}

		[Fact]
		public void AnUnlockedCharacterIsChosenAndSavedALockedOneShowsWhatUnlocksIt()
		{
			// With four clears and character 1 marked open, the select screen has an unlocked
			// character at index 1 and locked ones after it.
			Title(4, s => s.SaveUnlockCharaList(1, Define.AUTOMATA_UNLOCK_OPEN));
			Assert.EndsWith("sequence CHARACHANGEWAIT\n", Run("press TITLE CHARACHANGE_IN", "wait 3", "state"));
			// Two steps right from the current character land on a locked one, which shows ??? and
			// its unlock condition and offers only the disabled select button.
			string locked = Run("click CharacterSelect.OnNextButton", "click CharacterSelect.OnNextButton", "frames 2", "show");
			Assert.Contains("characterName: ???", locked);
			Assert.Contains("characterText: Break 300 xells in total.", locked);
			Assert.Contains("[btn CHARA_SELECT CHARA_NOT]", locked);
			// One step back is character 1, the unlocked Worker; choosing it makes the title draw
			// the chara01 sprite and saves type 1.
			Assert.Contains("characterName: Worker", Run("click CharacterSelect.OnPrevButton", "frames 2", "show"));
			string title = Run("press CHARA_SELECT CHARA_OK", "wait 3", "state", "show");
			Assert.Contains("sequence TITLE\n", title);
			Assert.Contains("AUTOMATA[WAIT]/sprite: [chara01-", title);
			Assert.Equal(1, Saved().LoadAutomataType());
		}

		[Fact]
		public void APlayThatMeetsACharactersConditionAnnouncesItAndSavesIt()
		{
			// Four work plays are already saved, so the work play below is the one that meets the
			// Worker's condition and reports its achievement at 100.
			Title(4, s => s.SaveTotalWorkPlay(4));
			string log = Run(WorkPlay) + RunUntil("GAMERESULTWAIT", 60);
			Assert.Contains("CheckCharacterUnlock() UNLOCK:1", log);
			Assert.Contains("Social.ReportProgress YOUR_ACHIEVEMENT_CHARACTER0001_ID 100", log);
			Assert.Contains("CharacterDialog(Clone)/dialog/labelName: Worker", Run("wait 2", "show"));
			Assert.Equal(Define.AUTOMATA_UNLOCK_NEW, Saved().LoadUnlockCharaList(1));
		}

		[Fact]
		public void OptionsSaveTheTogglesOpenTheLinksShowTheCopyrightAndChangeTheLanguageAfterAsking()
		{
			// The save is read before the game starts, so each toggle can later be checked as the
			// opposite of this starting value.
			Storage before = Saved();
			Title();
			string screen = Run("press STATUS TITLE_OPTION", "wait 2", "state", "show");
			Assert.Contains("sequence OPTIONWAIT\n", screen);
			Assert.Contains("manageOptions/labelCopyright: " + (Resources.Load("Texts/copyright") as TextAsset).text.Split('\n')[0], screen);
			Run("toggle Options.toggleBGM Options.OnBGM", "toggle Options.toggleSE Options.OnSE", "toggle Options.toggleTutorial Options.OnTutorial",
				"toggle Options.toggleEverPlay Options.OnEverPlay", "toggle Options.pushSetting Options.OnPushNotify");
			// the push toggle is not loaded from the save: it keeps what it shows
			bool push = GameObject.Find("pushSetting").GetComponent<UIToggle>().value;
			// Each of the five link buttons prints one OpenURL line, in click order; the path
			// follows the language in use, en here and ja after the change.
			string links = Run("click Options.OnKiyaku", "click Options.OnFAQ", "click Options.OnPrivacy", "click Options.OnTokutei", "click Options.OnSikin");
			Assert.Equal(new[] { "terms", "faq", "privacy", "commerce", "funds" }.Select(p => "OpenURL https://support.example/en/" + p),
				links.Split('\n').Where(l => l.StartsWith("OpenURL")));
			// Picking another language only asks first; the language stays English until the
			// dialog is answered.
			string ask = Run("toggle Options.langSelect[1] Options.OnLangToggle", "frames 2", "show");
			Assert.Contains("messageLabel: " + Utility.LocalizeText("OPTION-DIALOG-LANGUAGE-CONFIRM"), ask);
			Assert.Equal(Define.EN_US, Localization.language);

			// Yes reloads the game into the title in Japanese; the ten-second wait gives the
			// reload time to reach TITLE.
			Run("click MessageDialog.OnYesHandler", "wait 10");
			Assert.Equal("sequence TITLE\n", Run("state"));
			Assert.Equal(Define.JA, Localization.language);
			Assert.Contains("OpenURL https://support.example/ja/faq", Run("press STATUS TITLE_OPTION", "wait 2", "click Options.OnFAQ"));
			Storage s = Saved();
			// All four saved toggles are flipped from their starting values, and the push setting
			// matches what its toggle showed.
			Assert.Equal((!before.LoadSound(0), !before.LoadSound(1), !before.LoadTutorial(), !before.LoadEverPlay(), push),
				(s.LoadSound(0), s.LoadSound(1), s.LoadTutorial(), s.LoadEverPlay(), s.LoadPushNotify()));
			Assert.Equal(Define.JA, EasyStorage.LoadLanguage());
		}

		[Fact]
		public void ShareHandsTheTextUrlAndImageToTheStandIns()
		{
			Title(4, s => s.SaveEverPlay(true));
			string footer = Define.SHARE_FOOTER();
			// The title share carries the localized text, the footer and an empty url.
			Assert.Contains("Share: " + Utility.LocalizeText("SHARE-TEXT") + footer + " | url: ", Run("press STATUS TITLE_SHARE", "wait 1"));
			Run(WorkPlay);
			RunUntil("GAMERESULTWAIT", 60);
			// Escaped because the footer and the screenshot path are matched literally inside a
			// pattern whose score part is a regex.
			string image = Regex.Escape(footer + " | url:  | image: " + Utility.ScreenshotPath() + "\n");
			// The score part allows commas, for digit grouping.
			Assert.Matches("Post to Twitter: Score:[0-9,]+pt!! " + image, Run("wait 2", "press RESULT SHARE_TW", "wait 6"));
			Assert.True(File.Exists(Utility.ScreenshotPath()));
			Assert.Matches("Post to Facebook: Score:[0-9,]+pt!! " + image, Run("press RESULT SHARE_FB", "wait 6"));
			Assert.Contains("Everyplay: share the recording", Run("press RESULT SHARE_EP", "wait 6"));
			// only a result's first share counts
			Assert.Equal(1, Saved().LoadCheckShare());
		}

		[Fact]
		public void RankingsSignInFirstThenShowAndAnEndlessScoreAndTheCharactersAchievementsAreReported()
		{
			// Ten clears open the rankings; the seed ignores the storage and sets the first
			// sign-in check directly.
			Title(10, s => EasyStorage.SaveFirstGpgSignInCheck(1));
			// The first ranking press authenticates before the leaderboard is shown, and the game
			// then returns to the title.
			Assert.Matches("Social.Authenticate signed in\n(.*\n)*Social.ShowLeaderboardUI\n(.*\n)*sequence TITLE\n$",
				Run("press STATUS TITLE_LEADERBOARD", "wait 2", "state"));
			string achievements = Run("press STATUS TITLE_ACHIEVEMENT", "wait 2", "state");
			Assert.Contains("Social.ShowAchievementsUI", achievements);
			// The sign-in made by the leaderboard press is kept, so achievements open without
			// authenticating again.
			Assert.DoesNotContain("Authenticate", achievements);
			string play = Run(EndlessPlay) + DigUntilTheEnd();
			// The reported score must start with a digit from 1 to 9, so a score of zero fails the
			// match.
			Assert.Matches("Social.ReportScore YOUR_LEADERBOARD_ENDLESS_MODE_SCORE_ID [1-9]", play);
			Assert.Contains("Social.ReportProgress YOUR_ACHIEVEMENT_CHARACTER0006_ID 100", play);
		}

		[Fact]
		public void TheMigrationButtonShowsItsPageInTheWebView()
		{
			ToTitle();
			string log = Run("click AppMigration.OnOpenButtonPressed", "wait 2");
			// The web view prints the URL given to LoadURL and shows that same URL, so both lines
			// carry the English page.
			Assert.Contains("AppMigration, url=http://apps.migration.example/wsn/en/and/", log);
			Assert.Contains("WebView: shows http://apps.migration.example/wsn/en/and/", log);
		}

		[Fact]
		public void AppPauseInAnEndlessPlayOpensThePauseMenuAndItsOptionsAndKeepsTheGemsFound()
		{
			Title(10);
			Run(EndlessPlay);
			// Three taps dig a few cells so that the pause has gems to keep.
			Run("tap tapLeft", "wait 0.5", "tap tapLeft", "wait 0.5", "tap tapLeft", "wait 0.5");
			string paused = Run("pause", "wait 2", "state");
			Assert.Contains("Music: pause bgm", paused);
			Assert.EndsWith("sequence PAUSEMENU\n", paused);
			Assert.Contains("manageOptions/labelCopyright: ", Run("press PAUSE GAME_OPTION", "wait 2", "show"));
			Assert.Equal("sequence OPTIONWAIT\n", Run("state"));
			// Cancelling the options opened from a pause returns to the pause menu, not to the
			// title.
			Assert.EndsWith("sequence PAUSEMENU\n", Run("press OPTION_PAGE CANCEL_SQUARE", "wait 2", "state"));
			Assert.EndsWith("sequence WAIT\n", Run("resume", "press PAUSE GAME_PLAY", "wait 2", "state"));
			Storage s = Saved();
			// Saved rereads the data folder, so a gem total above zero shows that the pause wrote
			// the gems out.
			Assert.True(s.LoadGem(RockType.RUBY) + s.LoadGem(RockType.EMERALD) + s.LoadGem(RockType.SAPPHIRE) > 0);
		}

		[Fact]
		public void CancelKeepsTheSavedCharacterTheLastSlotIsEmptyAndClosingMarksNewCharactersSeen()
		{
			// Character 1 is saved as new, so a dialog announcing it opens at the title and is
			// closed first.
			Title(4, s => s.SaveUnlockCharaList(1, Define.AUTOMATA_UNLOCK_NEW));
			Run("click CharacterDialog.OnCloseHandler", "wait 1", "press TITLE CHARACHANGE_IN", "wait 3");
			// Opening the select screen alone leaves the flag at new; only leaving the screen
			// changes it.
			Assert.Equal(Define.AUTOMATA_UNLOCK_NEW, Saved().LoadUnlockCharaList(1));
			// before the first comes the empty slot past the last character
			string empty = Run("click CharacterSelect.OnPrevButton", "frames 2", "show");
			// The slot before the first is shown as 10 of 10, with no name and with both select
			// and share disabled.
			Assert.Contains("selectedNumLabel: 10/10", empty);
			Assert.Contains("characterName: ???", empty);
			Assert.Contains("[btn CHARA_SELECT CHARA_NOT]", empty);
			Assert.Contains("[btn CHARA_SELECT SHARE_TW_NOT]", empty);
			Assert.Contains("selectedNumLabel: 1/10", Run("click CharacterSelect.OnNextButton", "frames 2", "show"));
			// Two steps right from slot 10 reach character 1; cancel keeps type 0 saved and the
			// title on chara00, yet still marks character 1 open.
			string title = Run("click CharacterSelect.OnNextButton", "press CHARA_SELECT CHARA_CANCEL", "wait 3", "state", "show");
			Assert.Contains("sequence TITLE\n", title);
			Assert.Contains("AUTOMATA[WAIT]/sprite: [chara00-", title);
			Storage saved = Saved();
			Assert.Equal((0, Define.AUTOMATA_UNLOCK_OPEN), (saved.LoadAutomataType(), saved.LoadUnlockCharaList(1)));
		}

		[Fact]
		public void SavedSoundAppliesAtLaunchAndNoOrTheSameLanguageChangesNothing()
		{
			// Sound 0 saved as off is applied at launch as a BGM volume of 0.
			Assert.Contains("Sound: category BGM volume 0", Title(0, s => s.SaveSound(0, false)));
			Run("press STATUS TITLE_OPTION", "wait 2");
			string confirm = "messageLabel: " + Utility.LocalizeText("OPTION-DIALOG-LANGUAGE-CONFIRM");
			// off and on again: the language in use
			Assert.DoesNotContain(confirm, Run("toggle Options.langSelect[0] Options.OnLangToggle", "toggle Options.langSelect[0] Options.OnLangToggle", "frames 2", "show"));
			Assert.Contains(confirm, Run("toggle Options.langSelect[2] Options.OnLangToggle", "frames 2", "show"));
			// No keeps the options screen open and does not restart the game, so the language in
			// memory and in the save both stay English.
			string no = Run("click MessageDialog.OnNoHandler", "wait 2", "state");
			Assert.DoesNotContain("GameInitStart", no);
			Assert.EndsWith("sequence OPTIONWAIT\n", no);
			Assert.Equal((Define.EN_US, Define.EN_US), (Localization.language, EasyStorage.LoadLanguage()));
		}

		[Fact]
		public void LockedRankingsTellWhatOpensThemAndAFailedSignInShowsNothing()
		{
			// Four clears keep the rankings locked, so the locked button shows what opens them.
			Title(4, s => EasyStorage.SaveFirstGpgSignInCheck(1));
			Assert.Contains("messageLabel: Clear 10 stages.", Run("press STATUS TITLE_LEADERBOARD_NOT", "wait 1", "show"));
			Run("click MessageDialog.OnCloseHandler", "wait 1");
			Environment.SetEnvironmentVariable("OFFLINE", "1");
			string log = Run("press STATUS TITLE_ACHIEVEMENT", "wait 2", "state");
			Environment.SetEnvironmentVariable("OFFLINE", null);
			Assert.Contains("Social.Authenticate failed", log);
			Assert.DoesNotContain("Social.Show", log);
			Assert.EndsWith("sequence TITLE\n", log);
			// A failed sign-in shows neither screen and saves no sign-in.
			Assert.Equal(0, EasyStorage.LoadGPGSignIn());
		}

		[Fact]
		public void SignInIsSavedReportsOnlyOpenCharactersAndASignOutWhilePausedClearsIt()
		{
			Character[] characters;
			// The character table is read as the game reads it, so UnlockCheck gets the real
			// conditions.
			using (var csv = new CSVLoader("CSV/character")) characters = csv.convert().Select(r => new Character(r)).ToArray();
			Storage s = Saved();
			// These are set only on this storage object, which UnlockCheck receives directly:
			// character 1 is open, 3 is new, and all others are locked.
			s.SaveUnlockCharaList(1, Define.AUTOMATA_UNLOCK_OPEN);
			s.SaveUnlockCharaList(3, Define.AUTOMATA_UNLOCK_NEW);
			Environment.SetEnvironmentVariable("OFFLINE", "1");
			// Offline, the sign-in fails, so its callback never prints and UnlockCheck reports
			// nothing.
			GameCenter.GameSignIn(null, () => Console.WriteLine("shown"));
			Environment.SetEnvironmentVariable("OFFLINE", null);
			Finish(GameCenter.UnlockCheck(characters, s, null));
			Assert.Equal(0, EasyStorage.LoadGPGSignIn());
			Assert.DoesNotContain("shown", output.ToString());
			Assert.DoesNotContain("ReportProgress", output.ToString());
			// the saved sign-in of an earlier run is dropped on resume when the service is signed out
			EasyStorage.SaveGPGSignIn(1);
			Finish(GameCenter.OnResume());
			Assert.Equal(0, EasyStorage.LoadGPGSignIn());

			// Online, the sign-in succeeds and its callback runs; UnlockCheck then reports
			// characters 1 and 3, and OnResume keeps the saved sign-in because the service is
			// signed in.
			GameCenter.GameSignIn(null, () => Console.WriteLine("shown"));
			Finish(GameCenter.UnlockCheck(characters, s, null));
			Finish(GameCenter.OnResume());
			Assert.Equal(1, EasyStorage.LoadGPGSignIn());
			// The capture was never cleared in this test, so the offline lines are skipped up to
			// the first line ending in "signed in", and blank lines are dropped.
			Assert.Equal(new[] { "Social.Authenticate signed in", "GameCenter sign-in: True", "shown", "Social.ReportProgress YOUR_ACHIEVEMENT_CHARACTER0001_ID 100",
				"Social.ReportProgress YOUR_ACHIEVEMENT_CHARACTER0003_ID 100" }, output.ToString().Split('\n').SkipWhile(l => !l.EndsWith("signed in")).Where(l => l != ""));
		}

		[Fact]
		public void GemsKeptAtAPauseInAnEndlessPlayAreNotAddedAgainOnceTheResultBanksThem()
		{
			Title(10);
			Run(EndlessPlay);
			// A pause in the middle of the play saves the gems found so far; resume and play go
			// back to digging.
			Run("tap tapLeft", "wait 0.5", "tap tapLeft", "wait 0.5", "tap tapLeft", "wait 0.5", "pause", "wait 2", "resume", "press PAUSE GAME_PLAY", "wait 2");
			DigUntilTheEnd();
			// what the game holds once the result has banked the gems, against what a restart reads, after another pause
			var banked = (Storage)Get("storage");
			// Another pause writes the save again; had the gems kept at the first pause been added
			// a second time, the reread save would differ from the game's.
			Run("pause", "wait 1");
			Storage s = Saved();
			Assert.Equal((banked.LoadGem(RockType.RUBY), banked.LoadGem(RockType.EMERALD), banked.LoadGem(RockType.SAPPHIRE)),
				(s.LoadGem(RockType.RUBY), s.LoadGem(RockType.EMERALD), s.LoadGem(RockType.SAPPHIRE)));
		}
	}
}

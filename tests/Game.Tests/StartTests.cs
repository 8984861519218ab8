/*
 * Tests start the game against a server state prepared through Operate or Registered and follow it
 * to the title. They cover registration or stored credentials, the version check, the notice page,
 * the support-orichalcum present and maintenance handling. Each test checks the log, the screen
 * dump, the server's stored users and the save. Dialog builds expected message lines from
 * localization keys, so the checks hold in whichever language was loaded.
 */
using System.Linq;
using System.Text.Json.Nodes;
using Consts;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The way from the start command to the title, against the stand-in game server.
	public class StartTests : Fresh
	{
		/// <summary>
		/// Formats the key's text in the current language with args; for example, DIALOG-PRESENT
		/// with 25 fills the amount into the present message.
		/// </summary>
		static string Dialog(string key, params object[] args)
		{
			return "messageLabel: " + string.Format(Utility.LocalizeText(key), args);
		}

		[Fact]
		public void AFirstStartRegistersChecksTheServerAndShowsTheTitleInTheSystemLanguage()
		{
			// Japanese as the system language, with no saved language, must give JA.
			string log = ToTitle(language: "Japanese");
			// the 4 s intro was tapped away
			Assert.True(Time.time < 7, "title at " + Time.time);
			// The server and client version codes are both 1, so no update is asked for.
			Assert.Contains("Check Version. now code: 1 code: 1", log);
			Assert.Contains("Present. orichalcum: 0, support: 0", log);
			// A first start must register exactly one user; Single throws if there are none or
			// several.
			var user = State.Load()["users"].AsObject().Single();
			string screen = Run("show", "state");
			Assert.Contains("titleLabelID: ID:" + user.Value["deviceName"], screen);
			// no label is left showing a text key
			Assert.DoesNotContain(screen.Split('\n'), l => Localization.dictionary.ContainsKey(l.Substring(l.IndexOf(": ") + 1).Trim()));
			Assert.EndsWith("sequence TITLE\n", screen);
			Assert.Equal(Define.JA, Localization.language);
			Storage s = Saved();
			// The save holds what the server registered: its key as access code, the device name
			// as user ID, and its secret key.
			Assert.Equal((user.Key, user.Value["deviceName"].ToString(), user.Value["secretKey"].ToString(), true),
				(s.LoadAccessCode(), s.LoadUserID(), s.LoadSecretKey(), s.LoadIntroduction()));
			Assert.Equal(Define.JA, EasyStorage.LoadLanguage());
		}

		[Fact]
		public void ALaterStartSendsTheStoredCredentialsAndKeepsTheSavedLanguage()
		{
			Registered();
			// A saved JA language must win over the English system language.
			EasyStorage.SaveLanguage(Define.JA);
			ToTitle(language: "English");
			Assert.Contains("titleLabelID: ID:DEVICE", Run("show"));
			Assert.Equal(Define.JA, Localization.language);
			// There is still only one user, CODE, so the stored credentials were used and no new
			// registration happened.
			Assert.Equal("CODE", State.Load()["users"].AsObject().Single().Key);
			Assert.Equal("DEVICE", Saved().LoadUserID());
		}

		[Fact]
		public void ANewerVersionAsksForTheUpdateAndNoGoesOnToTheTitle()
		{
			// Server code 2 is newer than the client's 1, so the update dialog names version
			// 1.1.0.
			Operate(s => { s["files"]["version"]["code"] = "2"; s["files"]["version"]["version"] = "1.1.0"; });
			StartGame();
			Assert.Contains(Dialog("DIALOG-NEWVERSION", "1.1.0"), Run("wait 5", "show"));
			Assert.Equal("sequence GAMESTOP\n", Run("state"));
			Run("click MessageDialog.OnNoHandler");
			RunUntil("TITLE");
			Assert.Equal("sequence TITLE\n", Run("state"));
		}

		[Fact]
		public void WithNoServerTheIdErrorEndsTheGame()
		{
			// No server answers at this address, so the ID request fails.
			StartGame(server: "http://127.0.0.1:9");
			Assert.Contains(Dialog("DIALOG-IDERR"), Run("wait 5", "show"));
			// The game quits only once the error dialog's OK is pressed.
			Assert.False(Player.Quitting);
			Run("click MessageDialog.OnOKHandler", "wait 1");
			Assert.True(Player.Quitting);
			Assert.True(string.IsNullOrEmpty(Saved().LoadUserID()));
		}

		[Fact]
		public void BackAtTheTitleAsksToQuitCancelReturnsAndOkQuits()
		{
			// a save that has seen the first-play tutorial
			Storage s = Saved();
			s.SaveShowFirst(2);
			s.MasterSave();
			ToTitle();
			// the first back goes to the dialog open at the title (the install bonus), not to the exit dialog
			Assert.DoesNotContain(Dialog("DIALOG-EXIT"), Run("back", "wait 1", "show"));
			Assert.Contains(Dialog("DIALOG-EXIT"), Run("back", "wait 1", "show"));
			// back again cancels
			string title = Run("back", "wait 1", "show", "state");
			Assert.DoesNotContain(Dialog("DIALOG-EXIT"), title);
			Assert.EndsWith("sequence TITLE\n", title);
			// A fourth back reopens the exit dialog, and Yes quits.
			Run("back", "wait 1", "click MessageDialog.OnYesHandler", "frames 2");
			Assert.True(Player.Quitting);
		}

		// A fresh install: once the install bonus is taken, the first-play tutorial's taps lead into stage 1.
		[Fact]
		public void OnAFreshInstallTheFirstPlayTutorialLeadsIntoStageOne()
		{
			ToTitle();
			Assert.Contains("announce/explain: Welcome to the mine!", Run("wait 1", "press ENDLESS_BONUS ENDLESSBONUS_GET", "wait 3", "show"));
			// Three tutorial taps, then the stage tap reaches the stage select.
			Run("tap tapTutorial", "wait 1", "tap tapTutorial", "wait 1", "tap tapTutorial", "wait 1");
			Assert.EndsWith("sequence STAGEWAIT\n", Run("tap tapStage", "wait 2", "state"));
			string info = Run("tap tapSelect", "wait 2", "show", "state");
			// The stage info shows stage 1.
			Assert.Contains("numsViews[18]/Num: [num_1]", info);
			Assert.EndsWith("sequence STAGEINFOWAIT\n", info);
			string play = Run("tap tapPlay", "wait 4", "tap tapTutorial", "wait 4", "show", "state");
			Assert.Contains("announce/explain: Tap the right side to dig.", play);
			Assert.EndsWith("sequence TUTORIALWAIT\n", play);
			Assert.Equal(2, Saved().LoadShowFirst());
		}

		[Fact]
		public void AStageRowNotYetUnlockedAndACharacterWithANegativeIdAreSkippedOnTheWayToTheTitle()
		{
			WithSkippedRows();
			Assert.DoesNotContain("Exception", ToTitle());
			Assert.Equal("sequence TITLE\n", Run("state"));
		}

		[Fact]
		public void ANoticePageIsShownBeforeTheTitle()
		{
			Operate(s => s["files"]["information"]["url"] = "http://127.0.0.1/notice.html");
			StartGame();
			// The notice page is shown, and the start holds at GAMESTOP until the page is closed.
			Assert.Contains("WebView: shows http://127.0.0.1/notice.html", Run("wait 5"));
			Assert.Equal("sequence GAMESTOP\n", Run("state"));
			Run("click InfoWebView.OnCloseHandler");
			RunUntil("TITLE");
			Assert.Equal("sequence TITLE\n", Run("state"));
		}

		[Fact]
		public void SupportOrichalcumIsAnnouncedExchangedAndSavedWithWhatWasEarnedOffline()
		{
			Registered(support: 25, localOrichalcum: 5);
			StartGame();
			Assert.Contains(Dialog("DIALOG-PRESENT", 25), Run("wait 5", "show"));
			Run("click MessageDialog.OnOKHandler");
			RunUntil("TITLE");
			JsonNode user = State.Load()["users"]["CODE"];
			// 25 support + 5 earned offline = 30 on the server, with support cleared to 0.
			Assert.Equal((30, 0), ((int)user["orichalcum"], (int)user["support"]));
			Storage s = Saved();
			// The save also holds 30, and its offline count is reset to 0.
			Assert.Equal((30, 0), (s.LoadGem(RockType.ORICHALCUM), s.LoadLocalOrichalcum()));

			// the server fails the exchange: that is shown, and the support stays there
			Registered(support: 25);
			StartGame();
			Run("wait 5");
			// Maintenance is switched on after the present dialog appears but before its OK, so
			// the exchange request fails.
			Operate(st => st["files"]["information"]["maintenance"] = "1");
			Assert.Contains(Dialog("DIALOG-PRESENT-ERROR"), Run("click MessageDialog.OnOKHandler", "wait 3", "show"));
			Assert.Equal(25, (int)State.Load()["users"]["CODE"]["support"]);
		}

		[Fact]
		public void MaintenanceSkipsTheServerCallsUnlessTheUserIsOnTheIgnoreList()
		{
			Registered();
			Operate(s => s["files"]["information"]["maintenance"] = "1");
			string log = ToTitle();
			// Both server calls are skipped under maintenance, yet the title is still reached.
			Assert.Contains("Check Version maintenance skip.", log);
			Assert.Contains("Present maintenance skip.", log);
			Assert.Equal("sequence TITLE\n", Run("state"));

			// With DEVICE on the ignore list, the player is told maintenance is ignored and the
			// server calls go ahead.
			Operate(s => s["files"]["maintenance"]["ignore"] = new JsonArray("DEVICE"));
			StartGame();
			Assert.Contains("messageLabel: Ignore Maintenance Mode.", Run("wait 5", "show"));
			Run("click MessageDialog.OnOKHandler");
			log = RunUntil("TITLE");
			Assert.Contains("Present. orichalcum: 0", log);
			Assert.Equal("sequence TITLE\n", Run("state"));
		}
	}
}

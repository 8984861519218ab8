/*
 * Drives the debug and dialog test scenes with scripted Run commands and checks what they leave in
 * save data or print on screen. Player.Load opens a scene, and Run plays gui presses, clicks and
 * waits, returning the printed screen. Restart between steps shows that changes survive a new run.
 * The last test checks which GameManager a scene's dialog field points to.
 */
using System.Collections.Generic;
using Consts;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SceneTests : Fresh
	{
		/// <summary>
		/// The number of rows in the character table is taken as the number of characters for the
		/// loops below.
		/// </summary>
		static int CharacterCount()
		{
			using (var csv = new CSVLoader("CSV/character")) return csv.convert().Count;
		}

		[Fact]
		public void DebugScreenButtonsChangeTheSaveData()
		{
			Player.Load("DebugScene");
			string screen = Run("wait 2", "gui Clear Work ★★☆", "frames 1", "gui Max Jem", "frames 1", "gui JA", "frames 1",
				"gui Easy Mode OFF → ON", "frames 2", "show");
			// The easy-mode flag is static and outlives the scene, so it is read and reset before
			// the assertion; otherwise a failing assertion would leave it on for later tests.
			bool easy = Define.DEBUG_EASYMISSION;
			Define.DEBUG_EASYMISSION = false;
			Assert.True(easy);
			Assert.Contains("label Easy Mode: ON", screen);

			Restart();
			var s = new Storage();
			s.MasterLoad();
			var m = new StorageMission();
			m.MasterLoad();
			Assert.Equal((Define.NGEM_MAX, Define.NGEM_MAX, Define.NGEM_MAX, Define.PGEM_MAX),
				(s.LoadGem(RockType.RUBY), s.LoadGem(RockType.EMERALD), s.LoadGem(RockType.SAPPHIRE), s.LoadGem(RockType.ORICHALCUM)));
			// The "Clear Work ★★☆" button gives stage 0 rate 2, marks it achieved and sets the
			// cleared stage to 1.
			Assert.Equal((2, true, 1), (m.LoadRate(0), s.LoadMissionIsAchieved(0), s.LoadClearStage()));
			Assert.Equal(Define.JA, EasyStorage.LoadLanguage());

			Run("gui Unlock All Character", "frames 1");
			Restart();
			s = new Storage();
			s.MasterLoad();
			for (int i = 0; i < CharacterCount(); i++) Assert.Equal(Define.AUTOMATA_UNLOCK_NEW, s.LoadUnlockCharaList(i));
		}

		[Fact]
		public void TheDebugScreenSkipsAStageRowNotYetUnlockedAndACharacterWithANegativeId()
		{
			WithSkippedRows();
			Load("DebugScene");
			// The run's output must hold no exception text, and every character must still read as
			// unlocked.
			Assert.DoesNotContain("Exception", Run("wait 1", "gui Unlock All Character", "frames 1"));
			Storage s = Saved();
			for (int i = 0; i < CharacterCount(); i++) Assert.Equal(Define.AUTOMATA_UNLOCK_NEW, s.LoadUnlockCharaList(i));
		}

		[Fact]
		public void EachPressShowsTheNextCharactersUnlockDialog()
		{
			Player.Load("DialogTest");
			NewUnlockDialog dialog = GameObject.Find("DialogTest").GetComponent<DialogTest>().newUnlockDialog;
			Assert.Contains("titleLabel: " + Utility.LocalizeText("CHARA-00-NAME"), Run("frames 1", "gui Show Dialog", "wait 2", "show"));
			Assert.True(dialog.dialog.activeSelf);
			Run("click NewUnlockDialog.OnOKHandler", "wait 2");
			Assert.False(dialog.dialog.activeSelf);
			// shown again, it stays until closed
			Assert.Contains("titleLabel: " + Utility.LocalizeText("CHARA-01-NAME"), Run("gui Show Dialog", "wait 2", "show"));
			Assert.True(dialog.dialog.activeSelf);
			// Each press advances one character: with N characters, presses 1 to N show characters
			// 0 to N-1, so the next press wraps back to character 0.
			for (int i = 2; i < CharacterCount(); i++) Run("gui Show Dialog", "frames 1");
			Assert.Contains("titleLabel: " + Utility.LocalizeText("CHARA-00-NAME"), Run("gui Show Dialog", "frames 1", "show"));
		}

		[Fact]
		public void ASceneFieldOfAnOwnersTypeGetsTheObjectAboveIt()
		{
			Player.Load("GameManager");
			GameManager game = GameObject.Find("GameManager").GetComponent<GameManager>();
			// The dialog's gameManager field is expected to be the very GameManager that owns it,
			// not a copy.
			Assert.Same(game, game.messageDialog.gameManager);
			// With no GameManager above it, a scene's root type is left empty rather than built again.
			Player.Load("DialogTest");
			Assert.Null(GameObject.Find("DialogTest").GetComponent<DialogTest>().newUnlockDialog.gameManager);
		}
	}
}

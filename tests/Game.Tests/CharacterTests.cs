/*
 * Checks Character's unlock rule against rows of the character table: IsCharacterUnlocked returns
 * -999 once the condition is met and otherwise the progress made toward it. Chara copies the first
 * row and changes only its target and value, so the cases differ from each other in nothing else.
 */
using System.Collections.Generic;
using Consts;
using Xunit;

namespace Game.Tests
{
	public class CharacterTests : Fresh
	{
		/// <summary>
		/// Reads the table afresh on every call and disposes the loader, so each caller gets its
		/// own list.
		/// </summary>
		static List<Dictionary<string, object>> Rows()
		{
			using (var csv = new CSVLoader("CSV/character")) return csv.convert();
		}

		static Character Chara(TargetType target, int value)
		{
			// Copying the row means that changing target and value leaves the loaded row as it
			// was; both are written as strings, the form the table gives.
			var row = new Dictionary<string, object>(Rows()[0]);
			row["target"] = ((int)target).ToString();
			row["value"] = value.ToString();
			return new Character(row);
		}

		[Fact]
		public void ACharacterUnlocksOnceItsTargetIsMet()
		{
			LoadLocalization(Define.EN_US);
			var chara = new Character(Rows().Find(r => (string)r["target"] == ((int)TargetType.WORK).ToString()));
			var s = new Storage();
			s.MasterLoad();
			// One play short of the goal: the progress is value - 1, and the progress text gives
			// the current count for index 0 and the goal for index 1.
			s.SaveTotalWorkPlay(chara.value - 1);
			Assert.Equal(chara.value - 1, chara.IsCharacterUnlocked(s, true, 0, 0, 0, 0, 0, 0));
			Assert.Equal((chara.value - 1, chara.value), (chara.GetCharacterProgressText(0, s), chara.GetCharacterProgressText(1, s)));
			s.SaveTotalWorkPlay(chara.value);
			// Once the goal is reached, the result turns to -999, the unlocked mark.
			Assert.Equal(-999, chara.IsCharacterUnlocked(s, true, 0, 0, 0, 0, 0, 0));
			Assert.Equal(Localization.dictionary["UNLOCK-CONDITION-WORK"][0].Replace("{0}", chara.value.ToString()), chara.MakeUnlockText());
		}

		[Fact]
		public void EachTargetCountsItsOwnFigure()
		{
			var s = new Storage();
			s.MasterLoad();
			// These saved figures are what the storage-based targets read; the arguments after the
			// storage are the current play's figures.
			s.SaveDepthENDLESS(80);
			s.SaveGem(RockType.RUBY, 40);
			s.SaveGem(RockType.ORICHALCUM, 60);
			s.SavePowerUpKit(PowerUpType.BATTERY, 3);
			s.SaveCheckLeaderboard(1);
			int e1 = (int)EquipmentType.EQUIP_01;
			// target, value, normal mode, score, depth, gems, xells, bursts, equipment: progress or -999
			var cases = new (TargetType, int, bool, long, int, int, int, int, int, long)[] {
				(TargetType.ENDLESS_METER, 100, true, 0, 150, 0, 0, 0, 0, 80),
				(TargetType.ENDLESS_METER, 100, false, 0, 150, 0, 0, 0, 0, -999),
				(TargetType.ENDLESS_SCORE, 1000, false, 999, 0, 0, 0, 0, 0, 999),
				(TargetType.ENDLESS_SCORE, 1000, true, 5000, 0, 0, 0, 0, 0, 0),
				(TargetType.METER_ONCE, 100, true, 0, 100, 0, 0, 0, 0, -999),
				(TargetType.METER_ONCE_E1, 100, true, 0, 100, 0, 0, 0, 0, 0),
				(TargetType.METER_ONCE_E1, 100, true, 0, 100, 0, 0, 0, e1, -999),
				(TargetType.XELL_ONCE, 50, true, 0, 0, 0, 20, 0, 0, 20),
				(TargetType.XELL_ONCE_E1, 50, true, 0, 0, 0, 60, 0, e1, -999),
				(TargetType.GEM_ONCE, 30, true, 0, 0, 30, 0, 0, 0, -999),
				(TargetType.GEM_ONCE_E1, 30, true, 0, 0, 30, 0, 0, 0, 0),
				(TargetType.BURST_ONCE, 10, true, 0, 0, 0, 0, 9, 0, 9),
				(TargetType.SCORE_ONCE, 1000, true, 2000, 0, 0, 0, 0, 0, -999),
				(TargetType.SCORE_JUST, 777, true, 778, 0, 0, 0, 0, 0, 0),
				(TargetType.SCORE_JUST, 777, true, 777, 0, 0, 0, 0, 0, -999),
				(TargetType.GEM_BANK, 100, true, 0, 0, 0, 0, 0, 0, -999),
				(TargetType.STATUS_B, 4, true, 0, 0, 0, 0, 0, 0, -999),
				(TargetType.STATUS_P, 4, true, 0, 0, 0, 0, 0, 0, 0),
				(TargetType.STATUS, 4, true, 0, 0, 0, 0, 0, 0, 0),
				(TargetType.SENDSCORE, 1, true, 0, 0, 0, 0, 0, 0, -999),
			};
			var wrong = new List<string>();
			// Mismatches are gathered instead of asserted one by one, so a failure lists every
			// wrong case at once.
			foreach (var (t, v, normal, score, depth, gems, xells, bursts, equip, want) in cases)
			{
				long got = Chara(t, v).IsCharacterUnlocked(s, normal, score, depth, gems, xells, bursts, equip);
				if (got != want) wrong.Add(t + " (normal " + normal + ", score " + score + "): " + got + ", not " + want);
			}
			Assert.Empty(wrong);
		}
	}
}

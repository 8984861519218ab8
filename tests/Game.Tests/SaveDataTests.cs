/*
 * Writes save values through Storage, StorageMission and StorageItem, each loaded with MasterLoad
 * first, then reads them back, mostly after a Restart. It covers gem limits, gems held during a
 * play that fold in at the next load, and a mission's best score and star rate.
 */
using System.Collections.Generic;
using Consts;
using Xunit;

namespace Game.Tests
{
	public class SaveDataTests : Fresh
	{
		[Fact]
		public void ProgressIsReadBackAfterARestart()
		{
			var s = new Storage();
			s.MasterLoad();
			s.SaveGem(RockType.RUBY, 120);
			s.SaveGem(RockType.ORICHALCUM, 30);
			// Only Storage is saved explicitly; the mission score and item written below are still
			// expected back after the restart.
			s.MasterSave();
			var m = new StorageMission();
			m.MasterLoad();
			m.SaveScoreN(2, 4500, 9000);
			var i = new StorageItem();
			i.MasterLoad();
			i.SaveItem("tutorial", "2");

			Restart();
			s = new Storage();
			s.MasterLoad();
			m = new StorageMission();
			m.MasterLoad();
			i = new StorageItem();
			i.MasterLoad();
			Assert.Equal(120, s.LoadGem(RockType.RUBY));
			Assert.Equal(30, s.LoadGem(RockType.ORICHALCUM));
			Assert.Equal(4500, m.LoadScoreN(2));
			Assert.Equal("2", i.LoadItemValue("tutorial"));
		}

		[Fact]
		public void GemCountsStayWithinTheirLimits()
		{
			var s = new Storage();
			s.MasterLoad();
			s.SaveGem(RockType.RUBY, 10);
			// The gem count is kept within 0..NGEM_MAX for rubies and 0..PGEM_MAX for orichalcum:
			// 10 followed by NGEM_MAX reads NGEM_MAX, and a large negative amount reads 0.
			s.SaveGem(RockType.RUBY, Define.NGEM_MAX);
			Assert.Equal(Define.NGEM_MAX, s.LoadGem(RockType.RUBY));
			s.SaveGem(RockType.RUBY, -2 * Define.NGEM_MAX);
			Assert.Equal(0, s.LoadGem(RockType.RUBY));
			s.SaveGem(RockType.ORICHALCUM, 10);
			s.SaveGem(RockType.ORICHALCUM, Define.PGEM_MAX);
			Assert.Equal(Define.PGEM_MAX, s.LoadGem(RockType.ORICHALCUM));
			// Local orichalcum is capped by NGEM_MAX, not PGEM_MAX.
			s.SaveLocalOrichalcum(Define.NGEM_MAX + 1);
			Assert.Equal(Define.NGEM_MAX, s.LoadLocalOrichalcum());
			s.SaveLocalOrichalcum(-2 * Define.NGEM_MAX);
			Assert.Equal(0, s.LoadLocalOrichalcum());
			// A rock that is no gem is not kept.
			s.SaveGem(RockType.ORE, 5);
			Assert.Equal(-1, s.LoadGem(RockType.ORE));
		}

		[Fact]
		public void GemsHeldDuringAPlayAreKeptAtTheNextLoad()
		{
			var s = new Storage();
			s.MasterLoad();
			s.SaveGemTemp(RockType.EMERALD, 7);
			s.SaveGemTemp(RockType.ORICHALCUM, 3);
			s.MasterSaveTemp();

			Restart();
			s = new Storage();
			s.MasterLoad();
			// The next load folds the held emerald into the kept count and clears the held count
			// to 0; held orichalcum goes to local orichalcum instead.
			Assert.Equal(7, s.LoadGem(RockType.EMERALD));
			Assert.Equal(3, s.LoadLocalOrichalcum());
			Assert.Equal(0, s.LoadGemTemp(RockType.EMERALD));
		}

		[Fact]
		public void AMissionKeepsItsBestScoreUpToTheMaximum()
		{
			var m = new StorageMission();
			m.MasterLoad();
			m.SaveScoreN(0, 500, 1000);
			m.SaveScoreN(0, 300, 1000);
			Assert.Equal(500, m.LoadScoreN(0));
			// A lower score does not replace a higher one; 500 out of 1000 is exactly half, which
			// reads as rate 2.
			Assert.Equal(2, m.LoadRate(0));
			m.SaveScoreN(0, Define.SCORE_MAX + 1, 1000);
			Assert.Equal(Define.SCORE_MAX, m.LoadScoreN(0));
			// A score above SCORE_MAX is clamped, and reaching the maximum reads as rate 1, which
			// GetStarCount counts as 3 stars.
			Assert.Equal(1, m.LoadRate(0));
			// an endless record of the next stage earns no stars
			m.SaveScoreE(1, 100, 5);
			Assert.Equal(3, m.GetStarCount(0));
		}
	}
}

/*
 * Tests call Utility helpers directly. They cover drawing a number into a row of six digit
 * sprites, localized text, sharing a score or a server text, overwriting a file, timing with
 * StopWatch, and reporting to the KPI services. Results are read from sprite names, positions and
 * the text written to output.
 */
using System.Collections.Generic;
using System.Linq;
using Soomla.Store;
using TapjoyUnity;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class UtilityTests : Fresh
	{
		/// <summary>
		/// Six digit objects under one view, the width every number test uses.
		/// </summary>
		static Num[] Slots(GameObject view)
		{
			var nums = new Num[6];
			for (int i = 0; i < nums.Length; i++) nums[i] = Num.Instantiate(view, 0).GetComponent<Num>();
			return nums;
		}

		/// <summary>
		/// Sprite names joined by commas; a blank digit has an empty name, which shows as an empty
		/// field between commas.
		/// </summary>
		static string Sprites(Num[] nums)
		{
			return string.Join(",", nums.Select(n => n.GetComponent<UISprite>().spriteName));
		}

		[Fact]
		public void ANumberIsDrawnRightAlignedInItsDigits()
		{
			var view = new GameObject("view");
			Num[] nums = Slots(view);
			// 1234 in 6 digits leaves the two leading slots blank and inactive.
			Utility.UpdateNumsDigitM(ref nums, 1234, 6, -1, Consts.NumColor.WHITE);
			Utility.UpdateNumsPosition(ref nums, ref view, false, 0);
			Assert.Equal(",,num_1,num_2,num_3,num_4", Sprites(nums));
			Assert.Equal(new[] { false, false, true, true, true, true }, nums.Select(n => n.gameObject.activeSelf));
			// The digits sit 24 apart, with the last one at x = 0.
			Assert.Equal(new[] { -72f, -48f, -24f, 0f }, nums.Skip(2).Select(n => n.transform.localPosition.x));

			Utility.UpdateNumsDigitM(ref nums, -1, 6, -1, Consts.NumColor.WHITE);
			// −1 fills three slots with hyphens, while −111111 fills all six with the small
			// hyphen.
			Assert.Equal(",,,num_hyphen,num_hyphen,num_hyphen", Sprites(nums));
			Utility.UpdateNumsDigitM(ref nums, -111111, 6, -1, Consts.NumColor.WHITE);
			Assert.Equal(string.Join(",", Enumerable.Repeat("num_xs_hyphen", 6)), Sprites(nums));
		}

		/// <summary>
		/// Each row gives a value, a zero type and the expected sprites: 0 still shows one digit,
		/// zero type 0 pads with zeros, and 90 puts num_bar before the digits.
		/// </summary>
		[Theory]
		[InlineData(0, -1, ",,,,,num_0")]
		[InlineData(999999, -1, "num_9,num_9,num_9,num_9,num_9,num_9")]
		[InlineData(1234567, -1, "num_2,num_3,num_4,num_5,num_6,num_7")] // past the digits: the lowest ones show
		[InlineData(42, 0, "num_0,num_0,num_0,num_0,num_4,num_2")]
		[InlineData(42, 3, ",,,,num_4,num_2")]
		[InlineData(42, 90, ",,,num_bar,num_4,num_2")]
		public void DigitLayout(long value, int zeroType, string sprites)
		{
			Num[] nums = Slots(new GameObject("view"));
			Utility.UpdateNumsDigitM(ref nums, value, 6, zeroType, Consts.NumColor.WHITE);
			Assert.Equal(sprites, Sprites(nums));
		}

		[Fact]
		public void TextComesInTheChosenLanguage()
		{
			LoadLocalization(Define.JA);
			// The current language picks the text; a second argument overrides it, and an unknown
			// language gives an empty result.
			Assert.Equal("ja", Utility.LocalizeText("URL-LANGUAGE"));
			Localization.language = Define.EN_US;
			Assert.Equal("en", Utility.LocalizeText("URL-LANGUAGE"));
			Assert.Equal("th", Utility.LocalizeText("URL-LANGUAGE", Define.TH));
			Assert.Equal("", Utility.LocalizeText("URL-LANGUAGE", "Klingon"));
		}

		[Fact]
		public void AShareHandsTextFooterAndImageToSocialConnector()
		{
			Finish(Utility.Share(1234, 5000));
			string line = output.ToString().Split('\n').Single(l => l.StartsWith("Share: "));
			// 1234 appears with a thousands comma, followed by the share footer.
			Assert.Contains("Score:1,234pt!! " + Define.SHARE_FOOTER(), line);
			Assert.Contains(Utility.ScreenshotPath(), line);
		}

		// The shared screenshot file holds only the last image written.
		[Fact]
		public void AFileWrittenOverALongerOneHoldsOnlyTheNewBytes()
		{
			string path = Utility.ScreenshotPath();
			Assert.True(Utility.WriteFile(path, new byte[100]));
			Assert.True(Utility.WriteFile(path, new byte[] { 1, 2, 3 }));
			// Only the 3 new bytes remain, not 3 followed by 97 zeros.
			Assert.Equal(new byte[] { 1, 2, 3 }, System.IO.File.ReadAllBytes(path));
		}

		[Fact]
		public void AServerShareTextIsTakenInThePlayersLanguage()
		{
			// Each language's text is t- plus its code, so every player language must pick its
			// own.
			var share = ShareResponse.Parse("{\"total\":\"1\",\"text0\":{" + string.Join(",", ShareResponse.LANGUAGE.Select(l => "\"" + l + "\":\"t-" + l + "\"")) + "}}");
			var codes = new Dictionary<string, string> {
				{ Define.JA, "ja" }, { Define.EN_US, "enus" }, { Define.ES, "es" }, { Define.ZH_CN, "zhcn" }, { Define.ZH_TW, "zhtw" }, { Define.FR, "fr" },
				{ Define.RU, "ru" }, { Define.DE, "de" }, { Define.KO, "ko" }, { Define.PT, "pt" }, { Define.TH, "th" } };
			var wrong = new List<string>();
			foreach (var c in codes)
			{
				LoadLocalization(c.Key);
				output.GetStringBuilder().Clear();
				Finish(Utility.Share(share));
				// Mismatches are collected so that one run reports every wrong language.
				if (!output.ToString().Contains("Share: t-" + c.Value + Define.SHARE_FOOTER())) wrong.Add(c.Key + ": " + output.ToString().Split('\n').First(l => l.StartsWith("Share: ")));
			}
			Assert.Empty(wrong);
		}

		// An hour's microseconds are more than an int holds.
		[Fact]
		public void AStopwatchReadsAnHour()
		{
			var advance = typeof(Time).GetMethod("Advance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
			var watch = new StopWatch();
			watch.Start();
			// 216,000 advances must read back as 3600 s within 0.1 s; 3,600,000,000 µs is above
			// int's 2,147,483,647.
			for (int i = 0; i < 3600 * 60; i++) advance.Invoke(null, null);
			Assert.InRange(watch.Stop(), 3599.9f, 3600.1f);
		}

		[Fact]
		public void KpiReachesTapjoyAndFacebook()
		{
			Tapjoy.Connect();
			FB.Init(null);
			// The value 4 is reported as 5 to both services.
			KPI.GameMode(Consts.GameMode.NORMAL, KPI.GameModeSubEvent.Play, 4);
			Assert.Contains("Tapjoy: event GameMode-Work Play 5 ", output.ToString());
			Assert.Contains("FB: event GameMode-Work SubEvent=Play Param1=5", output.ToString());

			SoomlaStore.Initialize(new GemAssets());
			MarketItem item = ((PurchaseWithMarket)StoreInfo.CurrencyPacks[1].PurchaseType).MarketItem;
			string id = item.ProductId;
			KPI.Purchase(id, true);
			Assert.Contains("Tapjoy: purchase " + id + " " + item.Price + " USD", output.ToString());
			Assert.Contains("FB: purchase " + (float)item.Price + " USD ProductId=" + id, output.ToString());
			// A failed verification is still reported to Tapjoy, as VerifyError with a price of 0.
			KPI.Purchase(id, false);
			Assert.Contains("Tapjoy: purchase " + id + " VerifyError 0 USD", output.ToString());
		}
	}
}

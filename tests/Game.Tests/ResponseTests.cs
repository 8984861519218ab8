/*
 * Checks that each server response type turns its JSON text into typed properties, and what those
 * properties hold when the text is malformed or reports a failed status. Every response is built
 * by a static Parse that takes the raw string. Each assertion compares a tuple of properties, so
 * one line covers a whole answer.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
	public class ResponseTests : Fresh
	{
		[Fact]
		public void EachServerAnswerIsRead()
		{
			// Numbers arrive as JSON strings, as in "3600" for the cache limit, and Parse converts
			// them; status "0" reads as WEBAPI_SUCCESS, and ApiURL is keyed by the names under
			// "api".
			var init = InitializeResponse.Parse("{\"statusCode\":\"0\",\"deviceName\":\"dev1\",\"accessCode\":\"ac\",\"secretKey\":\"sk\",\"cacheLimit\":\"3600\",\"api\":{\"present\":{\"url\":\"http://h/p\"}}}");
			Assert.Equal((Network.WEBAPI_SUCCESS, "dev1", "ac", "sk", 3600L, "http://h/p"), (init.StatusCode, init.DeviceName, init.AccessCode, init.SecretKey, init.CacheLimit, init.ApiURL["present"]));

			// The second package has no "campaign" entry, and the assertion below expects 0 for
			// it: (300, 0, 0).
			var packs = PackageListResponse.Parse("{\"statusCode\":\"0\",\"suite\":{\"p1\":{\"cause\":{\"onerous\":{\"pointValue\":\"100\"},\"free\":{\"pointValue\":\"10\"},\"campaign\":{\"pointValue\":\"5\"}}},"
				+ "\"p2\":{\"cause\":{\"onerous\":{\"pointValue\":\"300\"},\"free\":{\"pointValue\":\"0\"}}}}}");
			Assert.Equal((100, 10, 5), (packs.PackDetails["p1"].onerous, packs.PackDetails["p1"].free, packs.PackDetails["p1"].campaign));
			Assert.Equal((300, 0, 0), (packs.PackDetails["p2"].onerous, packs.PackDetails["p2"].free, packs.PackDetails["p2"].campaign));

			var owned = PossessionListResponse.Parse("{\"statusCode\":\"0\",\"detail\":{\"orichalcum\":{\"value\":\"120\"},\"orichalcum_support\":{\"value\":\"7\"}}}");
			Assert.Equal((Network.WEBAPI_SUCCESS, 120, 7), (owned.StatusCode, owned.Orichalcum, owned.SupportOrichalcum));

			// The share text holds one entry per name in ShareResponse.LANGUAGE, so the test
			// follows that list rather than a fixed count; Texts[0] comes from "text0" and keeps
			// the list's order.
			var share = ShareResponse.Parse("{\"total\":\"1\",\"text0\":{" + string.Join(",", ShareResponse.LANGUAGE.Select(l => "\"" + l + "\":\"t-" + l + "\"")) + "}}");
			Assert.Equal(ShareResponse.LANGUAGE.Select(l => "t-" + l), share.Texts[0]);
			Assert.True(share.HasText);

			var unlock = UnlockResponse.Parse("{\"item\":\"1\",\"mission\":\"2\",\"character\":\"3\"}");
			Assert.Equal((1, 2, 3), (unlock.Item, unlock.Mission, unlock.Character));

			var version = VersionResponse.Parse("{\"code\":\"5\",\"version\":\"1.2.3\"}");
			Assert.Equal((5, "1.2.3"), (version.Code, version.Version));

			Assert.Equal(4, ExtraResponse.Parse("{\"localpush\":\"4\"}").LocalPush);

			var info = InformationResponse.Parse("{\"maintenance\":\"1\",\"url\":\"https://info.example/news\"}");
			Assert.Equal((true, "https://info.example/news"), (info.Maintenance, info.Url));

			// Ignore is a membership test on the "ignore" array: "u2" is listed and gives true,
			// "u3" is not and gives false.
			var maintenance = MaintenanceResponse.Parse("{\"ignore\":[\"u1\",\"u2\"]}");
			Assert.Equal((true, false), (maintenance.Ignore("u2"), maintenance.Ignore("u3")));

			var ads = AdRatioResponse.Parse("{\"MovieAd\":{\"Tapjoy\":\"2\",\"Adfurikun\":\"3\"},\"Interstitial\":{\"Time\":\"90\",\"Count\":\"4\"},"
				+ "\"NewMovieAd\":{\"AdColony\":{\"version\":\"2\",\"ratioAfter\":\"5\",\"ratioBefore\":\"6\"}}}");
			Assert.Equal((2, 3, 90, 4), (ads.Tapjoy, ads.AdFurikun, ads.InterstitialTime, ads.InterstitialCount));
			// Per-network values are looked up by ID; an ID with no entry under "NewMovieAd" reads
			// version 0 and ratio 1, as the last two expected values show.
			int c = AdRatioResponse.ID_ADCOLONY, t = AdRatioResponse.ID_TAPJOY;
			Assert.Equal((2, 5, 6, 0, 1), (ads.Version(c), ads.RatioAfter(c), ads.RatioBefore(c), ads.Version(t), ads.RatioAfter(t)));
		}

		/// <summary>
		/// Both an unparseable text and a non-numeric status end in WEBAPI_ERROR for the
		/// status-bearing responses; the rest fall back to 0, an empty string or false.
		/// </summary>
		[Theory]
		[InlineData("{")]
		[InlineData("{\"statusCode\":\"x\"}")]
		public void AMalformedAnswerLeavesTheErrorStatus(string json)
		{
			Assert.Equal(Network.WEBAPI_ERROR, InitializeResponse.Parse(json).StatusCode);
			Assert.Equal(Network.WEBAPI_ERROR, PackageListResponse.Parse(json).StatusCode);
			Assert.Equal(Network.WEBAPI_ERROR, PossessionListResponse.Parse(json).StatusCode);
			Assert.False(ShareResponse.Parse(json).HasText);
			var unlock = UnlockResponse.Parse(json);
			Assert.Equal((0, 0, 0), (unlock.Item, unlock.Mission, unlock.Character));
			Assert.Equal((0, ""), (VersionResponse.Parse(json).Code, VersionResponse.Parse(json).Version));
			Assert.Equal(0, ExtraResponse.Parse(json).LocalPush);
			Assert.Equal((false, ""), (InformationResponse.Parse(json).Maintenance, InformationResponse.Parse(json).Url));
			Assert.False(MaintenanceResponse.Parse(json).Ignore(""));
			var ads = AdRatioResponse.Parse(json);
			// Ad ratios default to 1, not 0, while the interstitial time defaults to 0.
			Assert.Equal((1, 1, 0, 1), (ads.Tapjoy, ads.AdFurikun, ads.InterstitialTime, ads.RatioAfter(0)));
		}

		[Fact]
		public void AFailedStatusReadsNoCredentials()
		{
			// A non-zero status stops the other fields being read: "1" gives WEBAPI_ERROR with a
			// null device name though one was sent, and "2" gives WEBAPI_VERIFY_ERROR with
			// orichalcum left at 0.
			var init = InitializeResponse.Parse("{\"statusCode\":\"1\",\"deviceName\":\"dev1\"}");
			Assert.Equal(Network.WEBAPI_ERROR, init.StatusCode);
			Assert.Null(init.DeviceName);
			var owned = PossessionListResponse.Parse("{\"statusCode\":\"2\",\"detail\":{\"orichalcum\":{\"value\":\"120\"}}}");
			Assert.Equal((Network.WEBAPI_VERIFY_ERROR, 0), (owned.StatusCode, owned.Orichalcum));
		}
	}
}

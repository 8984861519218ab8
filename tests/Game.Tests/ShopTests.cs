/*
 * Tests drive the running game with scripted commands and check the dumped screen text, the save,
 * and the orichalcum held on the server. Every test starts with Title, which writes a known save
 * with six stages cleared, gem counts, orichalcum and owned equipment, then starts the game up to
 * its title. Label and Count turn the screen dump into exact lines to match. Saved and
 * ServerOrichalcum read back what each purchase, trade or refusal left behind.
 */
using System.Linq;
using Consts;
using Soomla.Store;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The shop (power-ups, equipment, gem trade, status help), the orichalcum store and the one-time items, against the stand-in game server.
	public class ShopTests : Fresh
	{
		// Six work stages cleared with the debug screen's button (the shop, the first equipment and the one-time items open),
		// the play tutorials off, and these gems of each kind and orichalcum saved as the game saves them; then the game is run to its title.
		void Title(int gems, int orichalcum, params EquipmentType[] owned)
		{
			// Six cleared stages open the shop, the first equipment and the one-time items, while
			// the equipment that needs eight stages stays locked, which the refusal test relies
			// on.
			ClearStages(6);
			var s = new Storage();
			s.MasterLoad();
			// Ruby, emerald and sapphire all get the same count, so a test that pays in emeralds
			// can check that rubies stayed put.
			foreach (RockType t in new[] { RockType.RUBY, RockType.EMERALD, RockType.SAPPHIRE }) s.SaveGem(t, gems);
			s.SaveGem(RockType.ORICHALCUM, orichalcum);
			s.SaveLocalOrichalcum(orichalcum);
			s.SaveTutorial(true);
			foreach (EquipmentType e in owned) s.SaveHasEquipment(e);
			// The save is written only once every value is set, and before ToTitle starts the
			// game, so the game loads them at startup.
			s.MasterSave();
			ToTitle(20);
		}

		/// <summary>
		/// The trailing newline makes a match end at the value, so Label(GEM_RUBY, "90") cannot
		/// match a line reading 900; the category appears by its int index, as in the dump.
		/// </summary>
		static string Label(LabelCategory c, string text)
		{
			return "gameLabels[" + (int)c + "]: " + text + "\n";
		}

		/// <summary>
		/// Counts the dump lines that contain part, for example 2 when two owned items each show a
		/// SELECT button; the empty piece after the final newline never matches a non-empty part.
		/// </summary>
		static int Count(string screen, string part)
		{
			return screen.Split('\n').Count(l => l.Contains(part));
		}

		[Fact]
		public void APowerUpLevelIsBoughtWithGemsAndBothAreSaved()
		{
			// 100 of each gem; the first power level costs 10 rubies, so 90 are left.
			Title(100, 0);
			// a tap on the deliver area leaves the shop open
			Assert.EndsWith("sequence SHOPWAIT\n", Run("press TITLE SHOP_IN", "wait 2", "tap tapTutorial", "wait 1", "state"));
			string shop = Run("press SHOP_STATUS_POWER PUK_POWER_LV1_BUY", "wait 1",
				"press SHOPDIALOG SHOP_DIALOG_BUY", "wait 2", "show", "state");
			Assert.Contains(Label(LabelCategory.GEM_RUBY, "90"), shop);
			Assert.Contains("pukLevels[0]: [SHOP-PUK-LV1LV2]", shop);
			Assert.Contains("[btn SHOP_STATUS_POWER PUK_POWER_LV2_BUY]", shop);
			Assert.EndsWith("sequence SHOPWAIT\n", shop);
			Storage s = Saved();
			// Both the gem count and the kit rank must have reached the save, not just the screen.
			Assert.Equal((90, 1), (s.LoadGem(RockType.RUBY), s.LoadPowerUpKitRank(PowerUpType.POWER)));
		}

		[Fact]
		public void EachPowerUpLevelCostsMoreAndOneNotAffordedOrAlreadyBoughtIsRefused()
		{
			// battery is paid in emeralds: 10 for level 1, then exactly the 30 left for level 2; level 3 (60) is out of reach
			Title(40, 0);
			Run("press TITLE SHOP_IN", "wait 2");
			// Each level's BUY button must be shown before it is pressed, so a level that skipped
			// past BUY fails here and not later.
			foreach (string lv in new[] { "LV1", "LV2" }) {
				Assert.Contains("[btn SHOP_STATUS_BATTERY PUK_BATTERY_" + lv + "_BUY]", Run("show"));
				Run("press SHOP_STATUS_BATTERY PUK_BATTERY_" + lv + "_BUY", "wait 1", "press SHOPDIALOG SHOP_DIALOG_BUY", "wait 2");
			}
			string shop = Run("show");
			Assert.Contains(Label(LabelCategory.GEM_EMERALD, "0"), shop);
			Assert.Contains(Label(LabelCategory.GEM_RUBY, "40"), shop);
			Assert.Contains(Label(LabelCategory.SHOP_BATTERY, "12"), shop);
			// With 0 emeralds left, level 3 cannot be paid for, so its button carries NG instead
			// of BUY.
			Assert.Contains("[btn SHOP_STATUS_BATTERY PUK_BATTERY_LV3_NG]", shop);
			// the level not afforded opens nothing; a level bought shows only OK
			Assert.EndsWith("sequence SHOPWAIT\n", Run("press SHOP_STATUS_BATTERY PUK_BATTERY_LV3_NG", "wait 1", "state"));
			string sold = Run("press SHOP_STATUS_BATTERY PUK_BATTERY_LV1", "wait 1", "show");
			Assert.Contains("[btn SHOPDIALOG SHOP_DIALOG_OK]", sold);
			Assert.DoesNotContain("SHOP_DIALOG_BUY", sold);
			Assert.EndsWith("sequence SHOPWAIT\n", Run("press SHOPDIALOG SHOP_DIALOG_OK", "wait 1", "state"));
			Storage s = Saved();
			// Still 0 emeralds and rank 2, so the refused LV3 press and the OK-only dialog changed
			// nothing.
			Assert.Equal((0, 2), (s.LoadGem(RockType.EMERALD), s.LoadPowerUpKitRank(PowerUpType.BATTERY)));
		}

		[Fact]
		public void EquipmentIsBoughtWithOrichalcumEquippedUnequippedAndWornInTheNextPlay()
		{
			Title(0, 600);
			Run("press TITLE SHOP_IN", "wait 2", "press SHOP_TAB SHOP_TAB_EQUIP", "wait 1",
				"press SHOP_CELL SHOP_CELL_BUY", "wait 1", "press SHOPDIALOG SHOP_DIALOG_BUY", "wait 3");
			// 600 − 100: the first equipment cost 500 orichalcum, charged on the server.
			Assert.Equal(100, ServerOrichalcum());
			Assert.Contains("titleLabelEquip: Lucky Charm", Run("press SHOP_CELL SHOP_CELL_SELECT", "wait 1", "press SHOPDIALOG SHOP_DIALOG_SELECT", "wait 2", "show"));
			// Confirming the worn item's EQUIP cell takes it off, and the save records
			// EquipmentType.EMPTY.
			string off = Run("press SHOP_CELL SHOP_CELL_EQUIP", "wait 1", "press SHOPDIALOG SHOP_DIALOG_EQUIPMENT", "wait 2", "show", "state");
			Assert.DoesNotContain("titleLabelEquip: Lucky Charm", off);
			Assert.EndsWith("sequence SHOPWAIT\n", off);
			Assert.Equal(EquipmentType.EMPTY, Saved().LoadUseEquipment());
			// The item is worn again before the restart, so the next run starts with it on.
			Run("press SHOP_CELL SHOP_CELL_SELECT", "wait 1", "press SHOPDIALOG SHOP_DIALOG_SELECT", "wait 2");
			// the next run wears it from the first play
			ToTitle(20);
			string play = Run("press TITLE TITLE_GAMEPLAY", "wait 2", "press MISSION_WORK MISSION_WORK_SELECT", "wait 2",
				"press MISSION_INFORMATION MISSION_PLAY", "wait 3", "show", "state");
			Assert.Contains(Label(LabelCategory.PAUSE_EQUIPMENT, "Lucky Charm"), play);
			Assert.EndsWith("sequence WAIT\n", play);
			Storage s = Saved();
			Assert.True(s.LoadHasEquipment((EquipmentType)1));
			Assert.Equal((EquipmentType)1, s.LoadUseEquipment());
		}

		[Fact]
		public void TheWornEquipmentsEnchantsApplyInPlay()
		{
			// tools: power, battery and alchemy +3; charm: one death rock survived; lens: rubies doubled
			Title(0, 0, (EquipmentType)3, (EquipmentType)5);
			// The three status values with nothing worn, at indexes 0 to 2, are the baseline for
			// the enchant checks.
			int[] bare = Enumerable.Range(0, 3).Select(i => (int)Call("StatusValue", i)).ToArray();
			// Both items are owned from Title, so each one is worn by writing the save directly,
			// without buying.
			foreach (int e in new[] { 3, 5 })
			{
				// The save is reloaded on each pass, set to wear this item and written before the
				// restart, so the new run picks it up.
				var s = Saved();
				s.SaveUseEquipment((EquipmentType)e);
				s.MasterSave();
				ToTitle(20);
				Run("press TITLE TITLE_GAMEPLAY", "wait 2", "press MISSION_WORK MISSION_WORK_SELECT", "wait 2", "press MISSION_INFORMATION MISSION_PLAY", "wait 3");
				var automata = (Automata)Get("automata");
				// Only equipment 5 raises the tough count, from 0 to 1.
				Assert.Equal(e == 5 ? 1 : 0, automata.GetCurrentTough());
				// Only equipment 3 adds 3 to each status value; with 5 worn, the values match the
				// baseline.
				for (int i = 0; i < 3; i++) Assert.Equal(bare[i] + (e == 3 ? 3 : 0), (int)Call("StatusValue", i));
			}
		}

		[Fact]
		public void EquipmentIsRefusedWhenLockedOrUnaffordableAndAnItemOwnedIsNotSoldAgain()
		{
			// Lucky Charm owned; Ruby Lens costs exactly the 100 held, Master Tools 2500; Guard Plate opens at 8 stages
			Title(0, 100, (EquipmentType)1);
			string shop = Run("press TITLE SHOP_IN", "wait 2", "press SHOP_TAB SHOP_TAB_EQUIP", "wait 1",
				"press SHOP_CELL SHOP_CELL_BUY", "wait 1", "press SHOPDIALOG SHOP_DIALOG_BUY", "wait 3", "show");
			Assert.Equal(0, ServerOrichalcum());
			// The two SELECT cells are the item owned from Title plus the one just bought; two BUY
			// cells remain for sale.
			Assert.Equal(2, Count(shop, "[btn SHOP_CELL SHOP_CELL_SELECT]"));
			Assert.Equal(2, Count(shop, "[btn SHOP_CELL SHOP_CELL_BUY]"));
			// an item owned offers only to be worn
			string owned = Run("press SHOP_CELL SHOP_CELL_SELECT", "wait 1", "show");
			Assert.Contains("[btn SHOPDIALOG SHOP_DIALOG_SELECT]", owned);
			Assert.DoesNotContain("SHOP_DIALOG_BUY", owned);
			Run("press SHOPDIALOG CANCEL_SQUARE", "wait 1");
			// The next BUY cell costs more than the 0 orichalcum now held, so confirming shows the
			// could-not-be-used prompt and buys nothing.
			string prompt = Run("press SHOP_CELL SHOP_CELL_BUY", "wait 1", "press SHOPDIALOG SHOP_DIALOG_BUY", "wait 1", "show");
			Assert.Contains("messageLabel: Orichalcum could not be used.", prompt);
			Run("click MessageDialog.OnNoHandler", "wait 1");
			// A NOTBUY cell is locked; with only 6 stages cleared, its message asks for 8.
			Assert.Contains("messageLabel: Clear 8 stages.", Run("press SHOP_CELL SHOP_CELL_NOTBUY", "wait 1", "show"));
			Assert.Equal(0, ServerOrichalcum());
			Assert.False(Saved().LoadHasEquipment((EquipmentType)3));
		}

		[Fact]
		public void GemsAreTradedForOrichalcumAtThePickedRateAndSaved()
		{
			Title(0, 150);
			// One TRADEMAG press moves the rate from x1 to x10; the first show captures the dialog
			// text and the second the screen after buying.
			string shop = Run("press TITLE SHOP_IN", "wait 2", "press SHOP_TAB SHOP_TAB_TRADE", "wait 1", "press SHOP_TRADEMAG SHOP_TRADEMAG", "wait 1",
				"press SHOP_CELL SHOP_CELL_TRADE", "wait 1", "show", "press SHOPDIALOG SHOP_DIALOG_BUY", "wait 3", "show");
			Assert.Contains("labelShop: Get 1000 rubies for 10 orichalcum.", shop);
			Assert.Contains(Label(LabelCategory.GEM_RUBY, "1,000"), shop);
			// 150 − 10 = 140, the x10 trade's price for 1000 rubies.
			Assert.Equal(140, ServerOrichalcum());
			Storage s = Saved();
			Assert.Equal((1000, 140, 1), (s.LoadGem(RockType.RUBY), s.LoadGem(RockType.ORICHALCUM), s.LoadTotalGemTradeCount()));
		}

		[Fact]
		public void TheTradeRateCyclesOneTenHundredAndATradeBeyondTheOrichalcumHeldIsRefused()
		{
			Title(0, 150);
			Run("press TITLE SHOP_IN", "wait 2", "press SHOP_TAB SHOP_TAB_TRADE", "wait 1");
			// Three presses cycle x1 → x10 → x100 → x1, and the cell label follows each one.
			foreach (string cell in new[] { "Ruby Trade x10", "Ruby Trade x100", "Ruby Trade" }) {
				Assert.Contains("Cell: " + cell + "\n", Run("press SHOP_TRADEMAG SHOP_TRADEMAG", "wait 1", "show"));
			}
			Assert.Contains("labelShop: Get 100 rubies for 1 orichalcum.", Run("press SHOP_CELL SHOP_CELL_TRADE", "wait 1", "show"));
			// The dialog is cancelled, then two presses set the rate to x100.
			Run("press SHOPDIALOG CANCEL_SQUARE", "wait 1", "press SHOP_TRADEMAG SHOP_TRADEMAG", "wait 1", "press SHOP_TRADEMAG SHOP_TRADEMAG", "wait 1");
			Run("press SHOP_CELL SHOP_CELL_TRADE", "wait 1", "press SHOPDIALOG SHOP_DIALOG_BUY", "wait 3");
			// 150 − 100 = 50 after buying 10000 rubies at x100.
			Assert.Equal(50, ServerOrichalcum());
			// 100 more than the 50 left: the buy prompt, nothing traded
			string prompt = Run("press SHOP_CELL SHOP_CELL_TRADE", "wait 1", "press SHOPDIALOG SHOP_DIALOG_BUY", "wait 1", "show");
			Assert.Contains("messageLabel: Orichalcum could not be used.", prompt);
			Assert.Contains(Label(LabelCategory.GEM_RUBY, "10,000"), prompt);
			Assert.Equal(50, ServerOrichalcum());
			Assert.Equal(10000, Saved().LoadGem(RockType.RUBY));
		}

		[Fact]
		public void TheStoreListsThePacksAPurchaseEndsCancelledAndTheLinksOpen()
		{
			Title(0, 0);
			string store = Run("press PURCHASE PURCHASE", "wait 2", "show", "state");
			foreach (string pack in new[] { "100 Orichalcum $0.99", "310 Orichalcum $2.99", "550 Orichalcum $4.99", "1200 Orichalcum $9.99", "2500 Orichalcum $19.99" }) {
				Assert.Contains("Cell: " + pack + "\n", store);
			}
			Assert.EndsWith("sequence PURCHASEWAIT\n", store);
			// Without a paid purchase set up, the buy ends in the cancelled message and no
			// orichalcum reaches the server.
			Assert.Contains("messageLabel: The purchase was cancelled.", Run("press SHOP_CELL SHOP_CELL_PURCHASE", "wait 2", "show"));
			Assert.Equal(0, ServerOrichalcum());
			// After OK, each information button logs an OpenURL to its own page.
			string links = Run("click MessageDialog.OnOKHandler", "frames 2", "press PURCHASE_INFORMATION PURCHASE_SCTRANSACTION", "press PURCHASE_INFORMATION PURCHASE_SETTLEMENT");
			Assert.Contains("OpenURL https://support.example/en/commerce\n", links);
			Assert.Contains("OpenURL https://support.example/en/funds\n", links);
			// A store opened from the title returns to TITLE when closed.
			Assert.EndsWith("sequence TITLE\n", Run("press PURCHASE_INFORMATION CANCEL_SQUARE", "wait 2", "state"));
			Assert.Equal(0, Saved().LoadGem(RockType.ORICHALCUM));
		}

		[Fact]
		public void APaidPurchaseIsVerifiedByTheServerAndItsOrichalcumAdded()
		{
			Title(0, 0);
			// PayNextPurchase makes the next purchase succeed; without it the purchase ends
			// cancelled, as in the test above.
			SoomlaStore.PayNextPurchase();
			string paid = Run("press PURCHASE PURCHASE", "wait 2", "press SHOP_CELL SHOP_CELL_PURCHASE", "wait 2", "show", "state");
			Assert.Contains("messageLabel: Thank you for your purchase!", paid);
			Assert.Contains(Label(LabelCategory.GEM_PURCHASE, "100"), paid);
			Assert.EndsWith("sequence PURCHASEWAIT\n", paid);
			Assert.Equal(100, ServerOrichalcum());
			Storage s = Saved();
			// 100 orichalcum is saved, and no receipt is left in the save once the server has
			// verified it.
			Assert.Equal((100, false), (s.LoadGem(RockType.ORICHALCUM), s.IsExistReceipt()));
		}

		[Fact]
		public void AOneTimeItemIsPaidOnTheServerForThatPlayOnly()
		{
			// 15 orichalcum covers one item priced 10, with 5 over.
			Title(0, 15);
			string info = Run("press TITLE TITLE_GAMEPLAY", "wait 2", "press MISSION_WORK MISSION_WORK_SELECT", "wait 2", "show");
			foreach (string item in new[] { "Makingdo", "Persistence", "Oracle" }) {
				Assert.Contains("OTItemData: [ONETIME-" + item + "]", info);
			}
			// The switch picks Making Do, the first item, and the price label shows 10.
			string picked = Run("click OnetimeSwitch.OnClick", "frames 2", "show");
			Assert.Contains("OTItemData: [ONETIME-Makingdo-ON]", picked);
			Assert.Contains("labeOnetimePrice: 10\n", picked);
			// The battery status is read before the play, to compare against the play's
			// batteryMax.
			int battery = (int)Call("StatusValue", 1);
			string play = Run("press MISSION_INFORMATION MISSION_PLAY", "wait 3", "show", "state");
			// Making Do's spare battery in this play only
			Assert.Equal(2 * battery, (int)Get("batteryMax"));
			Assert.Contains(Label(LabelCategory.GEM_PURCHASE, "5"), play);
			Assert.EndsWith("sequence WAIT\n", play);
			// 15 − 10 = 5, charged on the server once the play has started.
			Assert.Equal(5, ServerOrichalcum());
			// back at the stage info after that play, nothing is picked
			Run("press GAME GAME_PAUSE", "wait 2", "press PAUSE GAME_TITLE", "wait 1", "click MessageDialog.OnYesHandler", "wait 5");
			string again = Run("press TITLE TITLE_GAMEPLAY", "wait 2", "press MISSION_WORK MISSION_WORK_SELECT", "wait 2", "show");
			Assert.Contains("OTItemData: [ONETIME-Makingdo]", again);
			Assert.Contains("labeOnetimePrice: 0\n", again);
			Run("press MISSION_INFORMATION MISSION_PLAY", "wait 3");
			// Without the item, batteryMax equals the plain battery value again.
			Assert.Equal(battery, (int)Get("batteryMax"));
		}

		[Fact]
		public void WithTooLittleOrichalcumAOneTimeItemPromptsTheStoreWhichReturnsToTheStageInfo()
		{
			Title(0, 5);
			Run("press TITLE TITLE_GAMEPLAY", "wait 2", "press MISSION_WORK MISSION_WORK_SELECT", "wait 2", "click OnetimeSwitch.OnClick", "frames 2");
			// With 5 held and a price of 10, starting the play stops at the prompt and stays on
			// the stage info.
			string prompt = Run("press MISSION_INFORMATION MISSION_PLAY", "wait 1", "show", "state");
			Assert.Contains("messageLabel: Orichalcum could not be used.", prompt);
			Assert.EndsWith("sequence STAGEINFOWAIT\n", prompt);
			Assert.Equal(5, ServerOrichalcum());
			Assert.EndsWith("sequence PURCHASEWAIT\n", Run("click MessageDialog.OnYesHandler", "wait 2", "state"));
			// A store opened from the prompt returns to the stage info, not to the title as in the
			// store test.
			Assert.EndsWith("sequence STAGEINFOWAIT\n", Run("press PURCHASE_INFORMATION CANCEL_SQUARE", "wait 2", "state"));
		}

		[Fact]
		public void EachStatusHelpShowsItsDialogAndClosingReturnsToTheShop()
		{
			Title(0, 0);
			Run("press TITLE SHOP_IN", "wait 2");
			foreach (var (status, title, text) in new[] { ("POWER", "Power", "Breaks xells with fewer taps."),
				("BATTERY", "Battery", "Holds more charge."), ("ALCHEMY", "Alchemy", "Turns up more gems.") }) {
				string help = Run("press SHOP SHOP_HELP_" + status, "wait 1", "show");
				Assert.Contains("xellDialog/dialog/title: " + title + "\n", help);
				Assert.Contains("xellDialog/dialog/explain: " + text + "\n", help);
				// Each help must close back to SHOPWAIT before the next help button is pressed.
				Assert.EndsWith("sequence SHOPWAIT\n", Run("click XellDialog.OnCloseHandler", "wait 1", "state"));
			}
		}
	}
}

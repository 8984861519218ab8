using System;
using System.Collections.Generic;

using Consts;

// A character (automaton): one row of CSV/character with its look, stat bonuses and the target
// that unlocks it.
public class Character
{
	public readonly int id;
	public readonly int version;
	public readonly int atlas;
	public readonly string sprite;
	public readonly string titleEn;
	public readonly TargetType target;
	public readonly int value;
	public readonly int power;
	public readonly int battery;
	public readonly int alchemy;

	private readonly string titleKey;

	public Character(Dictionary<string, object> row)
	{
		id = Convert.ToInt32(row["id"]);
		version = Convert.ToInt32(row["version"]);
		atlas = Convert.ToInt32(row["atlas"]);
		sprite = Convert.ToString(row["sprite"]);
		titleKey = Convert.ToString(row["title"]);
		titleEn = Convert.ToString(row["titleEn"]);
		target = (TargetType)Convert.ToInt32(row["target"]);
		value = Convert.ToInt32(row["value"]);
		power = Convert.ToInt32(row["power"]);
		battery = Convert.ToInt32(row["battery"]);
		alchemy = Convert.ToInt32(row["alchemy"]);
	}

	// The default character: open from the start, no bonus.
	public Character(int id)
	{
		this.id = id;
		sprite = string.Format("chara{0:D2}", id);
		titleKey = string.Format("CHARA-{0:D2}-NAME", id);
		titleEn = sprite;
		target = TargetType.EMPTY;
		value = 1;
	}

	// The title column is a localization key.
	public string title {
		get { return Utility.LocalizeText(titleKey); }
	}

	public int absPower {
		get { return Math.Abs(power); }
	}

	public int absBattery {
		get { return Math.Abs(battery); }
	}

	public int absAlchemy {
		get { return Math.Abs(alchemy); }
	}

	// A condition is shown once normal-mode progress (missions cleared) has opened the feature
	// it counts on: endless, burst or the shop.
	public bool CheckNormalLV(int missionSize)
	{
		UnlockType need = UnlockType.EMPTY;
		switch ((int)target / 100) {
		case 2:
			need = UnlockType.ENDLESS;
			break;
		case 6:
			need = UnlockType.BURST;
			break;
		case 8:
			need = UnlockType.SHOP;
			break;
		}
		return need == UnlockType.EMPTY || missionSize >= Define.UNLOCK_LV[(int)need];
	}

	// which 0 gives the progress kept in the save, 1 the target; -1 when the target is met in
	// one play and keeps no progress.
	public int GetCharacterProgressText(int which, Storage storage)
	{
		long now = Count(storage);
		if (now < 0 || which < 0 || which > 1) {
			return -1;
		}
		return which == 0 ? (int)Math.Min(now, value) : value;
	}

	// Progress towards the target, or -999 once it is met. Totals come from the save (the result
	// stores them before the check); the figures of the play just ended count for the one-play
	// targets and the endless records. _E1 targets count only with EQUIP_01 in use.
	public long IsCharacterUnlocked(Storage storage, bool isNormalMode, long score, int depth, int gemCount, int destroyCount, int burstCount, int equipmentId)
	{
		long now = Count(storage);
		bool e1 = equipmentId == (int)EquipmentType.EQUIP_01;
		switch (target) {
		case TargetType.ENDLESS_METER:
			now = isNormalMode ? now : Math.Max(now, depth);
			break;
		case TargetType.ENDLESS_SCORE:
			now = isNormalMode ? now : Math.Max(now, score);
			break;
		case TargetType.METER_ONCE:
			now = depth;
			break;
		case TargetType.METER_ONCE_E1:
			now = e1 ? depth : 0;
			break;
		case TargetType.XELL_ONCE:
			now = destroyCount;
			break;
		case TargetType.XELL_ONCE_E1:
			now = e1 ? destroyCount : 0;
			break;
		case TargetType.GEM_ONCE:
			now = gemCount;
			break;
		case TargetType.GEM_ONCE_E1:
			now = e1 ? gemCount : 0;
			break;
		case TargetType.BURST_ONCE:
			now = burstCount;
			break;
		case TargetType.SCORE_ONCE:
			now = score;
			break;
		case TargetType.SCORE_JUST:
			now = score == value ? score : 0;
			break;
		}
		return now >= value ? -999 : Math.Max(now, 0);
	}

	public string GetUnit()
	{
		string unit;
		switch (target) {
		case TargetType.WORK:
		case TargetType.ENDLESS:
			unit = "PLAY";
			break;
		case TargetType.ENDLESS_METER:
		case TargetType.METER:
		case TargetType.METER_ONCE:
		case TargetType.METER_ONCE_E1:
			unit = "METER";
			break;
		case TargetType.ENDLESS_SCORE:
		case TargetType.SCORE:
		case TargetType.SCORE_ONCE:
		case TargetType.SCORE_JUST:
			unit = "SCORE";
			break;
		case TargetType.XELL:
		case TargetType.XELL_ONCE:
		case TargetType.XELL_ONCE_E1:
			unit = "XELL";
			break;
		case TargetType.GEM:
		case TargetType.GEM_ONCE:
		case TargetType.GEM_ONCE_E1:
		case TargetType.GEM_BANK:
		case TargetType.TRADE:
			unit = "GEM";
			break;
		case TargetType.STATUS:
		case TargetType.STATUS_P:
		case TargetType.STATUS_B:
		case TargetType.STATUS_A:
		case TargetType.UNLOCK_CHARA:
			unit = "LV";
			break;
		case TargetType.LEVELCLEAR:
			unit = "STAGE";
			break;
		case TargetType.EMPTY:
			return string.Empty;
		default:
			unit = "TIMES";
			break;
		}
		return Utility.LocalizeText("UNIT-" + unit);
	}

	public string MakeUnlockText()
	{
		return string.Format(Utility.LocalizeText("UNLOCK-CONDITION-" + target), value);
	}

	// What the target counts in the save; -1 when only one play counts.
	private long Count(Storage s)
	{
		switch (target) {
		case TargetType.WORK:
			return s.LoadTotalWorkPlay();
		case TargetType.ENDLESS:
			return s.LoadTotalEndlessPlay();
		case TargetType.ENDLESS_METER:
			return s.LoadDepthENDLESS();
		case TargetType.ENDLESS_SCORE:
			return s.LoadScoreENDLESS();
		case TargetType.METER:
			return s.LoadTotalDepthMeter();
		case TargetType.XELL:
			return s.LoadTotalCell();
		case TargetType.GEM:
			return s.LoadTotalGemNum();
		case TargetType.GEM_BANK:
			return s.LoadGem(RockType.RUBY) + s.LoadGem(RockType.EMERALD) + s.LoadGem(RockType.SAPPHIRE) + s.LoadGem(RockType.ORICHALCUM);
		case TargetType.BURST:
			return s.LoadTotalBurst();
		case TargetType.SCORE:
			return s.LoadTotalScore();
		case TargetType.BUY:
			return s.LoadTotalEquipBuy();
		case TargetType.TRADE:
			return s.LoadTotalGemTrade();
		case TargetType.TRADE_TOTAL:
			return s.LoadTotalGemTradeCount();
		case TargetType.STATUS:
			return Math.Min(s.LoadPowerUpKitRank(PowerUpType.POWER), Math.Min(s.LoadPowerUpKitRank(PowerUpType.BATTERY), s.LoadPowerUpKitRank(PowerUpType.ALCHEMY)));
		case TargetType.STATUS_P:
		case TargetType.STATUS_B:
		case TargetType.STATUS_A:
			return s.LoadPowerUpKitRank(PowerUpType.POWER + (target - TargetType.STATUS_P));
		case TargetType.LEVELCLEAR:
			return s.LoadMissionSize();
		case TargetType.UNLOCK_CHARA:
			return s.LoadUnlockCharacter();
		case TargetType.RESULTSHARE:
			return s.LoadCheckShare();
		case TargetType.SENDSCORE:
			return s.IsCheckLeaderboard() ? value : 0;
		}
		return -1;
	}
}

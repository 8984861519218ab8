/*
 * Keeps the state of a timed present in StorageItem, namely a reservation count and a UTC due
 * time, and rolls the gem amounts it grants. Reservation moves the due time forward by a span that
 * grows with the count, then raises the count up to 10. CanGetPresent reports a present as
 * available when no reservation exists or the due time has been reached. MakeGems fills four
 * amounts from the mission tier and the count, and GetGems returns that array. Init must supply
 * the storage before any method that reads or writes time or count.
 */
using UnityEngine;
using System.Collections;
using System;

public class Present : MonoBehaviour {
	private StorageItem storageI;
	/// <summary>
	/// Four amounts; entries 0–2 come from the tier pattern and entry 3 is a separate bonus roll.
	/// </summary>
	private int[] gems;

	private static readonly int PRIMARY_KEY = 10000;

	/// <summary>
	/// Base amount for each tier; higher tiers use the last entry.
	/// </summary>
	private static readonly int[] GEM_OFFSETS = {
		50,
		150,
		200,
		250,
		280,
		300
	};

	public void Start() {
		Debug.Log("+++ Present: Start");
		gems = new int[4];
	}

	public void OnGUI() {
	}

	public void Init(StorageItem storage) {
		Debug.Log("+++ Present: Init");
		storageI = storage;
	}

	/// <summary>
	/// The tier is missionNo divided by Define.STAGE_COUNT, clamped to 5. For example, tier 2 gives
	/// offset 200.
	/// </summary>
	public IEnumerator MakeGems(int missionNo) {
		int tier = missionNo / Define.STAGE_COUNT;

		if(tier >= GEM_OFFSETS.Length) {
			tier = GEM_OFFSETS.Length - 1;
		}
		int offset = GEM_OFFSETS[tier];
		gems = new int[4]{0,0,0,0};
		int rand = Utility.Random0ToN(3);
		int slot = Utility.Random0ToN(3);
		// Any value other than 1 or 2 gives the even split. Pattern 1 with offset 200 gives 300 to
		// two slots and 0 to slot; pattern 2 gives 600 to slot only.
		switch(rand) {
		case 0:
		default:
			gems[0] = gems[1] = gems[2] = offset;
			break;
		case 1:
			gems[0] = gems[1] = gems[2] = Mathf.CeilToInt(offset * 1.5f);
			gems[slot] = 0;
			break;
		case 2:
			gems[slot] = Mathf.CeilToInt(offset * 3);
			break;
		}
		// The bonus chance and range depend on the count. The gate is range 100, 50 or 3 against
		// RandomPer. At count 0 start and end are both 5.
		int presentCount = LoadPresent();
		int end = 0;
		int range, start;
		switch(presentCount) {
		case 0:
			range = 100;
			start = end = 5;
			break;
		case 1:
		case 2:
		case 3:
		case 4:
			range = 100;
			start = 1;
			end = 5;
			break;
		case 5:
		case 6:
		case 7:
		case 8:
		case 9:
			range = 50;
			start = 1;
			end = 3;
			break;
		case 10:
		default:
			range = 3;
			start = 1;
			end = 3;
			break;
		}
		rand = Utility.RandomPer();
		if(rand < range) { 
			gems[3] = Utility.RandomRange(start, end);
		}
		// Each entry is multiplied by 0.9 + k/500 and rounded up, where k comes from
		// Random0ToN(100). For example, k 50 keeps 300 at 300 and k 0 turns it into 270. At count
		// 0 the bonus is left unscaled.
		float mag = 1.0f;
		for(int i = 0;i < gems.Length;i++) {
			mag = 0.9f + (Utility.Random0ToN(100) / 500f);		//0.9-1.1
			if(presentCount == 0 && i == 3) {
				continue;
			}
			gems[i] = Mathf.CeilToInt(gems[i] * mag);
		}

		// All work runs before this yield, so a caller that yields on the coroutine waits one
		// frame and then reads GetGems.
		yield return null;
	}

	public int[] GetGems() {
		return gems;
	}

	//猶予としてこれから何時制限時間を与えるか、
	public void Reservation() {
		// The first call at count 0 sets the due time to now plus 3 minutes and the count to 1.
		// Once the count reaches 10 it stays there.
		Debug.Log("+++ Present: Reservation");
		int presentCount = LoadPresent();

		TimeSpan ts = NextSpan(presentCount);
		Debug.Log("+   Present: span = " + ts.TotalSeconds.ToString());
		SaveTime(CurrentTime().Add(ts));
		SavePresent(presentCount >= 10 ? presentCount : presentCount + 1);
	}

	public void Hide() {
		Debug.Log("+++ Present: Hide");
	}

	/// <summary>
	/// True when the count is 0, or when CheckTime finds that the due time has been reached.
	/// </summary>
	public bool CanGetPresent() {
		Span(CurrentTime());
		return (!IsPresent() || CheckTime());
	}

	/// <summary>
	/// Returns before Init. Otherwise it always cancels the notification under PRIMARY_KEY, then
	/// schedules a new one remain seconds ahead only when create is set, remain is positive and
	/// LoadExtraLocalPush() is 1.
	/// </summary>
	public void Notification(bool create) {
		if(storageI == null) {
			return;
		}
		string title = Utility.LocalizeText("PRESENT-NOTIFICATION-TITLE");
		string message = Utility.LocalizeText("PRESENT-NOTIFICATION-MESSAGE");
		int remain = RemainingSec();

		bool canSend = (storageI.LoadExtraLocalPush() == 1);
		
		AndroidJavaObject javaObject = new AndroidJavaObject("jp.ne.talratro.games.wsn.notification.LocalNotification");
		
		if(javaObject != null) {
			javaObject.Call("cancelNotification", PRIMARY_KEY);
			if(canSend) {
				if(create && remain > 0) {
					javaObject.Call("sendNotification", title, title, message, remain, PRIMARY_KEY);
				}
			}
			javaObject.Dispose();
		}
	}

	/// <summary>
	/// With isPresentWindow it shows the length of the next span for the current count; otherwise
	/// it shows the time left until the due time. Days fold into hours, for example 1 day 2:03:04
	/// gives "26:03:04". A past due time has negative parts, which clamp to "00:00:00".
	/// </summary>
	public string SpanToString(bool isPresentWindow = false) {
		TimeSpan ts;
		if(isPresentWindow) {
			ts = NextSpan(LoadPresent());
		} else {
			ts = Span(CurrentTime());
		}

		int day = 0, hour = 0, min = 0, sec = 0;
		day = ts.Days;
		if(day < 0) {
			day = 0;
		}
		hour = ts.Hours + day * 24;
		if(hour < 0) {
			hour = 0;
		}
		if(hour > 99) {	//防御
			hour = 99;
		}
		min = ts.Minutes;
		if(min < 0) {
			min = 0;
		}
		sec = ts.Seconds;
		if(sec < 0) {
			sec = 0;
		}
		return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, min, sec);
	}

	/// <summary>
	/// Truncated toward zero, and negative once the due time has passed.
	/// </summary>
	private int RemainingSec() {
		return (int)(Span(CurrentTime())).TotalSeconds;
	}
	
	/// <summary>
	/// 0.8 s left gives RemainingSec 0 and all parts 0, so true. 1.5 s left gives RemainingSec 1
	/// but Seconds 1, so false. Past due, the negative parts clamp to 0, so true.
	/// </summary>
	private bool CheckTime() {
		//残り1秒あったらぴったり合わせて貰えるようにする
		if(RemainingSec() <= 1) {
		var ts = Span(CurrentTime());
		int day = 0, hour = 0, min = 0, sec2 = 0;
		day = ts.Days;
		if(day < 0) {
			day = 0;
		}
		hour = ts.Hours + day * 24;
		if(hour < 0) {
			hour = 0;
		}
		if(hour > 99) {	//防御
			hour = 99;
		}
		min = ts.Minutes;
		if(min < 0) {
			min = 0;
		}
		sec2 = ts.Seconds;
		if(sec2 < 0) {
			sec2 = 0;
		}
			return ((hour + min + sec2) == 0);
		}
		return false;
	}
	
	//保存されている時間と今の時間との差
	private TimeSpan Span(DateTime time) {
		// Positive while the stored due time lies in the future.
		return LoadTime() - time;
	}
	
	private DateTime CurrentTime() {
		return DateTime.UtcNow;
	}
	private DateTime LoadTime() {
		return storageI.LoadDateTime();
	}
	/// <summary>
	/// Ignores any time earlier than the stored one, so the due time only moves forward.
	/// </summary>
	private void SaveTime(DateTime time) {
		if(time < LoadTime()) {
			return;
		}
		storageI.SaveDateTime(time);
	}

	private void SavePresent(int value) {
		storageI.SavePresent(value);
	}
	private int LoadPresent() {
		return storageI.LoadPresent();
	}
	private bool IsPresent() {
		return (LoadPresent() >= 1);
	}
	/// <summary>
	/// Writes directly, bypassing the forward-only rule in SaveTime.
	/// </summary>
	private void ResetPresent() {
		storageI.SaveDateTime(CurrentTime());
		storageI.SavePresent(0);
	}

	//予約1回目から制限時間を決定する
	private TimeSpan NextSpan(int presentCount) {
		// TimeSpan arguments are days, hours, minutes and seconds. The debug build uses 10–15 s
		// for counts 0–5 and 20 s otherwise.
		TimeSpan ts;
		if(Define.DEBUG_RESERVATION_FAST) {
			Debug.Log("+   Present: DEBGUG " + presentCount.ToString());
			ts = new TimeSpan(0, 0, 0, 20);
			switch(presentCount) {
			case 0:
				ts = new TimeSpan(0, 0, 0, 10);
				break;
			case 1:
				ts = new TimeSpan(0, 0, 0, 11);
				break;
			case 2:
				ts = new TimeSpan(0, 0, 0, 12);
				break;
			case 3:
				ts = new TimeSpan(0, 0, 0, 13);
				break;
			case 4:
				ts = new TimeSpan(0, 0, 0, 14);
				break;
			case 5:
				ts = new TimeSpan(0, 0, 0, 15);
				break;
			}
		} else {
			Debug.Log("+   Present: RELEASE " + presentCount.ToString());
			// Default for presentCount of 6 or more: 6 hours.
			ts = new TimeSpan(0, 6, 0, 0);
			// Counts 0 to 5 map to 3 min, 6 min, 15 min, 30 min, 1 h and 3 h.
			switch(presentCount) {
			case 0:
				ts = new TimeSpan(0, 0, 3, 0);
				break;
			case 1:
				ts = new TimeSpan(0, 0, 6, 0);
				break;
			case 2:
				ts = new TimeSpan(0, 0, 15, 0);
				break;
			case 3:
				ts = new TimeSpan(0, 0, 30, 0);
				break;
			case 4:
				ts = new TimeSpan(0, 1, 0, 0);
				break;
			case 5:
				ts = new TimeSpan(0, 3, 0, 0);
				break;
			}
		}
		return ts;
	}

}

/*
 * Wraps the AdColony plugin for rewarded (V4VC) video ads in one zone and forwards what it reports
 * to a game object. Enable subscribes the three plugin events and configures the plugin, and
 * Disable clears the flag and unsubscribes them. Play checks availability through IsPrepare, then
 * either shows the ad or reports a failed finish at once. Every report goes through Send, which
 * calls SendMessage("AdColonyCallback") on the object given to SetGameManager; until that object
 * is set, reports are dropped.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// AdColony 広告管理クラス
/// </summary>
public class AdColonyManager
{
	private bool _enabled;
	private GameObject manageGame;

	/// <summary>
	/// AdColony連携情報
	/// </summary>
	private readonly string APP_ID = "YOUR_ADCOLONY_APP_ID";
	private readonly string ZONE_ID = "YOUR_ADCOLONY_ZONE_ID";

	public AdColonyManager()
	{
	}

	/// <summary>
	/// 有効化
	/// </summary>
	public void Enable()
	{
		// Calling Enable again without Disable adds the handlers a second time, so each event
		// would then be sent once per subscription.
		AdColony.OnVideoStarted			+= OnVideoStarted;
		AdColony.OnVideoFinished		+= OnVideoFinished;
		AdColony.OnAdAvailabilityChange	+= OnAdAvailabilityChange;
		
		AdColony.Configure(VersionString.VERSION, APP_ID, ZONE_ID);
				
		_enabled = true;
	}

	/// <summary>
	/// 無効化
	/// </summary>
	public void Disable()
	{
		_enabled = false;
		
		AdColony.OnVideoStarted			-= OnVideoStarted;
		AdColony.OnVideoFinished		-= OnVideoFinished;
		AdColony.OnAdAvailabilityChange	-= OnAdAvailabilityChange;
	}

	/// <summary>
	/// Receiver for every Send; while it is null, nothing is delivered.
	/// </summary>
	public void SetGameManager(GameObject gameObject)
	{
		manageGame = gameObject;
	}

	/// <summary>
	/// 有効フラグ取得
	/// </summary>
	public bool IsEnabled
	{
		get
		{
			return _enabled;
		}
	}

	/// <summary>
	/// 再生可能か確認
	/// </summary>
	/// <returns><c>true</c> if is prepare; otherwise, <c>false</c>.</returns>
    public bool IsPrepare()
	{
		// Each call sends the zone status as a Message report, so Play also emits one before it
		// shows an ad or fails.
		Send(ResultType.Message, AdColony.StatusForZone(ZONE_ID));
		// Both the V4VC check and the plain video check must pass for the zone.
		return AdColony.IsV4VCAvailable(ZONE_ID) && AdColony.IsVideoAvailable(ZONE_ID);
	}

	/// <summary>
	/// 再生する
	/// </summary>
	public void Play()
	{
		if (IsPrepare())
		{
			AdColony.ShowV4VC(false, ZONE_ID);
		}
		else
		{
			// With no ad ready, the receiver still gets Finished with false, the same shape
			// OnVideoFinished sends for an ad not shown, so one handler covers both cases.
			Send(ResultType.Finished, false);
		}
	}

	/// <summary>
	/// キャンセルする
	/// </summary>
	public void Cancel()
	{
    }

	private void OnVideoStarted()
	{
		Send(ResultType.Started, true);
	}

	private void OnVideoFinished(bool adWasShown)
	{
		Send(ResultType.Finished, adWasShown);
    }

	/// <summary>
	/// zoneId is ignored, so availability changes for any zone are forwarded.
	/// </summary>
	private void OnAdAvailabilityChange(bool available, string zoneId)
	{
		Send(ResultType.Availability, available);
    }

	/// <summary>
	/// payload[0] is the ResultType as an int, for example Finished gives 3, and payload[1] is a
	/// bool, or the StatusForZone result for Message.
	/// </summary>
	private void Send(ResultType type, object flg)
	{
		ArrayList payload = new ArrayList();
        payload.Add((int)type);
        payload.Add(flg);
		
		if(manageGame != null)
		{
			manageGame.SendMessage("AdColonyCallback", payload);
		}
	}

	/// <summary>
	/// コールバックで送信する結果タイプ
	/// </summary>
	public enum ResultType : int
	{
		/// <summary>
		/// Receivers get these values as ints (None 0, Empty 1, Started 2, Finished 3, Availability
		/// 4, Message 5), so reordering them changes what every receiver sees.
		/// </summary>
		None = 0,
		Empty,
		Started,
		Finished,
		Availability,
		Message,
    }
}

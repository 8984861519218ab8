using UnityEngine;
using System;
using TapjoyUnity;

/// <summary>
/// Tapjoy 動画広告管理クラス
/// </summary>
public class TapjoyManager
{
	private bool prepared;
	private Action<bool> onFinished;

	public TapjoyManager()
	{
	}

	/// <summary>
	/// 有効化
	/// </summary>
	public void Enable()
	{
		if (!Tapjoy.IsConnected)
		{
			Tapjoy.Connect();
		}
	}

	/// <summary>
	/// 無効化: a prepared video is dropped.
	/// </summary>
	public void Disable()
	{
		prepared = false;
		onFinished = null;
	}

	/// <summary>
	/// 動画を準備する: onPrepared tells whether a video is ready; onFinished, after Play, whether it was watched.
	/// </summary>
	public void ShowDirects(Action<bool> onPrepared, Action<bool> onFinished)
	{
		this.onFinished = onFinished;
		prepared = Tapjoy.IsConnected;
		Debug.Log("Tapjoy: video " + (prepared ? "ready" : "not ready"));
		onPrepared(prepared);
	}

	/// <summary>
	/// 再生する
	/// </summary>
	public void Play()
	{
		bool watched = prepared;
		prepared = false;
		Debug.Log("Tapjoy: video " + (watched ? "watched" : "not ready"));
		if (onFinished != null)
		{
			onFinished(watched);
		}
	}
}

/*
 * Start, Stop and SendTracking each check CanAnalytics first and return at once while isDebuggable
 * is set.
 */
using UnityEngine;

public class AnalyticsManager : MonoBehaviour
{
	public bool isDebuggable;

	public void Start()
	{
		if (!this.CanAnalytics())
		{
			return;
		}
	}

	public void Stop()
	{
		if (!this.CanAnalytics())
		{
			return;
		}
	}

	public void SendTracking(string name)
	{
		if (!this.CanAnalytics())
		{
			return;
		}
	}

	private bool CanAnalytics()
	{
		if (this.isDebuggable)
		{
			return false;
		}
		return true;
	}
}

// Stands in for the Tapjoy SDK's Tapjoy class: connects at once and prints the events it is sent.
using UnityEngine;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public static bool IsConnected { get; private set; }

		public static void Connect()
		{
			IsConnected = true;
			Debug.Log("Tapjoy: connected");
		}

		public static void TrackEvent(string category, string name, string parameter1, string parameter2, string value1name, long value1, string value2name, long value2, string value3name, long value3)
		{
			Debug.Log(string.Format("Tapjoy: event {0} {1} {2} {3} {4}={5} {6}={7} {8}={9}", category, name, parameter1, parameter2, value1name, value1, value2name, value2, value3name, value3));
		}

		public static void TrackPurchase(string productId, string currencyCode, double productPrice, string campaignId)
		{
			Debug.Log(string.Format("Tapjoy: purchase {0} {1} {2}", productId, productPrice, currencyCode));
		}
	}
}

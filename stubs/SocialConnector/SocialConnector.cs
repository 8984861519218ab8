// Stands in for the SocialConnector plugin: a share or post prints its text, URL and image path.
using UnityEngine;

namespace SocialConnector
{
	public enum ServiceType { Twitter, Facebook }

	public static class SocialConnector
	{
		public static void Share(string text, string url, string textureUrl = null)
		{
			Debug.Log(string.Format("Share: {0} | url: {1} | image: {2}", text, url, textureUrl));
		}

		public static void PostMessage(ServiceType type, string text, string url, string textureUrl)
		{
			Debug.Log(string.Format("Post to {0}: {1} | url: {2} | image: {3}", type, text, url, textureUrl));
		}
	}
}

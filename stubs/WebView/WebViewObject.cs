// Stands in for unity-webview's WebViewObject: a renderer that prints the URL it would show and when it shows or hides it.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	string url;

	public void Init(Action<string> cb = null, bool transparent = false, string ua = "", Action<string> err = null, Action<string> ld = null, bool enableWKWebView = false)
	{
		Debug.Log("WebView: created");
	}

	public void LoadURL(string url)
	{
		this.url = url;
		Debug.Log("WebView: load " + url);
	}

	public void SetVisibility(bool v)
	{
		Debug.Log("WebView: " + (v ? "shows " : "hides ") + url);
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		Debug.Log(string.Format("WebView: margins {0} {1} {2} {3}", left, top, right, bottom));
	}

	public void SetHttpLinkPassToAnotherApp(bool flag)
	{
		Debug.Log("WebView: http links open " + (flag ? "in another app" : "in the view"));
	}
}

/*
 * Parses a maintenance flag and a URL from JSON. The URL getter fills a "{0}" placeholder with the
 * current language, so "news/{0}/top" becomes "news/en/top" when the language is "en".
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InformationResponse
{
	private bool _maintenance = false;

	private string _url = string.Empty;

	public bool Maintenance { get { return _maintenance; } }

	public string Url {
		get {
			string ret = _url;
			if (!string.IsNullOrEmpty(ret) && ret.Contains("{0}")) {
				ret = string.Format(ret, Localization.language);
			}
			return ret;
		}
	}

	private InformationResponse()
	{
	}

	public static InformationResponse Parse(string json_str)
	{
		Debug.Log("json_str str: " + json_str.ToString());

		InformationResponse ret = new InformationResponse();
		try {
			Dictionary<string, System.Object> json = (Dictionary<string, System.Object>)MiniJSON.Json.Deserialize(json_str);
			// Any non-zero value means maintenance. The flag is set before "url" is read, so a
			// missing url still keeps the flag.
			ret._maintenance = (int.Parse((string)json["maintenance"]) == 0) ? false : true;
			
			ret._url = (string)json["url"];
		} catch (System.Exception e) {
			Debug.LogException(e);
		}

		return ret;
	}
}

/*
 * Parses the initialize reply. The status code is read first, and only when it equals
 * Network.WEBAPI_SUCCESS are the device name, credentials, cache limit and per-API URL table read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InitializeResponse
{
	/// <summary>
	/// Starts as WEBAPI_ERROR, so a reply that cannot be parsed reports an error status.
	/// </summary>
	private int _statusCode = Network.WEBAPI_ERROR;
	private string _deviceName;
	private string _accessCode;
	private string _secretKey;
	private long _cacheLimit;
	private Dictionary<string, string> _apiURL = new Dictionary<string, string>();

	public int StatusCode { get { return _statusCode; } }
	
	public string DeviceName { get { return _deviceName; } }

	public string AccessCode { get { return _accessCode; } }
	
	public string SecretKey { get { return _secretKey; } }

	public long CacheLimit { get { return _cacheLimit; } }

	public Dictionary<string, string> ApiURL { get { return _apiURL; } }

	private InitializeResponse ()
	{
	}
	
	public static InitializeResponse Parse (string json_str)
	{
		InitializeResponse ret = new InitializeResponse();
		try {
			Dictionary<string, System.Object> json = (Dictionary<string, System.Object>)MiniJSON.Json.Deserialize(json_str);
			ret._statusCode = int.Parse((string)json["statusCode"]);
			// If a later field fails, StatusCode can already read success while the fields after
			// the failure stay null or empty, so a check of the status alone may meet partial
			// data.
			if (ret.StatusCode == Network.WEBAPI_SUCCESS) {
				ret._deviceName = (string)json["deviceName"];
				ret._accessCode = (string)json["accessCode"];
				ret._secretKey = (string)json["secretKey"];
				ret._cacheLimit = long.Parse((string)json["cacheLimit"]);
				Dictionary<string, System.Object> api = (Dictionary<string, System.Object>)json["api"];
				foreach (var kv in api)
				{
					// Each "api" entry is an object whose "url" string is stored under that
					// entry's key.
					Dictionary<string, System.Object> apiEntry = (Dictionary<string, System.Object>)kv.Value;
					ret._apiURL.Add(kv.Key, (string)apiEntry["url"]);
				}
			}
		} catch (System.Exception e) {
			Debug.LogException(e);
		}
		
		return ret;
	}
}

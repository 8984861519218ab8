/*
 * Reads a numeric "code", sent as a string, and a "version" string from JSON. If parsing fails,
 * Code stays 0 unless it parsed first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class VersionResponse
{
	private int _code;
	/// <summary>
	/// Starts empty so a parse that fails before "version" is read still leaves Version non-null.
	/// </summary>
	private string _version = string.Empty;

	private VersionResponse()
	{
		
	}
	
	public int Code
	{
		get
		{
			return _code;
		}
	}

	public string Version
	{
		get
		{
			return _version;
		}
	}
	
	public static VersionResponse Parse(string json_str)
	{
		Debug.Log( "json_str str: " + json_str.ToString() );
			
		VersionResponse res = new VersionResponse();
		
		try
		{
			Dictionary<string, object> dic = (Dictionary<string, object>) MiniJSON.Json.Deserialize(json_str);
			
			res._code = Int32.Parse( (string)dic["code"] );
			res._version = (string)dic["version"];
			
		}
		catch(Exception e)
		{
			Debug.LogException(e);
		}

		return res;	
	}
}

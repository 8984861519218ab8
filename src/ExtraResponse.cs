/*
 * Parses the "localpush" value from a JSON string, and the value must arrive as a JSON string; if
 * the key is missing or does not parse, the error is logged and LocalPush stays 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ExtraResponse
{
	private int _localpush;

	public int LocalPush { get { return _localpush; } }

	private ExtraResponse()
	{
	}

	public static ExtraResponse Parse(string json_str)
	{
		Debug.Log("json_str str: " + json_str.ToString());

		ExtraResponse ret = new ExtraResponse();
		try {
			Dictionary<string, System.Object> json = (Dictionary<string, System.Object>)MiniJSON.Json.Deserialize(json_str);
			ret._localpush = int.Parse((string)json["localpush"]);
		} catch (System.Exception e) {
			Debug.LogException(e);
		}

		return ret;
	}
}

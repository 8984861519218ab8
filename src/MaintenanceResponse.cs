/*
 * Parses a list of user IDs from the "ignore" JSON array; Ignore reports whether a given ID is in
 * the list by exact string match.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MaintenanceResponse
{
	private List<string> _ignores = new List<string>();

	public MaintenanceResponse()
	{
	}

	public bool Ignore(string userId)
	{
		return _ignores.Exists (delegate(string id) {
			return (id == userId);
		});
	}

	public static MaintenanceResponse Parse(string json_str)
	{
		Debug.Log ("json_str str: " + json_str.ToString ());

		MaintenanceResponse ret = new MaintenanceResponse ();
		try {
			var json = (Dictionary<string, object>)MiniJSON.Json.Deserialize (json_str);
			// A missing key throws and is logged, which leaves the list empty. A null value skips
			// the loop, and a non-string element stops it with the earlier IDs kept.
			var ignore = (List<object>)json["ignore"];
			if (ignore != null) {
				foreach (var id in ignore) {
					ret._ignores.Add((string)id);
				}
			}
		} catch (System.Exception e) {
            Debug.LogException(e);
		}

		return ret;
	}

	public override string ToString()
	{
		var ret = "ignores: [";
		for (var i = 0; i < _ignores.Count; ++i)
		{
			if (i > 0)
			{
				ret += ", ";
			}
			ret += _ignores[i].ToString();
		}
		ret += "]";
		return ret;
	}
}

/*
 * Reads three integers, item, mission and character, each sent as a string in the JSON. On failure
 * the exception is logged and any field not yet read, in that order, stays 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class UnlockResponse
{
	private int _item;
	private int _mission;
	private int _character;
	
	private UnlockResponse()
	{
	}
	
	public int Item
	{
		get
		{
			return _item;
		}
	}
	
	public int Mission
	{
		get
		{
			return _mission;
		}
	}
	
	public int Character
	{
		get
		{
			return _character;
		}
	}
	
	public static UnlockResponse Parse(string json_str)
	{
		Debug.Log( "json_str str: " + json_str.ToString() );
			
		UnlockResponse res = new UnlockResponse();
		
		try
		{
			Dictionary<string, object> dic = (Dictionary<string, object>) MiniJSON.Json.Deserialize(json_str);
			
			res._item				= Int32.Parse( (string)dic["item"] );
			res._mission		= Int32.Parse( (string)dic["mission"] );
			res._character	= Int32.Parse( (string)dic["character"] );
		}
		catch(Exception e)
		{
			Debug.LogException(e);
		}

		return res;	
	}
}

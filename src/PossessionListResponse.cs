/*
 * Parses a server JSON reply with a statusCode and, on success, two counts read from
 * detail.orichalcum.value and detail.orichalcum_support.value, all sent as strings. On failure the
 * exception is only logged, and StatusCode keeps whatever was parsed, so a success code can come
 * with zero counts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class PossessionListResponse
{
	private int _orichalcum;						// オリハルコン
	private int _supportOrichalcum;					// オリハルコンサポ
	/// <summary>
	/// Stays WEBAPI_ERROR only if reading statusCode itself fails.
	/// </summary>
	private int _statusCode = Network.WEBAPI_ERROR;
	
	private PossessionListResponse()
	{
	}
	
	public int StatusCode
	{
		get
		{
			return _statusCode;
		}
	}
	
	public int Orichalcum
	{
		get
		{
			return _orichalcum;
		}
	}
	
	public int SupportOrichalcum
	{
		get
		{
			return _supportOrichalcum;
		}
	}
	
	public static PossessionListResponse Parse(string json_str)
	{
		Debug.Log( "json_str str: " + json_str.ToString() );
			
		PossessionListResponse res = new PossessionListResponse();
		
		try
		{
			Dictionary<string, object> dic = (Dictionary<string, object>) MiniJSON.Json.Deserialize(json_str);
			
			// ステータスコード
			res._statusCode = Int32.Parse( (string)dic["statusCode"] );
			
			if( res.StatusCode == Network.WEBAPI_SUCCESS )
			{
				Dictionary<string, object> detailDic = (Dictionary<string, object>)dic["detail"];
				Dictionary<string, object> orichalcumDic = (Dictionary<string, object>)detailDic["orichalcum"];
				Dictionary<string, object> orichalcum_supportDic = (Dictionary<string, object>)detailDic["orichalcum_support"];
				
				// If orichalcum parses but orichalcum_support fails, Orichalcum keeps its value
				// and SupportOrichalcum stays 0.
				res._orichalcum = Int32.Parse( (string)orichalcumDic["value"] );
				res._supportOrichalcum = Int32.Parse( (string)orichalcum_supportDic["value"] );
			}
		}
		catch(Exception e)
		{
			Debug.LogException(e);
		}

		return res;	
	}
	
}

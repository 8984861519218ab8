/*
 * Builds a response from server JSON. It reads statusCode, and on WEBAPI_SUCCESS it turns each
 * entry of the "suite" object into a PackDetail keyed by that entry's key. Numbers arrive as JSON
 * strings and are read with Int32.Parse. The constructor is private, so Parse is the only way to
 * get an instance, and StatusCode starts as WEBAPI_ERROR.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class PackageListResponse
{
	private int _statusCode = Network.WEBAPI_ERROR;
	private Dictionary<string, PackDetail> _packDetails = new Dictionary<string, PackDetail>();

	/// <summary>
	/// Holds the pointValue of a pack's onerous, free and campaign causes; campaign is 0 when
	/// absent.
	/// </summary>
	public struct PackDetail
	{
		public int onerous;
		public int free;
		public int campaign;
		
		public override string ToString()
		{
			// Doubled braces print as literal braces, for example {onerous: 100, free: 5,
			// campaign: 0}.
			return string.Format("{{onerous: {0}, free: {1}, campaign: {2}}}",onerous,free,campaign);
		}
	}

	private PackageListResponse()
	{	
	}
	
    public int StatusCode
	{
		get
		{
			return _statusCode;
		}
	}

	public Dictionary<string, PackDetail> PackDetails
	{
		get
		{
			return _packDetails;
		}
	}
	
	public static PackageListResponse Parse(string json_str)
	{
		Debug.Log( "json_str str: " + json_str.ToString() );
			
		PackageListResponse res = new PackageListResponse();
		
		// A missing key, a wrong type or a non-numeric string is logged, and the status is set back
		// to WEBAPI_ERROR, so the packs read before the failure are not trusted.
		try
		{
			Dictionary<string, object> dic = (Dictionary<string, object>) MiniJSON.Json.Deserialize(json_str);
			
			// ステータスコード
			res._statusCode = Int32.Parse( (string)dic["statusCode"] );
			
			// Only a success reply is read for packs; any other code leaves PackDetails empty.
			if( res.StatusCode == Network.WEBAPI_SUCCESS )
			{
				Dictionary<string, object> suiteDic = (Dictionary<string, object>)dic["suite"];
				
				foreach(KeyValuePair<string, object> entry in suiteDic)
				{
					Dictionary<string, object> packDic = (Dictionary<string, object>)entry.Value;
					Dictionary<string, object> causeDic = (Dictionary<string, object>)packDic["cause"];
					Dictionary<string, object> OnerousDic = (Dictionary<string, object>)causeDic["onerous"];
					Dictionary<string, object> FreeDic = (Dictionary<string, object>)causeDic["free"];
					// キャンペーンがない場合対応
					Dictionary<string, object> CampaignDic = causeDic.ContainsKey("campaign")? (Dictionary<string, object>)causeDic["campaign"]: new Dictionary<string, object>();
					
					PackDetail detail = new PackDetail();
					detail.onerous		= Int32.Parse((string)OnerousDic["pointValue"]);
					detail.free			= Int32.Parse((string)FreeDic["pointValue"]);
					// Campaign is optional at two levels: a missing campaign object and a missing
					// pointValue both give 0.
					detail.campaign	= CampaignDic.ContainsKey("pointValue")? Int32.Parse((string)CampaignDic["pointValue"]): 0;

					res._packDetails.Add(entry.Key, detail);
				}
				
			}
		}
		catch(Exception e)
		{
			Debug.LogException(e);
			// PackDetails still holds any packs added before the exception, so callers must check
			// StatusCode before reading it.
			res._statusCode = Network.WEBAPI_ERROR;
		}

		return res;	
	}
	
	public override string ToString()
	{
		string output = "StatusCode: " + StatusCode;
		
		output += ", PackDetails: ";
		// Pairs are joined with no separator, giving for example "StatusCode: 1, PackDetails: {a,
		// {...}}{b, {...}}".
		foreach (KeyValuePair<string, PackDetail> pair in PackDetails) {
				output += string.Format("{{{0}, {1}}}", pair.Key.ToString(), pair.Value.ToString());
		}
	
		return output;
	}
}

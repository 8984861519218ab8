/*
 * Parses share texts. "total" gives the count, and each "textN" object, with N from 0, holds one
 * string per language code in LANGUAGE. Texts[n][i] is text n in language LANGUAGE[i]. HasText is
 * true only when both Total and the array are non-empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class ShareResponse
{
	/// <summary>
	/// The order is the index map for the second dimension of Texts, so inserting a code shifts
	/// every later language.
	/// </summary>
	public static readonly string[] LANGUAGE = new string[] {
		"ja",		// 日本
		"enus",		// 英語圏
		"es",		// スペイン
		"zhcn",		// 大陸
		"zhtw",		// 台湾
		"fr",		// フランス
		"ru",		// ダンロシア
		"de",		// ドイツ
		"ko",		// 韓国
		"pt",		// ポルトガル
		"th",		// タイ
	};
	
	private int _total;					// 個数
	private string[][] _texts;			// テキストリスト

	
	private ShareResponse()
	{
	}
	
	public int Total
	{
		get
		{
			return _total;
		}
	}
	
	public string[][] Texts
	{
		get
		{
			return _texts;
		}
	}

	public bool HasText
	{
		get
		{
			if (_texts == null)				return false;
			if (_texts.Length == 0)			return false;
			if (Total == 0)					return false;
			return true;
		}
	}

	public static ShareResponse Parse(string json_str)
	{
		Debug.Log( "json_str str: " + json_str.ToString() );
			
		ShareResponse res = new ShareResponse();
		
		try
		{
			Dictionary<string, object> dic = (Dictionary<string, object>) MiniJSON.Json.Deserialize(json_str);
			
			int total = Int32.Parse( (string)dic["total"] );
			int language_num = LANGUAGE.Length;
			
			res._total = total;
			// Example: a total of "2" reads text0 and text1 and gives each an 11-element row.
			res._texts = new string[total][];
			
			for (int n = 0; n < total; n++)
			{
				Dictionary<string, object> detailDic = (Dictionary<string, object>)dic[ string.Format("text{0}", n) ];

				res._texts[n] = new string[language_num];
				
				for (int i = 0; i < language_num; i++)
				{
					// A missing language key throws and stops the parse, but _total is already
					// set, so HasText can be true while later rows are null.
					res._texts[n][i]				= (string)detailDic[ LANGUAGE[i] ];
				}
			}
			
			for (int n = 0; n < total; n++)
			{
				for (int i = 0; i < language_num; i++)
				{
					Debug.Log("Text - " + res._texts[n][i]);
				}
			}
		}
		catch(Exception e)
		{
			Debug.LogException(e);
		}

		return res;	
	}
}

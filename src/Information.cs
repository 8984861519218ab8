/// <summary>
/// Information
/// </summary>
using UnityEngine;




/// <summary>
/// Holds a maintenance flag and a URL template whose {0} placeholder is filled with
/// Localization.language when Url is read.
/// </summary>
public class Information
{
	//--------------------------------------------------
	//  無効無効web情報
	//--------------------------------------------------
	
	
	
	
	//--------------------------------------------------
	//  変数
	//--------------------------------------------------
	
	/// <summary>メンテナンス</summary>
	private bool _maintenance;
	
	/// <summary>Urlのテンプレート</summary>
	private string _url;
	
	
	//--------------------------------------------------
	//  ctor
	//--------------------------------------------------
	private Information()
	{
	}

	/// <summary>
	/// string→Information
	/// </summary>
	/// <param name="json_str">json形式の文字列</param>
	public static Information Parse(string json_str)
	{
        // The object initializer can set the private fields because it runs inside the class, and
        // the private constructor leaves Parse as the only way to get an instance.
        return new Information
        {
            _maintenance = false,
            _url = "https://google.com",
        };
	}
	
	
	//--------------------------------------------------
	//  アクセサ
	//--------------------------------------------------
	/// <summary>メンテナンス</summary>
	public bool Maintenance
	{
		get { return _maintenance; }
	}
	
	/// <summary>現地言語対応済みのUrl</summary>
	public string Url
	{
		get
		{
			string url_temp = _url;
			// Null or empty is returned as is, before string.Format, which throws on a null format
			// string.
			if (string.IsNullOrEmpty(url_temp) == true) {
				return url_temp;
			}
			return string.Format(url_temp, Localization.language);
		}
	}
}

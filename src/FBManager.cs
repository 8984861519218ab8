using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook;

/// <summary>
/// Facebook連携クラス
/// 高スコアの送信と取得の機能
/// </summary>
public class FBManager : MonoBehaviour
{
	/// <summary>
	/// Null until the first ranking reply without an error arrives.
	/// </summary>
	private List<RankData> rankingList;				//取得した
	private bool isGetRankingComplete;				//ランキング取得完了フラグ
	
	/// <summary>
	/// Avatar cache keyed by user id. It persists across ranking fetches, so an avatar is requested
	/// only when it isn't cached yet.
	/// </summary>
	private Dictionary<string,Texture> friendImages = new Dictionary<string, Texture>();
	
	// エラーコード
	public enum ErrorCode{
		LOGIN_ERROR,		// 認証失敗
		LOGIN_CANCEL,		// 認証キャンセル
	}
	
	// ランキングデータ
	public class RankData{
		public int score;
		public string id;
		public string name;
	}

#region オーバーライド
	/// <summary>
	/// 認証の成功時呼ばれる
	/// </summary>
	public virtual void OnLogin()
	{
	}

	/// <summary>
	/// ログアウト時呼ばれる
	/// </summary>
	public virtual void OnLogout()
	{
	}
	
	/// <summary>
	/// スコア更新成功時に呼び出される
	/// </summary>
	/// <param name="resultText">Result text.</param>
	public virtual void OnScoreUpdate(string resultText)
	{
	}

	/// <summary>
	/// Called after rankingList is rebuilt and sorted, but before isGetRankingComplete is set.
	/// </summary>
	public virtual void OnLoadRankData()
	{
		
	}

	/// <summary>
	/// Called once per newly cached avatar. Images load asynchronously, so this can come after
	/// OnLoadRankData.
	/// </summary>
	public virtual void OnLoadPicture(string userId, Texture texture)
	{
		
	}

	public virtual void OnError(ErrorCode code)
	{
		Debug.Log("Facebook error:" + code);
	}
	
	#endregion
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	/// <summary>
	/// Init this instance.
	/// </summary>
	public void FBInit()
	{
		// Init runs only once; later calls do nothing.
		if (!FB.IsInitialized)
		{
			FB.Init(OnInitComplete, OnHideUnity, null);
		}
	}

	private void OnInitComplete()
	{
	}
	
	
	private void OnHideUnity(bool isGameShown)
	{
	}
	
	/// <summary>
	/// 認証する
	/// </summary>
	public void FBLogin()
	{
		// When already logged in, no callback fires, so OnLogin is not called again.
		if(!FB.IsLoggedIn)
		{
			// 認証する
			FB.Login("email,publish_actions,user_friends", LoginCallback);
		}
	}
	
	/// <summary>
	/// Raises the login callback.
	/// </summary>
	/// <param name="result">Result.</param>
	private void LoginCallback(FBResult result)
	{
		// An error wins. No error but still not logged in counts as a cancel.
		if (result.Error != null)
		{
			OnError(ErrorCode.LOGIN_ERROR);
		}
		else if (!FB.IsLoggedIn)
		{
			OnError(ErrorCode.LOGIN_CANCEL);
		}
		else
		{
			OnLogin();
		}
	}

	/// <summary>
	/// Fs the B logout.
	/// </summary>
	public void FBLogout()
	{
		// OnLogout is called right away, without waiting for any reply.
		FB.Logout();
		OnLogout();
	}

	/// <summary>
	/// Fs the B update score.
	/// </summary>
	/// <param name="score">Score.</param>
	public void FBUpdateScore(int score)
	{
		Debug.Log("FBUpdateScore:" + score);
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic["score"] = score.ToString();
		// Posts the score as a string to the signed-in user's scores, so FB.UserId must be set.
		FB.API("/" + FB.UserId + "/scores", Facebook.HttpMethod.POST, UpdateScoreCallback, dic);
	}

	/// <summary>
	/// スコア更新時のコールバック
	/// </summary>
	/// <param name="result">取得結果</param>
	private void UpdateScoreCallback(FBResult result)
	{
		// result.Text is passed on even when the request failed.
		OnScoreUpdate(result.Text);
	}

	/// <summary>
	/// Get the ranking.
	/// </summary>
	public void FBGetRanking()
	{
		FB.API("/" + FB.AppId + "/scores?fields=score,user.limit(20)", Facebook.HttpMethod.GET, GetRankingCallback);
	}

	/// <summary>
	/// ランキング取得時のコールバック
	/// </summary>
	/// <param name="result">取得結果</param>
	private void GetRankingCallback(FBResult result)
	{
		Debug.Log(result.Text);	
		
		// On error the previous list and flags stay unchanged and no hook fires.
		if (result.Error != null)
		{
			Debug.Log("GetRankingCallback error:" + result.Error);
			return;
		}
		
		List<object> scores = DeserializeScores(result.Text);
		
		// Each successful fetch replaces the list rather than appending to it.
		rankingList = new List<RankData>();
		
		foreach(object obj in scores)
		{	
			Dictionary<string,object> entry = (Dictionary<string,object>) obj;
			Dictionary<string,object> user = (Dictionary<string,object>) entry["user"];
						
			string userId = (string)user["id"];
			
			RankData data = new RankData();
			
			data.id = userId;
			data.name = (string)user["name"];
			// Convert.ToInt32 accepts the numeric type the parser returns, but throws if the value
			// exceeds int range.
			data.score = Convert.ToInt32(entry["score"]);
			
			rankingList.Add(data);
			
			//アバターを取得していない場合取得
			if(!friendImages.ContainsKey(userId))
			{
				// Requests a 128x128 avatar. The callback runs later, after the ranking hooks may
				// already have fired.
				LoadPictureAPI(GetPictureURL(userId, 128 ,128, null),(texture) =>
				{
					if(texture != null)
					{
						friendImages[userId] = texture;
						OnLoadPicture(userId,texture);
					}
				});
			}
		}
		
		// Sorts descending, so scores 50, 300, 120 become 300, 120, 50.
		rankingList.Sort((a,b) => b.score - a.score);
		
		OnLoadRankData();

		isGetRankingComplete = true;
	}


	/// <summary>
	/// スコアのみを取得する
	/// </summary>
	/// <returns></returns>
	private int getScoreFromEntry(object obj)
	{
		Dictionary<string,object> entry = (Dictionary<string,object>) obj;
		
		return Convert.ToInt32(entry["score"]);
	}
	
	/// <summary>
	/// 取得したランキング数
	/// </summary>
	/// <returns>The ranking number.</returns>
	public int GetRankingNum()
	{
		// Reports 0 until the first ranking fetch has completed.
		if(!isGetRankingComplete)return 0;
		if(rankingList == null)return 0;
		return rankingList.Count;
	}

	/// <summary>
	/// 取得したランキング情報
	/// </summary>
	/// <returns>The ranking data.</returns>
	public List<RankData> GetRankingData()
	{
		// Null before the first fetch. Returns the live list, not a copy.
		return rankingList;
	}


	/// <summary>
	/// Deserializes the scores.
	/// </summary>
	/// <returns>The scores.</returns>
	/// <param name="response">Response.</param>
	public static List<object> DeserializeScores(string response)
	{
		// A reply without "data" gives an empty list. A reply that is not a JSON object makes
		// responseObject null, and TryGetValue then throws.
		Dictionary<string,object> responseObject = Facebook.MiniJSON.Json.Deserialize(response) as Dictionary<string,object>;
		object scoresH;
		var scores = new List<object>();
		if (responseObject.TryGetValue ("data", out scoresH))
		{
			scores = (List<object>) scoresH;
		}
		return scores;
	}

	/// <summary>
	/// Deserializes the picture URL.
	/// </summary>
	/// <returns>The picture URL.</returns>
	/// <param name="response">Response.</param>
	public static string DeserializePictureURLString(string response)
	{
	    return DeserializePictureURLObject(Facebook.MiniJSON.Json.Deserialize(response));
	}
	
	/// <summary>
	/// Deserializes the picture UR.
	/// </summary>
	/// <returns>The picture UR.</returns>
	/// <param name="pictureObj">Picture object.</param>
	public static string DeserializePictureURLObject(object pictureObj)
	{
	    // Expects {"data":{"url":...}} and returns null when "url" is absent.
	    Dictionary<string, object> urlMap = (Dictionary<string, object>)((Dictionary<string, object>) pictureObj)["data"];
	    object urlH = null;
	    if (urlMap.TryGetValue("url", out urlH))
	    {
	      return (string)urlH;
	    }
	    return null;
	}

	/// <summary>
	/// GetPictureURL("123",128,128,null) gives
	/// "/123/picture?g&amp;width=128&amp;height=128&amp;redirect=false". redirect=false makes the
	/// Graph API return JSON holding the image URL instead of the image. The query is never empty.
	/// </summary>
	public static string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null)
	{
	    string url = string.Format("/{0}/picture", facebookID);
	    string query = width != null ? "&width=" + width.ToString() : string.Empty;
	    query += height != null ? "&height=" + height.ToString() : string.Empty;
	    query += type != null ? "&type=" + type : string.Empty;  
	    query += "&redirect=false";
	    
	    if (query != string.Empty)
	    {
	      url += ("?g" + query);
	    }
	    return url;
	}
	
	IEnumerator LoadPictureEnumerator(string url, LoadPictureCallback callback)
	{
		WWW wwww = new WWW(url);
		yield return wwww;
		
		// The callback runs after the download finishes, whether or not it succeeded.
		callback(wwww.texture);
		
		Debug.Log("load picture : " + url);
	}
	
	
	/// <summary>
	/// Loads the picture API.
	/// </summary>
	/// <param name="url">URL.</param>
	/// <param name="callback">プロフィール画像取得完了時のコールバック</param>
	private void LoadPictureAPI(string url, LoadPictureCallback callback)
	{
		 FB.API(url, HttpMethod.GET, delegate(FBResult result) 
		 {
	      	if (result.Error != null)
	      	{
				Debug.Log(result.Error);
				return;
	      	}
	      	
	      	var imageUrl = DeserializePictureURLString(result.Text);
	      	
	      	// The coroutine belongs to this MonoBehaviour and stops if the object is disabled or
	      	// destroyed.
	      	StartCoroutine(LoadPictureEnumerator(imageUrl, callback));
	    });
	}
	
	private delegate void LoadPictureCallback(Texture texture);
	
}

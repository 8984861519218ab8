using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class Network : MonoBehaviour
{
	// 定数
	public const float DEFAULT_TIMEOUT					= 30.0f;	//デフォルトのタイムアウト時間（秒）
	public const float SHORT_TIMEOUT					= 10.0f;	//短めのタイムアウト時間（秒）
	private const int DEFAULT_RETRY						= 0;		//デフォルトのリトライ回数
	
	public static readonly int HTTP_CONNECTERROR		= -1;		//接続に失敗した場合のHTTPステータス
	public static readonly int HTTP_SUCCESS				= 200;		//成功の場合のHTTPステータス
	public static readonly int HTTP_ERROR				= 400;		//エラーの場合のHTTPステータス
	public static readonly int HTTP_TIMEOUT				= 408;		//タイムアウトの場合のHTTPステータス
	public static readonly int HTTP_SERVER_ERROR		= 500;		//サーバーエラーの場合のHTTPステータス
	
	public static readonly int WEBAPI_SUCCESS			= 0;		//成功の場合のWebAPIステータス
	public static readonly int WEBAPI_ERROR             = 1; 		//エラーの場合のWebAPIステータス
	public static readonly int WEBAPI_VERIFY_ERROR		= 2;		//ベリファイエラーの場合のWebAPIステータス
	
	//Offline用
	public static readonly VirtualCurrencyItem[] OnTimeItems = {
		VirtualCurrencyItem.OneTimeItem00, VirtualCurrencyItem.OneTimeItem01, VirtualCurrencyItem.OneTimeItem02, VirtualCurrencyItem.OneTimeItem03, VirtualCurrencyItem.OneTimeItem04, VirtualCurrencyItem.OneTimeItem05
	};
	public static readonly VirtualCurrencyItem[] Equips = {
		VirtualCurrencyItem.Equip00, VirtualCurrencyItem.Equip01, VirtualCurrencyItem.Equip02, VirtualCurrencyItem.Equip03, VirtualCurrencyItem.Equip04
	};
	public static readonly VirtualCurrencyItem[] Trades = {
		VirtualCurrencyItem.Trade00, VirtualCurrencyItem.Trade01, VirtualCurrencyItem.Trade02
	};
	public static readonly Dictionary<VirtualCurrencyItem, VirtualCurrencyItemDetail> ItemDetails = new Dictionary<VirtualCurrencyItem, VirtualCurrencyItemDetail>() {
		{ VirtualCurrencyItem.OneTimeItem00, new VirtualCurrencyItemDetail(code:"onetime_00", rate:10,  scalable:false) }, // OneTime1
		{ VirtualCurrencyItem.OneTimeItem01, new VirtualCurrencyItemDetail(code:"onetime_01", rate:20,  scalable:false) }, // OneTime2
		{ VirtualCurrencyItem.OneTimeItem02, new VirtualCurrencyItemDetail(code:"onetime_02", rate:30,  scalable:false) }, // OneTime3
		{ VirtualCurrencyItem.OneTimeItem03, new VirtualCurrencyItemDetail(code:"onetime_03", rate:60,  scalable:false) }, // OneTime4
		{ VirtualCurrencyItem.OneTimeItem04, new VirtualCurrencyItemDetail(code:"onetime_04", rate:30,  scalable:false) }, // OneTime5
		{ VirtualCurrencyItem.OneTimeItem05, new VirtualCurrencyItemDetail(code:"onetime_05", rate:60,  scalable:false) }, // OneTime6
		{ VirtualCurrencyItem.Equip00, new VirtualCurrencyItemDetail(code:"equip_00", rate:500, scalable:false) }, // Equip1
		{ VirtualCurrencyItem.Equip01, new VirtualCurrencyItemDetail(code:"equip_01", rate:100, scalable:false) }, // Equip2
		{ VirtualCurrencyItem.Equip02, new VirtualCurrencyItemDetail(code:"equip_02", rate:2500,scalable:false) }, // Equip3
		{ VirtualCurrencyItem.Equip03, new VirtualCurrencyItemDetail(code:"equip_03", rate:777, scalable:false) }, // Equip4
		{ VirtualCurrencyItem.Equip04, new VirtualCurrencyItemDetail(code:"equip_04", rate:1200,scalable:false) }, // Equip5
		{ VirtualCurrencyItem.Trade00, new VirtualCurrencyItemDetail(code:"trade_00", rate:1,   scalable:true)  }, // 金1k
		{ VirtualCurrencyItem.Trade01, new VirtualCurrencyItemDetail(code:"trade_01", rate:1,   scalable:true)  }, // 金100k
		{ VirtualCurrencyItem.Trade02, new VirtualCurrencyItemDetail(code:"trade_02", rate:1,   scalable:true)  }, // 銀100k
		{ VirtualCurrencyItem.Continue,new VirtualCurrencyItemDetail(code:"continue", rate:1,   scalable:true)  }, // コンティニュー
	};
	
	// 仮想通貨の加算理由
	public enum VirtualCurrencyAddCause {
		Game,
	}
	
	// 仮想通貨アイテム
	public enum VirtualCurrencyItem {
		OneTimeItem00,
		OneTimeItem01,
		OneTimeItem02,
		OneTimeItem03,
		OneTimeItem04,
		OneTimeItem05,
		Equip00,
		Equip01,
		Equip02,
		Equip03,
		Equip04,
		Trade00,
		Trade01,
		Trade02,
		Continue,
	}
	
	//Offline.jsonに記載する時の仮想通貨アイテム名
	public struct VirtualCurrencyItemDetail {
		public readonly string code;	//Offline.jsonに記載する時の仮想通貨アイテム名
		public readonly int    rate;	//時の仮想通貨量
		public readonly bool   scalable;	//時のサーバ动的スケール値を掛けるか否か
		
		public VirtualCurrencyItemDetail (string code, int rate, bool scalable) {
			Debug.Assert(!string.IsNullOrEmpty(code));
			Debug.Assert(rate > 0);
			this.code = code;
			this.rate = rate;
			this.scalable = scalable;
		}
	}

	// HTTP関連
	public delegate void OnHttpFinished(string response, string error, int status);
	private string UserAgent { get; set; }

	//Offline用計算
	public static int CalcVirtualCurrency(IList<VirtualCurrencyItem> items, int scale = 1) {
		Debug.Assert(items != null);
		Debug.Assert(scale > 0);
		
		scale = (Mathf.Clamp(scale, 1, int.MaxValue));
		int ret = 0;
		foreach (VirtualCurrencyItem item in items) {
			VirtualCurrencyItemDetail detail = ItemDetails[item];
			int s = detail.scalable ? scale : 1;
			ret += detail.rate * s;
		}
		return ret;
	}

	// 初期化状態
	private bool initialized = false;
	private GenURL genURL;
	private Storage storage;
	private StorageItem storageI;
	private MessageDialog messageDialog;
	private InfoWebView infoWebview;
	private SoundManager soundManager;
	private bool maintenance;
	private bool serverMaintenance;
	public bool Maintenance {
		get { return maintenance || serverMaintenance; }
	}
	public bool Initialized {
		get { return initialized; }
	}

	//Offline用StringToVC変換
	public static VirtualCurrencyItem? StringToItem(string item_str) {
		VirtualCurrencyItem? ret = null;
		foreach (KeyValuePair<VirtualCurrencyItem, VirtualCurrencyItemDetail> KV in ItemDetails) {
			if (item_str == KV.Value.code) {
				ret = KV.Key;
				break;
			}
		}
		return ret;
	}

	// 初期化
	public void Init(GenURL genURL, Storage storage, StorageItem storageI, MessageDialog messageDialog, InfoWebView infoWebview, SoundManager soundManager) {
		Debug.Assert(storage != null);
		Debug.Assert(messageDialog != null);
		Debug.Assert(infoWebview != null);
		Debug.Assert(soundManager != null);

		this.genURL = genURL;
		this.storage = storage;
		this.storageI = storageI;
		this.messageDialog = messageDialog;
		this.infoWebview = infoWebview;
		this.soundManager = soundManager;
		this.initialized = true;
	}
	
	// 動作
	// ========================================
	
	private void Awake() {
	    //Offline用チェック
		if (Debug.isDebugBuild) {
			foreach (VirtualCurrencyItem item in System.Enum.GetValues(typeof(VirtualCurrencyItem))) {
				Debug.Assert(ItemDetails.ContainsKey(item));
			}
		}
		
		string os = "Unknown";
		#if UNITY_EDITOR
		
		#elif UNITY_IOS
			os = "iOS";
		#elif UNITY_ANDROID
			os = "Android";
		#else
		
		#endif
		
		UserAgent = string.Format("TaldaDor/{0}/{1} OS {2}/{3}", 
		                          Define.CURRENT_VERSION_LABEL, os, Platform.systemVersion(), Platform.platform());
	}
	
	//ダイアログ
	public Coroutine ShowAlertDialog(string text, string title_text = null) {
		return StartCoroutine(CoShowAlertDialog(text:text, title_text:title_text));
	}
	private IEnumerator CoShowAlertDialog(string text, string title_text = null) {
		Debug.Assert(messageDialog != null);
		Debug.Assert(soundManager != null);
		
		while (messageDialog.IsVisible()) {
			yield return new WaitForSeconds(0.1f);
		}
		
		messageDialog.SetType(MessageDialog.MessageDialogType.OK_ONLY, MessageDialog.MessageDialogColor.ALERT);
		messageDialog.SetText(text, title_text);
		
		bool showing = true;
		MessageDialog.CallBack onOKClicked = () => {
			showing = false;
			soundManager.PlayOK();
		};
		messageDialog.OnOKClicked += onOKClicked;
		
		soundManager.PlayPaused();
		messageDialog.Show(true);
		while (showing) {
			yield return null;
		}
		messageDialog.OnOKClicked -= onOKClicked;
		yield return null;

		while (messageDialog.IsVisible()) {
			yield return new WaitForSeconds(0.1f);
		}
	}

	// HTTP
	public Coroutine Http(string url, OnHttpFinished callBack, float timeout = DEFAULT_TIMEOUT, int retry = DEFAULT_RETRY) {
		return StartCoroutine(CoHttp(url:url, callBack:callBack, timeout:timeout, retry:retry));
	}
	private IEnumerator CoHttp(string url, OnHttpFinished callBack, float timeout, int retry) {
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers["User-Agent"] = UserAgent;
		for (int count = 0; ; count++) {
			WWW www = new WWW(url, null, headers);
			yield return StartCoroutine(CoHttpTimeOutCheck(www, timeout));
			// 応答ヘッダの "HTTP/1.1 200 OK" からステータスを取り出す
			int status = www.isDone ? HTTP_CONNECTERROR : HTTP_TIMEOUT;
			string line;
			if (www.isDone && www.responseHeaders.TryGetValue("STATUS", out line) && line.Split(' ').Length > 1) {
				int.TryParse(line.Split(' ')[1], out status);
			}
			if (status == HTTP_SUCCESS || count >= retry) {
				if (callBack != null) {
					callBack(www.isDone ? www.text : null, www.error, status);
				}
				yield break;
			}
		}
	}
	private IEnumerator CoHttpTimeOutCheck(WWW www, float timeout) {
		float start_time = Time.realtimeSinceStartup;
		while (!www.isDone) {
			if (Time.realtimeSinceStartup > start_time + timeout) {
				break;
			}
			yield return null;
		}
		yield return null;
	}
	private bool IsHttpStatusMaintenance(int status) {
		return HTTP_SERVER_ERROR <= status && status <= HTTP_SERVER_ERROR+99;
	}
	
	// 初回お名前登録
	public delegate void OnInitializeFinished(InitializeResult result);
	public enum InitializeResult {
		Success,
		Error
	}
	public Coroutine Initialize(OnInitializeFinished callback) {
		return StartCoroutine(CoInitialize(callback));
	}
	private IEnumerator CoInitialize(OnInitializeFinished callback) {
		Debug.Assert(callback != null);
		Debug.Assert(genURL != null);
		Debug.Assert(storage != null);
		Debug.Assert(messageDialog != null);
		
		if (callback == null) {
			callback = (result) => { }; // ダミー
		}

		Debug.Log("Old code. device: " + storage.LoadUserID());

		yield return Http(genURL.InitializeURL(), (response, error, status) => {
			if (status == HTTP_SUCCESS) {
				InitializeResponse response_data = InitializeResponse.Parse(response);
				if (response_data.StatusCode == WEBAPI_SUCCESS) {
					storage.SaveUserID(response_data.DeviceName);
					storage.SaveAccessCode(response_data.AccessCode);
					storage.SaveSecretKey(response_data.SecretKey);
					storage.MasterSave();
					Debug.Log("New code. device: " + storage.LoadUserID());
				}
			} else {
				if (IsHttpStatusMaintenance(status)) {
					serverMaintenance = true;
				}
			}
		}, DEFAULT_TIMEOUT, DEFAULT_RETRY);

		if (string.IsNullOrEmpty(storage.LoadUserID()) || string.IsNullOrEmpty(storage.LoadAccessCode()) || string.IsNullOrEmpty(storage.LoadSecretKey())) {
			yield return ShowAlertDialog(text:Utility.LocalizeText("DIALOG-IDERR"), title_text:null); 
			callback(InitializeResult.Error);
		} else {
			callback(InitializeResult.Success);
		}
	}

	// バージョンチェック
	public Coroutine CheckVersion() {
		return StartCoroutine(CoCheckVersion());
	}
	private IEnumerator CoCheckVersion() {
		Debug.Assert(storage != null);
		Debug.Assert(messageDialog != null);
		
		if (Maintenance) {
			Debug.Log("Check Version maintenance skip.");
			yield break;
		}
		
		VersionResponse version = null;

		yield return Http(genURL.VersionURL(), (response, error, status) => {
			if (status == HTTP_SUCCESS) {
				version = VersionResponse.Parse(response);
				Debug.Log(string.Format("Check Version. now code: {0} code: {1}, version: {2}", Define.CURRENT_VERSION, version.Code, version.Version));
			} else {
				if (IsHttpStatusMaintenance(status)) {
					serverMaintenance = true;
				}
				Debug.Log(string.Format("Check Version. status: {0}, error: {1}", status, error));
			}
		}, SHORT_TIMEOUT);

		if (version != null && Define.CURRENT_VERSION < version.Code) {				
			messageDialog.SetType(MessageDialog.MessageDialogType.YES_NO, MessageDialog.MessageDialogColor.ALERT);
			messageDialog.SetText(string.Format(Utility.LocalizeText("DIALOG-NEWVERSION"), version.Version), string.Empty);

			bool showing = true;
			bool yes = false;
			MessageDialog.CallBack onYesClicked = () => {
				showing = false;
				yes = true;
			};
			MessageDialog.CallBack onNoClicked = () => {
				showing = false;
			};
			messageDialog.OnYesClicked += onYesClicked;
			messageDialog.OnNoClicked += onNoClicked;
				
			messageDialog.Show(true);
			while (showing) {
				yield return null;
			}
			messageDialog.OnYesClicked -= onYesClicked;
			messageDialog.OnNoClicked -= onNoClicked;

			if (yes) {
				Utility.OpenStorePage ();
				yield return new WaitForSeconds(3.0f);
			}
		} 
	}
	
	// 解放済み情報
	public Coroutine UpdateUnlock() {
		return StartCoroutine(CoUpdateUnlock());
	}
	private IEnumerator CoUpdateUnlock() {
		Debug.Assert(storage != null);
		
		if (Maintenance) {
			Debug.Log("Update Unlock maintenance skip.");
			yield break;
		}
		
		yield return Http(genURL.UnlockURL(), (response, error, status) => {
			if (status == HTTP_SUCCESS) {
				UnlockResponse response_data = UnlockResponse.Parse(response);
				storage.SaveUnlockCharacter(response_data.Character);
				storage.SaveUnlockItem(response_data.Item);
				storage.SaveUnlockMission(response_data.Mission);
				Debug.Log(string.Format("Update Unlock. item: {0}, character: {1}, mission: {2}", storage.LoadUnlockItem(), storage.LoadUnlockCharacter(), storage.LoadUnlockMission()));
			} else {
				if (IsHttpStatusMaintenance(status)) {
					serverMaintenance = true;
				}
				Debug.Log(string.Format("Update Unlock. status: {0}, error: {1}", status, error));
			}
		}, SHORT_TIMEOUT);
	}
	
	// シェア文言
	private ShareResponse _share;
	public Coroutine UpdateShare() {
		return StartCoroutine(CoUpdateShare());
	}
	private IEnumerator CoUpdateShare() {
		Debug.Assert(storageI != null);
		
		if (Maintenance) {
			Debug.Log("Update Share maintenance skip.");
			yield break;
		}
		
		yield return Http(genURL.ShareURL(), (response, error, status) => {
			if (status == HTTP_SUCCESS) {
				_share = ShareResponse.Parse(response);
			} else {
				if (IsHttpStatusMaintenance(status)) {
					serverMaintenance = true;
				}
			}
		}, SHORT_TIMEOUT);
	}	
	public ShareResponse Share {
		get { return _share; }
	}	
	
	// エクストラ
	public Coroutine UpdateExtra() {
		return StartCoroutine(CoUpdateExtra());
	}
	private IEnumerator CoUpdateExtra() {
		Debug.Assert(storage != null);
		
		if (Maintenance) {
			Debug.Log("Update Extra maintenance skip.");
			yield break;
		}
		
		yield return Http(genURL.ExtraURL(), (response, error, status) => {
			if (status == HTTP_SUCCESS) {
				ExtraResponse response_data = ExtraResponse.Parse(response);
				storageI.SaveExtraLocalPush(response_data.LocalPush);
				Debug.Log(string.Format("Update Extra. LocalPush: {0}", storageI.LoadExtraLocalPush()));
			} else {
				if (IsHttpStatusMaintenance(status)) {
					serverMaintenance = true;
				}
				Debug.Log(string.Format("Update Extra. status: {0}, error: {1}", status, error));
			}
		}, SHORT_TIMEOUT);
	}		

	// 広告選択率テーブル
	public Coroutine UpdateAdRatio() {
		return StartCoroutine(CoUpdateAdRatio());
	}
	private IEnumerator CoUpdateAdRatio() {
		Debug.Assert(storage != null);
		
		if (Maintenance) {
			Debug.Log("Update Ad ratio maintenance skip.");
			yield break;
		}
		
		yield return Http(genURL.NewADRatioURL(), (response, error, status) => {
			if (status == HTTP_SUCCESS) {
				AdRatioResponse response_data = AdRatioResponse.Parse(response);
				storage.SaveAdRatioTapjoy(response_data.Tapjoy);
				storage.SaveAdRatioAdfurikun(response_data.AdFurikun);
				storage.SaveAdInterstitialTime(response_data.InterstitialTime);
				storage.SaveAdInterstitialCount(response_data.InterstitialCount);
				storage.MasterSave();
				
				for (int i = 0; i < AdRatioResponse.AD_NAMES.Length; i++) {						
					storageI.SaveNewAdRatio(AdRatioResponse.AD_NAMES[i], response_data.Version(i), response_data.RatioAfter(i), response_data.RatioBefore(i));
				}
				Debug.Log(string.Format("Update Ad ratio. tapjoy: {0}, adfurikun: {1}, itime: {2}, icount: {3}", 
				                                 storage.LoadAdRatioTapjoy(), storage.LoadAdRatioAdfurikun(), storage.LoadAdRatioInterstitialTime(), storage.LoadAdRatioInterstitialCount()));
			} else {
				if (IsHttpStatusMaintenance(status)) {
					serverMaintenance = true;
				}
				Debug.Log(string.Format("Update Ad ratio. status: {0}, error: {1}", status, error));
			}
		}, SHORT_TIMEOUT);
	}	

	// アプリ内インフォメーション
	public Coroutine Information() {
		return StartCoroutine(CoInformation());
	}
	private IEnumerator CoInformation() {
		Debug.Assert(storage != null);
		Debug.Assert(messageDialog != null);
		Debug.Assert(infoWebview != null);
				
		if (Maintenance) {
			Debug.Log("Information maintenance skip.");
			yield break;
		}
		
		InformationResponse info = null;
		yield return Http(genURL.InformationURL(), (response, error, status) => {
			if (status == HTTP_SUCCESS) {
				info = InformationResponse.Parse(response);
				Debug.Log(string.Format("Information. maintenance: {0}, url: {1}", info.Maintenance, info.Url));
			} else {
				if (IsHttpStatusMaintenance(status)) {
					serverMaintenance = true;
				}
				Debug.Log(string.Format("Information. status: {0}, error: {1}", status, error));
			}
		}, SHORT_TIMEOUT);
		
		if (info != null) {
			bool ignore = false;
			
			if (info.Maintenance) {
				yield return Http(genURL.MaintenanceURL(), (response, error, status) => {
					if (status == HTTP_SUCCESS) {
						MaintenanceResponse response_data = MaintenanceResponse.Parse(response);
						ignore = response_data.Ignore(storage.LoadUserID());
						Debug.Log(string.Format("Maintenance. ignores: {0}", response_data.ToString()));					
					} else {
						if (IsHttpStatusMaintenance(status)) {
							serverMaintenance = true;
						}
						Debug.Log(string.Format("Maintenance. status: {0}, error: {1}", status, error));
					}
				}, SHORT_TIMEOUT);
			}			
			maintenance = info.Maintenance && !ignore;
			
			if (ignore) {
				yield return ShowAlertDialog("Ignore Maintenance Mode.");
			}

			if (!string.IsNullOrEmpty(info.Url)) {
				infoWebview.URL  = info.Url;
				infoWebview.Type = InfoWebView.ContentType.Normal;
				infoWebview.Show(true);
				
				while (infoWebview.IsShow()) {
					yield return null;
				}
			}
		}
	}
	
	// 贈り物
	public delegate void OnPresentFinished(int present_num);
	public Coroutine Present(OnPresentFinished callback) {
		return StartCoroutine(CoPresent(callback));
	}
	private IEnumerator CoPresent(OnPresentFinished callback) {
		Debug.Assert(storage != null);
		
		if (callback == null) {
			callback = (present_num) => { }; // ダミー
		}
		
		if (Maintenance) {
			Debug.Log("Present maintenance skip.");
			callback(0);
			yield break;
		}

		yield return SyncOrichalcum(silent:true);
		
		PossessionListResponse possession = null;
		yield return Http(genURL.PossessionListURL(), (response, error, status) => {
			if (status == HTTP_SUCCESS) {
				possession = PossessionListResponse.Parse(response);
				if (possession.StatusCode == WEBAPI_SUCCESS) {
					storage.SaveOrichalcumAbsolute(possession.Orichalcum + storage.LoadLocalOrichalcum());
					storage.MasterSave();
					
					Debug.Log(string.Format("Present. orichalcum: {0}, support: {1}", possession.Orichalcum, possession.SupportOrichalcum));
				} else {
					Debug.Log(string.Format("Present. statusCode: {0}", possession.StatusCode));
				}
			} else {
				if (IsHttpStatusMaintenance(status)) {
					serverMaintenance = true;
				}
				Debug.Log(string.Format("Present. status: {0}, error: {1}", status, error));
			}
		}, DEFAULT_TIMEOUT);
		
		if (possession == null) {
			callback(0);
			yield break;
		}

		int present_num = possession.SupportOrichalcum; //互換
		if (possession != null && possession.SupportOrichalcum > 0) {
			string title_text = Utility.LocalizeText("DIALOG-PRESENT-TITLE");
			string text = string.Format(Utility.LocalizeText("DIALOG-PRESENT"), possession.SupportOrichalcum);
			yield return ShowAlertDialog(text:text, title_text:title_text);

			possession = null; //ここからは連続タップでも再処理されないように空にしておく
			yield return Http(genURL.Exchange(), (response, error, status) => {
				if (status == HTTP_SUCCESS) {
					possession = PossessionListResponse.Parse(response);
					if (possession.StatusCode == WEBAPI_SUCCESS) {
						storage.SaveOrichalcumAbsolute(possession.Orichalcum + storage.LoadLocalOrichalcum());
						storage.MasterSave();
						
						Debug.Log(string.Format("Exchange. orichalcum: {0}, support: {1}", possession.Orichalcum, possession.SupportOrichalcum));
					} else {
						Debug.Log(string.Format("Exchange. statusCode: {0}", possession.StatusCode));
					}
				} else {
					if (IsHttpStatusMaintenance(status)) {
						serverMaintenance = true;
					}
					Debug.Log(string.Format("Exchange. status: {0}, error: {1}", status, error));
				}
			}, DEFAULT_TIMEOUT);
			
			if (possession == null || (possession != null && possession.StatusCode != WEBAPI_SUCCESS)) {
				yield return ShowAlertDialog(text:Utility.LocalizeText("DIALOG-PRESENT-ERROR"));
				present_num = 0; //互換
			} 
		}

		callback(present_num); //互換
	}
	
	// オリハルコンを更新
	public delegate void OnSyncOrichalcumFinished(SyncOrichalcumResult result);
	public enum SyncOrichalcumResult {
		Success,        // 成功
		Error,          // エラー
	}
	public Coroutine SyncOrichalcum(bool silent = true, OnSyncOrichalcumFinished callback = null) {
		return StartCoroutine(CoSyncOrichalcum(silent:silent, callback:callback));
	}
	private IEnumerator CoSyncOrichalcum(bool silent = true, OnSyncOrichalcumFinished callback = null) {
		Debug.Assert(storage != null);
		Debug.Assert(silent || (!silent && messageDialog != null));
		
		if (callback == null) {
			callback = (result) => { }; // ダミー
		}
		
		if (Maintenance) {
			if (!silent) {
				yield return ShowAlertDialog(text:Utility.LocalizeText("DIALOG-MAINTENANCE"));
			}
			callback(SyncOrichalcumResult.Error);
			yield break;
		}
		
		SyncOrichalcumResult result = SyncOrichalcumResult.Success;

		int send_orichalcum = storage.LoadLocalOrichalcum();
		if (send_orichalcum > 0) {
			storage.ResetLocalOrichalcum();
			storage.MasterSave();
			
			string url = genURL.AcquisitionURL(VirtualCurrencyAddCause.Game, send_orichalcum);
			yield return Http(url, (response, error, status) => {
				if (status == HTTP_SUCCESS) {
					PossessionListResponse response_data = PossessionListResponse.Parse(response);
					if (response_data.StatusCode == WEBAPI_SUCCESS) {
						storage.SaveOrichalcumAbsolute(response_data.Orichalcum + storage.LoadLocalOrichalcum());
						storage.MasterSave();
						result = SyncOrichalcumResult.Success;
						Debug.Log(string.Format("SyncOrichalcum. orichalcum: {0}, support: {1}", response_data.Orichalcum, response_data.SupportOrichalcum));
					} else {
						result = SyncOrichalcumResult.Error;
						Debug.Log(string.Format("SyncOrichalcum. statusCode: {0}", response_data.StatusCode));
					}
				} else {
					if (IsHttpStatusMaintenance(status)) {
						serverMaintenance = true;
					}
					result = SyncOrichalcumResult.Error;
					Debug.Log(string.Format("SyncOrichalcum. status: {0}, error: {1}", status, error));
				}
			}, DEFAULT_TIMEOUT);
		
			// 失敗したらオリハルコンを戻す
			if (result != SyncOrichalcumResult.Success) {
				storage.SaveLocalOrichalcum(send_orichalcum);
				storage.MasterSave();
			}
		} else {
			Debug.Log(string.Format("SyncOrichalcum skip. orichalcum: {0}, support: {1}", storage.LoadGem(Consts.RockType.ORICHALCUM), storage.LoadLocalOrichalcum()));
		}
		
		if (Maintenance) {
			if (!silent) {
				yield return ShowAlertDialog(text:Utility.LocalizeText("DIALOG-MAINTENANCE"));
			}
			callback(SyncOrichalcumResult.Error);
			yield break;
		}
		
		callback(result);
	}	  
	
	// アイテム購入
	public delegate void OnUseOrichalcumFinished(UseOrichalcumResult result);
	public enum UseOrichalcumResult {
		Success,           // 成功
		ErrorDificit,      // 所持数オーバー
		ErrorNetwork,      // ネットワークエラー
		ErrorServer,       // サーバーエラー
		ErrorMaintenance,  // メンテ中
	}
	
	public Coroutine UseOrichalcum(IList<VirtualCurrencyItem> items, int scale, OnUseOrichalcumFinished callback) {
		return StartCoroutine(CoUseOrichalcum(items:items, scale:scale, callback:callback));
	}
	private IEnumerator CoUseOrichalcum(IList<VirtualCurrencyItem> items, int scale, OnUseOrichalcumFinished callback) {
		Debug.Assert(items != null);
		Debug.Assert(items.Count > 0);

		Debug.Assert(callback != null);
		Debug.Assert(storage != null);
		Debug.Assert(messageDialog != null);

		//ローカルで減算量が計算できるので先に計算しちゃう
		int use_num = CalcVirtualCurrency(items, scale);
		if (use_num <= 0) {
			callback(UseOrichalcumResult.Success);
			yield break;
		}
		
		if (Maintenance) {
			yield return ShowAlertDialog(text:Utility.LocalizeText("DIALOG-MAINTENANCE"));
			callback(UseOrichalcumResult.ErrorMaintenance);
			yield break;
		}
		
		SyncOrichalcumResult sync_result = SyncOrichalcumResult.Success;
		yield return SyncOrichalcum(silent:true, callback:(result) => { sync_result = result; });
		
		//Device.WARNING DummyOffline
		if(Define.DEBUG_DUMMY_OFFLINE) sync_result = SyncOrichalcumResult.Error;
		
		if (sync_result == SyncOrichalcumResult.Error) {
			yield return ShowAlertDialog(text:Utility.LocalizeText("DIALOG-NETERR"));
			callback(UseOrichalcumResult.ErrorNetwork);
			yield break;
		}


		if (use_num > storage.LoadGem(Consts.RockType.ORICHALCUM)) {
			yield return ShowAlertDialog(text:Utility.LocalizeText("DIALOG-USEORICHALCUMERR"));
			callback(UseOrichalcumResult.ErrorDificit);
			yield break;
		}
		
		UseOrichalcumResult use_result = UseOrichalcumResult.Success;
		
		//USE
		string url = genURL.ConsumptionURL(items, scale);
		yield return Http(url, (response, error, status) => {
			if (status == HTTP_SUCCESS) {
				PossessionListResponse response_data = PossessionListResponse.Parse(response);
				if (response_data.StatusCode == WEBAPI_SUCCESS) {
					storage.SaveOrichalcumAbsolute(response_data.Orichalcum + storage.LoadLocalOrichalcum());
					storage.MasterSave();
					use_result = UseOrichalcumResult.Success;
					Debug.Log(string.Format("UseOrichalcum. orichalcum: {0}, support: {1}", response_data.Orichalcum, response_data.SupportOrichalcum));
				} else {
					use_result = UseOrichalcumResult.ErrorServer;
					Debug.Log(string.Format("UseOrichalcum. statusCode: {0}", response_data.StatusCode));
				}
			} else {
				if (IsHttpStatusMaintenance(status)) {
					serverMaintenance = true;
				}
				use_result = UseOrichalcumResult.ErrorNetwork;
				Debug.Log(string.Format("UseOrichalcum. status: {0}, error: {1}", status, error));
			}
		}, DEFAULT_TIMEOUT);

		if (Maintenance) {
			yield return ShowAlertDialog(text:Utility.LocalizeText("DIALOG-MAINTENANCE"));
			callback(UseOrichalcumResult.ErrorMaintenance);
			yield break;
		}
		
		if (use_result == UseOrichalcumResult.ErrorNetwork) {
			yield return ShowAlertDialog(text:Utility.LocalizeText("DIALOG-NETERR"));
		} else if (use_result == UseOrichalcumResult.ErrorServer) {
			yield return ShowAlertDialog(text:Utility.LocalizeText("DIALOG-USEORICHALCUMERR"));
		}
		
		callback(use_result);
	}
	
	// アイテムショップ情報
	public delegate void OnStoreInfoFinished(StoreInfoResult result, PackageListResponse info);
	public enum StoreInfoResult {
		Success,           // 成功
		Error              // エラー
	}
	public Coroutine StoreInfo(OnStoreInfoFinished callback) {
		return StartCoroutine(CoStoreInfo(callback));
	}
	private IEnumerator CoStoreInfo(OnStoreInfoFinished callback) {
		Debug.Assert(callback != null);
		
		if (callback == null) {
			callback = (a, b) => { }; // ダミー
		}
		
		if (Maintenance) {
			yield return ShowAlertDialog(text:Utility.LocalizeText("DIALOG-MAINTENANCE"));
			callback(StoreInfoResult.Error, null);
			yield break;
		}
		
		SyncOrichalcumResult sync_result = SyncOrichalcumResult.Success;
		yield return SyncOrichalcum(silent:true, callback:(result) => { sync_result = result; });
		
		if (sync_result == SyncOrichalcumResult.Error) {
			yield return ShowAlertDialog(text:Utility.LocalizeText("DIALOG-NETERR"));
			callback(StoreInfoResult.Error, null);
			yield break;
		}
		
		StoreInfoResult store_result = StoreInfoResult.Success;
		PackageListResponse store_info = null;

		string url = genURL.PackageList();
		yield return Http(url, (response, error, status) => {
			if (status == HTTP_SUCCESS) {
				PackageListResponse response_data = PackageListResponse.Parse(response);
				if (response_data.StatusCode == WEBAPI_SUCCESS) {
					store_result = StoreInfoResult.Success;					
					store_info = response_data;
					Debug.Log(string.Format("StoreInfo. details: {0}", response_data.ToString()));
				} else {
					store_result = StoreInfoResult.Error;
					Debug.Log(string.Format("StoreInfo. statusCode: {0}", response_data.StatusCode));
				}
			} else {
				if (IsHttpStatusMaintenance(status)) {
					serverMaintenance = true;
				}
				store_result = StoreInfoResult.Error;
				Debug.Log(string.Format("StoreInfo. status: {0}, error: {1}", status, error));
			}
		}, DEFAULT_TIMEOUT);		

		if (store_result == StoreInfoResult.Error) {
			if (Maintenance) {
				yield return ShowAlertDialog(text:Utility.LocalizeText("DIALOG-MAINTENANCE"));
			} else {
				yield return ShowAlertDialog(text:Utility.LocalizeText("DIALOG-STOREINFO-ERROR"));
			}
		}
		
		callback(store_result, store_info);
	}

	// ベリファイ
	public delegate void OnVerifyFinished(VerifyResult result);
	public enum VerifyResult {
		Success,           // 成功
		SuccessVerify,     // キューが空なのでスキップ
		ErrorNetwork,      // ネットワークエラー
		ErrorMaintenance,  // メンテ中
		ErrorVerify        // サーバーエラー
	}
	public Coroutine Verify(bool silent = true, OnVerifyFinished callback = null) {
		return StartCoroutine(CoVerify(silent:silent, callback:callback));
	}
	private IEnumerator CoVerify(bool silent = true, OnVerifyFinished callback = null) {
		Debug.Assert(storage != null);
		Debug.Assert(silent || (!silent && messageDialog != null));
		
		if (callback == null) {
			callback = (result) => { }; // ダミー
		}
		
		if (!storage.IsExistReceipt()) {
			Debug.Log(string.Format("Verify skip.", new object[]{}));
			callback(VerifyResult.Success);
			yield break;
		}
		
		if (Maintenance) {
			if (!silent) {
				yield return ShowAlertDialog(text:Utility.LocalizeText("DIALOG-MAINTENANCE"));
			}
			callback(VerifyResult.ErrorMaintenance);
			yield break;
		}
		
		VerifyResult result = VerifyResult.SuccessVerify;
		
		while (storage.IsExistReceipt() && result == VerifyResult.SuccessVerify) {
			Storage.PurchaseReceipt receipt = storage.PeekReceipt();
			string url = genURL.PackageDeal(receipt.receipt, receipt.signature);
			yield return Http(url, (response, error, status) => {
				if (status == HTTP_SUCCESS) {
					PossessionListResponse response_data = PossessionListResponse.Parse(response);
					if (response_data.StatusCode == WEBAPI_SUCCESS) {
						// オーソリゼーション成功、ローカルのオリハルコンを加算
						storage.SaveOrichalcumAbsolute(response_data.Orichalcum + storage.LoadLocalOrichalcum());
						
						// キューのアイテムを１つ削除
						storage.DequeueReceipt();
						
						KPI.Purchase(receipt.id, true);
					} else if (response_data.StatusCode == WEBAPI_VERIFY_ERROR) {
						// キューのアイテムを１つ削除
						storage.DequeueReceipt();
						
						result = VerifyResult.ErrorVerify;
						
						KPI.Purchase(receipt.id, false);
					} else {
						result = VerifyResult.ErrorNetwork;
					}
					Debug.Log(string.Format("Verify. statusCode: {0}", response_data.StatusCode));
				} else {
					if (IsHttpStatusMaintenance(status)) {
						serverMaintenance = true;
					}
					result = VerifyResult.ErrorNetwork;
					Debug.Log(string.Format("Verify. status: {0}, error: {1}", status, error));
				}
			}, DEFAULT_TIMEOUT);
		}
		
		if (!silent) {
			if (result == VerifyResult.ErrorMaintenance) {
				yield return ShowAlertDialog(text:Utility.LocalizeText("DIALOG-MAINTENANCE"));
			} else if (result == VerifyResult.ErrorNetwork) {
				yield return ShowAlertDialog(text:Utility.LocalizeText("DIALOG-NETERR"));
			} else if (result == VerifyResult.ErrorVerify) {
				yield return ShowAlertDialog(text:Utility.LocalizeText("DIALOG-VERIFY-ERROR"));
			}
		}
		
		callback(result);
	}
	public Coroutine Verify(Storage.PurchaseReceipt receipt, bool silent = true, OnVerifyFinished callback = null) {
		return StartCoroutine(CoVerify(receipt:receipt, silent:silent, callback:callback));
	}
	private IEnumerator CoVerify(Storage.PurchaseReceipt receipt, bool silent = true, OnVerifyFinished callback = null) {
		Debug.Assert(!string.IsNullOrEmpty(receipt.id) && !string.IsNullOrEmpty(receipt.receipt));
		Debug.Assert(storage != null);
		
		if (callback == null) {
			callback = (result) => { }; // ダミー
		}
		
		storage.EnqueueReceipt(receipt);
		VerifyResult vresult = VerifyResult.Success;
		yield return Verify(silent:false, callback:(result) => { vresult = result; });
		callback(vresult);
	}
}

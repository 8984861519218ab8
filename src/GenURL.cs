using System.Collections.Generic;
using UnityEngine;

public class GenURL
{
	public enum HostType {
		Release,
		Staging,
		Develop,
	};

	private const string HOST_RELEASE = "https://www.game-server.example";
	private const string HOST_STAGING = "https://stg.game-server.example";
	private const string HOST_DEVELOP = "https://dev.game-server.example";

	// 初期化用API
	private const string INIT = "/-/clover/initialize.json";
	
	// タイミング制御
	private const string TIMING_FILE = "/";

	// 所持額取得
	private const string POSSESSION_LIST = "/-/chrysoberyl/possession_list.json";

	// 仮想通貨加算
	private const string ACQUISITION = "/-/chrysoberyl/acquisition.json";

	// 仮想通貨減算
	private const string CONSUMPTION = "/-/chrysoberyl/consumption.json";

	// 消オリハルコン→無料オリハルコン変換
	private const string EXCHANGE = "/-/chrysoberyl/exchange.json";

	// パッケージディール購入レシート検証
	private const string PACKAGE_DEAL = "/-/chrysoberyl/package_deal.json";

	// パッケージ一覧取得
	private const string PACKAGE_LIST = "/-/chrysoberyl/package_list.json";

	private const string BUNDLE_ID_SOLMENIX = "com.example.app.develop";

	private Storage storage = null;

	private string host;

	public GenURL()
	{
	}

	public void Init(Storage storage)
	{
		Debug.Assert(storage != null);

		this.storage = storage;

		switch (GetHostType()) {
		case HostType.Release:
			this.host = HOST_RELEASE;
			break;
		case HostType.Staging:
			this.host = HOST_STAGING;
			break;
		case HostType.Develop:
			this.host = HOST_DEVELOP;
			break;
		}

		Debug.Log("bundleID: " + Platform.bundleID());
		Debug.Log("hostURL: " + host);
	}

	/// <summary>
	/// Only a bundle ID equal to BUNDLE_ID_SOLMENIX maps to Develop; any other ID gives Release.
	/// </summary>
	public static HostType GetHostType()
	{
		var bundleID = Platform.bundleID();
		var type = HostType.Release;
		if (bundleID == BUNDLE_ID_SOLMENIX) {
			type = HostType.Develop;
		} else {
			type = HostType.Release;
		}
		return type;
	}

	public string InitializeURL()
	{
		Debug.Assert(!string.IsNullOrEmpty(host));
		Debug.Assert(storage != null);

		var url = host + INIT;

		// Credentials are added only when both the access code and the secret key are stored;
		// otherwise the bare initialize URL is returned.
		if (!string.IsNullOrEmpty(storage.LoadAccessCode()) &&
		    !string.IsNullOrEmpty(storage.LoadSecretKey())) {
			url += string.Format ("?access_code={0}", WWW.EscapeURL(storage.LoadAccessCode()));
			url += string.Format ("&secret_key={0}", WWW.EscapeURL(storage.LoadSecretKey()));
		}

		return url;
	}

	/// <summary>
	/// For the name "version", the result is host +
	/// "/?name=version&amp;language=&lt;language&gt;&amp;os=&lt;platform&gt;", with language and
	/// platform escaped; each public timing-file method below passes one fixed name.
	/// </summary>
	private string TimingFileURL(string name)
	{
		Debug.Assert(!string.IsNullOrEmpty(host));
		Debug.Assert(!string.IsNullOrEmpty(name));
		Debug.Assert(!string.IsNullOrEmpty(Localization.language));

		var url = host + TIMING_FILE;
		url += string.Format ("?name={0}", name);
		url += string.Format ("&language={0}", WWW.EscapeURL(Localization.language));
		url += string.Format ("&os={0}", WWW.EscapeURL(Define.DIR_PLATFORM));

		return url;
	}

	public string VersionURL()
	{
		return TimingFileURL("version");
	}

	public string ADRatioURL()
	{
		return TimingFileURL("adratio");
	}

	public string NewADRatioURL()
	{
		return TimingFileURL("newadratio");
	}

	public string InformationURL()
	{
		return TimingFileURL("information");
	}

	public string MaintenanceURL()
	{
		return TimingFileURL("maintenance");
	}

	public string UnlockURL()
	{
		return TimingFileURL("unlock");
	}

	public string ShareURL()
	{
		return TimingFileURL("share");
	}

	public string ExtraURL()
	{
		return TimingFileURL("extra");
	}

	public string PossessionListURL()
	{
		Debug.Assert(!string.IsNullOrEmpty(host));
		Debug.Assert(storage != null);
		Debug.Assert(!string.IsNullOrEmpty(storage.LoadAccessCode()));

		var url = host + POSSESSION_LIST;
		url += string.Format("?access_code={0}", WWW.EscapeURL(storage.LoadAccessCode()));

		return url;
	}

	public string AcquisitionURL(Network.VirtualCurrencyAddCause cause, int orichalcum_num)
	{
		Debug.Assert(!string.IsNullOrEmpty(host));
		Debug.Assert(storage != null);
		Debug.Assert(!string.IsNullOrEmpty(storage.LoadAccessCode()));
		// Only the Game cause is accepted. The query always sends cause_type "game" and item_count
		// 1, and point_value carries the amount.
		Debug.Assert(cause == Network.VirtualCurrencyAddCause.Game);

		var url = host + ACQUISITION;
		url += string.Format("?access_code={0}", WWW.EscapeURL(storage.LoadAccessCode()));
		url += string.Format("&point_type={0}", WWW.EscapeURL("orichalcum"));
		url += string.Format("&cause_type={0}", WWW.EscapeURL("game"));
		url += string.Format("&point_value={0}", orichalcum_num);
		url += string.Format("&item_count={0}", 1);

		return url;
	}

	public string ConsumptionURL(System.Collections.Generic.IList<Network.VirtualCurrencyItem> items, int count = 1)
	{
		Debug.Assert(!string.IsNullOrEmpty(host));
		Debug.Assert(storage != null);
		Debug.Assert(!string.IsNullOrEmpty(storage.LoadAccessCode()));
		Debug.Assert(items != null);
		// Several items are allowed only with count 1, so a count above 1 needs exactly one item.
		Debug.Assert(items.Count == 1 || (items.Count >= 2 && count == 1));

		var url = host + CONSUMPTION;
		url += string.Format("?access_code={0}", WWW.EscapeURL(storage.LoadAccessCode()));
		url += string.Format("&point_type={0}", WWW.EscapeURL("orichalcum"));
		var cause = string.Empty;
		// Item codes are escaped one by one and joined with commas, so items with codes A and B
		// give cause_type=A,B, and the commas themselves stay unescaped.
		foreach (var item in items) {
			cause += ((!string.IsNullOrEmpty(cause)) ? "," : string.Empty) + WWW.EscapeURL(Network.ItemDetails[item].code);
		}
		url += string.Format ("&cause_type={0}", cause);
		// The first item's scalable flag decides whether item_count is sent at all; when the flag
		// is false, count is dropped from the URL.
		if (Network.ItemDetails[items[0]].scalable) {
			url += string.Format("&item_count={0}", count);
		}

		return url;
	}

	public string Exchange()
	{
		Debug.Assert(!string.IsNullOrEmpty(host));
		Debug.Assert(storage != null);
		Debug.Assert(!string.IsNullOrEmpty(storage.LoadAccessCode()));

		var url = host + EXCHANGE;
		url += string.Format("?access_code={0}", WWW.EscapeURL(storage.LoadAccessCode()));
		// The rate_type value is fixed, so this URL varies only by access code.
		url += string.Format("&rate_type={0}", WWW.EscapeURL("get_orichalcum"));

		return url;
	}

	public string PackageDeal(string receipt, string signature)
	{
		Debug.Assert(!string.IsNullOrEmpty(host));
		Debug.Assert(storage != null);
		Debug.Assert(!string.IsNullOrEmpty(storage.LoadAccessCode()));
		Debug.Assert(!string.IsNullOrEmpty(receipt));

		var url = host + PACKAGE_DEAL;
		url += string.Format("?access_code={0}", WWW.EscapeURL(storage.LoadAccessCode()));
		url += string.Format("&receipt={0}", WWW.EscapeURL(receipt));
		// The signature is optional and is left out of the query when it is null or empty, while
		// the receipt is asserted to be non-empty.
		if (!string.IsNullOrEmpty(signature)) {
			url += string.Format("&signature={0}", WWW.EscapeURL(signature));
		}

		return url;
	}

	public string PackageList()
	{
		Debug.Assert(!string.IsNullOrEmpty(host));
		Debug.Assert(storage != null);
		Debug.Assert(!string.IsNullOrEmpty(storage.LoadAccessCode()));

		var url = host + PACKAGE_LIST;
		url += string.Format("?access_code={0}", WWW.EscapeURL(storage.LoadAccessCode()));

		return url;
	}
}

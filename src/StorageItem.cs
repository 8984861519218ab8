/*
 * Keeps string key/value pairs in a serializable GameData and stores the whole structure as one
 * record under the STORAGE key. MasterLoad or Reset must run first to fill data. After that, each
 * SaveItem call updates or appends an entry and writes the full structure again through Save. The
 * typed Save and Load helpers build key strings from the constants. They convert ints, flags and
 * DateTime values to and from text, and the getters fall back to a fixed default when a key is
 * absent or its text does not parse.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public sealed class StorageItem
{
	[System.Serializable]
	public struct GameData //!< データ構造体
	{
		public int 							version;		//!< バージョン
		/// <summary>
		/// Null when data is default(GameData), for example when Load finds no stored record;
		/// SaveItem and LoadItemValue create an empty list in that case.
		/// </summary>
		public List<Item>					items;			//!< アイテム

		public GameData(int version)
		{
			this.version = version;
			items = new List<Item>();
		}
	}

	[System.Serializable]
	public struct Item
	{
		public string			key;
		public string			value;
	
		public Item(string key)
		{
			this.key = key;
			this.value = null;
		}
	}

	/// <summary>
	/// A struct field, so until MasterLoad or Reset assigns it, it holds version 0 and a null items
	/// list.
	/// </summary>
	private GameData							data;

	private static readonly int					VERSION				= 100;										//!< データバージョン
	private static readonly string				STORAGE				= "StorageItem";							//!< データ

	/// <summary>
	/// Assigned to EncryptedPlayerPrefs.keys right before every read and write, so loading uses the
	/// same key set as saving.
	/// </summary>
	private static readonly string[]			HASH				= {"KEY_1","KEY_2","KEY_3","KEY_4","KEY_5"};

	private static readonly string				ONETIME_USED		= "used";									//!< ワンタイム取得
	private static readonly string				ONETIME_TUTORIAL	= "tutorial";								//!< チュートリアル取得
	private static readonly string				INSTALL_BONUS		= "install";								//!< インストールボーナス
	private static readonly string				SHOP_TUTORIAL		= "tutorial_shop";							//!< ショップチュートリアル
	private static readonly string				TOUCH_PULLDOWN		= "touch_pulldown";							//!< タッチのプルダウン
	/// <summary>
	/// Combined as ADRATIO + key + suffix, so key "x" gives "AdRatio_x_Version", "AdRatio_x_After"
	/// and "AdRatio_x_Before".
	/// </summary>
	private static readonly string				ADRATIO				= "AdRatio_";								//!< 新アドレシオ
	private static readonly string				ADRATIO_VERSION		= "_Version";								//!< 新アドレシオ
	private static readonly string				ADRATIO_AFTER		= "_After";									//!< 新アドレシオ
	private static readonly string				ADRATIO_BEFORE		= "_Before";								//!< 新アドレシオ
	private static readonly string				DATE_TIME			= "datetime";								//!< 日時
	private static readonly string				HIDE_TIME			= "hidetime";								//!< バックグラウンド時間
	private static readonly string				PRESENT				= "present";								//!< 待受中のプレゼント数
	private static readonly string				EXTRA_LOCALPUSH		= "extra_localpush";						//!< 追加ローカルプッシュ
	private static readonly string				GOLDRATE			= "goldrate";								//!< 獲得コインレートのボーナス
	/// <summary>
	/// A level number is appended, so level 3 is stored under "goldrate_level3"; lookups compare
	/// whole keys, so this never matches the GOLDRATE entry.
	/// </summary>
	private static readonly string				GOLDRATE_LEVEL		= "goldrate_level";							//!< 獲得コインレートのレベル

	// ------------------------------------------------------------------------
	// セーブ
	// ------------------------------------------------------------------------

	// セーブ
	public void MasterSave()
	{
		// Serializes the entire data structure on every call, not just the changed entry.
		Save(STORAGE, data);
	}

	// ------------------------------------------------------------------------
	// ロード
	// ------------------------------------------------------------------------

	//! ロード
	public void MasterLoad()
	{
		// When a debug reset flag is set, the stored record is ignored and, through the MasterSave
		// below, overwritten with an empty one.
		if(Define.DEBUG_STORAGE_RESET || Define.DEBUG_ITEM_RESET)
		{
			data = new GameData(VERSION);
		}
		else
		{
			// When nothing is stored, this yields default(GameData), and the null items list is
			// repaired later on first access.
			data = Load<GameData>(STORAGE);
		}
		// Writing back at once means a first launch or a debug reset leaves a stored record
		// behind.
		MasterSave();
	}
	//! リセット
	public void Reset()
	{
		data = new GameData(VERSION);
		MasterSave();
	}

	// ------------------------------------------------------------------------
	// Public関数
	// ------------------------------------------------------------------------

	// アイテムのセーブ
	public void SaveItem(string key, string value)
	{
		if(data.items == null)
		{
			data.items = new List<Item>();
		}

		bool found = false;
		// The loop does not break, so if duplicate keys exist, every matching entry gets the new
		// value.
		for(int i = 0;i < data.items.Count;++i)
		{
			Item item = data.items[i];
			if(item.key == key)
			{
				item.value = value;
				// Item is a struct, so the loop variable is a copy; without writing it back to the
				// list, the change would be lost.
				data.items[i] = item;
				found = true;
			}
		}
		if(found == false)
		{
			Item item = new Item(key);
			item.value = value;
			data.items.Add(item);
		}

		// Every single-item save rewrites the whole record and flushes PlayerPrefs.
		MasterSave();
	}

	// ワンタイム取得済みをセーブ
	public void SaveUsed(Consts.OnetimeName name)
	{
		// Stores the fixed text "used" under "used-" plus the enum name; UsedOnetimeItem checks
		// for exactly this pair.
		SaveItem(ConvUsed(name), ONETIME_USED);
	}

	// チュートリアルをセーブ
	public void SaveTutorial(int value)
	{
		SaveItem(ONETIME_TUTORIAL, value.ToString());
	}

	// インストールボーナスをセーブ
	public void SaveInstallBonus(int value)
	{
		SaveItem(INSTALL_BONUS, value.ToString());
	}

	// ショップチュートリアルをセーブ
	public void SaveTutorialShop(int value)
	{
		SaveItem(SHOP_TUTORIAL, value.ToString());
	}

	// タッチのプルダウンをセーブ
	public void SaveTouchPulldown(int value)
	{
		SaveItem(TOUCH_PULLDOWN, value.ToString());
	}

	// 新アドレシオをセーブ
	public void SaveNewAdRatio(string key, int value1, int value2, int value3)
	{
		// Three separate SaveItem calls, so one call here causes three full writes.
		SaveItem(ADRATIO + key + ADRATIO_VERSION, value1.ToString());
		SaveItem(ADRATIO + key + ADRATIO_AFTER, value2.ToString());
		SaveItem(ADRATIO + key + ADRATIO_BEFORE, value3.ToString());
	}

	// 日時をセーブ
	public void SaveDateTime(System.DateTime time)
	{
		// ToBinary packs ticks and DateTimeKind into a long, stored as decimal text; LoadTime
		// reverses this with Convert.ToInt64 and FromBinary.
		SaveItem(DATE_TIME, time.ToBinary().ToString());
	}
	public void SaveHideTime(System.DateTime time)
	{
		SaveItem(HIDE_TIME, time.ToBinary().ToString());
	}

	// プレゼントをセーブ
	public void SavePresent(int value)
	{
		SaveItem(PRESENT, value.ToString());
	}

	// 追加ローカルプッシュをセーブ
	public void SaveExtraLocalPush(int value)
	{
		SaveItem(EXTRA_LOCALPUSH, value.ToString());
	}

	// 獲得コインボーナスをセーブ
	public void SaveGoldRateBonus(int value)
	{
		SaveItem(GOLDRATE, value.ToString());
	}

	// 獲得コインレベルをセーブ
	public void SaveGoldRateLevel(int level, int value)
	{
		SaveItem(GOLDRATE_LEVEL + level.ToString(), value.ToString());
	}

	// ------------------------------------------------------------------------
	// セーブデータ取得関数
	// ------------------------------------------------------------------------
	
	// アイテムの取得
	public string LoadItemValue(string key)
	{
		// This repairs the list in memory only; nothing is saved here.
		if(data.items == null)
		{
			data.items = new List<Item>();
		}

		// Returns the first entry whose key matches, or null when none does.
		string value = null;
		for(int i = 0;i < data.items.Count;++i)
		{
			Item item = data.items[i];
			if(item.key == key)
			{
				value = item.value;
				break;
			}
		}
		return value;
	}

	public bool CheckItem(string key, string value)
	{
		string savedValue = LoadItemValue(key);
		// A missing or empty stored value gives false even when the value passed in is also empty.
		if(string.IsNullOrEmpty(savedValue))
		{
			return false;
		}
		return savedValue == value;
	}

	// ワンタイム取得済みの取得
	public bool UsedOnetimeItem(Consts.OnetimeName name)
	{
		return CheckItem(ConvUsed(name), ONETIME_USED);
	}

	// チュートリアルの取得
	public int LoadTutorial()
	{
		string value = LoadItemValue(ONETIME_TUTORIAL);
		if(string.IsNullOrEmpty(value))
		{
			// A missing tutorial value and unparsable text both read as 99.
			return 99;
		}

		int n = 0;
		if(int.TryParse(value, out n) == false)
		{
			n = 99;
		}
		return n;
	}

	// インストールボーナスの取得
	public bool LoadInstallBonus()
	{
		string value = LoadItemValue(INSTALL_BONUS);
		if(string.IsNullOrEmpty(value))
		{
			return false;
		}

		int n = 0;
		if(int.TryParse(value, out n) == false)
		{
			n = 99;
		}
		// Only text that parses to 1 counts as true; a missing value gives false, and bad text
		// becomes 99, which is also false.
		return n == 1;
	}

	// ショップチュートリアルの取得
	public int LoadTutorialShop()
	{
		string value = LoadItemValue(SHOP_TUTORIAL);
		if(string.IsNullOrEmpty(value))
		{
			// A missing value gives -1, while unparsable text gives 99, so callers can tell the
			// two apart.
			return -1;
		}

		int n = 0;
		if(int.TryParse(value, out n) == false)
		{
			n = 99;
		}
		return n;
	}

	// タッチのプルダウンの取得
	public bool LoadTouchPulldown()
	{
		string value = LoadItemValue(TOUCH_PULLDOWN);
		if(string.IsNullOrEmpty(value))
		{
			return false;
		}

		int n = 0;
		if(int.TryParse(value, out n) == false)
		{
			n = 99;
		}
		return n == 1;
	}

	// 新アドレシオの取得
	public int LoadNewAdRatio(string key)
	{
		// Takes the fully composed key, not the short key the other ad-ratio methods accept;
		// missing or bad text reads as 0.
		string value = LoadItemValue(key);
		if(string.IsNullOrEmpty(value))
		{
			return 0;
		}

		int n = 0;
		if(int.TryParse(value, out n) == false)
		{
			n = 0;
		}
		return n;
	}
	public int LoadNewAdRatioVersion(string key)
	{
		return LoadNewAdRatio(ADRATIO + key + ADRATIO_VERSION);
	}
	public int LoadNewAdRatioAfter(string key)
	{
		return LoadNewAdRatio(ADRATIO + key + ADRATIO_AFTER);
	}
	public int LoadNewAdRatioBefore(string key)
	{
		return LoadNewAdRatio(ADRATIO + key + ADRATIO_BEFORE);
	}
	public bool LoadHasNewAdratio()
	{
		// The stored version is 0 until SaveNewAdRatio has been called for this key, so this tells
		// whether any ratio was saved.
		return LoadNewAdRatioVersion(AdRatioResponse.KEY_TAPJOY) > 0;
	}
	public int LoadNewAdRatioValue(string key)
	{
		// If the stored version is at or below VersionString.VERSION_NAME, the After value is
		// used, otherwise the Before value; for example, stored 120 against 130 returns After.
		if(LoadNewAdRatioVersion(key) <= VersionString.VERSION_NAME)
		{
			return LoadNewAdRatioAfter(key);
		}
		else
		{
			return LoadNewAdRatioBefore(key);
		}
	}

	// プレゼントの取得
	public int LoadPresent()
	{
		string value = LoadItemValue(PRESENT);
		if(string.IsNullOrEmpty(value))
		{
			return 0;
		}

		int n = 0;
		if(int.TryParse(value, out n) == false)
		{
			n = 0;
		}
		return n;
	}

	// 日時の取得
	public System.DateTime LoadDateTime()
	{
		return LoadTime(DATE_TIME);
	}
	public System.DateTime LoadHideTime()
	{
		return LoadTime(HIDE_TIME);
	}
	private System.DateTime LoadTime(string key)
	{
		// The current UTC time is the fallback returned when the key is missing or its text fails
		// to convert, so an unsaved time reads as now.
		System.DateTime result = System.DateTime.UtcNow;

		string value = LoadItemValue(key);
		if(string.IsNullOrEmpty(value))
		{
			return result;
		}

		try
		{
			result = System.DateTime.FromBinary(System.Convert.ToInt64(value));
		}
		catch
		{
			return result;
		}

		return result;
	}

	// 追加ローカルプッシュの取得
	public int LoadExtraLocalPush()
	{
		string value = LoadItemValue(EXTRA_LOCALPUSH);
		if(string.IsNullOrEmpty(value))
		{
			return 0;
		}

		int n = 0;
		if(int.TryParse(value, out n) == false)
		{
			n = 0;
		}
		return n;
	}

	// 獲得コインボーナスの取得
	public bool LoadGoldRateBonus()
	{
		string value = LoadItemValue(GOLDRATE);
		if(string.IsNullOrEmpty(value))
		{
			return false;
		}

		int n = 0;
		if(int.TryParse(value, out n) == false)
		{
			n = 99;
		}
		return n == 1;
	}

	// 獲得コインレベルの取得
	public List<int> LoadGoldRateLevelList(int max)
	{
		List<int> result = new List<int>();

		// Checks levels 0 to max-1 and collects those whose flag is stored as 1; for max 3 with
		// levels 0 and 2 set, the result is [0, 2], and a max of 0 or less gives an empty list.
		for(int i = 0;i < max;++i)
		{
			if(LoadGoldRateLevel(i))
			{
				result.Add(i);
			}
		}

		return result;
	}
	public bool LoadGoldRateLevel(int level)
	{
		string value = LoadItemValue(GOLDRATE_LEVEL + level.ToString());
		if(string.IsNullOrEmpty(value))
		{
			return false;
		}

		int n = 0;
		if(int.TryParse(value, out n) == false)
		{
			n = 99;
		}
		return n == 1;
	}

	// ------------------------------------------------------------------------
	// Private関数
	// ------------------------------------------------------------------------

	private string ConvUsed(Consts.OnetimeName name)
	{
		// An enum value named Foo becomes the key "used-Foo".
		return "used-" + name.ToString();
	}

	/// <summary>
	/// BinaryFormatter output is Base64-encoded and passed to EncryptedPlayerPrefs.SetString, and
	/// PlayerPrefs.Save then writes the modified prefs to disk.
	/// </summary>
	private void Save<T>(string prefKey, T serializableObject)
	{
		SetEnvironmentVariables();
		EncryptedPlayerPrefs.keys = HASH;
		MemoryStream memoryStream = new MemoryStream();
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		binaryFormatter.Serialize(memoryStream, serializableObject);
		EncryptedPlayerPrefs.SetString(prefKey, System.Convert.ToBase64String(memoryStream.ToArray()));
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Returns default(T) when the key is missing or the stored string is empty; exceptions from
	/// Base64 decoding or deserialization are not caught here.
	/// </summary>
	private T Load<T>(string prefKey)
	{
		SetEnvironmentVariables();
		EncryptedPlayerPrefs.keys = HASH;
		if(!EncryptedPlayerPrefs.HasKey(prefKey))
		{
			return default(T);
		}
		
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		string tmp = EncryptedPlayerPrefs.GetString(prefKey);
		if(tmp.Length <= 0)
		{
			return default(T);
		}
		
		MemoryStream memoryStream = new MemoryStream(System.Convert.FromBase64String(tmp));
		if(memoryStream == null)
		{
			return default(T);
		}
		return (T)binaryFormatter.Deserialize(memoryStream);
	}

	private void SetEnvironmentVariables()
	{
	}
	
}

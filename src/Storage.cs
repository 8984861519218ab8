/*
 * Keeps the player's saved state in memory as two serializable structs, a main game record and a
 * temporary gem store, and persists each one whole as a Base64 string of its binary-serialized
 * form under its own preferences key. MasterLoad reads both records, replaces missing or unusable
 * ones with fresh defaults, and moves any gems left in the temporary store into the main record.
 * It then saves the main record and clears and saves the temporary one. Most setters write one
 * field and call MasterSave at once, while some only change memory and rely on a later save. Gem
 * counts, equipment, power-up ranks and best records are stored offset by a salt from
 * Utility.SprinkleSalt and read back by passing value and salt to Utility.Convert.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

// ストレージ機能提供クラス
public sealed class Storage
{
    /// <summary>
    /// The field names and types of this struct are the saved format, since Save serializes the
    /// whole struct. Its constructor gives the defaults for a new player and for loaded data whose
    /// version is zero or below.
    /// </summary>
    [Serializable]
    public struct GameData
    {
        /// <summary>
        /// Checked by MasterLoad: -99 marks data written by Reset, and zero or below means no
        /// usable save. A value below Define.STORAGE_VRESION is raised to it and the rest of the
        /// data is kept.
        /// </summary>
        public int version;                 // アップデートチェック

        public int introduction;            // 導入演出OnOff
        public string userID;
        public string accessCode;
        public string secretKey;
        public int clearstage;              // クリアしたモード
        public int selectMode;              // Continueして有効にしたいモード(クリアした直後はクリアしたモードを取得するので区別)
        public int lastpage;                // 最後に開いていたショップページ番号
        public int endlesslv;               // エンドレスで解禁したレベル
        public int nextmission;             // ミッションにて所持していた次のミッション

        public int automataType;            // 選択したオートマタ
        public int showfirst;               // はじめのバッジ表示
        public int showshop;                // ショップのバッジ表示
        public int showendless;             // エンドレスのバッジ表示
        public int showchallenge;           // チャレンジのバッジ表示
        public int showmodechange;          // モード変化のバッジ表示
        public int showcharachange;         // キャラチェンジのバッジ表示

        public int soundBGM;                // BGMのON/OFF
        public int soundSE;                 // SEのON/OFF
        public int showTAPAREA;             // タップ範囲を表示するかどうか
        public int showMISSIONPROGRESS;     // 現在のミッション達成状況を表示するかどうか
        public int showTUTORIAL;            // 新規ユーザーに表示するチュートリアルスキップフラグ
        public int showSTATUS;              // ゲーム中に今のステータス表示フラグ
        public int everPlayEnable;          // 実績可視用プレイフラグ
        public int pushNotifyEnable;        // プッシュ通知を受信するかどうか

        public int unlockGate;              // ミッション達成を複数バージョンで行う場合それを許可するフラグ
        public int unlockItem;              // 有効アイテムバージョン
        public int unlockMission;           // 有効ミッションバージョン
        public int unlockCharacter;         // 有効キャラバージョン

        public List<UnlockChara> unlockCharaList;   // 解禁オートマタ
        public int[] unlockAutomataList;    // 解禁オートマタ
        public int totalCell;               // 総消しブロック数
        public int totalDepthMeter;         // 総下降メートル数
        public int totalGemNum;             // 総獲得宝石数
        public int totalWorkPlay;           // 総回数
        public int totalEndlessPlay;        // 総エンドレス回数
        public int totalBurst;              // 総バースト回数
        public long totalScore;                // 総スコア
        public int totalEquipBuy;           // 総アイテム購入
        public int totalGemTrade;           // 総宝石交換数
        public int totalGemTradeCount;      // 総宝石交換数

        public int checkShare;              // Twitterシェアの有無
        public int checkLeaderboard;        // リーダーボード

        public int localOrichalcum;         // 一時的に獲得した宝石量
        public Queue<PurchaseReceipt> receipts; // トランザクションが成功した領収書

        public int adRatioTapjoy;           // 広告の表示比率
        public int adRatioAdfurikun;        // 広告の表示比率
        public int adRatioInterstitialTime; // 間隔
        public int adRatioInterstitialCount;// 何回に一回出るか

        public List<GemSafebox> gemSafeboxes; // 汎用宝石保管箱
        public PowerUpKit powerUpKit;       // 装備アップグレードキット
        public List<MissionSaveData> missionLists; // 達成済みミッションリスト
        public int hasEquipment;            // 装備所有状況
        public int useEquipment;            // 選択中装備

        public long bestScoreENDLESS;          // エンドレス記録
        public long bestScoreCHALLENGE;        // チャレンジ記録


        /// <summary>
        /// Indexed by Consts.SALT. Each slot holds the offset last added to its salted field
        /// (hasEquipment, useEquipment and the two best scores), and each setter writes the slot
        /// and its field together.
        /// </summary>
        public int[] salts;                 // 上の値の難読化のためのランダム値が入る

        public int bestDepthENDLESS;        // エンドレス記録の深度
        /// <summary>
        /// Offset for bestDepthENDLESS, kept apart from the salts array.
        /// </summary>
        public int depthsalt;               // エンドレス記録の深度

        public int storeReviewCount;              // ストアのレビュー（蓄積プレイ数で評価促す）
        public int storeReviewCountEndless;              // エンドレス側のレビュー実行の判定
        public bool storeReviewEnd;              // ストアのレビュー完了（二度目以降のレビューを触らないようにする）

        public int firstGameOver;           // 初タブルプレイオーバー画面表示済

        /// <summary>
        /// Fills every field with new-player defaults. Sound, tap area, mission progress, push
        /// notifications and unlockGate start at 1, while badges and totals start at 0.
        /// </summary>
        public GameData(int version)
        {
            this.version = version;

            introduction = 0;
            userID = null;
            accessCode = null;
            secretKey = null;
            clearstage = -1;
            selectMode = (int)Consts.GameMode.NORMAL;
            lastpage = 0;
            endlesslv = 0;
            nextmission = -1;

            automataType = 0;
            showfirst = 0;
            showshop = 0;
            showendless = 0;
            showmodechange = 0;
            showchallenge = 0;
            showcharachange = 0;

            soundBGM = 1;
            soundSE = 1;
            showTAPAREA = 1;
            showMISSIONPROGRESS = 1;
            showTUTORIAL = 0;
            showSTATUS = 0;
            everPlayEnable = 0;
            pushNotifyEnable = 1;

            unlockGate = 1;
            unlockItem = 0;
            unlockMission = 0;
            unlockCharacter = 0;

            // The first character is open from the start in both unlock lists: one UnlockChara
            // with number 0 set open, and slot 0 of the automata array.
            unlockCharaList = new List<UnlockChara>();
            unlockCharaList.Add(new UnlockChara(this.version, true));
            unlockAutomataList = new int[(int)Consts.AutomataType.長さ];
            unlockAutomataList[0] = Define.AUTOMATA_UNLOCK_OPEN;
            totalCell = 0;
            totalDepthMeter = 0;
            totalGemNum = 0;
            totalWorkPlay = 0;
            totalEndlessPlay = 0;
            totalBurst = 0;
            totalScore = 0;
            totalEquipBuy = 0;
            totalGemTrade = 0;
            totalGemTradeCount = 0;
            checkShare = 0;
            checkLeaderboard = 0;
            localOrichalcum = 0;
            receipts = new Queue<PurchaseReceipt>();
            adRatioTapjoy = 1;  // 1が通常レート
            adRatioAdfurikun = 1;
            adRatioInterstitialTime = 60;
            adRatioInterstitialCount = 0;
            gemSafeboxes = new List<GemSafebox>();
            powerUpKit = new PowerUpKit(version);
            missionLists = new List<MissionSaveData>();
            hasEquipment = 0;
            useEquipment = 0;
            bestScoreENDLESS = 0;
            bestScoreCHALLENGE = 0;
            // All salts start at 0, so each salted field begins paired with a zero salt.
            salts = new int[(int)Consts.SALT.長さ];



            bestDepthENDLESS = 0;
            depthsalt = 0;

            storeReviewCount = 0 ;
            storeReviewCountEndless = 0;
            storeReviewEnd = false;
            firstGameOver = 0;

        }
    }
	
    /// <summary>
    /// One gem type's count in salted form: count holds the amount plus salt. The constructor
    /// leaves count 0 and salt -1, and SaveGem and SaveGemTemp overwrite both before adding a new
    /// box.
    /// </summary>
    [Serializable]
    public struct GemSafebox
    {
        public int rockType;
        public int count;
        public int salt;

        public GemSafebox(int type)
        {
            rockType = type;
            count = 0;
            salt = -1;
        }
    }

    [Serializable]
    public struct PowerUpKit
    {
        // 種類の最大値
        private static readonly int MAX = 3;

        public int version; // アップデートチェック
        public int[] ranks;
        public int[] salts;

        /// <summary>
        /// Every rank starts at -1 with salt 0.
        /// </summary>
        public PowerUpKit(int version)
        {
            this.version = version;
            ranks = new int[MAX];
            salts = new int[MAX];
            for (int i = 0; i < MAX; i++)
            {
                ranks[i] = -1;
                salts[i] = 0;
            }
        }
    }

    /// <summary>
    /// One mission's state. The constructor's number -1 is what LoadMission returns for a mission
    /// with no saved entry, so callers detect absence by a mismatched number.
    /// </summary>
    [Serializable]
    public struct MissionSaveData
    {
        public int version; // アップデートチェック
        public int number;
        public bool isAchived;
        public bool checkBonus;

        public MissionSaveData(int version)
        {
            this.version = version;
            number = -1;
            isAchived = false;
            checkBonus = false;
        }
    }

    /// <summary>
    /// Per-type upgrade ranks sized by Consts.AUTOMATAPARAM.長さ, each with its own salt, all
    /// starting at 0.
    /// </summary>
    [Serializable]
    public struct AutomataUpgrade
    {
        public int automataType;
        public int[] upgRanks;
        public int[] salts;

        public AutomataUpgrade(int type)
        {
            automataType = type;
            upgRanks = new int[(int)Consts.AUTOMATAPARAM.長さ];
            salts = new int[(int)Consts.AUTOMATAPARAM.長さ];
            for (int i = 0; i < (int)Consts.AUTOMATAPARAM.長さ; i++)
            {
                upgRanks[i] = 0;
                salts[i] = 0;
            }
        }
    }

    /// <summary>
    /// The readonly fields are set only here. Struct equality compares all fields, so
    /// EnqueueReceipt treats two receipts with equal id, receipt and signature as the same one.
    /// </summary>
    [Serializable]
    public struct PurchaseReceipt
    {
        public readonly string id, receipt, signature;
        public PurchaseReceipt(string id, string receipt, string signature)
        {
            Debug.Assert(!string.IsNullOrEmpty(id));
            this.id = id;
            this.receipt = receipt;
            this.signature = signature;
        }
    }

    /// <summary>
    /// The two-argument constructor with true builds the default entry, number 0 and open. With
    /// false, or with the one-argument constructor, it gives number -1 and closed.
    /// </summary>
    [Serializable]
    public struct UnlockChara
    {
        public int version; // アップデートチェック
        public int number;
        public int value;

        public UnlockChara(int version)
        {
            this.version = version;
            number = -1;
            value = Define.AUTOMATA_UNLOCK_CLOSE;
        }

        public UnlockChara(int version, bool def)
        {
            this.version = version;
            number = def ? 0 : -1;
            value = def ? Define.AUTOMATA_UNLOCK_OPEN : Define.AUTOMATA_UNLOCK_CLOSE;
        }
    }

    /// <summary>
    /// Holds gem counts written by SaveGemTemp. MasterLoad moves its contents into GameData and
    /// then replaces it with an empty store.
    /// </summary>
    [Serializable]
    public struct TempGameData
    {
        public static readonly int VERSION = 1;

        public int version; // アップデートチェック

        public List<GemSafebox> gems; // テンポラリ宝石倉庫

        public TempGameData(int version)
        {
            this.version = version;
            gems = new List<GemSafebox>();
        }
    }

	
    /// <summary>
    /// Both records live in memory between saves, and each save serializes the whole struct rather
    /// than a single field.
    /// </summary>
    private GameData data;
    private TempGameData tempData;
    
    private static readonly string STORAGE = "Storage";
    private static readonly string STORAGE_TEMP = "StorageTemp";
    /// <summary>
    /// Assigned to EncryptedPlayerPrefs.keys at the start of every Save and Load, so writing and
    /// reading use the same key set.
    /// </summary>
    private static readonly string[] HASH = new string[] { @"KEY_PLACEHOLDER_1", @"KEY_PLACEHOLDER_2", @"KEY_PLACEHOLDER_3", @"KEY_PLACEHOLDER_4", @"KEY_PLACEHOLDER_5" };

	// ゲームデータをパブリックに保存
	public void MasterSave() { Save(STORAGE, data); }
	/// <summary>
	/// Setters that skip MasterSave, such as the gem, score, credential and ad setters, reach
	/// storage only through a later call to MasterSave.
	/// </summary>
	public void MasterSaveTemp() { Save(STORAGE_TEMP, tempData); }

	// 保存されているデータを読む
	public void MasterLoad()
	{
        // Ignores stored data and starts both records from defaults, which the MasterSave at the
        // end then writes over the saved copies.
        if (Define.DEBUG_STORAGE_RESET)
        {
            data = new GameData(Define.STORAGE_VRESION);
            tempData = new TempGameData(TempGameData.VERSION);
        }
        else
        {
            // ゲームデータ読み込み
            data = Load<GameData>(STORAGE);

            // Load returns default(GameData) when the key is absent or its string is empty, and
            // that struct's version is 0, so a first launch takes the <=0 branch. After Reset, -99
            // is found here and only the version changes, keeping the reset defaults.
            if (data.version == -99)
            {
                data.version = Define.STORAGE_VRESION;
            }
            else if (data.version <= 0)
            {
                // A default struct has null lists and queue, so replacing it with a constructed
                // GameData gives the code below non-null collections.
                data = new GameData(Define.STORAGE_VRESION);
            }
            else if (data.version < Define.STORAGE_VRESION)
            {
                // Older saves keep every stored field; only the version number is raised, and the
                // constructor defaults are not applied.
                data.version = Define.STORAGE_VRESION;
            }

            // 状態初期化
            if (Define.DEBUG_POWERUP_RESET)
            {
                // Debug-only resets follow. Each one replaces or zeroes only the fields it names
                // and leaves the rest of the loaded data as it was.
                data.powerUpKit = new PowerUpKit(data.version);
                data.hasEquipment = 0;
                data.useEquipment = 0;
            }

            if (Define.DEBUG_BADGE_RESET)
            {
                // This flag clears all six badge flags, while the numbered flags below clear only
                // subsets.
                data.showfirst = 0;
                data.showshop = 0;
                data.showendless = 0;
                data.showmodechange = 0;
                data.showchallenge = 0;
                data.showcharachange = 0;
            }
            if (Define.DEBUG_BADGE_RESET_2)
            {
                data.showshop = 0;
            }
            if (Define.DEBUG_BADGE_RESET_3)
            {
                data.showendless = 0;
                data.showmodechange = 0;
            }
            if (Define.DEBUG_BADGE_RESET_4)
            {
                data.showcharachange = 0;
            }

            if (Define.DEBUG_CHARACTER_RESET)
            {
                // Rebuilds the unlock list with only the default open character 0.
                data.unlockCharaList = new List<UnlockChara>();
                data.unlockCharaList.Add(new UnlockChara(data.version, true));
            }

            if (Define.DEBUG_MISSION_RESET)
            {
                // ミッションクリア情報の初期化
                data.missionLists = new List<MissionSaveData>();
                // unlockGate returns to 1, the same value LoadUnlockGate uses to repair a gate of
                // zero or below.
                data.unlockGate = 1;
            }
            if (Define.DEBUG_FIRSTGAMEOVER_RESET)
            {
                // チュートリアルはリセットしない
                data.firstGameOver = 0;
            }
            // Same fallback as the main record: a missing key yields version 0, and a fresh empty
            // store replaces it below.
            tempData = Load<TempGameData>(STORAGE_TEMP);

            if (tempData.version <= 0)
            {
                tempData = new TempGameData(TempGameData.VERSION);
            }
            else if (tempData.version < TempGameData.VERSION)
            {
                tempData.version = TempGameData.VERSION;
            }

            if (tempData.gems.Count > 0)
            {
                // 一時的なデータが読み込まれた場合、宝石を格納して消去
                foreach (GemSafebox box in tempData.gems)
                {
                    Consts.RockType type = (Consts.RockType)box.rockType;
                    // Reads through LoadGemTemp rather than box.count, because count holds the
                    // amount plus its salt. A box saved with 30 gems and salt 500 holds 530, and
                    // LoadGemTemp passes both numbers to Utility.Convert.
                    int count = LoadGemTemp(type);

                    // Orichalcum goes to localOrichalcum, clamped there to Define.NGEM_MAX. Every
                    // other gem type is added to its box in gemSafeboxes through SaveGem.
                    if (type == Consts.RockType.ORICHALCUM)
                        SaveLocalOrichalcum(count); // 一時保管状態の宝石をマスター保存
                    else
                        SaveGem(type, count); // 一時保管状態の宝石をマスター保存

                    // Neither SaveGem nor SaveLocalOrichalcum saves. The restored amounts are
                    // written by the MasterSave after this block, which runs before ResetTemp
                    // empties the temporary store.
                    Debug.Log("Restore Gem(" + type + ") = " + count);
                }
            }
        }

		// マスターセーブ
		MasterSave();

		// 一時的データは常に初期化してセーブする
		ResetTemp();
	}

	// ストレージを初期化
	public void Reset()
	{
		// -99 marks the record as reset, so the next MasterLoad keeps these defaults and only sets
		// the version instead of building a new GameData.
		data = new GameData(-99);
		MasterSave();
	}

	// テンポラリストレージを初期化
	public void ResetTemp()
	{
		// Reset does not touch tempData; only this method, also called at the end of MasterLoad,
		// empties it.
		tempData = new TempGameData(TempGameData.VERSION);
		MasterSaveTemp();
	}

	// データを保存
	public void SaveIntroduction(bool flg)
	{
        // Stored as 1 or 0, and LoadIntroduction treats only 1 as true.
        data.introduction = flg ? 1 : 0;
		MasterSave();
	}

	/// <summary>
	/// The three credential setters change memory only and are persisted by the next MasterSave.
	/// </summary>
	public void SaveUserID(string id)
	{
		data.userID = id;
	}

	public void SaveAccessCode(string code)
	{
		data.accessCode = code;
	}

	public void SaveSecretKey(string key)
	{
		data.secretKey = key;
	}

	public void SaveClearStage(int i)
	{
		data.clearstage = i;
		MasterSave();
	}

	public void SaveShowFirst(int i)
	{
		data.showfirst = i;
		MasterSave();
	}

	public void SaveShowShop(int i)
	{
		data.showshop = i;
		MasterSave();
	}

	public void SaveShowEndless(int i)
	{
		data.showendless = i;
		MasterSave();
	}
	public void SaveShowModeChange(int i)
	{
		data.showmodechange = i;
		MasterSave();
	}

	public void SaveShowChallenge(int i)
	{
		data.showchallenge = i;
		MasterSave();
	}

	public void SaveShowCharaChange(int i)
	{
		data.showcharachange = i;
		MasterSave();
	}

	public void SaveSound(int sound, bool flg)
	{
		int toint = flg ? 1 : 0;
		
		// sound is compared with the int constants of Consts.SoundType. A value matching neither
		// leaves both flags unchanged but still saves.
		if (sound == Consts.SoundType.BGM) data.soundBGM = toint;
		if (sound == Consts.SoundType.SE) data.soundSE  = toint;
		
		MasterSave();
	}

	public void SaveTap(bool flg)
	{
		data.showTAPAREA = flg ? 1 : 0;
		MasterSave();
	}

    public void SaveMissionProgress(bool flg)
    {
        data.showMISSIONPROGRESS = flg ? 1 : 0;
        MasterSave();
    }

    public void SaveTutorial(bool flg)
    {
        data.showTUTORIAL = flg ? 1 : 0;
        MasterSave();
    }

    public void SaveShowStatus(bool flg)
    {
        data.showSTATUS = flg ? 1 : 0;
        MasterSave();
    }

    public void SaveEverPlay(bool flg)
    {
        data.everPlayEnable = flg ? 1 : 0;
        MasterSave();
    }

    public void SavePushNotify(bool flg)
    {
        data.pushNotifyEnable = flg ? 1 : 0;
        MasterSave();
    }

    public void SaveUnlockGate(int mission)
    {
        // Adds the mission's bit to the current gate instead of replacing it. Reading through
        // LoadUnlockGate first repairs a stored value of zero or below to 1.
        data.unlockGate = LoadUnlockGate() | Utility.Bit(mission);
        MasterSave();
    }

    public void SaveUnlockItem(int version)
    {
        // Negative versions are stored as 0, so -3 becomes 0. The same clamp guards the other two
        // version setters and the ad setters.
        data.unlockItem = Mathf.Clamp(version, 0, int.MaxValue);
        MasterSave();
    }

    public void SaveUnlockMission(int version)
    {
        data.unlockMission = Mathf.Clamp(version, 0, int.MaxValue);
        MasterSave();
    }

    public void SaveUnlockCharacter(int version)
    {
        data.unlockCharacter = Mathf.Clamp(version, 0, int.MaxValue);
        MasterSave();
    }

    // 一時的なオリハルコンを保存する
	public void SaveLocalOrichalcum(int diff)
	{
        // Adds diff and clamps into 0..Define.NGEM_MAX without saving. For example, 90 plus -120
        // gives 0.
        int newValue = data.localOrichalcum + diff;
        newValue = Mathf.Clamp(newValue, 0, Define.NGEM_MAX);
        data.localOrichalcum = newValue;
	}

	public void ResetLocalOrichalcum()
	{
        // Adding the negated current amount leaves 0; for example, 40 plus -40.
        SaveLocalOrichalcum(-LoadLocalOrichalcum());
	}

    public void EnqueueReceipt(PurchaseReceipt receipt)
    {
        // A receipt equal in all three fields to one already queued is skipped, so enqueuing the
        // same receipt twice stores and saves it once.
        if (!data.receipts.Contains(receipt))
        {
            data.receipts.Enqueue(receipt);
            MasterSave();
        }
    }

    public PurchaseReceipt DequeueReceipt()
    {
        // Queue.Dequeue throws InvalidOperationException on an empty queue, so check
        // IsExistReceipt first. The removal is saved immediately.
        PurchaseReceipt receipt = data.receipts.Dequeue();
        MasterSave();
        return receipt;
    }

    public void SaveAdRatioTapjoy(int ratio)
    {
        // The ad setters clamp negatives to 0 and do not save.
        data.adRatioTapjoy = Mathf.Clamp(ratio, 0, int.MaxValue);
    }
    public void SaveAdRatioAdfurikun(int ratio)
    {
        data.adRatioAdfurikun = Mathf.Clamp(ratio, 0, int.MaxValue);
    }

    public void SaveAdInterstitialTime(int time)
    {
        data.adRatioInterstitialTime = Mathf.Clamp(time, 0, int.MaxValue);
    }

    public void SaveAdInterstitialCount(int count)
    {
        data.adRatioInterstitialCount = Mathf.Clamp(count, 0, int.MaxValue);
    }

	public void SaveSelectMode(Consts.GameMode i)
	{
		data.selectMode = (int)i;
		MasterSave();
	}

	public void SaveLastPage(int i)
	{
		data.lastpage = i;
		MasterSave();
	}

	public void SaveEndlessLV(int i)
	{
		data.endlesslv = i;
		MasterSave();
	}

	public void SaveNextMission(int i)
	{
		data.nextmission = i;
		MasterSave();
	}

	// 宝石をマスターセーブ
	public void SaveGem(Consts.RockType type, int count)
	{
		// Non-gem rock types are ignored, matching LoadGem, which returns -1 for them.
		if (!Utility.IsRockTypeGem(type))
			return;

        bool found = false;
        // The loop does not stop at the first match, so each box of this type gets count added. A
        // new box is added only when none matched, which keeps one box per type.
        for (int i = 0; i < data.gemSafeboxes.Count; i++)
        {
            // GemSafebox is a struct, so box is a copy; only the write-back by index below changes
            // the list.
            GemSafebox box = data.gemSafeboxes[i];
            if (box.rockType == (int)type)
            {
                // 規定量を超えないように
                int nextValue = Utility.Convert(box.count, box.salt) + count;
                int borderValue = (type == Consts.RockType.ORICHALCUM) ? Define.PGEM_MAX : Define.NGEM_MAX;
                if (nextValue > borderValue)
                {
                    nextValue = borderValue;
                }
                else if (nextValue < 0)
                {
                    nextValue = 0;
                }

                // A new salt is drawn on every write, and the stored count is the clamped value
                // plus that salt.
                box.salt = Utility.SprinkleSalt();
                box.count = nextValue + box.salt;
                data.gemSafeboxes[i] = box;
                found = true;
            }
        }

        // Nothing is saved here; the caller or a later MasterSave persists the change.
        if (!found)
        {
            // みつからなかったらあたらしい箱を詰めて保存データに加える
            GemSafebox newBox = new GemSafebox((int)type);
            newBox.salt = Utility.SprinkleSalt();
            newBox.count = count + newBox.salt;
            data.gemSafeboxes.Add(newBox);
        }
	}

	// 宝石をテンポラリセーブ
	public void SaveGemTemp(Consts.RockType type, int count)
	{
		// Same steps as SaveGem, applied to the temporary store and persisted only by
		// MasterSaveTemp.
		if (!Utility.IsRockTypeGem(type))
			return;

        bool found = false;
        for (int i = 0; i < tempData.gems.Count; i++)
        {
            GemSafebox box = tempData.gems[i];
            if (box.rockType == (int)type)
            {
                // 規定量を超えないように
                int nextValue = Utility.Convert(box.count, box.salt) + count;
                int borderValue = (type == Consts.RockType.ORICHALCUM) ? Define.PGEM_MAX : Define.NGEM_MAX;
                if (nextValue > borderValue)
                {
                    nextValue = borderValue;
                }
                else if (nextValue < 0)
                {
                    nextValue = 0;
                }

                box.salt = Utility.SprinkleSalt();
                box.count = nextValue + box.salt;
                tempData.gems[i] = box;
                found = true;
            }
        }

        if (!found)
        {
            // みつからなかったらあたらしい箱を詰めて保存データに加える
            GemSafebox newBox = new GemSafebox((int)type);
            newBox.salt = Utility.SprinkleSalt();
            newBox.count = count + newBox.salt;
            tempData.gems.Add(newBox);
        }
	}

	public void SaveOrichalcumAbsolute(int value)
	{
		// Turns an absolute amount into the difference SaveGem expects, so holding 20 and asking
		// for 50 adds 30. SaveGem's clamp still applies.
		SaveGem(Consts.RockType.ORICHALCUM, value - LoadGem(Consts.RockType.ORICHALCUM));
	}

	// 所持装備を保存する
	public void SaveHasEquipment(Consts.EquipmentType etype)
	{
		// Decodes the current mask before a new salt replaces the old one, since decoding needs
		// the salt the mask was stored with.
		int load = (int)LoadHasEquipment();
		data.salts[(int)Consts.SALT.HASEQUIPMENT] = Utility.SprinkleSalt();
		// ORs the equipment's bit into the decoded mask and stores the result offset by the new
		// salt.
		data.hasEquipment = (load | Utility.Bit((int)etype)) + data.salts[(int)Consts.SALT.HASEQUIPMENT];
	
		MasterSave();
	}

	// 選択装備を保存する
	public void SaveUseEquipment(Consts.EquipmentType etype)
	{
		data.salts[(int)Consts.SALT.USEEQUIPMENT] = Utility.SprinkleSalt();
		data.useEquipment = (int)etype + data.salts[(int)Consts.SALT.USEEQUIPMENT];

		MasterSave();
	}

	// パワーアップキット効果(レベルは1始まり暗号化では0始まり)
	public void SavePowerUpKit(Consts.PowerUpType t, int rank)
	{
		// Index into the three-slot powerUpKit arrays.
		int type = (int)t;
		int salt = Utility.SprinkleSalt();

        data.powerUpKit.salts[type] = salt;
        // The rank is stored as given plus the salt. LoadPowerUpKitRank passes an extra true to
        // Utility.Convert and adds 1 to the result.
        data.powerUpKit.ranks[type] = rank + salt;

		MasterSave();
	}

	// ミッションクリア
	public void SaveMission(int number, bool isAchieved, bool checkBonus)
	{
        // Makes sure missionLists is non-null before it is searched.
        CheckMissionLists();

        bool found = false;
        for (int i = 0; i < data.missionLists.Count; i++)
        {
            MissionSaveData missionData = this.data.missionLists[i];
            if (missionData.number == number)
            {
                // Flags are only raised in this branch: a false argument leaves an existing true
                // flag as it is. Calling with (n, true, false) after the bonus was recorded keeps
                // checkBonus true.
                if (isAchieved)
                {
                    missionData.isAchived = isAchieved;
                }

                if (checkBonus)
                {
                    missionData.checkBonus = checkBonus;
                }
                this.data.missionLists[i] = missionData;
                found = true;
            }
        }

        if (!found)
        {
            // みつからなかったらあたらしい箱を詰めて保存データに加える
            MissionSaveData newData = new MissionSaveData(data.version);
            newData.number = number;
            newData.isAchived = isAchieved;
            newData.checkBonus = checkBonus;
            data.missionLists.Add(newData);
        }
		MasterSave();
	}

	// ENDLESS記録セーブ
	public void SaveScoreENDLESS(long i)
	{
		// The best-score setters store the value plus a fresh salt and do not save; the int salt
		// is widened to long for the sum.
		data.salts[(int)Consts.SALT.SCORE1] = Utility.SprinkleSalt();
		data.bestScoreENDLESS = i + data.salts[(int)Consts.SALT.SCORE1];
	}

	// タイムアタック記録セーブ
	public void SaveScoreCHALLENGE(long i)
	{
		data.salts[(int)Consts.SALT.SCORE2] = Utility.SprinkleSalt();
		data.bestScoreCHALLENGE = i + data.salts[(int)Consts.SALT.SCORE2];
	}

	// ENDLESS深度記録セーブ
	public void SaveDepthENDLESS(int i)
	{
		// Depth uses its own depthsalt field rather than a slot of salts.
		data.depthsalt = Utility.SprinkleSalt();
		data.bestDepthENDLESS = i + data.depthsalt ;
	}

	// セレクトオートマータ保存
	public void SaveAutomataType(int i)
	{
		data.automataType = i;
		MasterSave();
	}

	// オートマタ開放状態保存
	public void SaveUnlockCharaList(int number, int value)
	{
        // Updates the value of each entry with this number, or appends a new one. The list must be
        // non-null here, since this method has no null guard, unlike LoadUnlockCharaList.
        bool found = false;
        for (int i = 0; i < data.unlockCharaList.Count; i++)
        {
            UnlockChara unlock = this.data.unlockCharaList[i];
            if (unlock.number == number)
            {
                unlock.value = value;
                this.data.unlockCharaList[i] = unlock;
                found = true;
            }
        }

        if (!found)
        {
            // みつからなかったらあたらしい箱を詰めて保存データに加える
            UnlockChara newData = new UnlockChara(data.version);
            newData.number = number;
            newData.value = value;
            data.unlockCharaList.Add(newData);
        }
		MasterSave();
	}

	// 記録セーブ
	
	// ブロック消した総数
	public void SaveTotalCell(int i)
	{
		// The total setters overwrite the stored total with the given value rather than adding to
		// it, and save each time.
		data.totalCell = i;
		MasterSave();
	}
	
	// 下降した総メートル
	public void SaveTotalDepthMeter(int i)
	{
		data.totalDepthMeter = i;
		MasterSave();
	}
	
	// 取った宝石の総数
	public void SaveTotalGemNum(int i)
	{
		data.totalGemNum = i;
		MasterSave();
	}
	
	// プレイした回数(WORK)
	public void SaveTotalWorkPlay(int i)
	{
		data.totalWorkPlay = i;
		MasterSave();
	}
	
	// プレイした回数(ENDLESS)
	public void SaveTotalEndlessPlay(int i)
	{
		data.totalEndlessPlay = i;
		MasterSave();
	}
	
	// バーストした回数
	public void SaveTotalBurst(int i)
	{
		data.totalBurst = i;
		MasterSave();
	}
	
	// 全部のゲームで取ったスコアの総和
	public void SaveTotalScore(long i)
	{
		data.totalScore = i;
		MasterSave();
	}
	
	// アイテム購入数
	public void SaveTotalEquipBuy(int i)
	{
		data.totalEquipBuy = i;
		MasterSave();
	}
	
	// 宝石交換数
	public void SaveTotalGemTrade(int i)
	{
		data.totalGemTrade = i;
		MasterSave();
	}
	
    // 石交換回数
	public void SaveTotalGemTradeCount(int i)
	{
		data.totalGemTradeCount = i;
		MasterSave();
	}
	
	// Twitterシェアフラグ
	public void SaveCheckShare(int i)
	{
		data.checkShare = i;
		MasterSave();
	}

	// Leaderboardフラグ
	public void SaveCheckLeaderboard(int i)
	{
		data.checkLeaderboard = i;
		MasterSave();
	}

	// 評価促し
	public void SaveStoreReviewCount(int i)
	{
		data.storeReviewCount = i;
		MasterSave();
	}

	// 評価促し
	public void SaveStoreReviewCountEndless(int i)
	{
		data.storeReviewCountEndless = i;
		MasterSave();
	}
	// 評価促し
	public void SaveStoreReviewEnd(bool b)
	{
		data.storeReviewEnd = b;
		MasterSave();
	}

	// チュートリアル済みフラグ
	public void SaveFirstGameOver(int i)
	{
		data.firstGameOver = i;
		MasterSave();
	}


	//-------------------------------------------------------------------------
	// データを読み込む

	public bool LoadIntroduction()
	{
        // Any stored value other than 1 reads as false, and the same holds for the other flag
        // getters below.
        return data.introduction == 1;
	}

	public string LoadUserID()
	{
		return data.userID;
	}

	public string LoadAccessCode()
	{
		return data.accessCode;
	}

	public string LoadSecretKey()
	{
		return data.secretKey;
	}

	// ゲームクリアされた
	public int LoadClearStage()
	{
		return data.clearstage;
	}

	// はじめてのバッジ表示
	public int LoadShowFirst()
	{
		return data.showfirst;
	}

	// ショップバッジ表示
	public int LoadShowShop()
	{
		return data.showshop;
	}

	// エンドレスゲームバッジ表示
	public int LoadShowEndless()
	{
		return data.showendless;
	}

	// モード変化バッジ表示
	public int LoadShowModeChange()
	{
		return data.showmodechange;
	}

	// チャレンジゲームバッジ表示
	public int LoadShowChallenge()
	{
		return data.showchallenge;
	}

    // キャラ変化バッジ表示
    public int LoadShowCharaChange()
    {
        return data.showcharachange;
    }

	// サウンドのON/OFF
	public bool LoadSound(int sound)
	{
		// Any sound value other than BGM reads the SE flag.
		int toint = (sound == Consts.SoundType.BGM) ? data.soundBGM : data.soundSE;
		return toint == 1;
	}

	// タップ領域のみ表示のON/OFF
	public bool LoadTap()
	{
		return data.showTAPAREA == 1;
	}

	public bool LoadMissionProgress()
	{
		return data.showMISSIONPROGRESS == 1;
	}

    public bool LoadTutorial()
    {
        return data.showTUTORIAL == 1;
    }

	// 状態表示のON/OFF
	public bool LoadShowStatus()
	{
		return data.showSTATUS == 1;
	}

	// 実績可視プレイ
	public bool LoadEverPlay()
	{
		return data.everPlayEnable == 1;
	}

	// プッシュ通知フラグ
	public bool LoadPushNotify()
	{
		return data.pushNotifyEnable == 1;
	}

	// ミッションナンバーを必要とする
	public bool LoadUnlockGate(int mission)
	{
		// Tests the mission's bit in the gate mask through Utility.Has.
		return Utility.Has(LoadUnlockGate(), mission);
	}

	// ミッションを実行いる機能
	public int LoadUnlockGate()
	{
        // A gate of zero or below is repaired to 1 and saved, so this getter can write to storage.
        if (data.unlockGate <= 0)
        {
            data.unlockGate = 1;
            MasterSave();
        }
        return data.unlockGate;
	}

	// アイテムバージョン
	public int LoadUnlockItem()
	{
        // A debug version other than -1 replaces the stored value in all three version getters.
        if (Define.DEBUG_VERSIONTEST != -1)
            return Define.DEBUG_VERSIONTEST;

        return data.unlockItem;
	}

	// ミッションバージョン
	public int LoadUnlockMission()
	{
        if (Define.DEBUG_VERSIONTEST != -1)
            return Define.DEBUG_VERSIONTEST;

        return data.unlockMission;
	}

	// キャラバージョン
	public int LoadUnlockCharacter()
	{
        if (Define.DEBUG_VERSIONTEST != -1)
            return Define.DEBUG_VERSIONTEST;

        return data.unlockCharacter;
	}

    // ローカルオリハルコン
	public int LoadLocalOrichalcum()
	{
		return data.localOrichalcum;
	}

    public PurchaseReceipt PeekReceipt()
    {
        // Queue.Peek throws on an empty queue; check IsExistReceipt first.
        return data.receipts.Peek();
    }

    public bool IsExistReceipt()
    {
        return (data.receipts.Count > 0);
    }

    public int LoadAdRatioTapjoy()
    {
        return data.adRatioTapjoy;
    }

    public int LoadAdRatioAdfurikun()
    {
        return data.adRatioAdfurikun;
    }

    public int LoadAdRatioInterstitialTime()
    {
        return data.adRatioInterstitialTime;
    }

    public int LoadAdRatioInterstitialCount()
    {
        return data.adRatioInterstitialCount;
    }


	// ゲーム状態ロード
	public Consts.GameMode LoadSelectMode()
	{
		// The stored int is cast back without a check, so a value outside the enum's defined
		// members comes back as is.
		return (Consts.GameMode)data.selectMode;
	}

	// ラストページロード
	public int LoadLastPage()
	{
		return data.lastpage;
	}

	// ENDLESSレベルロード
	public int LoadEndlessLV()
	{
		return data.endlesslv;
	}

	public int LoadNextMission()
	{
		return data.nextmission;
	}

	// 宝石をロード
	public int LoadGem(Consts.RockType type)
	{
		// -1 marks a non-gem type, while a gem type with no box reads 0.
		if (!Utility.IsRockTypeGem(type))
			return -1;

        // 見つからない時はとりあえず0を返す
        int result = 0;
        for (int i = 0; i < data.gemSafeboxes.Count; i++)
        {
            GemSafebox box = data.gemSafeboxes[i];
            // If several boxes share the type, the last one's value is returned.
            if( box.rockType == (int)type )
            {
                result = Utility.Convert(box.count, box.salt);
            }
        }

        return result;
	}

	// 仮宝石管理箱から取り出す
	public int LoadGemTemp(Consts.RockType type)
	{
		if (!Utility.IsRockTypeGem(type))
			return -1;

        // 見つからない時はとりあえず0を返す
        int result = 0;
        for (int i = 0; i < tempData.gems.Count; i++)
        {
            GemSafebox box = tempData.gems[i];
            if (box.rockType == (int)type)
            {
                result = Utility.Convert(box.count, box.salt);
            }
        }

        return result;
	}

	// ロード装備
	public Consts.EquipmentType LoadHasEquipment()
	{
		// This overload returns the whole decoded mask as an EquipmentType, while the overload
		// with an argument tests a single item.
		return (Consts.EquipmentType)Utility.Convert(data.hasEquipment, data.salts[(int)Consts.SALT.HASEQUIPMENT]);
	}

	public bool LoadHasEquipment(Consts.EquipmentType etype)
	{
		return Utility.HasItem(data.hasEquipment, data.salts[(int)Consts.SALT.HASEQUIPMENT], (int)etype);
	}
	
	public Consts.EquipmentType LoadUseEquipment()
	{
		return (Consts.EquipmentType)Utility.Convert(data.useEquipment, data.salts[(int)Consts.SALT.USEEQUIPMENT]);
	}

	public bool LoadUseEquipment(Consts.EquipmentType etype)
	{
		// True only for the one equipment currently selected, compared after decoding.
		return Utility.Convert(data.useEquipment, data.salts[(int)Consts.SALT.USEEQUIPMENT]) == (int)etype;
	}

    // 有効な（現在選択中の）高速化キットを返す
	public int LoadPowerUpKitRank(Consts.PowerUpType t)
	{
        int type = (int)t;
        // Decoded with an extra true argument, then 1 is added to the result.
        return Utility.Convert(data.powerUpKit.ranks[type], data.powerUpKit.salts[type], true) + 1;
	}

	public bool IsPowerUpKitRankMax(Consts.PowerUpType t, int value)
	{
		int check = LoadPowerUpKitRank(t);
		Debug.Log(t + " " + check);
		
		// True when the rank has reached or passed value; the rank is also logged.
		return  check >= value;		
	}

	// 達成MISSION数ロード
	public int LoadMissionSize()
	{
        // 不整合あり報告対応
        CheckMissionLists();

		// Counts saved entries whether achieved or not.
		return data.missionLists.Count;
	}

	// 達成チェック
	public bool LoadMissionIsAchieved(int number)
	{
		MissionSaveData m = LoadMission(number);
		// A mismatched number means LoadMission found no entry and returned a blank one with
		// number -1.
		if (m.number != number)
			return false;

		return m.isAchived;
	}

	// 達成ボーナスチェック
	public bool LoadMissionCheckBonus(int number)
	{
		MissionSaveData m = LoadMission(number);
		if (m.number != number)
			return false;
	
		// A bonus counts only after the mission itself is achieved.
		if (!m.isAchived)
			return false;

		return m.checkBonus;
	}

	private MissionSaveData LoadMission(int number)
	{
        // 不整合あり報告対応
        CheckMissionLists();

        for (int i = 0; i < data.missionLists.Count; i++)
        {
            MissionSaveData missionData = data.missionLists[i];
            if (missionData.number == number)
            {
                return missionData;
            }
        }
		
		// The blank entry is only returned and is not added to the list.
		return new MissionSaveData(data.version);
	}

	// ENDLESS記録ロード
	public long LoadScoreENDLESS()
	{
		// Decoded with the SCORE1 slot that SaveScoreENDLESS wrote with it.
		return Utility.Convert(data.bestScoreENDLESS, data.salts[(int)Consts.SALT.SCORE1]);
	}

	// タイムアタック記録ロード
	public long LoadScoreCHALLENGE()
	{
		return Utility.Convert(data.bestScoreCHALLENGE, data.salts[(int)Consts.SALT.SCORE2]);
	}

	// ENDLESS深度記録ロード
	public int LoadDepthENDLESS()
	{
		return Utility.Convert(data.bestDepthENDLESS, data.depthsalt);
	}

	// セレクトオートマータロード
	public int LoadAutomataType()
	{
		return data.automataType;
	}

	// オートマタの状態ロード
	public int LoadUnlockCharaList(int number)
	{
        // A null list is rebuilt in memory with the default open character 0, but it is not saved
        // here.
        if (data.unlockCharaList == null)
        {
            data.unlockCharaList = new List<UnlockChara>();
            data.unlockCharaList.Add(new UnlockChara(data.version, true));
        }

        for (int i = 0; i < data.unlockCharaList.Count; i++)
        {
            UnlockChara unlock = data.unlockCharaList[i];
            if (unlock.number == number)
            {
                return unlock.value;
            }
        }
		
		// Characters with no entry read as closed.
		return Define.AUTOMATA_UNLOCK_CLOSE;
	}

	// オートマタの状態ロード
	public int LoadUnclockCharaCount()
	{
        if (data.unlockCharaList == null)
        {
            data.unlockCharaList = new List<UnlockChara>();
            data.unlockCharaList.Add(new UnlockChara(data.version, true));
        }

		return data.unlockCharaList.Count;
	}

	// 記録ロード

	// ブロック消した総数
	public int LoadTotalCell()
	{
		return data.totalCell;
	}
	
	// 下降した総メートル
	public int LoadTotalDepthMeter()
	{
		return data.totalDepthMeter;
	}
	
	// 取った宝石の総数
	public int LoadTotalGemNum()
	{
		return data.totalGemNum;
	}
	
	// プレイした回数(WORK)
	public int LoadTotalWorkPlay()
	{
		return data.totalWorkPlay;
	}
	
	// プレイした回数(ENDLESS)
	public int LoadTotalEndlessPlay()
	{
		return data.totalEndlessPlay;
	}
	
	// バーストした回数
	public int LoadTotalBurst()
	{
		return data.totalBurst;
	}
	
	// 全部のゲームで取ったスコアの総和
	public long LoadTotalScore()
	{
		return data.totalScore;
	}
	// アイテム購入数
	public int LoadTotalEquipBuy()
	{
		return data.totalEquipBuy;
	}
	
	// 宝石交換数
	public int LoadTotalGemTrade()
	{
		return data.totalGemTrade;
	}
	
	// 宝石交換回数
	public int LoadTotalGemTradeCount()
	{
		return data.totalGemTradeCount;
	}
	
	// シェアフラグロード
	public int LoadCheckShare()
	{
		return data.checkShare;
	}

	// シェアフラグロード
	public bool IsCheckShare()
	{
		// Any value of 1 or more counts as set.
		return data.checkShare >= 1;
	}

	// リーダーボードフラグロード
	public bool IsCheckLeaderboard()
	{
		return data.checkLeaderboard >= 1;
	}

	// 評価促し
	public int LoadStoreReviewCount()
	{
        // The debug flag returns the review interval constants here and false for the review end,
        // whatever is stored.
        if (Define.DEBUG_FORCE_REVIEW)
            return Define.REVIEW_INTERVAL_WORK;

        return data.storeReviewCount ;
	}

	// 評価促し
	public int LoadStoreReviewCountEndless()
	{
        if (Define.DEBUG_FORCE_REVIEW)
            return Define.REVIEW_INTERVAL_ENDLESS;

        return data.storeReviewCountEndless;
	}

	// 評価促し
	public bool LoadStoreReviewEnd()
	{
        if (Define.DEBUG_FORCE_REVIEW)
            return false;

        return data.storeReviewEnd ;
	}

	// チュートリアルオーバー画面賞味済みフラグ
	public int LoadFirstGameOver()
	{
		return data.firstGameOver;
	}
	/// <summary>
	/// firstGameOver codes: 1 for IsFirstGameOver, 2 or 3 for IsTrialContinue, and 20 for
	/// IsInformationContinue. Any other value makes all three false.
	/// </summary>
	public bool IsFirstGameOver()
	{
		return data.firstGameOver == 1;
	}
    public bool IsTrialContinue()
    {
        return (data.firstGameOver == 2 || data.firstGameOver == 3);
    }

    public bool IsInformationContinue()
    {
        return (data.firstGameOver == 20);
    }

	//-------------------------------------------------------------------------
	// Private

	// 指定したキー名で保存
    private void Save<T>(string prefKey, T serializableObject)
	{
		// データを保存する際の 一位キー の取り決め
		SetEnvironmentVariables();

		// The static key set is assigned on every call, so each save runs with HASH.
		EncryptedPlayerPrefs.keys = HASH;
        MemoryStream memStream = new MemoryStream();
        BinaryFormatter binForm = new BinaryFormatter();
        // Serializes the whole struct, nested lists and the receipt queue included. The bytes
        // become Base64 so they fit in a string preference.
        binForm.Serialize(memStream, serializableObject);
		EncryptedPlayerPrefs.SetString(prefKey, Convert.ToBase64String(memStream.ToArray()));
        // PlayerPrefs.Save writes the preferences to disk now rather than at application exit.
        PlayerPrefs.Save();
	}

    // 指定したキー名からロード
    private T Load<T>(string prefKey)
	{
		// データを暗号化して保存する際の暗号キーの取り決め
		SetEnvironmentVariables();

		EncryptedPlayerPrefs.keys = HASH;

		// A missing key yields default(T), whose version field is 0, which MasterLoad treats as no
		// save.
		if( !EncryptedPlayerPrefs.HasKey(prefKey) )
			return default(T);

        BinaryFormatter binForm = new BinaryFormatter();
        string tmp = EncryptedPlayerPrefs.GetString(prefKey);

        if (tmp.Length <= 0)
            return default(T);

        // Convert.FromBase64String throws FormatException on a string that is not valid Base64,
        // and neither that nor a failure in Deserialize is caught here.
        MemoryStream memStream = new MemoryStream(Convert.FromBase64String(tmp));

        if (memStream == null)
            return default(T);

        return (T)binForm.Deserialize(memStream);
	}

    // 不正なリストが含まれていないかを確認
    private void CheckMissionLists()
    {
        // Repairs a null list and saves at once, so reads such as LoadMissionSize can write to
        // storage.
        if (data.missionLists == null)
        {
            data.missionLists = new List<MissionSaveData>();
            MasterSave();
        }
    }

    private void SetEnvironmentVariables()
    {
    }
}

/*
 * Runs a paged tutorial overlay. Init reads the "CSV/tutorial" rows into one TutorialData array
 * per id. SetExplain and Next then pick a stage and page, restore sprite scales and flag the final
 * page. ShowSprite turns every sprite off and switches on only the highlights, finger hints and
 * announcement that this stage and page call for. Other game code polls the state through touch,
 * CanTouchArea, IsCheck and IsWait, and through read-once flags that clear themselves when they
 * report true. Init has to run before SetExplain, Next or touch, because they all index the
 * tutorials array.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class Tutorial : MonoBehaviour {
    /// <summary>
    /// Layout targets passed to Change and GetChangeOffsetY; EMPTY sits at -99, below the
    /// zero-based values.
    /// </summary>
    public enum TutorialUI
    {
        EMPTY = -99,
        FUKIDASHI = 0,  // 吹き出し
        TAPPLEASE,  // タップしてね
        INSTRUCTOR, // 三日月先生
    }

    /// <summary>
    /// Values are used directly as indices into anims by ResetAnim(TutorialAnim), so their order
    /// must match that array.
    /// </summary>
    public enum TutorialAnim
    {
        EMPTY = -99,
        DROPANIM1 = 0,
        DROPANIM2,
        FINGER_L,
        FINGER_R,
    }

    /// <summary>
    /// Each value is used directly as an index into sprites by SetSpriteActive, so the order here
    /// must match the sprites array order. A value at or past sprites.Length is skipped rather than
    /// shown.
    /// </summary>
    public enum TutorialSprite
    {
        EMPTY = -99,
        AREA_LEFT = 0,
        AREA_RIGHT,
        FINGER_L,
        FINGER_R,
        BURST_GAUGE,
        MISSION_GAUGE,
        BATTERY_GAUGE,
        ROCK_CHECK,
        ROCK_CHECK2,
        HARD_GAUGE,
        STATUS_POWER,       // ステータスのパワー
        STATUS_BATTERY,     // ステータスのバッテリー
        STATUS_ALCHEMY,     // ステータスのアルケミー
        STATUS_EQUIP,       // ステータスのそうび
        SHOP_POWER,         // ショップのパワー
        SHOP_BATTERY,       // ショップのバッテリー
        SHOP_ALCHEMY,       // ショップのアルケミー
        TAB_EQUIP,          // タブのそうび
        TAB_GEMTRADE,       // タブのジェムトレード
        TAB_PURCHASE,       // タブのお買い物
        GEMAREA,
        STATUSAREA,         // ステータスエリア
        STAGE_BUTTON,
        STAGE_FINGER,
        PLAY_BUTTON,
        PLAY_FINGER,
        SELECT_BUTTON,
        SELECT_FINGER,
        LVUP_BUTTON,        // レベルアップボタン
        LVDOWN_BUTTON,      // ダウン
        SHOP_BUTTON,        // ショップ
        CHANGE_BUTTON,      // 変更
        LEADERBOARD,
        LEADERBOARD_FINGER,
        ONETIMEITEM_ALL,
        ONETIMEITEM_1ST,
        BG,
        CLIPPING_STAGE,
        CLIPPING_SELECT,
        CLIPPING_PLAY,
        CLIPPING_LEADERBOARD,
        CHARACHANGE_SCROLL,
        CHARACHANGE_UNLOCK,
        CHARACHANGE_STATUS,
        SHOP_FINGER,
        TAP_PLAY_B,
        MAX,
    }

	public Announce announce;
	public UILabel            explain;

    public UISprite[] tutorialUIs;

    /// <summary>
    /// Active while a page is shown. Pages that open a touch target switch it off, and so does the
    /// final page, so that taps can reach what lies beneath it.
    /// </summary>
    public GameObject         collider;

    /// <summary>
    /// Indexed by TutorialSprite values; CloseSprite and ResetScale walk every entry.
    /// </summary>
    public GameObject[] sprites;
    /// <summary>
    /// Indexed by TutorialAnim values; ResetAnim() walks every entry.
    /// </summary>
    public SpriteAnim[] anims;

    // チュートリアル状態
    private int stage;
    /// <summary>
    /// Index into each id's row array. The matching rows are those whose stage field equals stage +
    /// 1.
    /// </summary>
    private int page;
    /// <summary>
    /// One array per CSV id, holding that id's rows in file order. SetExplain and touch search
    /// every array for a row at the current page.
    /// </summary>
    private TutorialData[][] tutorials;
    /// <summary>
    /// Number of distinct ids counted by Init; SetExplain and touch scan ids 0 to max - 1.
    /// </summary>
    private int max;

    /// <summary>
    /// Cleared on every page change. Pages that open a touch target set it, and so does the final
    /// page. It is read through IsCheck.
    /// </summary>
    private bool isCheck;
    /// <summary>
    /// Set by SetExplain on a matching id's last row, read by ShowSprite in the same call, and
    /// cleared by CheckFinish.
    /// </summary>
    private bool isFinish;
    private bool stopBattery;
    /// <summary>
    /// Read-once flag: CloseBattery reports it and clears it in one call.
    /// </summary>
    private bool closeBattery;
    /// <summary>
    /// While true, Next ignores calls and Update counts delayTime toward the 2-second limit.
    /// </summary>
    private bool useBattery;
    private float delayTime;
    /// <summary>
    /// Read-once flag reported and cleared by SetBurst.
    /// </summary>
    private bool setBurst;
    /// <summary>
    /// Set by SetFingers after it resets the finger animations. It makes the one-argument ResetAnim
    /// reset all anims once, and that call then clears it.
    /// </summary>
    private bool isReset;
    /// <summary>
    /// Reset to -1 on every page change and by CheckFinish. Touch pages store a code here that
    /// callers read through CanTouchArea: SetRightFinger uses 0, SetLeftFinger uses 1, and some
    /// pages use their own values.
    /// </summary>
    private int canTouchArea = -1;
    private readonly string[] FUKIDASHI_NAMES = new[]
    {
        "tutorialFUKIDASHI-00", 
        "tutorialFUKIDASHI-01", 
        "tutorialFUKIDASHI-00", 
        "tutorialFUKIDASHI-00", 
    };

    /// <summary>
    /// Seconds elapsed in the short wait that starts on pages after 0.
    /// </summary>
    private float waitTime;
    /// <summary>
    /// True during that wait; IsWait reports it.
    /// </summary>
    private bool setWait;

	/// <summary>
	/// Hides every sprite so nothing is shown before the first SetExplain.
	/// </summary>
	public void Start()
    {
        delayTime = 0.0f;
        CloseSprite();
	}
	
	// Called once per frame
	public void Update () {
        // Battery timer: once 2.0 s have gathered (for example 120 frames at 60 fps), stopBattery
        // fires once and useBattery drops, so Next works again.
        if (useBattery)
        {
            delayTime += Time.deltaTime;
            if (delayTime >= 2.0f)
            {
                stopBattery = true;
                useBattery = false;
                delayTime = 0.0f;
            }
        }

        // The page wait lasts 0.3 s, which is about 18 frames at 60 fps, before IsWait goes false
        // again.
        if (setWait)
        {
            waitTime += Time.deltaTime;
            if (waitTime >= 0.3f)
            {
                setWait = false;
                waitTime = 0.0f;
            }
        }
	}

    /// <summary>CSVを読み込んでデータ作成</summary>
    public void Init()
    {
        // 一時的にCSVからデータ読み込み
        using (CSVLoader tutorialCSV = new CSVLoader("CSV/tutorial"))
        {
            // Each dictionary is one CSV row keyed by column name; the "id" column groups rows.
            List<Dictionary<string, object>> datas = tutorialCSV.convert();

            // ステージ単位数と全データ数計算用
            int maxStageNum = 0;
            // Row count per id. A new count is appended when an id reaches the end of the list, so
            // ids must first appear as 0, 1, 2, … with no gaps. For example, ids 0,0,1,1,1 give
            // [2,3].
            List<int> rowCountList = new List<int>();
            // Receives the raw "id" cell of each row.
            object idStr = default(string);
            foreach (Dictionary<string, object> data in datas)
            {
                // ステージ計算
                data.TryGetValue("id", out idStr);
                // Convert.ToInt32 turns a null cell into 0 and throws on text that is not a
                // number.
                int id = System.Convert.ToInt32(idStr);
                // Tracks the largest id + 1; for ids 0 and 1 this ends at 2.
                if(maxStageNum < id + 1)
                {
                    maxStageNum = id + 1;
                }

                // リスト情報計算
                if(rowCountList.Count <= id)
                {
                    rowCountList.Add(1);
                }
                else
                {
                    // Counts one more row for an id already listed, whether or not it is the
                    // latest one.
                    rowCountList[id]++;
                }
            }

            // ステージデータ初期化
            max = rowCountList.Count;
            // Outer size comes from the largest id. The loop below reads rowCountList[i] for each
            // slot, so rowCountList must hold maxStageNum entries.
            tutorials = new TutorialData[maxStageNum][];
            for(int i = 0; i < maxStageNum; ++i)
            {
                tutorials[i] = new TutorialData[rowCountList[i]];
            }

            // 生成
            int oldStage = -99;
            // Position within the current id's array; it moves by one for each row.
            int rowIndex = 0;
            // The second pass fills the slots in file order. Rows with the same id must be
            // consecutive. When the id changes, rowIndex drops back to 0, so a later run of an
            // id seen before would write over that id's first slots.
            foreach (Dictionary<string, object> data in datas)
            {
                // ステージ情報が前と違うなら
                object d = -99;
                // Reads the row's id again so rows can be routed to their id's array.
                data.TryGetValue("id", out d);
                int newStage = System.Convert.ToInt32(d); 
                // A change of id starts filling that id's array from slot 0.
                if (oldStage != newStage)
                {
                    oldStage = newStage;
                    rowIndex = 0;
                }

                // データ設定
                tutorials[oldStage][rowIndex] = new TutorialData(data);
                // Rows beyond the counted length of an id would run past its array.
                rowIndex++;
            }
            // end
        }
    }

    /// <summary>
    /// True for 0.3 s after any page numbered above 0 is shown.
    /// </summary>
    public bool IsWait()
    {
        return setWait;
    }

    /// <summary>
    /// Steps forward one page within the current stage and redraws, unless the battery timer is
    /// running.
    /// </summary>
    public void Next()
    {
        if(useBattery)
        {
            return ;
        }

        page++;
        SetExplain(stage, page);
    }

	/// <summary>
	/// Stores stage and page, checks whether this page is the last row of a matching id, and then
	/// rebuilds the display. The check has to come before ShowSprite, because ShowSprite's
	/// final-page block reads isFinish.
	/// </summary>
	public void SetExplain(int stage, int page)
	{
        // Restores every sprite's scale and tween before any sprite is shown again.
        ResetScale();

        // 変数設定
        this.stage = stage;
        this.page = page;

        // 説明文初期化
        explain.text = "test";

        // For example, an id with 4 rows whose stage field is 1 marks SetExplain(0, 3) as
        // finished, because 3 == 4 - 1.
        for (int i = 0; i < max; i++)
        {
            if (tutorials[i].Length > page)
            {
                if (tutorials[i][page].stage == stage + 1)
                {
                    if (tutorials[i].Length - 1 == page)
                    {
                        Debug.Log("FINISH!!!");
                        isFinish = true;
                    }
                }
            }
        }

        // 個別表示設定
        ShowSprite();
	}

    /// <summary>
    /// Current page number, read-only for callers.
    /// </summary>
    public int currentpage
    {
        get
        {
            return page;
        }
    }

    /// <summary>
    /// Returns the touch field of the first row, in id order, that sits at the current page and
    /// matches stage + 1.
    /// </summary>
    public int touch()
    {
        for (int i = 0; i < max; i++)
        {
            if (tutorials[i].Length > page)
            {
                if (tutorials[i][page].stage == stage + 1)
                {
                    return tutorials[i][page].touch;
                }
            }
        }

        // Returned when no id has a matching row at this page.
        return (int)Consts.TutorialTouchPoint.NONE;
    }

    /// <summary>
    /// Reports the input flag set by the last ShowSprite.
    /// </summary>
    public bool IsCheck()
    {
        return isCheck;
    }

    /// <summary>
    /// Reports whether the battery timer is still running.
    /// </summary>
    public bool UseBattery()
    {
        return useBattery;
    }

    /// <summary>
    /// Read-once: returns true a single time after Update's 2-second timer ends, then false until
    /// the timer ends again.
    /// </summary>
    public bool StopBattery()
    {
        if (stopBattery)
        {
            stopBattery = false;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Read-once flag check; the flag is cleared as it is reported.
    /// </summary>
    public bool CloseBattery()
    {
        if (closeBattery)
        {
            closeBattery = false;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Read-once flag check; a true result is returned only once.
    /// </summary>
    public bool SetBurst()
    {
        if (setBurst)
        {
            setBurst = false;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Reports isFinish without clearing it, unlike CheckFinish.
    /// </summary>
    public bool finished
    {
        get
        {
            return isFinish;
        }
    }

    /// <summary>
    /// Consumes the finish flag. On the first call after a final page it hides the announcement,
    /// clears the touch target and returns true. Later calls return false.
    /// </summary>
    public bool CheckFinish()
    {
        if (isFinish)
        {
            HideAnnounce();
            canTouchArea = -1;
            isFinish = false;
            return true;
        }

        return false;
    }

    public int CanTouchArea()
    {
        return canTouchArea;
    }

    /// <summary>
    /// Activates the announce object and runs its Show coroutine on this component. As with any
    /// Unity coroutine, it stops if this object is disabled.
    /// </summary>
    public void ShowAnnounce(Consts.AnnounceType type, int movetype)
    {
		announce.active = true;
		StartCoroutine(announce.Show(type, movetype));
    }

    /// <summary>
    /// Same as the two-argument form with move type 0.
    /// </summary>
    public void ShowAnnounce(Consts.AnnounceType type)
    {
        ShowAnnounce(type, 0);
    }

    public void HideAnnounce()
    {
        Debug.Log("HideAnnounce");
    	// The hide animation also runs as a coroutine owned by this component.
    	StartCoroutine(announce.Hide());
    }

    /// <summary>表示したいスプライト類を表示する</summary>
    private void ShowSprite()
    {
        // Each page starts from the same blank state: no touch target, input flag off, all sprites
        // off and the blocking collider on. The stage handler below then overrides only what its
        // page needs.
        canTouchArea = -1;  // 入力態勢解除
        isCheck = false;    // 入力してはいけない状態に設定

        CloseSprite();      // スプライトを一旦、全て閉じておく
        ChangeFukidashi(0);     // ふきだしスプライト位置初期化

        ChangeTapPlease(0);     // タップしてねスプライト位置初期化
        ChangeInstructor(0);    // 三日月先生位置初期化
        collider.SetActive(true);
        // Labels are compared with stage + 1, so callers pass one less than the label. For
        // example, SetExplain(12, p) reaches the 13 case, and a stage of -90001 reaches -90000.
        switch (stage + 1)
        {
            case 1:
                ShowSpriteSTAGE1(); 
                break;

            case 2:
                ShowSpriteSTAGE2(); 
                break;

            case -90000:
                ShowSpriteFIRSTPLAY();
                break;

            case -10000:
                ShowSpriteSHOP();
                break;

            case -20000:
                ShowSpriteENDLESS();
                break;

            case -25000:
                ShowSpriteMODECHANGE();
                break;

            case -30000:
                ShowSpriteONETIME();
                break;

            case -40000:
                ShowSpriteCHARACHANGE();
                break;

            case 7:
                ShowSpriteSTAGE7(); 
                break;

            case 13:
                ShowSpriteSTAGE13();
                break;

            case 25:
                ShowSpriteSTAGE25();
                break;

            case 37:
                ShowSpriteSTAGE37();
                break;

            case 49:
                ShowSpriteSTAGE49();
                break;

            case 61:
                ShowSpriteSTAGE61();
                break;

            case 85:
                ShowSpriteSTAGE85();
                break;

            case 97:
                ShowSpriteSTAGE97();
                break;

            case 121:
                ShowSpriteSTAGE121();
                break;

            case 133:
                ShowSpriteSTAGE133();
                break;

            // A stage without its own handler keeps the blank state set above.
            default:
                break;
        }

        // テンプレートの場合はActiveをfalseに
        if(isFinish)
        {
            ResetAnim();            // アニメーションをリセットする
            isCheck = true;         // この画面ではタップは無効(次ボタンのみ有効)になるようにする
            collider.SetActive(false);  // どこも触れない用、黒背景を無効に
        }

        // Starts the 0.3 s wait on every page except 0; an active wait is not restarted.
        if (page > 0 && !setWait)
        {
            setWait = true;
        }
    }

    /// <summary>初回プレイ限定</summary>
    private void ShowSpriteFIRSTPLAY()
    {
        Debug.Log("ShowSpriteFIRSTPLAY-" + page);

        switch (page)
        {
            // ようこそチュートリアルへ
            case 1:
                ShowAnnounce(Consts.AnnounceType.FIRST_1, 1);
                break;

            // こうしてタップするか、スワイプしてね
            case 2:
                ShowAnnounce(Consts.AnnounceType.FIRST_2, 1);
                break;

            // # ゆとり文
            case 3:
                ShowAnnounce(Consts.AnnounceType.FIRST_3, 1);
                break;

            // STAGEボタンを押してください
            case 4:
                ShowAnnounce(Consts.AnnounceType.FIRST_4, 1);
                SetSpriteActive(TutorialSprite.STAGE_BUTTON);
                SetSpriteActive(TutorialSprite.STAGE_FINGER);
                collider.SetActive(false);
                isCheck = true;
                // Touch code for the STAGE button page; ENDLESS page 5 uses the same value with
                // the same button.
                canTouchArea = 5555;
                break;

            // ステージボタンセレクトを選択してください
            case 5:
                ShowAnnounce(Consts.AnnounceType.FIRST_5, 4);
                SetSpriteActive(TutorialSprite.SELECT_BUTTON);
                SetSpriteActive(TutorialSprite.SELECT_FINGER);
                collider.SetActive(false);
                isCheck = true;
                canTouchArea = 1111;
                break;

            // PLAYボタンを押してください
            case 6:
                ShowAnnounce(Consts.AnnounceType.FIRST_6, 4);
                SetSpriteActive(TutorialSprite.PLAY_BUTTON);
                SetSpriteActive(TutorialSprite.PLAY_FINGER);
                collider.SetActive(false);
                isCheck = true;
                // Same code and sprites as ENDLESS page 10.
                canTouchArea = 3333;
                break;

            // 最後は吹き出しで終了
            case 7:
                break;

            default:
                break;
        }
    }   

    /// <summary>ショップ場面</summary>
    private void ShowSpriteSHOP()
    {
        switch (page)
        {
            case 1:
                ShowAnnounce(Consts.AnnounceType.SHOP_1);
                break;

            case 2:
                ShowAnnounce(Consts.AnnounceType.SHOP_2);
                SetSpriteActive(TutorialSprite.GEMAREA);
                SetSpriteActive(TutorialSprite.STATUSAREA);
                break;

            case 3:
                ShowAnnounce(Consts.AnnounceType.SHOP_3);
                SetSpriteActive(TutorialSprite.STATUSAREA);
                SetSpriteActive(TutorialSprite.SHOP_POWER);
                SetSpriteActive(TutorialSprite.SHOP_BATTERY);
                SetSpriteActive(TutorialSprite.SHOP_ALCHEMY);
                break;

            case 4:
                ShowAnnounce(Consts.AnnounceType.SHOP_4);
                SetSpriteActive(TutorialSprite.STATUS_EQUIP);
                SetSpriteActive(TutorialSprite.TAB_EQUIP);
                break;

            case 5:
                ShowAnnounce(Consts.AnnounceType.SHOP_5);
                SetSpriteActive(TutorialSprite.GEMAREA);
                SetSpriteActive(TutorialSprite.TAB_GEMTRADE);
                break;

            case 6:
                ShowAnnounce(Consts.AnnounceType.SHOP_6);
                break;

            case 7:
                ShowAnnounce(Consts.AnnounceType.SHOP_7);
                SetSpriteActive(TutorialSprite.SHOP_FINGER);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Pages 1-5 use move type 1 and pages 6-10 use move type 4. Only pages 5 and 10 open a touch
    /// target, and they reuse the STAGE and PLAY codes from the first-play tutorial.
    /// </summary>
    private void ShowSpriteENDLESS()
    {
        switch (page)
        {
            case 1:
                ShowAnnounce(Consts.AnnounceType.ENDLESS_1, 1);
                break;

            case 2:
                ShowAnnounce(Consts.AnnounceType.ENDLESS_2, 1);
                break;

            case 3:
                ShowAnnounce(Consts.AnnounceType.ENDLESS_3, 1);
                break;

            case 4:
                ShowAnnounce(Consts.AnnounceType.ENDLESS_4, 1);
                break;

            case 5:
                ShowAnnounce(Consts.AnnounceType.ENDLESS_5, 1);
                SetSpriteActive(TutorialSprite.STAGE_BUTTON);
                SetSpriteActive(TutorialSprite.STAGE_FINGER);
                collider.SetActive(false);
                isCheck = true;
                canTouchArea = 5555;
                break;

            case 6:
                ShowAnnounce(Consts.AnnounceType.ENDLESS_6, 4);
                break;

            case 7:
                ShowAnnounce(Consts.AnnounceType.ENDLESS_7, 4);
                break;

            case 8:
                ShowAnnounce(Consts.AnnounceType.ENDLESS_8, 4);
                break;

            case 9:
                ShowAnnounce(Consts.AnnounceType.ENDLESS_9, 4);
                SetSpriteActive(TutorialSprite.LEADERBOARD);
                SetSpriteActive(TutorialSprite.LEADERBOARD_FINGER);
                // The leaderboard is highlighted but the collider stays on, so this page takes no
                // touch there.
                break;

            case 10:
                ShowAnnounce(Consts.AnnounceType.ENDLESS_10, 4);
                SetSpriteActive(TutorialSprite.PLAY_BUTTON);
                SetSpriteActive(TutorialSprite.PLAY_FINGER);
                collider.SetActive(false);
                isCheck = true;
                canTouchArea = 3333;
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Three announcement pages, each highlighting one area or button, with no touch target.
    /// </summary>
    private void ShowSpriteMODECHANGE()
    {
        switch (page)
        {
            case 1:
                ShowAnnounce(Consts.AnnounceType.MODECHANGE_1, 1);
                SetSpriteActive(TutorialSprite.GEMAREA);
                break;

            case 2:
                ShowAnnounce(Consts.AnnounceType.MODECHANGE_2, 1);
                SetSpriteActive(TutorialSprite.SHOP_BUTTON);
                break;

            case 3:
                ShowAnnounce(Consts.AnnounceType.MODECHANGE_3, 2);
                SetSpriteActive(TutorialSprite.CHANGE_BUTTON);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Every page uses move type 3; pages 2 and 5 add an item highlight.
    /// </summary>
    private void ShowSpriteONETIME()
    {
        switch (page)
        {
            case 1:
                ShowAnnounce(Consts.AnnounceType.ONETIMEITEM_1, 3);
                break;

            case 2:
                ShowAnnounce(Consts.AnnounceType.ONETIMEITEM_2, 3);
                SetSpriteActive(TutorialSprite.ONETIMEITEM_ALL);
                break;

            case 3:
                ShowAnnounce(Consts.AnnounceType.ONETIMEITEM_3, 3);
                break;

            case 4:
                ShowAnnounce(Consts.AnnounceType.ONETIMEITEM_4, 3);
                break;

            case 5:
                ShowAnnounce(Consts.AnnounceType.ONETIMEITEM_5, 3);
                SetSpriteActive(TutorialSprite.ONETIMEITEM_1ST);
                break;

            case 6:
                ShowAnnounce(Consts.AnnounceType.ONETIMEITEM_6, 3);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Pages 1-2 use move type 5 and pages 3-4 use move type 1; no page opens a touch target.
    /// </summary>
    private void ShowSpriteCHARACHANGE()
    {
        switch (page)
        {
            case 1:
                ShowAnnounce(Consts.AnnounceType.CHARACHANGE_1, 5);
                break;

            case 2:
                ShowAnnounce(Consts.AnnounceType.CHARACHANGE_2, 5);
                SetSpriteActive(TutorialSprite.CHARACHANGE_SCROLL);
                SetSpriteActive(TutorialSprite.CHARACHANGE_UNLOCK);
                break;

            case 3:
                ShowAnnounce(Consts.AnnounceType.CHARACHANGE_3, 1);
                SetSpriteActive(TutorialSprite.CHARACHANGE_STATUS);
                break;

            case 4:
                ShowAnnounce(Consts.AnnounceType.CHARACHANGE_4, 1);
                break;

            default:
                break;
        }
    }

    /// <summary> ステージ1限定表示 </summary>
    private void ShowSpriteSTAGE1()
    {
        Debug.Log("ShowSpriteSTAGE1-" + page);

        switch (page)
        {
            // 1-1
            case 1:
                KPI.Tutorial(Consts.TutorialMode.WORK, 0);
                ShowAnnounce(Consts.AnnounceType.LEVEL1_1);
                SetRightFinger();
                break;

            // 1-2
            case 2:
                ShowAnnounce(Consts.AnnounceType.LEVEL1_2);
                SetLeftFinger();
                break;

            // 1-3
            case 3:
                ShowAnnounce(Consts.AnnounceType.LEVEL1_3);
                SetSpriteActive(TutorialSprite.MISSION_GAUGE);
                break;

            // 1-4
            case 4:
                KPI.Tutorial(Consts.TutorialMode.WORK, 1);
                LastAnnounce();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Three battery-gauge pages followed by the template page.
    /// </summary>
    private void ShowSpriteSTAGE2()
    {
        switch (page)
        {
            // 2-1
            case 1:
                ShowAnnounce(Consts.AnnounceType.LEVEL2_1);
                SetSpriteActive(TutorialSprite.BATTERY_GAUGE);
                break;

            // 2-2
            case 2:
                ShowAnnounce(Consts.AnnounceType.LEVEL2_2);
                SetSpriteActive(TutorialSprite.BATTERY_GAUGE);
                break;

            // 2-3
            case 3:
                ShowAnnounce(Consts.AnnounceType.LEVEL2_3);
                SetSpriteActive(TutorialSprite.BATTERY_GAUGE);
                break;

            // 2-4
            case 4:
                LastAnnounce();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Like the other numbered stages, every page before the last highlights a gauge or check
    /// sprite, and the last case calls LastAnnounce.
    /// </summary>
    private void ShowSpriteSTAGE7()
    {
        switch (page)
        {
            // 7-1
            case 1:
                ShowAnnounce(Consts.AnnounceType.LEVEL7_1);
                SetSpriteActive(TutorialSprite.ROCK_CHECK);
                break;

            // 7-2
            case 2:
                ShowAnnounce(Consts.AnnounceType.LEVEL7_2);
                SetSpriteActive(TutorialSprite.ROCK_CHECK);
                break;

            // テンプレ
            case 3:
                LastAnnounce();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Four rock-check pages followed by the template page.
    /// </summary>
    private void ShowSpriteSTAGE13()
    {
        switch (page)
        {
            // 13-1
            case 1:
                ShowAnnounce(Consts.AnnounceType.LEVEL13_1);
                SetSpriteActive(TutorialSprite.ROCK_CHECK);
                break;

            // 13-2
            case 2:
                ShowAnnounce(Consts.AnnounceType.LEVEL13_2);
                SetSpriteActive(TutorialSprite.ROCK_CHECK);
                break;

            // 13-3
            case 3:
                ShowAnnounce(Consts.AnnounceType.LEVEL13_3);
                SetSpriteActive(TutorialSprite.ROCK_CHECK);
                break;

            // 13-4
            case 4:
                ShowAnnounce(Consts.AnnounceType.LEVEL13_4);
                SetSpriteActive(TutorialSprite.ROCK_CHECK);
                break;

            // テンプレ
            case 5:
                LastAnnounce();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Page 1 only announces, page 2 highlights the rock check, pages 3-8 highlight the burst
    /// gauge, and pages 4-5 also wait for a right-side touch.
    /// </summary>
    private void ShowSpriteSTAGE25()
    {
        switch (page)
        {
            // 25-1
            case 1:
                ShowAnnounce(Consts.AnnounceType.LEVEL25_1);
                break;

            // 25-2
            case 2:
                ShowAnnounce(Consts.AnnounceType.LEVEL25_2);
                SetSpriteActive(TutorialSprite.ROCK_CHECK);
                break;

            // 25-3
            case 3:
                ShowAnnounce(Consts.AnnounceType.LEVEL25_3);
                SetSpriteActive(TutorialSprite.BURST_GAUGE);
                break;

            // 25-4
            case 4:
                ShowAnnounce(Consts.AnnounceType.LEVEL25_4);
                SetSpriteActive(TutorialSprite.BURST_GAUGE);
                SetRightFinger();
                break;

            // 25-5
            case 5:
                ShowAnnounce(Consts.AnnounceType.LEVEL25_5);
                SetSpriteActive(TutorialSprite.BURST_GAUGE);
                SetRightFinger();
                break;

            // 25-6
            case 6:
                ShowAnnounce(Consts.AnnounceType.LEVEL25_6);
                SetSpriteActive(TutorialSprite.BURST_GAUGE);
                break;

            // 25-7
            case 7:
                ShowAnnounce(Consts.AnnounceType.LEVEL25_7);
                SetSpriteActive(TutorialSprite.BURST_GAUGE);
                break;

            // 25-8
            case 8:
                ShowAnnounce(Consts.AnnounceType.LEVEL25_8);
                SetSpriteActive(TutorialSprite.BURST_GAUGE);
                break;

            // テンプレ
            case 9:
                LastAnnounce();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Three rock-check pages followed by the template page.
    /// </summary>
    private void ShowSpriteSTAGE37()
    {
        switch (page)
        {
            // 37-1
            case 1:
                ShowAnnounce(Consts.AnnounceType.LEVEL37_1);
                SetSpriteActive(TutorialSprite.ROCK_CHECK);
                break;

            // 37-2
            case 2:
                ShowAnnounce(Consts.AnnounceType.LEVEL37_2);
                SetSpriteActive(TutorialSprite.ROCK_CHECK);
                break;

            // 37-3
            case 3:
                ShowAnnounce(Consts.AnnounceType.LEVEL37_3);
                SetSpriteActive(TutorialSprite.ROCK_CHECK);
                break;

            // テンプレ
            case 4:
                LastAnnounce();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Two rock-check pages followed by the template page.
    /// </summary>
    private void ShowSpriteSTAGE49()
    {
        switch (page)
        {
            // 49-1
            case 1:
                ShowAnnounce(Consts.AnnounceType.LEVEL49_1);
                SetSpriteActive(TutorialSprite.ROCK_CHECK);
                break;

            // 49-2
            case 2:
                ShowAnnounce(Consts.AnnounceType.LEVEL49_2);
                SetSpriteActive(TutorialSprite.ROCK_CHECK);
                break;

            // テンプレ
            case 3:
                LastAnnounce();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Two rock-check pages followed by the template page.
    /// </summary>
    private void ShowSpriteSTAGE61()
    {
        switch (page)
        {
            // 61-1
            case 1:
                ShowAnnounce(Consts.AnnounceType.LEVEL61_1);
                SetSpriteActive(TutorialSprite.ROCK_CHECK);
                break;

            // 61-2
            case 2:
                ShowAnnounce(Consts.AnnounceType.LEVEL61_2);
                SetSpriteActive(TutorialSprite.ROCK_CHECK);
                break;

            // テンプレ
            case 3:
                LastAnnounce();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Two rock-check pages followed by the template page.
    /// </summary>
    private void ShowSpriteSTAGE85()
    {
        switch (page)
        {
            // 85-1
            case 1:
                ShowAnnounce(Consts.AnnounceType.LEVEL85_1);
                SetSpriteActive(TutorialSprite.ROCK_CHECK);
                break;

            // 85-2
            case 2:
                ShowAnnounce(Consts.AnnounceType.LEVEL85_2);
                SetSpriteActive(TutorialSprite.ROCK_CHECK);
                break;

            // テンプレ
            case 3:
                LastAnnounce();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Pages 3-4 wait for a right-side touch, page 5 for a left-side touch, page 6 shows the second
    /// rock-check sprite, and page 8 is the template.
    /// </summary>
    private void ShowSpriteSTAGE97()
    {
        switch (page)
        {
            // 97-1
            case 1:
                ShowAnnounce(Consts.AnnounceType.LEVEL97_1);
                SetSpriteActive(TutorialSprite.ROCK_CHECK);
                break;

            // 97-2
            case 2:
                ShowAnnounce(Consts.AnnounceType.LEVEL97_2);
                SetSpriteActive(TutorialSprite.ROCK_CHECK);
                break;

            // 97-3
            case 3:
                ShowAnnounce(Consts.AnnounceType.LEVEL97_3);
                SetRightFinger();
                break;

            // 97-4
            case 4:
                ShowAnnounce(Consts.AnnounceType.LEVEL97_4);
                SetRightFinger();
                break;

            // 97-5
            case 5:
                ShowAnnounce(Consts.AnnounceType.LEVEL97_5);
                SetLeftFinger();
                break;

            // 97-6
            case 6:
                ShowAnnounce(Consts.AnnounceType.LEVEL97_6);
                SetSpriteActive(TutorialSprite.ROCK_CHECK2);
                break;

            // 97-7
            case 7:
                ShowAnnounce(Consts.AnnounceType.LEVEL97_7);
                break;

            // テンプレ
            case 8:
                LastAnnounce();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Four rock-check pages followed by the template page.
    /// </summary>
    private void ShowSpriteSTAGE121()
    {
        switch (page)
        {
            // 121-1
            case 1:
                ShowAnnounce(Consts.AnnounceType.LEVEL121_1);
                SetSpriteActive(TutorialSprite.ROCK_CHECK);
                break;

            // 121-2
            case 2:
                ShowAnnounce(Consts.AnnounceType.LEVEL121_2);
                SetSpriteActive(TutorialSprite.ROCK_CHECK);
                break;

            // 121-3
            case 3:
                ShowAnnounce(Consts.AnnounceType.LEVEL121_3);
                SetSpriteActive(TutorialSprite.ROCK_CHECK);
                break;

            // 121-4
            case 4:
                ShowAnnounce(Consts.AnnounceType.LEVEL121_4);
                SetSpriteActive(TutorialSprite.ROCK_CHECK);
                break;

            // テンプレ
            case 5:
                LastAnnounce();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// The rock check is shown on each of the first three pages, paired first with the burst gauge
    /// and then with the battery gauge.
    /// </summary>
    private void ShowSpriteSTAGE133()
    {
        switch (page)
        {
            // 133-1
            case 1:
                ShowAnnounce(Consts.AnnounceType.LEVEL133_1);
                SetSpriteActive(TutorialSprite.ROCK_CHECK);
                SetSpriteActive(TutorialSprite.BURST_GAUGE);
                break;

            // 133-2
            case 2:
                ShowAnnounce(Consts.AnnounceType.LEVEL133_2);
                SetSpriteActive(TutorialSprite.ROCK_CHECK);
                SetSpriteActive(TutorialSprite.BATTERY_GAUGE);
                break;

            // 133-3
            case 3:
                ShowAnnounce(Consts.AnnounceType.LEVEL133_3);
                SetSpriteActive(TutorialSprite.ROCK_CHECK);
                break;

            // テンプレ
            case 4:
                LastAnnounce();
                break;

            default:
                break;
        }
    }

    /// <summary>指2本あるよ</summary>
    private void SetFingers()
    {
        // Only the first call restarts both finger animations. Setting isReset also lets the next
        // full ResetAnim run.
        if(!isReset)
        {
            isReset = true;
            ResetAnim(TutorialAnim.FINGER_L);
            ResetAnim(TutorialAnim.FINGER_R);
        }

        ChangeFukidashi(1);     // 説明吹き出し表示
        ChangeTapPlease(0);     // Tap please表示
        SetSpriteActive(TutorialSprite.FINGER_L);   // 指Lを表示
        SetSpriteActive(TutorialSprite.FINGER_R);   // 指Rを表示
    }

    /// <summary>手をスライドで動かす (X軸ドラッグを受け持つようにしてくだされ)</summary>
    private void LastAnnounce()
    {
        ShowAnnounce(Consts.AnnounceType.TEMPLATE);
        ResetAnim(TutorialAnim.FINGER_L);   // 指アニメーションを初期化
        ResetAnim(TutorialAnim.FINGER_R);   // 指アニメーションを初期化
        SetSpriteActive(TutorialSprite.FINGER_L);   // 指Lを表示
        SetSpriteActive(TutorialSprite.FINGER_R);   // 指Rを表示
    }

    /// <summary>カエルアンチョビ→指R表示</summary>
    private void SetRightFinger()
    {
        SetSpriteActive(TutorialSprite.AREA_RIGHT); // 指差し(右)を表示
        SetSpriteActive(TutorialSprite.FINGER_R);   // 指Rを表示
        collider.SetActive(false);
        isCheck = true;
        canTouchArea = 0;
    }

    /// <summary>蛇アンチョビ→指L表示</summary>
    private void SetLeftFinger()
    {
        SetSpriteActive(TutorialSprite.AREA_LEFT);  // 指差し(左)を表示
        SetSpriteActive(TutorialSprite.FINGER_L);   // 指Lを表示
        collider.SetActive(false);
        isCheck = true;
        canTouchArea = 1;
    }

    /// <summary>スプライトを全部閉じる</summary>
    private void CloseSprite()
    {
        for (int i = 0; i < sprites.Length; ++i)
        {
            sprites[i].gameObject.SetActive(false);
        }
    }

    /// <summary>UIを表示するかどうか</summary>
    private void SetActiveUIs(bool flg)
    {
        for(int i = 0; i < tutorialUIs.Length; ++i)
        {
            tutorialUIs[i].gameObject.SetActive(flg);
        }
        explain.gameObject.SetActive(flg);
    }

    /// <summary>スプライトを表示する</summary>
    private void SetSpriteActive(TutorialSprite ts, bool flg)
    {
        int index = (int)ts;
        if(sprites.Length > index)
        {
            sprites[index].gameObject.SetActive(flg);
        }
    }

    /// <summary>スプライトを表示する</summary>
    private void SetSpriteActive(TutorialSprite ts)
    {
        SetSpriteActive(ts, true);
    }

    /// <summary>
    /// Skips values past the anims array, in the same way as SetSpriteActive.
    /// </summary>
    private void ResetAnim(TutorialAnim ta)
    {
        if(anims.Length <= (int)ta)
        {
            return ;
        }
        anims[(int)ta].Reset();
    }

    /// <summary>アニメーション全部リセットする</summary>
    private void ResetAnim()
    {
        if (!isReset)
        {
            return;
        }
        isReset = false;
        for (int i = 0; i < anims.Length; ++i)
        {
            anims[i].Reset();
        }
    }

    /// <summary>スプライトの表示倍率を一定に戻す</summary>
    private void ResetScale()
    {
        for(int i = 0; i < sprites.Length; ++i)
        {
            sprites[i].transform.localScale = Vector3.one;

            TweenScale ts = sprites[i].GetComponent<TweenScale>();
            if (ts != null)
            {
                ts.ResetToBeginning();
            }
        }
    }

    private void Change(TutorialUI ui, int type)
	{
    }

    /// <summary> ふきだしポジ調整 </summary>
    private void ChangeFukidashi(int type)
    {
        Change(TutorialUI.FUKIDASHI, type);
    }

    /// <summary> タップしてね調整 </summary>
    private void ChangeTapPlease(int type)
    {
        Change(TutorialUI.TAPPLEASE, type);
    }

    /// <summary> インストラクター調整 </summary>
    private void ChangeInstructor(int type)
    {
        Change(TutorialUI.INSTRUCTOR, type);
    }

    /// <summary>
    /// Looks up a vertical offset from the element and layout type. Pairs that are not listed give
    /// 0: for example, FUKIDASHI type 1 gives -120, while INSTRUCTOR type 1 falls to default and
    /// gives 0.
    /// </summary>
    private int GetChangeOffsetY(TutorialUI ui, int type)
    {
        int offsety = 0;
        switch (ui)
        {
            case TutorialUI.FUKIDASHI:
                switch (type)
                {
                    case 0:
                        offsety = 80;
                        break;

                    case 1:
                        offsety = -120;
                        break;

                    case 2:
                        offsety = 0;
                        break;

                    case 3:
                        offsety = 480;
                        break;

                    default:
                        break;
                }
                break;

            case TutorialUI.TAPPLEASE:
                switch (type)
                {
                    case 0:
                        offsety = -28;
                        break;

                    case 1:
                        offsety = 168;
                        break;

                    case 2:
                        offsety = -96;
                        break;

                    case 3:
                        offsety = 380;
                        break;

                    default:
                        break;
                }
                break;

            case TutorialUI.INSTRUCTOR:
                switch (type)
                {
                    case 0:
                        offsety = -28;
                        break;

                    case 3:
                        offsety = 380;
                        break;

                    default:
                        break;
                }
                break;

            default:
                break;
        }

        return offsety;
    }
}

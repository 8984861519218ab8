/*
 * Runs the menus, dialogs and popups around a play session. It sets stage gate requirements and
 * explains locked gates. It grants the endless, version-up and gold-rate bonuses, announces
 * character unlocks and shares results. It also opens the leaderboards, paces banner and
 * interstitial ads, fills the score boards, and manages the popup stack, option pages and
 * equipment pulldowns. The periodic Update* methods return while CanShowDialog is false, so only
 * one of these dialogs opens at a time. Every bonus close handler credits gems with
 * storage.SaveGem, then calls MasterSave, then ResetTemp.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

///////////////////////////////////
// ゲームの制御関連のソース
///////////////////////////////////

public partial class GameManager : MonoBehaviour, IButtonConfig, IEventConfig {
    // ゲート必要数の更新
    void UpdateGateNum() {
        // Before the stage cells exist there is nothing to update, so the call is a no-op.
        if ( stagecellLists == null ) {
            return;
        }
        // Integer division gives the number of whole maps whose missions are recorded. For
        // example, 25 saved missions with STAGE_COUNT 10 gives 2, so gates 1 and 2 are marked as
        // reached.
        int cleared_maps = storage.LoadMissionSize() / Define.STAGE_COUNT;
        Debug.Log( "mission = " + cleared_maps );
        // Index 0 is skipped, so the first map never gets a gate. Gate i compares the stars earned
        // on map i-1 against gates[i].value.
        for ( int i = 1; i < stagecellLists.Length; i++ ) {
            // ステージ／ゲート数の設定
            int score_now = GetStarCount( i-1 );
            int gate_num = gates[i].value;
            bool reached = i <= cleared_maps;
            stagecellLists[i].SetGateNum( score_now, gate_num, reached );
        }
    }

    // ゲート未開放ダイアログの表示
    void ShowGateDialog( int id, int type ) {
        // Gate 0 does not exist, because UpdateGateNum also starts at 1, so non-positive ids show
        // nothing.
        if ( id <= 0 ) {
            return;
        }
        string text = string.Empty;
        int score_now = GetStarCount( id-1 );
        int gate_num = gates[id].value;
        // This is how many stars are still missing. For example, a gate needing 30 with 22 stars
        // earned on the previous map gives 8.
        int short_star = gate_num - score_now;
        int cleared_now = 0;
        int cleared_old = 0;
        // For gate 1 there is no earlier gate, so both stay 0 and type 1 falls through to the
        // not-cleared text. Otherwise the stars of map id-2 are compared against the requirement
        // of gate id-1.
        if ( id > 1 ) {
            cleared_now = GetStarCount( id-2 );
            cleared_old = gates[id-1].value;
        }
        switch ( type ) {
            case -1://ダイアログ表示（テスト用）
            {
                // The three blank lines separate the two localized sentences. The format arguments
                // are passed in the order id, missing stars, current stars, required stars.
                string numbertext = Utility.LocalizeText("GATE-SHORTAGE-1") + "\n\n\n"
                                  + Utility.LocalizeText("GATE-SHORTAGE-2");
                text = string.Format( numbertext, id,
                                  short_star, score_now,
                                  gate_num );
                break;
            }
            case  0:
            case  1:
            default:
            {
                // Types above 1 always get the "not yet" text. Type 1 gets it only when the
                // previous gate's requirement is still above the stars earned before it. Types 0,
                // 1 in other cases, and negatives other than -1 get the not-cleared text with the
                // gate id.
                if ( type > 1 || ( type == 1 && cleared_old > cleared_now ) ) {
                    text = Utility.LocalizeText("GATE-YET");
                } else {
                    text = string.Format( Utility.LocalizeText("GATE-NOTCLEAR"), id );
                }
                break;
            }
        }
        // Sound type 0 plays the paper-in sound and installs the paper-out sound as the close
        // handler.
        ShowCloseDialog( text, 0 );
    }

    /// <summary>
    /// Only sound types 0 and 1 play a sound and set OnCloseClicked. Any other value plays nothing
    /// and leaves whatever close handler the dialog already had.
    /// </summary>
    void ShowCloseDialog( string text, string title, int soundtype ) {
        messageDialog.SetType( MessageDialog.MessageDialogType.CLOSE_BUTTON, MessageDialog.MessageDialogColor.NORMAL );
        messageDialog.SetText( text, title );
        switch ( soundtype ) {
            case 0:
                manageSound.PlayPaperIN();
                messageDialog.OnCloseClicked = ClosePaperOUT;
                break;
            case 1:
                manageSound.PlayTough();
                messageDialog.OnCloseClicked = ClosePaperOUT;
                break;
        }
        messageDialog.Show( true );
    }

    /// <summary>
    /// Convenience overload for dialogs without a title.
    /// </summary>
    void ShowCloseDialog( string text, int soundtype ) {
        ShowCloseDialog( text, string.Empty, soundtype );
    }

    void ClosePaperOUT() {
        manageSound.PlayPaperOUT();
    }

    /// <summary>
    /// The returned handle lets HidePopupLoading cancel a delayed show before it fires.
    /// </summary>
    Coroutine ShowPopupLoading( float delay = 0.0f ) {
        return StartCoroutine ( CoShowPopupLoading( delay ) );
    }

    /// <summary>
    /// The showLoading flag makes repeated calls show the loading popup only once.
    /// </summary>
    IEnumerator CoShowPopupLoading( float delay = 0.0f ) {
        yield return new WaitForSeconds( delay );
        if ( !showLoading ) {
            showLoading = true;
            StartCoroutine( ShowPopup( Consts.PopupCategory.LOADING, true ) );
        }
    }

    Coroutine HidePopupLoading( Coroutine show_coroutine = null ) {
        return StartCoroutine ( CoHidePopupLoading( show_coroutine ) );
    }

    /// <summary>
    /// Waiting one frame first lets a show coroutine started in the same frame run before it is
    /// stopped. If the show was cancelled before its delay ran out, showLoading is still false and
    /// nothing is hidden.
    /// </summary>
    IEnumerator CoHidePopupLoading( Coroutine show_coroutine = null ) {
        yield return null;
        if ( show_coroutine != null ) {
            StopCoroutine( show_coroutine );
        }
        if ( showLoading ) {
            showLoading = false;
            StartCoroutine( ShowPopup( Consts.PopupCategory.LOADING, false ) );
        }
    }

    // 現在取得しているジェムの合計(ボーナス分を除く)
    // ゲーム中のみの取得数とする
    int GetTotalGem() {
        // Each count minus its prev snapshot gives gems gained since the snapshot. For example, 15
        // rubies with a snapshot of 10 contributes 5.
        int gem_counter = 0;
        gem_counter += countRUBY     - prevRUBY;
        gem_counter += countEMERALD  - prevEMERALD;
        gem_counter += countSAPPHIRE - prevSAPPHIRE;
        gem_counter += countORICHALCUM - prevORICHALCUM;
        return gem_counter;
    }

    // エンドレスモードボーナス計算
    int CalcEndlessBonus() {
        // Only endless mode earns this bonus.
        if ( IsGameModeNormal() ) {
            return 0;
        }
        float gem_counter = (float)GetTotalGem();
        // The gem total is scaled by the per-level factor and rounded up. For example, 7 gems with
        // a factor of 0.5 gives 3.5, which becomes 4.
        return ( Mathf.CeilToInt( gem_counter * Define.ENDLESSBONUS_OFFSET[endlessLV] ) );
    }

    // エンドレスモードボーナスダイアログを開く
    void EndlessBonusOpen() {
        manageSound.PlayPaperIN();
    }

    // エンドレスモードボーナスダイアログを閉じる
    void EndlessBonusClose() {
        // The same endlessbonus amount goes to each of ruby, emerald and sapphire. Orichalcum gets
        // none.
        manageSound.PlaySpecial();
        // エフェクト表示
        DrawUpMessageGem( endlessbonus, Consts.RockType.RUBY );
        DrawUpMessageGem( endlessbonus, Consts.RockType.EMERALD );
        DrawUpMessageGem( endlessbonus, Consts.RockType.SAPPHIRE );
        // 値を増やして保存
        storage.SaveGem( Consts.RockType.RUBY,     endlessbonus );
        storage.SaveGem( Consts.RockType.EMERALD,  endlessbonus );
        storage.SaveGem( Consts.RockType.SAPPHIRE, endlessbonus );
        // MasterSave comes after every SaveGem, and the temporary data is reset only once
        // everything has been saved.
        storage.MasterSave();
        // 一時データリセット
        storage.ResetTemp();
    }

    // バージョンアップボーナス状態の更新
    void UpdateVersionUpBonus() {
        // The dialog appears only on the title screen and only while the install-bonus flag is
        // unset. VersionUpBonusClose is what sets that flag.
        if ( !CanShowDialog() ) {
            return;
        }
        if ( sequence != Consts.GameSequence.TITLE ) {
            return;
        }
        if ( storageI.LoadInstallBonus() ) {
            return;
        }
        versionupbonusDialog.SetNum();
        versionupbonusDialog.Show( true );
    }

    // バージョンアップボーナスダイアログを開く
    void VersionUpBonusOpen() {
        manageSound.PlayPaperIN();
    }

    // バージョンアップボーナスダイアログを閉じる
    void VersionUpBonusClose() {
        manageSound.PlaySpecial();
        // エフェクト表示
        DrawUpMessageGem( Define.VERSION_UPGRADE_BONUS_N, Consts.RockType.RUBY );
        DrawUpMessageGem( Define.VERSION_UPGRADE_BONUS_N, Consts.RockType.EMERALD );
        DrawUpMessageGem( Define.VERSION_UPGRADE_BONUS_N, Consts.RockType.SAPPHIRE );
        DrawUpMessageGem( Define.VERSION_UPGRADE_BONUS_P, Consts.RockType.ORICHALCUM );
        // 値を増やして保存
        storage.SaveGem( Consts.RockType.RUBY,     Define.VERSION_UPGRADE_BONUS_N );
        storage.SaveGem( Consts.RockType.EMERALD,  Define.VERSION_UPGRADE_BONUS_N );
        storage.SaveGem( Consts.RockType.SAPPHIRE, Define.VERSION_UPGRADE_BONUS_N );
        storage.SaveGem( Consts.RockType.ORICHALCUM, Define.VERSION_UPGRADE_BONUS_P );
        storage.SaveLocalOrichalcum( Define.VERSION_UPGRADE_BONUS_P );
        // 終わった事を保存
        storageI.SaveInstallBonus( 1 );
        storage.MasterSave();
        // 一時データリセット
        storage.ResetTemp();
    }

    // ゴールドレートボーナス状態の更新
    void UpdateCheckGoldRate() {
        if ( !CanShowDialog() ) {
            return;
        }
        // goldrateFlg is set in GoldRateDialogClose, so once the bonus has been granted neither
        // the title path nor the result path runs again in this session.
        if ( goldrateFlg ) { //終わっていたら何もしない
            return;
        }
        if ( sequence == Consts.GameSequence.TITLE ) {
            // first becomes 1 when the gold-rate flag was already stored, and it is passed to the
            // dialog unchanged.
            int first = 0;
            if ( storageI.LoadGoldRateBonus() ) {
                first = 1;
            }
            int   count = 0;
            int level = -1;
            CheckGoldRate( ref count, ref level );
            // With no qualifying stage, the flag is stored and no dialog opens.
            if ( count <= 0 ) {// 条件を満たしたステージが無ければ終わり
                storageI.SaveGoldRateBonus( 1 );
                return;
            }
            // For example, if stages 3 and 5 both qualify, count is 2 and level is reset to -1. If
            // only stage 3 qualifies, level stays 3.
            if ( count != 1 ) { // 2ステージ以上条件クリアしていたら、どのステージをクリアしたかは表示しない
                level = -1;
            }
            goldrateDialog.Set( first, level, count );
            goldrateDialog.Show( true );
        }
        else if ( sequence == Consts.GameSequence.GAMERESULTWAIT ) {
            // The result path offers one orichalcum only for the mission just cleared: it must
            // have rate 1 and not already be claimed.
            if ( !CheckMission() ) { // 今クリアしていなかったら終わり
                return;
            }
            if ( storageM.LoadRate( missionNo ) != 1 ) { // 今クリアしたステージが対象外ならば終わり
                return;
            }
            if ( storageI.LoadGoldRateLevel( missionNo ) ) { //上記ステージにおいて獲得済みならば終わり
                return;
            }
            goldrateDialog.Set( 1, missionNo, 1 );
            goldrateDialog.Show( true );
        }
    }

    // ゴールドレートボーナスダイアログを開く
    void GoldRateDialogOpen() {
        manageSound.PlayPaperIN();
    }

    // ゴールドレートボーナスダイアログを閉じる
    void GoldRateDialogClose( int count ) {
        // The sound plays even when the bonus was already granted, but nothing is credited.
        manageSound.PlaySpecial();
        if ( goldrateFlg ) { //終わっていたら何もしない
            return;
        }
        // エフェクト表示
        DrawUpMessageGem( count, Consts.RockType.ORICHALCUM );
        // 値を増やして保存
        storage.SaveGem( Consts.RockType.ORICHALCUM, count );
        storage.SaveLocalOrichalcum( count );
        storage.MasterSave();
        // 一時データリセット
        storage.ResetTemp();

        // 終わった事を保存
        goldrateFlg = true;
        storageI.SaveGoldRateBonus( 1 );
        
        // 条件を満たした対象ステージを獲得済みに変更
        for ( int i = 0; i < storage.LoadMissionSize(); i++ ) {
            if ( storageM.LoadRate( i ) == 1 ) {
                storageI.SaveGoldRateLevel( i, 1 );
            }
        }
    }
    // ゴールドレート条件を満たしているかを調べる
    void CheckGoldRate( ref int count, ref int level ) {
        // count grows once per stage with rate 1 that is not yet claimed. level ends as the
        // highest such index, and it keeps the caller's value when none match.
        for ( int i = 0; i < storage.LoadMissionSize(); i++ ) { //ここからここまでループ
            if ( storageM.LoadRate( i ) == 1 && !storageI.LoadGoldRateLevel( i ) ) {
                count++;
                level = i;
            }
        }
    }

    // NEWはオープン時効果音
    void NewRecordDialogOpen() {
        manageSound.PlayPaperIN();
    }

    // NEWはクローズ時効果音
    void NewRecordDialogClose() {
        manageSound.PlayOK();
    }
    
    // シェア処理（結果画面）
    public IEnumerator ShareProcess( int mode, bool capture = true ) {
        // シェアボタン連打制御
        if ( sequence == Consts.GameSequence.GAMESTOP ) {
            yield break;
        }
        sequence = Consts.GameSequence.GAMESTOP;

        scoreboards[(int)Consts.ScoreBoardType.RESULT].SetUseShare();
        yield return new WaitForSeconds( 0.2f );

        // every play share は ScreenshotPreview での画像で代替なのでexec_capture不要
        if( mode != 3 ) {
            if ( capture ) {
                yield return ExecCapture();
            }
        }
        // ポップアップ
        Coroutine loading = ShowPopupLoading();
        yield return new WaitForSeconds( 2.0f );

        // Mode 0 uses the generic share sheet, 1 Twitter, 2 Facebook and 3 Everyplay. Other values
        // share nothing, but the waits and share counting still run.
        switch ( mode ) {
            case 0:
                yield return StartCoroutine( Utility.Share( GetFinalScore(), GetTotalScore() ) );
                break;
            case 1:
                yield return StartCoroutine( Utility.Share( GetFinalScore(), GetTotalScore(), SocialConnector.ServiceType.Twitter ) );
                KPI.ShareResult( gamemode, "Twitter", GameLevel(), GetFinalScore() );
                KPI.Share( KPI.SharePoint.Result, "Twitter", null );
                break;
            case 2:
                yield return StartCoroutine( Utility.Share( GetFinalScore(), GetTotalScore(), SocialConnector.ServiceType.Facebook ) );
                KPI.ShareResult( gamemode, "Facebook", GameLevel(), GetFinalScore() );
                KPI.Share( KPI.SharePoint.Result, "Facebook", null );
                break;
            case 3:
                // every playへのシェア
                everyplayRecorder.Share( gamemode == Consts.GameMode.NORMAL ? missionNo : endlessLV, GetFinalScore() );
                KPI.ShareResult( gamemode, "EveryPlay", GameLevel(), GetFinalScore() );
                KPI.Share( KPI.SharePoint.Result, "EveryPlay", null );
                break;
        }
        yield return new WaitForSeconds( 2.0f );

        // The share counter rises at most once per isShared reset and stops at 3. Each increment
        // re-runs the unlock check without collecting next-unlock candidates.
        if ( !isShared && storage.LoadCheckShare() < 3 ) {
            storage.SaveCheckShare( storage.LoadCheckShare() + 1 );
            CheckCharacterUnlock( false );
            isShared = true;
        }

        //ポップアップ
        HidePopupLoading( loading );
        yield return new WaitForSeconds( 0.5f );

        // The sequence always returns to the result wait state, whatever it was before GAMESTOP.
        sequence = Consts.GameSequence.GAMERESULTWAIT;
    }

    Coroutine ExecCapture() {
        return StartCoroutine( CoExecCapture() );
    }

    IEnumerator CoExecCapture() {
        // The capture area is the rectangle between the world positions of the CaptureLeftTop and
        // CaptureRightBottom scene objects.
        Camera ui_camera = UICamera.currentCamera;
        ScreenCapture scrrenCapture = ui_camera.GetComponent< ScreenCapture >();
        Vector3 captureLeftTop = GameObject.Find("CaptureLeftTop").transform.position;
        Vector3 captureRightBottom = GameObject.Find("CaptureRightBottom").transform.position;
        yield return scrrenCapture.Capture(
                        ui_camera,
                        captureLeftTop,
                        captureRightBottom
                    );
    }

    /// <summary>
    /// The caller is expected to have saved oldsequence, which is restored one second after the UI
    /// request.
    /// </summary>
    IEnumerator ShowLeaderBoard() {
        // ランキングボタンクリックのKPI通知
        KPI.LeaderBoard( storageM.LoadHiScoreE( 0 ) );

        if ( GameCenter.IsSignIn() ) {
            GameCenter.ShowLeaderBoard();
        }
        else {
            // When not signed in, the leaderboard opens from the sign-in completion callback.
            GameCenter.GameSignIn( genURL, () => { GameCenter.ShowLeaderBoard (); } );
        }
        yield return new WaitForSeconds( 1.0f );
        sequence = oldsequence;
    }

    IEnumerator ShowAchievement() {
        if ( GameCenter.IsSignIn() ) {
            GameCenter.ShowAchievementsUI();
        }
        else {
            GameCenter.GameSignIn( null, ()=> GameCenter.ShowAchievementsUI() );
        }
        yield return new WaitForSeconds( 1.0f );
        sequence = oldsequence;
        yield return null;
    }

    // バナー広告の表示
    void ShowBanner( bool show ) {
        Debug.Log ( "ShowBanner(" + show + ") START" );
        // With AdMob disabled the banner state is left unchanged and only the log lines run.
        if (Define.USE_ADMOB) {
            if ( show ) { // 表示
                mobileAdsManager.ShowBannerView();
            }
            else { // 非表示
                mobileAdsManager.HideBannerView();
            }
        }
        Debug.Log ( "ShowBanner(" + show + ") END" );
    }

    // インタースティシャル広告の表示
    void ShowInterstitial( bool show ) {
        if (!Utility.IsNetworkConnected()) {
            Debug.Log ( "ShowInterstitial(" + show + ") !Utility.IsNetworkConnected()" );
            return;
        }
        Debug.Log ( "ShowInterstitial(" + show + ") START" );
        int settingCount = storage.LoadAdRatioInterstitialCount();
        int settingTime = storage.LoadAdRatioInterstitialTime();
        // Whole seconds since startup. A stored last-show time of 0 means no interstitial request
        // has been timed yet.
        int currentTime = (int) Time.realtimeSinceStartup;
        bool canShow = false;
        Debug.Log ( "settingCount=" + settingCount + ", settingTime=" + settingTime );
        // Neither setting positive means ads are never shown. Count only means every
        // settingCount-th call, never the very first. Time only means the first call starts the
        // clock and later calls show once more than settingTime seconds have passed. Both means
        // the count advances only on calls after the interval, and an ad shows when that count is
        // a multiple.
        if ( settingCount <= 0 && settingTime <= 0 ) {
            // 実行しない
        } else if ( settingCount > 0 && settingTime <= 0 ) {
            // The check happens before the increment. With settingCount 3, calls see counter
            // values 0, 1, 2, 3 and so on, and show at 3, 6, 9 but not 0.
            if ( (adInterstitialShowCount % settingCount) == 0 && adInterstitialShowCount > 0 ) {
                canShow = true;
            }
            adInterstitialShowCount++;
        } else if ( settingCount <= 0 && settingTime > 0 ) {
            if ( adInterstitialLastShowTime == 0 ) {
                // 最初なので表示しない
                adInterstitialLastShowTime = currentTime;
            } else if ( currentTime > (adInterstitialLastShowTime + settingTime) ) {
                // 時間が経過しているので表示
                canShow = true;
                adInterstitialLastShowTime = currentTime;
            }
        } else {
            if ( adInterstitialLastShowTime == 0 ) {
                // 最初なので表示しない
                adInterstitialLastShowTime = currentTime;
                adInterstitialShowCount++;
            } else if ( currentTime > (adInterstitialLastShowTime + settingTime) ) {
                // 時間が経過しているので表示を判断する
                if ( (adInterstitialShowCount % settingCount) == 0 && adInterstitialShowCount > 0 ) {
                    canShow = true;
                }
                adInterstitialLastShowTime = currentTime;
                adInterstitialShowCount++;
            }
        }
        Debug.Log ( "adInterstitialShowCount=" + adInterstitialShowCount + ", adInterstitialLastShowTime=" + adInterstitialLastShowTime + ", currentTime=" + currentTime );
        Debug.Log ( "canShow=" + canShow );
        // Even when no ad is due, an interstitial is preloaded so a later eligible call can show
        // it at once.
        if ( !canShow ) {
            Debug.Log ( "ShowInterstitial(" + show + ") CAN NOT" );
            // インタースティシャル広告をロードする
            if ( !mobileAdsManager.IsInterstitialLoaded() ) {
                mobileAdsManager.RequestLoadInterstitial();
            }
            return;
        }
        if (Define.USE_ADMOB) {
        if ( show ) { // 表示
            if ( mobileAdsManager != null ) {
                // The handlers are attached once. Open hides the loading popup raised below, and
                // close requests the next ad.
                if ( !adInterstitialIsInitialized ) {
                    mobileAdsManager.InterstitialOpened +=
                    (object sender, EventArgs args) => {
                        if ( adInterstitialLoading != null ) {
                            HidePopupLoading( adInterstitialLoading );
                            adInterstitialLoading = null;
                        }
                    };
                    mobileAdsManager.InterstitialClosed +=
                    (object sender, EventArgs args) => {
                        mobileAdsManager.RequestLoadInterstitial();
                    };
                    adInterstitialIsInitialized = true;
                }
                // If no ad is loaded yet, this eligible call only starts a load and nothing is
                // shown.
                if ( mobileAdsManager.IsInterstitialLoaded() ) {
                    if ( adInterstitialLoading == null ) {
                        adInterstitialLoading = ShowPopupLoading();
                    }
                    StartCoroutine( CoShowInterstitial( null ) );
                }
                else {
                    mobileAdsManager.RequestLoadInterstitial();
                }
            }
        }
        }
        Debug.Log ( "ShowInterstitial(" + show + ") END" );
    }

    private delegate void InterstitialClosedCallback();

    /// <summary>
    /// The half-second delay gives the loading popup time to appear before the ad.
    /// </summary>
    IEnumerator CoShowInterstitial( InterstitialClosedCallback closedCallback ) {
        yield return new WaitForSeconds (0.5f);
        ShowInterstitialImpl ( closedCallback );
    }

    // インタースティシャル広告を表示する
    private void ShowInterstitialImpl( InterstitialClosedCallback closedCallback ) {
        // The elapsed time is measured from this call to the callback and sent in milliseconds
        // only when the ad was shown. For example, 1.25 s is sent as 1250.
        float time = Time.realtimeSinceStartup;
        mobileAdsManager.ShowInterstitialView (
            ( bool shown ) => {
                if ( shown ) {
                    if ( closedCallback != null ) {
                        closedCallback ();
                    }
                    // 広告表示にかかった時間を記録
                    int elapsedMilliSecond = (int) ( ( Time.realtimeSinceStartup - time ) * 1000 );
                    KPI.Interstitial ( elapsedMilliSecond );
                }
            }
        );
        Debug.Log ( "************ INTERSTITIAL *************" );
    }

    // インタースティシャルが表示されるか返す
    private bool IsLoadedInterstitail() {
        // Returns false when AdMob is disabled or no ads manager is assigned.
        return Define.USE_ADMOB && ( mobileAdsManager != null && mobileAdsManager.IsInterstitialLoaded() );
    }

    // オートマタのアンロック条件をチェックする
    // 存在するか、条件を満たしたオートマタがある場合 true を返す
    bool CheckCharacterUnlock( bool isResult ) {
        // While earlier unlocks are still waiting to be announced, nothing is re-evaluated.
        // Otherwise both lists are replaced, which also drops any pending next-unlock candidates.
        if ( unlockcharacters.Count > 0 ) {
            return true;
        }
        unlockcharacters = new List< int > ();
        nextunlockcharacters = new List< int[] > ();
        bool isNormal  = IsGameModeNormal();
        long score     = GetFinalScore();
        int  depth     = GetDepthINT();
        // The full gem counts are used here, not the in-game difference from GetTotalGem.
        int  gemcount  = ( countRUBY + countEMERALD + countSAPPHIRE + countORICHALCUM );
        int  destroy   = breakCounter;
        int  burst     = burstCount;
        int  equipment = currentEquipment.id;
        for ( int i = 0; i < characters.Length; i++ ) {
            // Only characters that are still closed and whose version is at most the stored unlock
            // version are checked.
            if ( storage.LoadUnlockCharaList( i ) == Define.AUTOMATA_UNLOCK_CLOSE && characters[ i ].version <= storage.LoadUnlockCharacter() ) {
                long rate = characters[ i ].IsCharacterUnlocked(
                    storage,
                    isNormal,
                    score,
                    depth,
                    gemcount,
                    destroy,
                    burst,
                    equipment
                );
                // -999 means the unlock condition is met. Any other value is the progress toward
                // value.
                if ( rate == -999 ) {
                    storage.SaveUnlockCharaList( i, Define.AUTOMATA_UNLOCK_NEW );
                    unlockcharacters.Add( i );
                    Debug.Log( "CheckCharacterUnlock() UNLOCK:" + i );
                }
                else if ( isResult ) {
                    long value = characters[ i ].value;
                    // Progress is a whole percentage. For example, 120 of 200 gives 60, so at 50
                    // or more the candidate [i, 120, 200] is kept for a possible preview.
                    long per   = rate*100/value;
                    if ( per >= 50 ) {
                        int[] candidate = new int[3];
                        candidate[0] = i;
                        candidate[1] = (int)rate;
                        candidate[2] = (int)value;
                        nextunlockcharacters.Add( candidate );
                    }
                }
                
            }
        }
        if ( GameCenter.IsSignIn() ) {
            StartCoroutine( GameCenter.UnlockCheck( characters, storage, this ) );
        }
        return unlockcharacters.Count > 0;
    }
    
    // アンロック済みオートマタダイアログ更新
    void UpdateUnlockCharacter() {
        // Each call opens at most one dialog. Pending unlocks are shown in the order found before
        // any preview.
        if ( !CanShowDialog() ) {
            return;
        }
        if ( unlockcharacters.Count <= 0 && nextunlockcharacters.Count <= 0 ) { //もうどっちも何もなければ終わり
            return;
        }
        int chara_no = -1;
        int rate  = -1;
        int value = -1;
        bool isUnlock = false;
        if ( unlockcharacters.Count > 0 ) { // アンロック発表があれば即通知
            isUnlock = true;
            chara_no = unlockcharacters[0];
            unlockcharacters.RemoveAt ( 0 );
            // 獲得キャラクター名のKPI通知
            KPI.UnlockCharacter( characters[chara_no].titleEn );
        }
        // 次回発表予定が無い場合は制御しない
        else if ( nextunlockcharacters.Count > 0 ) { // 次回発表予告があったら
            isUnlock = false;
            // A roll of 0 shows a preview. Each miss raises randoffset, which narrows the random
            // range and makes a hit more likely until it is capped at NEXT_CHARACTER. A hit resets
            // it to 1.
            int randam = Utility.Random0ToN( Define.NEXT_CHARACTER - randoffset ); 
            Debug.Log( "rand = " + randam + " / randoffset = " + randoffset );
            if ( randam == 0 ) { // N%の確率で発表
                randam = Utility.Random0ToN( nextunlockcharacters.Count-1 ); // 複数該当した場合はランダムで
                int[] candidate = nextunlockcharacters[ randam ];
                chara_no = candidate[0];
                rate     = candidate[1];
                value    = candidate[2];
                randoffset = 1;
            }
            else {
                randoffset += 1;
                if ( randoffset > Define.NEXT_CHARACTER ) {
                    randoffset = Define.NEXT_CHARACTER;
                }
            }
            // Candidates get one chance per evaluation, hit or miss, and the list is emptied
            // afterwards.
            nextunlockcharacters.Clear();
        }
        // On a missed roll no dialog opens.
        if ( !isUnlock && chara_no == -1 ) { //アンロックダイアログではない＆次回発表もなければ終了
            return;
        }
        ShowCharacterUnlockDialog( chara_no, rate, value, isUnlock );
    }

    // メイン画面の更新
    void UpdateScreen() {
        // The first focus frame is lit only at the title while the shop tutorial state is 2. Every
        // other frame always stays off.
        int tut = storageI.LoadTutorialShop();
        bool[] states = new bool[ focusFrames.Length ];
        if ( tut == 2 ) {
            if ( sequence == Consts.GameSequence.TITLE ) {
                states[0] = true;
            }
        }
        else {
            states[0] = false;
        }
        for ( int i = 0; i < states.Length; i++ ) {
            // A frame is switched only when its state changes. Hiding it rewinds its tweens, so
            // the pulse animation restarts on the next show.
            if ( focusFrames[i].activeSelf == !states[i]  ) {
                focusFrames[i].SetActive( states[i] );
                if ( !states[i] ) {
                    focusFrames[i].GetComponent< TweenAlpha >().ResetToBeginning();
                    focusFrames[i].GetComponent< TweenScale >().ResetToBeginning();
                }
            }
        }
    }

    void AddLog( string str ) {
        Debug.Log( str );
        if ( Define.USE_ADFURIKUN_MOVIE_REWARD ) {
        }
    }

    // 動画を見た時の処理
    public void MovieRewardCallback( System.Collections.ArrayList vars) {
        // Callbacks from the movie-ad plugins are forwarded unchanged to the movie ad manager.
        manageMovieAds.CallbackAdfurikun( vars );
    }
    
    public void AdColonyCallback( System.Collections.ArrayList vars ) {
        manageMovieAds.CallbackAdColony( vars );
    }

    /// <summary>
    /// Button A opens the store page and marks the review as done. C marks it as done without
    /// opening. B is the cancel button and stores nothing.
    /// </summary>
    void ShowStoreReviewDialog() {
        string text = Utility.LocalizeText( "STORE-REVIEW-DIALOG" );
        string title = Utility.LocalizeText( "STORE-REVIEW-DIALOG-TITLE" );
        messageDialog.SetType( MessageDialog.MessageDialogType.THREE_BUTTON, MessageDialog.MessageDialogColor.NORMAL );
        messageDialog.SetText( text, title );
        messageDialog.SetThreeButtonLabel( Utility.LocalizeText( "STORE-REVIEW-DIALOG-BUTTONA" ), Utility.LocalizeText( "STORE-REVIEW-DIALOG-BUTTONB" ), Utility.LocalizeText( "STORE-REVIEW-DIALOG-BUTTONC" ));
        messageDialog.SetCancelButton ( MessageDialog.ThreeButton.B );
        messageDialog.OnButtonAClicked = delegate () {
            Utility.OpenStorePage();
            storage.SaveStoreReviewEnd( true );
        };
        messageDialog.OnButtonCClicked = delegate () {
            storage.SaveStoreReviewEnd( true );
        };
        messageDialog.Show( true );
    }

    void ShowCharacterUnlockDialog( int charaNo, int check, int value, bool isUnlock ) {
        characterDialog.SetCharacter( this.characters[charaNo], check, value, isUnlock,storage );
        characterDialog.OnCharaChange = OnCharacterUnlockDialogSelected;
        characterDialog.Show( true );
    }

    void OnCharacterUnlockDialogSelected( int selectedId ) {
        // Choosing a character in the unlock dialog equips it on the automata at once.
        automata.character = this.characters[selectedId];
    }

    void CharacterDialogOpen() {
        manageSound.PlayPaperIN();
    }

    void CharacterDialogClose() {
        manageSound.PlayPaperOUT();
    }

    void CharacterDialogSelect() {
        manageSound.PlayEquipON();
    }

    void CharacterButtonSelect() {
        manageSound.PlaySelect();
    }

    public void ShowEveryplayDialog() {
        string text = Utility.LocalizeText( "NEXTUSE-EVERYPLAY" );
        string title = Utility.LocalizeText( "OPTION-SWITCH-EVERYPLAY" );
        messageDialog.SetType( MessageDialog.MessageDialogType.YES_NO, MessageDialog.MessageDialogColor.NORMAL );
        messageDialog.SetText( text, title );
        // Only Yes stores the Everyplay setting. No just plays the cancel sound.
        messageDialog.OnYesClicked = EveryplayDialogYesClicked;
        messageDialog.OnNoClicked = EveryplayDialogNoClicked;
        manageSound.PlayPaused();
        messageDialog.Show( true );
    }

    void EveryplayDialogYesClicked() {
        manageSound.PlayOK();
        storage.SaveEverPlay( true );
    }

    void EveryplayDialogNoClicked() {
        manageSound.PlayCancel();
    }

    // ポップアップ状態を管理リストに入れる
    public void AddPopupDialog( MonoBehaviour dialog ) {
        // The list is used as a stack: the most recent dialog is last.
        popupDialogStack.Add( dialog );
    }

    // ポップアップ状態を管理リストから出す
    public void RemovePopupDialog(MonoBehaviour dialog)
    {
        if (popupDialogStack.Count == 0) {
            Debug.LogWarning( "popupDialogStack is empty." );
            return;
        }

        // Removal is expected to be last-in-first-out. A mismatch is only logged, and the dialog
        // is still removed wherever it sits.
        if (popupDialogStack[popupDialogStack.Count-1] != dialog) {
            Debug.LogError ( "dialogStack[dialogStack.Count - 1] != " + dialog );
        }
        popupDialogStack.Remove( dialog );
    }

    // ポップアップ状態を終了させる
    public void CancelPopupDialog() {
        if ( IsPopupDialogNotEmpty() ) {
            // Back-key handling is delegated to the top dialog through its OnBackKey message.
            popupDialogStack[popupDialogStack.Count-1].SendMessage( "OnBackKey" );
        }
    }

    // ポップアップ状態を管理しているかチェック
    public bool IsPopupDialogNotEmpty(){
        return popupDialogStack.Count > 0;
    }

    // スコアボードセット
    void SetScoreBoardNum( int i ) {
        bool isNormal  = IsGameModeNormal();
        int  goal      = gaugeMission.max;
        int  depth     = GetDepthINT();
        int  depth2    = GetDepthDEC();
        long score     = GetFinalScore();
        // A new best counts only on the result board. improve keeps the sentinel -99 unless the
        // score beat a previous high score that was itself known, meaning not -99.
        bool isBeat    = oldHighScore < score && i == (int)Consts.ScoreBoardType.RESULT;
        long improve   = -99;
        if ( isBeat && oldHighScore != -99 ) {
            improve = score - oldHighScore;
        }
        // スコアの格納
        int mission    = ( isNormal ? ( missionNo + 1 ) : 0 );
        // The order of these values is the order SetNum receives them, so keep it when adding
        // fields.
        scoreboards[i].SetNum( new long[] {
            countRUBY,
            countEMERALD,
            countSAPPHIRE,
            countORICHALCUM,
            depth,
            depth2,
            score,
            improve,
            mission,
            endlessbonus,
            goal
        } );
    }

    // スコアボード更新
    void UpdateScoreBoard() {
        // The gauge animation plays once each time checkScoreBoard is raised. It is held back
        // while another dialog is open.
        if ( !CanShowDialog() ) { // 他のウィンドウ表示中は動かない
            return;
        }
        if ( !checkScoreBoard ) { // 何もないので終わり
            return;
        }
        scoreboards[(int)Consts.ScoreBoardType.RESULT].PlayGaugeAnim();
        checkScoreBoard = false;
    }

    public void OnEverPlay() {
        // Only on the stage info screen. The toggle's new value is read from UIToggle.current
        // during the change callback.
        if ( sequence == Consts.GameSequence.STAGEINFOWAIT ) {
            manageSound.PlaySwithing();
            storage.SaveEverPlay( UIToggle.current.value );
        }
    }

    /// <summary>
    /// A delta of 0 only refreshes the arrows. The previous and next buttons hide on the first and
    /// last page.
    /// </summary>
    void UpdateOptionPage( int delta ) {
        if ( delta != 0 ) {
            manageOptions.Move( delta );
        }
        if ( delta != 0 ) {
            manageSound.PlayPaperIN();
        }
        int button = (int)Consts.ButtonCategory.OPTION_PAGE;
        ButtonObject( button, 1 ).SetActive( !manageOptions.IsFirstPage() );
        ButtonObject( button, 2 ).SetActive( !manageOptions.IsLastPage() );
    }

    /// <summary>
    /// Any visible dialog among these blocks the periodic dialog updates, which keeps them from
    /// stacking.
    /// </summary>
    bool CanShowDialog() {
        if ( messageDialog.IsVisible() ) {
            return false;
        }
        if ( endlessbonusDialog.IsShow() ) {
            return false;
        }
        if ( versionupbonusDialog.IsShow() ) {
            return false;
        }
        if ( newrecordDialog.IsShow() ) {
            return false;
        }
        if ( characterDialog.IsShow() ) {
            return false;
        }
        if ( presentWindow.IsShow() ) {
            return false;
        }
        if ( shopDialog.IsShow() ) {
            return false;
        }
        if ( xellDialog.IsShow() ) {
            return false;
        }
        if ( goldrateDialog.IsShow() ) {
            return false;
        }
        return true;
    }

    // 装備強化用プルダウン表示
    public void PulldownShow( int type, Vector3 position ) {
        // The list is placed by moving its parent. The touch flag is then recorded before
        // TouchPulldownCheck runs.
        PopupViewActive( type, true );
        popuplists[type].transform.parent.gameObject.transform.localPosition = position;
        popuplists[type].Show();
        storageI.SaveTouchPulldown( 1 );
        TouchPulldownCheck();
        manageSound.PlayPaperIN();
    }
    
    // 装備強化用プルダウン変更
    public void PopupListOnChange() {
        Debug.Log( "New index is " + UIPopupList.current.index );
        PopupViewActive( false );
        // プルダウンの内容で更新
        cellLists[cellCategory][cellNo].changeMagnification( UIPopupList.current.index );
        if ( sequence == Consts.GameSequence.SHOPWAIT ) {
            manageSound.PlaySelect();
        }
    }

    // 装備強化用プルダウンキャンセル
    public void PopupListClick() {
        Debug.Log( "PopupListClick" );
        PopupViewActive( false );
        if ( sequence == Consts.GameSequence.SHOPWAIT ) {
            manageSound.PlayPaperOUT();
        }
    }

    // プルダウンの内容を表示して良いか確認
    void PopupViewActive( int type, bool show) {
        // Lists are hidden by scaling to zero rather than deactivating them.
        popuplistView.transform.localScale = ( show ? Vector3.one : Vector3.zero );
        for ( int i = 0; i < popuplists.Length; i++ ) {
            Vector3 scale = show ? Vector3.one : Vector3.zero;
            // Type -1 applies show to every list; otherwise only that list is shown.
            if ( type != -1 ) {
                scale = ( ( show && type == i ) ? Vector3.one : Vector3.zero );
            }
            popuplists[i].transform.localScale = scale;
        }
    }

    // プルダウンの内容を表示して良いか確認
    void PopupViewActive( bool show ) {
        PopupViewActive( -1, show );
    }

    void OnGUI () {
    }

    /// <summary>
    /// Records the tap area and the real time since startup at which it was created.
    /// </summary>
    struct TapInfo {
        public readonly float time;
        public readonly int   area;
        public TapInfo( int taparea ) {
            time = Time.realtimeSinceStartup;
            area = taparea;
        }
    }

    /// <summary>
    /// States of an in-app purchase request.
    /// </summary>
    private enum PurchaseSequence
    {
        INIT = 0,       // 初期化の時のみ
        PURCHASING,     // 購入リクエスト中
        SUCCESS,        // 購入成功
        CANCEL,         // キャンセル
        ERROR,          // エラー
    }
}

/*
 * Resets the GameManager to its title-screen state before a run, lays out every button, and wires
 * in-app purchases through the Soomla store. GameInit reads the saved mode, character, equipment
 * and endless level from storage. It then zeroes the per-run counters, repositions walls, views
 * and buttons, and hides or shows controls according to unlocks. The purchase half works as a
 * small state machine. SetUpPurchaseStore sets purchaseSequence to INIT, and AttachStoreEvents
 * hooks the handlers. The store callbacks then move purchaseSequence away from PURCHASING, set
 * refreshedPrice, and queue receipts in storage. DetachStoreEvents must mirror AttachStoreEvents.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Soomla;
using Soomla.Store;

public partial class GameManager : MonoBehaviour, IButtonConfig, IEventConfig
{
    /// <summary>
    /// Rebuilds all per-run and title-screen state. The order matters: missionNo is set before
    /// getMission() reads rateMAX, and each Update* refresh call runs after the fields it depends
    /// on are assigned.
    /// </summary>
    void GameInit()
    {
        // ゲームモード
        gamemode = storage.LoadSelectMode();
        // The game mode is loaded first because the mode checks further down read it.
        UpdateGameModeName();
        UpdateGameMode();

        // Drops any taps still queued from a previous run so they cannot reach the new one.
        tapstack.Clear();

        tapLeft.gameObject.SetActive(false);
        tapRight.gameObject.SetActive(false);
        tapStage.gameObject.SetActive(false);
        tapPlay.gameObject.SetActive(false);
        tapSelect.gameObject.SetActive(false);
        tapsLeft = false;
        tapsRight = false;

        // ウォークスルー
        tapguideL.Init();
        tapguideR.Init();

        // The mode checks run after UpdateGameMode so they see the mode just loaded. Normal mode
        // leaves missionNo unchanged here.
        bool isEndless = IsGameModeEndless();
        bool isChallenge = IsGameModeChallenge();
        if (isEndless) {
            missionNo = -99;    // エンドレスは99
            // Only endless mode sets the endless level here.
            SetEndlessLV();
        } else
        if (isChallenge) {
            missionNo = -77;    // チャレンジは77
        }
        // Both previous-best trackers are reset to -99 on every init.
        oldHighScore = -99;
        oldHighDepth = -99;

        // The lock serializes these automata assignments against any other block that locks on
        // this same GameManager instance, so such a block never sees a half-reset automata.
        lock (this) {
            // The saved automata type is used as a direct index into characters, so it must be
            // within that array's bounds.
            automata.character              = characters[storage.LoadAutomataType()];
            automata.status                 = Consts.AutomataStatus.WAIT;
            automata.positionX              = Define.AUTOMATA_1ST_POSITION_X;
            automata.positionY              = Define.AUTOMATA_1ST_POSITION_Y;
            automata.SetDirection(Define.DIRECTION_RIGHT, 0, false, false);
            automata.ResetTough();
        }

        // Clears every gem slot in place; the array itself is kept.
        for (int i=0; i<gems.Length; i++) { gems[i] = 0; }
        // Equipment is loaded from storage before UpdateEquipment so the refresh uses the saved
        // selection.
        equipment = storage.LoadUseEquipment();
        UpdateEquipment();

        manageSound.StopJingle();
        burstCount = 0;
        preparesBurst = false;

        RefreshRock();

        // ボーナスタイム解除
        usesBonusTime = false;

        showsTutorial = false;
        showAnnounce = false;
        usedAnnounce = false;
        startsMission = false;
        isDeathState = false;
        usePinchBGM = false;
        pinchTime = 0f;

        depthMeter = 0;
        depthLV = 0;
        // Both depth fields are zeroed before DepthInit runs.
        DepthInit();

        gaugeScoreRate.ResetGauge();

        // The gauge maximum comes from the current mission, so this depends on missionNo having
        // been set above.
        gaugeScoreRate.SetGaugeMax(getMission().rateMAX);

        usesAdContinue = false;
        usesRecharge = false;
        rechargeCount = 0;
        rechargeNum = 0;
        rechargeCheck = 0;
        // All recharge counters are cleared before BatteryInit runs.
        BatteryInit();

        bgFog.Init();

        bgAlert.Init();
        bgCounter = 0;
        bgStopper = false;

        // Adds one background per index, covering BG_MAX plus the extra rock Y offset rows.
        for (int i=0; i<(Define.BG_MAX+Define.ROCK_MAX_Y_OFFSET); i++)
        {
            AddBackGround(i);
        }

        // Places each existing wall collider and skips null slots. For column i the x offset is
        // ROCK_MERGIN_WID*3*(1-2i): column 0 goes to +3W and column 1 to -3W. Each row j steps
        // down by 2*HEI. Column 1 sits one HEI lower. For example, (i=0, j=0) gives y=+HEI, (0,1)
        // gives y=-HEI, and (1,0) gives y=0.
        for (int i=0; i<Define.WALLCOL_MAX_X; i++)
        {
            for (int j=0; j<Define.WALLCOL_MAX_Y; j++)
            {
                if (collisionWalls[i,j] != null)
                {
                    Vector3 pos = Vector3.zero;
                    pos.x +=  Define.ROCK_MERGIN_WID * (-2 * i + 1) * 3;
                    pos.y += (Define.ROCK_MERGIN_HEI * -(2*j+i) + Define.ROCK_MERGIN_HEI);
                    collisionWalls[i,j].position = pos;
                }
            }
        }

        // ゲージ
        endlessbonus = 0;
        countRUBY = 0;
        countEMERALD = 0;
        countSAPPHIRE = 0;
        countORICHALCUM = 0;

        // Temporary storage values are reset in the same step as the gem counters and their
        // previous-value copies.
        storage.ResetTemp();
        prevRUBY = 0;
        prevEMERALD = 0;
        prevSAPPHIRE = 0;
        prevORICHALCUM = 0;

        continueCurrentTotalBurst = 0;
        continueCurrentTotalGem = 0;
        continueCurrentTotalXell = 0;
        continueCurrentTotalDepth = 0;
        continueCurrentTotalScore = 0;

        // Clears the recharge popup's continue flag so a new run starts without a pending
        // continue.
        PopupObject(Consts.PopupCategory.RECHARGE).ResetShowContinue();

        // Each confetti object is destroyed with zero delay and the field is nulled, so the null
        // checks skip it on the next init.
        if (confetti != null) { confetti.Destroy(0f); confetti = null; }
        if (confettiF != null) { confettiF.Destroy(0f); confettiF = null; }

        isShared = false;
        checkScoreBoard = false;

        // Resets the position of every view index below 115, except the left and right frame
        // views, which keep their current positions.
        for (int i=0; i<115; i++)
        {
            if ((i == (int)Consts.ViewCategory.FRAMEL) || (i == (int)Consts.ViewCategory.FRAMER)) { continue; }
            ResetViewPosition(i);
        }

        // アクティブ
        ViewObject(Consts.ViewCategory.TITLE).SetActive(true);
        ViewObject(Consts.ViewCategory.TOUCH).SetActive(true);
        ViewObject(Consts.ViewCategory.CHARACTER_STATUS).SetActive(true);
        ViewObject(Consts.ViewCategory.AUTOMATA).SetActive(true);
        ViewObject(Consts.ViewCategory.MENU_POWERUP).SetActive(true);

        ViewObject(Consts.ViewCategory.HOWTO).SetActive(false);
        ViewObject(Consts.ViewCategory.OPTION).SetActive(false);
        ViewObject(Consts.ViewCategory.MISSION).SetActive(false);
        ViewObject(Consts.ViewCategory.EXITDIALOG).SetActive(false);
        ViewObject(Consts.ViewCategory.LVUP).SetActive(false);
        ViewObject(Consts.ViewCategory.BURSTMAX).SetActive(false);
        ViewObject(Consts.ViewCategory.PAUSEMENU).SetActive(false);
        ViewObject(Consts.ViewCategory.RESULT).SetActive(false);
        ViewObject(Consts.ViewCategory.MESSAGE).SetActive(false);
        ViewObject(Consts.ViewCategory.FIXED_INFO_TOP).SetActive(false);
        ViewObject(Consts.ViewCategory.FIXED_INFO_BOTTOM).SetActive(false);
        ViewObject(Consts.ViewCategory.FRAMEL).SetActive(false);
        ViewObject(Consts.ViewCategory.FRAMER).SetActive(false);
        ViewObject(Consts.ViewCategory.SHOP).SetActive(false);
        ViewObject(Consts.ViewCategory.GOALANIM).SetActive(false);
        ViewObject(Consts.ViewCategory.STAGEINFO).SetActive(false);
        ViewObject(Consts.ViewCategory.LETTER).SetActive(false);
        ViewObject(Consts.ViewCategory.TUTORIAL).SetActive(false);
        ViewObject(Consts.ViewCategory.CHARACHANGE).SetActive(false);
        ViewObject(Consts.ViewCategory.MENU_EQUIP).SetActive(false);
        ViewObject(Consts.ViewCategory.SCROLL_EQUIPMENT).SetActive(false);
        ViewObject(Consts.ViewCategory.MENU_TRADE).SetActive(false);
        ViewObject(Consts.ViewCategory.SCROLL_GEMTRADE).SetActive(false);
        ViewObject(Consts.ViewCategory.SHOPTRADEMAG).SetActive(false);

        //-------------------------------------------------
        // アクティブー設定
        //-------------------------------------------------
        for (int i=0; i<(int)Consts.ButtonCategory.MAX; i++)
        {
            // First pass: every category's container goes back to its stored position, and each of
            // its buttons is zeroed and made touchable. The per-category blocks below then
            // override type and position.
            btnViews[i].transform.localPosition = buttonPositions[i];
            for (int k=0; k<ButtonSize(i); k++)
            {
                buttons[i][k].position = Vector3.zero;
                buttons[i][k].touch = true;
            }
        }
        // ボタン配置設定
        int category = 0;

        category = (int)Consts.ButtonCategory.PURCHASE;
        ButtonObject(category, 0).type = Consts.ButtonType.PURCHASE;

        category = (int)Consts.ButtonCategory.PURCHASE_INFORMATION;
        ButtonObject(category, 0).type = Consts.ButtonType.CANCEL_SQUARE;
        ButtonObject(category, 1).type = Consts.ButtonType.PURCHASE_SCTRANSACTION;
        ButtonObject(category, 2).type = Consts.ButtonType.PURCHASE_SETTLEMENT;
        // localCounter rebases a loop index within a group. For a mirrored pair, x = -k*(1-2n)
        // with n = 0 or 1 gives -k and then +k.
        int localCounter;
        for (int i=0; i<ButtonSize(category); i++)
        {
            float locX = 0, locY = 0;
            localCounter = i;

            if (i == 0) {
                locX = +65; locY = +87;
            }
            // The two buttons are mirrored: i=1 gives x=-35 and i=2 gives x=+35, both at y=-84.
            if (i >= 1 && i <= 2) {
                localCounter -= 1;
                locX = -35 * (1 - localCounter * 2); locY = -84;
            }
            ButtonObject(category, i).positionX = locX;
            ButtonObject(category, i).positionY = locY;
        }

        category = (int)Consts.ButtonCategory.TITLE;
        ButtonObject(category, 0).type = Consts.ButtonType.TITLE_GAMEPLAY;
        ButtonObject(category, 1).type = Consts.ButtonType.SHOP_IN;
        ButtonObject(category, 2).type = Consts.ButtonType.CHARACHANGE_IN;
        for (int i=0; i<ButtonSize(category); i++)
        {
            float locX = 0, locY = 0;
            localCounter = i;

            if (i == 0) {
                locX = +20; locY = -48;
            }
            // The shop and character buttons sit at x=-60 and x=+60.
            if (i >= 1 && i <= 2) {
                localCounter -= 1;
                locX = -60 * (1 - localCounter * 2); locY = -48;
            }
            ButtonObject(category, i).positionX = locX;
            ButtonObject(category, i).positionY = locY;
        }

        // The shop and character-change buttons are shown only once their features are unlocked.
        ButtonObject(category, 1).gameObject.SetActive( IsUnlock(Consts.UnlockType.SHOP) );
        ButtonObject(category, 2).gameObject.SetActive( IsUnlock(Consts.UnlockType.CHARACHANGE) );


        category = (int)Consts.ButtonCategory.TITLE_MODECHANGE;
        ButtonObject(category, 0).type = Consts.ButtonType.MODECHANGE_WORK;
        // Locked modes get the _NOT button variants, so the button type reflects the unlock state.
        ButtonObject(category, 1).type = (!IsUnlock(Consts.UnlockType.ENDLESS)) ? Consts.ButtonType.MODECHANGE_ENDLESS_NOT : Consts.ButtonType.MODECHANGE_ENDLESS;
        ButtonObject(category, 2).type = (!IsUnlock(Consts.UnlockType.CHALLENGE)) ? Consts.ButtonType.MODECHANGE_CHALLENGE_NOT : Consts.ButtonType.MODECHANGE_CHALLENGE;
        for (int i=0; i<ButtonSize(category); i++)
        {
            float locX = 0, locY = 0;
            // Only the first two buttons are placed, at x=-36 and x=+36. Any later index stays at
            // the origin, and index 2 is hidden just below.
            if (i == 0) { locX = -36; locY =   0;}
            if (i == 1) { locX = +36; locY =   0;}
            ButtonObject(category, i).positionX = locX;
            ButtonObject(category, i).positionY = locY;
        }
        ButtonObject(category, 2).SetActive(false);


        category = (int)Consts.ButtonCategory.STATUS;
        ButtonObject(category, 0).type = Consts.ButtonType.TITLE_OPTION;
        // The leaderboard button follows the ENDLESS unlock, and the achievement button follows
        // the CHARACHANGE unlock.
        ButtonObject(category, 1).type = (!IsUnlock(Consts.UnlockType.ENDLESS)) ? Consts.ButtonType.TITLE_LEADERBOARD_NOT : Consts.ButtonType.TITLE_LEADERBOARD;
        ButtonObject(category, 2).type = (!IsUnlock(Consts.UnlockType.CHARACHANGE)) ? Consts.ButtonType.TITLE_ACHIEVEMENT_NOT : Consts.ButtonType.TITLE_ACHIEVEMENT;
        ButtonObject(category, 3).type = Consts.ButtonType.TITLE_SHARE;

        for (int i=0; i<ButtonSize(category); i++)
        {
            float locX = 0, locY = 0;
            // The four status buttons are spaced 32 apart, from x=-64 to x=+32.
            if (i == 0) { locX = -64;}
            if (i == 1) { locX = -32;}
            if (i == 2) { locX =   0;}
            if (i == 3) { locX = +32;}
            ButtonObject(category, i).positionX = locX;
            ButtonObject(category, i).positionY = locY;
        }

        category = (int)Consts.ButtonCategory.OPTION_PAGE;
        ButtonObject(category, 0).type = Consts.ButtonType.CANCEL_SQUARE;
        ButtonObject(category, 1).type = Consts.ButtonType.PAGE_PREV;
        ButtonObject(category, 2).type = Consts.ButtonType.PAGE_NEXT;
        for (int i=0; i<ButtonSize(category); i++)
        {
            float locX = 0, locY = 0;
            localCounter = i;

            if (i == 0) {
                locX = +60; locY = +80;
            }
            // Page arrows are mirrored at x=-48 and x=+48.
            if (i >= 1 && i <= 2) {
                localCounter -= 1;
                locX = -48 * (1 - localCounter * 2); locY = -76;
            }
            ButtonObject(category, i).positionX = locX;
            ButtonObject(category, i).positionY = locY;
        }
        // The option page view is refreshed only after its buttons are typed and placed.
        UpdateOptionPage(0);

        category = (int)Consts.ButtonCategory.OPTION_SWITCH;
        for (int i=0; i<ButtonSize(category); i++)
        {
            // Types are assigned as SWITCH_BGM plus the index. This relies on the switch button
            // types being consecutive enum values in the same order as the buttons. Positions stay
            // at zero.
            int j = (int)Consts.ButtonType.SWITCH_BGM;
            ButtonObject(category, i).type = (Consts.ButtonType)(j+i);

            float locX = 0, locY = 0;
            localCounter = i;
            ButtonObject(category, i).positionX = locX;
            ButtonObject(category, i).positionY = locY;
        }

        category = (int)Consts.ButtonCategory.OPTION_LANGUAGE;
        for (int i=0; i<ButtonSize(category); i++)
        {
            // The same consecutive-enum rule applies, starting at LANGUAGE_EN_US.
            int j = (int)Consts.ButtonType.LANGUAGE_EN_US;
            ButtonObject(category, i).type = (Consts.ButtonType)(j+i);

            float locX = 0, locY = 0;
            localCounter = i;
            ButtonObject(category, i).positionX = locX;
            ButtonObject(category, i).positionY = locY;
        }

        category = (int)Consts.ButtonCategory.OPTION_LINK;
        for (int i=0; i<ButtonSize(category); i++)
        {
            // The same consecutive-enum rule applies, starting at LINK_TERMS.
            int j = (int)Consts.ButtonType.LINK_TERMS;
            ButtonObject(category, i).type = (Consts.ButtonType)(j+i);

            float locX = 0, locY = 0;
            localCounter = i;
            ButtonObject(category, i).positionX = locX;
            ButtonObject(category, i).positionY = locY;
        }

        category = (int)Consts.ButtonCategory.MISSION_SELECT;
        ButtonObject(category, 0).type = Consts.ButtonType.MISSION_CANCEL;
        ButtonObject(category, 1).type = Consts.ButtonType.PAGE_PREV;
        ButtonObject(category, 2).type = Consts.ButtonType.PAGE_NEXT;
        for (int i=0; i<ButtonSize(category); i++)
        {
            float locX = 0, locY = 0;
            localCounter = i;

            if (i == 0) {
                locX = +40; locY = +84;
            }
            // The mission page arrows are mirrored at x=-69 and x=+69 on the center line.
            if (i >= 1 && i <= 2) {
                localCounter -= 1;
                locX = -69 * (1 - localCounter * 2); locY = +0;
            }
            ButtonObject(category, i).positionX = locX;
            ButtonObject(category, i).positionY = locY;
        }
        // The page buttons are refreshed after layout so their state matches the current mission
        // page.
        UpdatePageButton();

        category = (int)Consts.ButtonCategory.MISSION_INFORMATION;
        ButtonObject(category, 0).type = Consts.ButtonType.CANCEL_SQUARE;
        ButtonObject(category, 1).type = Consts.ButtonType.MISSION_PLAY;
        ButtonObject(category, 2).type = Consts.ButtonType.MISSION_ENDLESS_LVDOWN;
        ButtonObject(category, 3).type = Consts.ButtonType.MISSION_ENDLESS_LVUP;
        ButtonObject(category, 4).type = Consts.ButtonType.MISSION_LEADERBOARD;
        for (int i=0; i<ButtonSize(category); i++)
        {
            float locX = 0, locY = 0;
            localCounter = i;

            if (i == 0) {
                locX = +66; locY = +85;
            }
            if (i == 1) {
                locX = +26; locY = -85;
            }
            // The endless level down/up pair is rebased by 2 so that i=2 gives x=-61 and i=3 gives
            // x=+61.
            if (i == 2 || i == 3) {
                localCounter -=2;
                locX = -61 * (1 - localCounter * 2); locY = +41;
            }
            if (i == 4) {
                locX = -58; locY = +73;
            }
            ButtonObject(category, i).positionX = locX;
            ButtonObject(category, i).positionY = locY;
        }

        // The level buttons are enabled from the saved endless level against the maximum level.
        SetLVButtonActive(storage.LoadEndlessLV(), EndlessMaxLV());

        category = (int)Consts.ButtonCategory.GAME;
        ButtonObject(category, 0).type = Consts.ButtonType.GAME_PAUSE;

        category = (int)Consts.ButtonCategory.PAUSE;
        ButtonObject(category, 0).type = Consts.ButtonType.CANCEL_SQUARE;
        ButtonObject(category, 1).type = Consts.ButtonType.GAME_TITLE;
        ButtonObject(category, 2).type = Consts.ButtonType.GAME_RETRY;
        ButtonObject(category, 3).type = Consts.ButtonType.GAME_PLAY;
        ButtonObject(category, 4).type = Consts.ButtonType.GAME_OPTION;

        for (int i=0; i<ButtonSize(category); i++)
        {
            float locX = 0, locY = 0;
            localCounter = i;

            if (i == 0) {
                locX = +65; locY = +85;
            }
            // Buttons 1 to 3 form one row: x = -49*(1-n) gives -49, 0 and +49. Index 4 matches no
            // branch and stays at the origin.
            if (i >= 1 && i <= 3) {
                localCounter -= 1;
                locX = -49 * (1 - localCounter); locY = +0;
            }
            ButtonObject(category, i).positionX = locX;
            ButtonObject(category, i).positionY = locY;
        }
        // The pause cancel button starts hidden.
        ButtonObject(category, 0).gameObject.SetActive(false);

        category = (int)Consts.ButtonCategory.RESULT;
        ButtonObject(category, 0).type = Consts.ButtonType.GAME_TITLE;
        ButtonObject(category, 1).type = Consts.ButtonType.GAME_RETRY;
        ButtonObject(category, 2).type = Consts.ButtonType.GAME_NEXTLV;
        ButtonObject(category, 3).type = Consts.ButtonType.SHARE_TW;
        ButtonObject(category, 4).type = Consts.ButtonType.SHARE_FB;
        ButtonObject(category, 5).type = Consts.ButtonType.SHARE_EP;
        ButtonObject(category, 6).type = Consts.ButtonType.GAME_PRESENT;

        for (int i=0; i<ButtonSize(category); i++)
        {
            float locX = 0, locY = 0;
            localCounter = i;

            // The first three result buttons sit in a row at x=-52, 0 and +52. The share buttons
            // at indices 3 to 5 step by 19 from x=29, giving 29, 48 and 67 at y=28. The present
            // button sits at x=-35.
            if (i >= 0 && i <= 2) {
                locX = -52 * (1 - localCounter); locY = +0;
            }
            if (i >= 3 && i <= 5) {
                localCounter -= 3;
                locX = +29 + 19 * localCounter; locY = +28;
            }
            if (i >= 6 && i <= 6) {
                localCounter -= 6;
                locX = -35; locY = +28;
            }
            ButtonObject(category, i).positionX = locX;
            ButtonObject(category, i).positionY = locY;
        }
        // The blink effect is parented to result button 5 and centered on it, so it moves with
        // that button.
        buttonBlink.transform.parent = ButtonObject(category, 5).transform;
        buttonBlink.transform.localPosition = Vector3.zero;

        category = (int)Consts.ButtonCategory.CONTINUE;
        ButtonObject(category, 0).type = Consts.ButtonType.CONTINUE_USEORICHALCUM;
        ButtonObject(category, 1).type = Consts.ButtonType.CONTINUE_USEMOVIE;
        ButtonObject(category, 2).type = Consts.ButtonType.CONTINUE_CANCEL;

        for (int i=0; i<ButtonSize(category); i++)
        {
            float locX = 0, locY = 0;
            // The continue buttons stack vertically: i=0 gives y=+20, i=1 gives 0 and i=2 gives
            // -20.
            locY = -20 * (i - 1);
            ButtonObject(category, i).positionX = locX;
            ButtonObject(category, i).positionY = locY;
        }

        category = (int)Consts.ButtonCategory.SHOP;
        ButtonObject(category, 0).type = Consts.ButtonType.SHOP_EXIT;
        ButtonObject(category, 1).type = Consts.ButtonType.SHOP_HELP_POWER;
        ButtonObject(category, 2).type = Consts.ButtonType.SHOP_HELP_BATTERY;
        ButtonObject(category, 3).type = Consts.ButtonType.SHOP_HELP_ALCHEMY;
        for (int i=0; i<ButtonSize(category); i++)
        {
            float locX = 0, locY = 0;
            if (i == 0) {
                locX = +60; locY = -48;
            } else {
                // The help buttons are moved under the matching help panel, using pukHelps[i-1]
                // for i from 1. Scale and local position are reset there, so their position fields
                // stay at zero.
                ButtonObject(category, i).transform.parent = pukHelps[i-1].transform;
                ButtonObject(category, i).transform.localScale = Vector3.one;
                ButtonObject(category, i).transform.localPosition = Vector3.zero;
            }
            ButtonObject(category, i).positionX = locX;
            ButtonObject(category, i).positionY = locY;
        }

        category = (int)Consts.ButtonCategory.SHOP_TRADEMAG;
        ButtonObject(category, 0).type = Consts.ButtonType.SHOP_TRADEMAG;
        ButtonObject(category, 0).positionX = 0;
        ButtonObject(category, 0).positionY = 0;

        category = (int)Consts.ButtonCategory.SHOP_TAB;
        for (int i=0; i<ButtonSize(category); i++)
        {
            int j = (int)Consts.ButtonType.SHOP_TAB_STATUS;
            ButtonObject(category, i).type = (Consts.ButtonType)(j+i);
            localCounter = i;
            // The tabs are typed consecutively from SHOP_TAB_STATUS and placed at x=-49, 0, +49
            // and so on.
            float locX = -49 * (1 - localCounter), locY = +0;
            ButtonObject(category, i).positionX = locX;
            ButtonObject(category, i).positionY = locY;
        }

        for (int i=0; i<(int)Consts.PowerUpType.MAX; i++)
        {
            // Each power-up type has its own button category offset from SHOP_STATUS_POWER. Each
            // category is assumed to hold at least five buttons.
            category = (int)Consts.ButtonCategory.SHOP_STATUS_POWER + i;
            for (int j=0; j<5; j++)
            {
                // The type index is PUK_POWER_LV1 + i*5 + j, so the level enum values must be laid
                // out in blocks of five per power type. The x position is 18+21*(j-2), which gives
                // -24, -3, 18, 39 and 60.
                buttons[category][j].type = (Consts.ButtonType)((int)Consts.ButtonType.PUK_POWER_LV1 + i * 5 + j);
                float locX = 18 + 21 * (j - 2), locY = -1;
                buttons[category][j].positionX = locX;
                buttons[category][j].positionY = locY;
            }
        }
        // The power-up buttons are refreshed after every category has been typed and placed.
        UpdatePUKButtons();

        category = (int)Consts.ButtonCategory.SHOP_DIALOG;
        ButtonObject(category, 0).type = Consts.ButtonType.CANCEL_SQUARE;
        ButtonObject(category, 1).type = Consts.ButtonType.SHOP_DIALOG_OK;
        for (int i=0; i<ButtonSize(category); i++)
        {
            float locX = 0, locY = 0;
            localCounter = i;
            if (i == 0) { locX = -54; locY = -34; }
            if (i == 1) { locX = +11; locY = -34; }
            ButtonObject(category, i).positionX = locX;
            ButtonObject(category, i).positionY = locY;
        }

        // The gate count display is updated as the last step, after the rest of the state has been
        // reset.
        UpdateGateNum();
    }

    private void ShopInit()
    {
        // Scrolls every shop cell-type view back to its start position.
        for (int i=0; i<(int)Consts.CellType.MAX; i++)
        {
            shopScrollViews[i].ResetPosition();
        }
    }

    private void SetUserId()
    {
        // プレイヤーデータ読込み
        string userID = storage.LoadUserID();
        // A null or empty saved ID is shown as a dash placeholder instead of a blank.
        if (string.IsNullOrEmpty(userID)) {
            userID = "----------";
        }

        // ID情報
        titleLabelID.text = String.Format("ID:{0}", userID);
    }

    private void SetVersion()
    {
        // バージョン表示
        titleLabelVER.text = String.Format("ver{0}({1})", VersionString.VERSION, VersionString.VERSION_CODE);
    }

    //***************************
    // control purchase
    //***************************

    // 初期化
    private void SetUpPurchaseStore()
    {
        // A new GemAssets is created on every call, but the store is initialized only when it is
        // not already initialized, so repeat calls do not re-initialize it.
        gemAssets = new GemAssets();
        if( !SoomlaStore.Initialized )
            SoomlaStore.Initialize( gemAssets );

        // The purchase state starts at INIT, and prices are marked as not yet refreshed.
        purchaseSequence = PurchaseSequence.INIT;
        refreshedPrice = false;
    }

    // StoreEvents
    private void AttachStoreEvents()
    {
        // Each handler is added once per call. Calling this twice without DetachStoreEvents in
        // between makes every handler run twice per event.
        StoreEvents.OnSoomlaStoreInitialized += OnSoomlaStoreInitialized;
        StoreEvents.OnBillingSupported += OnBillingSupported;
        StoreEvents.OnBillingNotSupported += OnBillingNotSupported;
        StoreEvents.OnRestoreTransactionsStarted += OnRestoreTransactionsStarted;
        StoreEvents.OnRestoreTransactionsFinished += OnRestoreTransactionsFinished;
        StoreEvents.OnMarketItemsRefreshFinished += OnMarketItemRefreshFinished;
        StoreEvents.OnMarketPurchaseStarted += OnMarketPurchaseStarted;
        StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
        StoreEvents.OnUnexpectedStoreError += OnUnexpectedStoreError;
        StoreEvents.OnMarketPurchase += OnMarketPurchase;
    }

    // StoreEvents
    private void DetachStoreEvents()
    {
        // Each handler is removed once per call, matching AttachStoreEvents.
        StoreEvents.OnSoomlaStoreInitialized -= OnSoomlaStoreInitialized;
        StoreEvents.OnBillingSupported -= OnBillingSupported;
        StoreEvents.OnBillingNotSupported -= OnBillingNotSupported;
        StoreEvents.OnRestoreTransactionsStarted -= OnRestoreTransactionsStarted;
        StoreEvents.OnRestoreTransactionsFinished -= OnRestoreTransactionsFinished;
        StoreEvents.OnMarketItemsRefreshFinished -= OnMarketItemRefreshFinished;
        StoreEvents.OnMarketPurchaseStarted -= OnMarketPurchaseStarted;
        StoreEvents.OnMarketPurchaseCancelled -= OnMarketPurchaseCancelled;
        StoreEvents.OnUnexpectedStoreError -= OnUnexpectedStoreError;
        StoreEvents.OnMarketPurchase -= OnMarketPurchase;
    }

    // 価格再取得
    private void RefreshPurchasePrice()
    {
        // Cells are first filled with local prices. refreshedPrice becomes true only when
        // OnMarketItemRefreshFinished arrives after the asynchronous refresh.
        refreshedPrice = false;
        InitCellPurchasePrice();

        SoomlaStore.RefreshMarketItemsDetails();
    }

    // 購入状況リストア
    private void RestoreTransactions()
    {
        SoomlaStore.RestoreTransactions();
    }

    /// <summary>
    /// Builds the price list from the local store catalog. Every currency pack is cast to
    /// PurchaseWithMarket, so a pack with any other purchase type throws InvalidCastException.
    /// </summary>
    private void InitCellPurchasePrice()
    {
        List<MarketItem> marketItems = new List<MarketItem>();
        List<VirtualCurrencyPack> vcItems = StoreInfo.CurrencyPacks;
        foreach (VirtualCurrencyPack vit in vcItems) {
            PurchaseWithMarket purType = (PurchaseWithMarket)vit.PurchaseType;
            MarketItem mItem = purType.MarketItem;
            // When the market price text is missing, it is written back onto the MarketItem as a
            // dollar string from Price, so later readers see it too. For example, 0.99 becomes
            // "$0.99".
            if (string.IsNullOrEmpty(mItem.MarketPriceAndCurrency)) {
                mItem.MarketPriceAndCurrency = string.Format("${0:0.00}", mItem.Price);
            }
            marketItems.Add(mItem);
        }

        UpdateCellPurchasePrice( marketItems );
    }

    // ストア初期化
    public void OnSoomlaStoreInitialized()
    {
        Debug.Log("******************* OnSoomlaStoreInitialized");
    }

    // ストア購入可
    public void OnBillingSupported()
    {
        Debug.Log("******************* OnBillingSupported");

        // Records that billing is available.
        billingSuported = true;
    }

    // ストア購入不可
    public void OnBillingNotSupported()
    {
        Debug.Log("******************* OnBillingNotSupported");

        billingSuported = true;
    }

    public void OnRestoreTransactionsStarted()
    {
        Debug.Log("******************* OnRestoreTransactionsStarted");
    }

    public void OnRestoreTransactionsFinished(bool success)
    {
        Debug.Log("******************* OnRestoreTransactionsFinished");
    }

    // アイテム情報の取得終了イベント
    public void OnMarketItemRefreshFinished(List<MarketItem> items)
    {
        Debug.Log("******************* OnMarketItemRefreshFinished");

        // 購入金額でソート
        List<VirtualCurrencyPack> goodsItems = StoreInfo.CurrencyPacks;
        List<VirtualCurrencyPack> sorted = goodsItems;
        sorted.Sort( (a, b) =>
        {
            int r;
            double am = ((PurchaseWithMarket)a.PurchaseType).MarketItem.Price;
            double bm = ((PurchaseWithMarket)b.PurchaseType).MarketItem.Price;
            // The price difference is scaled by 100 and truncated, so cheaper packs come first.
            // For example, 0.99 against 4.99 gives -400.
            r = (int)((am - bm) * 100);
            return (r);
        }
        );

        // The cells are updated from the items the store returned, not from the sorted list.
        UpdateCellPurchasePrice( items );

        refreshedPrice = true;
    }

    public void OnMarketPurchaseStarted(PurchasableVirtualItem pvi)
    {
        Debug.Log("******************* OnMarketPurchaseStarted: " + pvi.ItemId);
    }

    public void OnMarketPurchaseCancelled(PurchasableVirtualItem pvi)
    {
        Debug.Log("******************* OnMarketPurchaseCancelled: " + pvi.ItemId);

        // A cancel changes state only during an active purchase, so a late cancel cannot overwrite
        // SUCCESS or ERROR.
        if( purchaseSequence == PurchaseSequence.PURCHASING ) {
            purchaseSequence = PurchaseSequence.CANCEL;
        }
    }

    public void OnUnexpectedStoreError(int errorCode)
    {
        Debug.Log("******************* OnUnexpectedStoreError: " + errorCode);

        // An error during a purchase, or after it reported success, ends the purchase as ERROR.
        // Other states are left unchanged.
        if( purchaseSequence == PurchaseSequence.PURCHASING ||
            purchaseSequence == PurchaseSequence.SUCCESS ) {
            purchaseSequence = PurchaseSequence.ERROR;
        }
    }

    // 課金完了
    public void OnMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
    {
        Debug.Log("******************* OnMarketPurchase: " + pvi.ItemId + " | payload: " + payload + " | extra: " + extra.ToString());

        // Looks up the pack by item ID. If no pack matches, vi is null and the next line throws.
        VirtualCurrencyPack vi = StoreInfo.CurrencyPacks.Find(a => a.ItemId == pvi.ItemId);
        string product_id = ((PurchaseWithMarket)vi.PurchaseType).MarketItem.ProductId;
        string original_json = null;
        string signature = null;
        string receipt = null;

        // The extra dictionary must contain both keys, or the indexer throws KeyNotFoundException.
        signature = extra["signature"];
        original_json = extra["originalJson"];

        // The receipt is the original JSON encoded as UTF-8 bytes and then Base64. For example,
        // "{}" becomes "e30=".
        receipt = System.Convert.ToBase64String( System.Text.Encoding.UTF8.GetBytes(original_json) );

        print("product_id: " + product_id);

        Storage.PurchaseReceipt pr = new Storage.PurchaseReceipt(product_id, receipt, signature);
        // The receipt is queued whatever the current purchase state is, so a purchase that
        // completes outside the PURCHASING state is still recorded.
        storage.EnqueueReceipt(pr);

        // The state moves to SUCCESS only from PURCHASING, which leaves CANCEL and ERROR
        // unchanged.
        if( purchaseSequence == PurchaseSequence.PURCHASING ) {
            purchaseSequence = PurchaseSequence.SUCCESS;
        }
    }

    // 購入
    private Coroutine BuyInAppPurchase(string itemID)
    {
        print("BuyInAppPurchase");
        print("itemID: " + itemID);
        print("billingSuported: " + billingSuported);
        print("refreshedPrice: " + refreshedPrice);
        print("purchaseSequence: " + purchaseSequence);

        // Logs the state the purchase depends on, then starts the purchase coroutine. It returns
        // the Coroutine so a caller can yield on it until the purchase finishes.
        Coroutine buyGem = StartCoroutine( CoBuyInAppPurchase(itemID) );

        return( buyGem );
    }
}

/*
 * Turns button and tap-area releases into changes of the game's `sequence` state, plus side
 * actions such as dialogs, ads, coroutines and KPI events. The button handler locks on the
 * instance and drops input while the game is stopped, in the tap prelude, or when the tutorial
 * claims it. It then reacts only when the category and the current sequence match, mostly by
 * assigning the next sequence and often saving `oldsequence` first. The tap handler filters taps
 * against the sequence, tutorial, battery, burst and bonus flags and queues accepted ones in
 * `tapstack`. `SetProcess` resolves one tap area into a tutorial step, a burst, or a mining tap
 * that moves the sequence to PROCESS; the rest are category-indexed lookups and the initial data
 * load.
 */
using UnityEngine;

public partial class GameManager : MonoBehaviour, IButtonConfig, IEventConfig
{

	#region IButtonConfig Members

	/// <summary>
	/// Each category acts only when the current sequence equals one expected value; any other
	/// combination is silently ignored. The handler only assigns `sequence`, opens dialogs or URLs,
	/// or starts coroutines, and does not run the screen transitions itself.
	/// </summary>
	public void OnRelease(Consts.ButtonCategory category, Consts.ButtonType type) {
		Debug.Log("OnRelease");
		// `SetProcess` writes `sequence` under the same `lock (this)`, so a button release and a
		// tap cannot interleave their writes.
		lock (this) {
			if (sequence == Consts.GameSequence.GAMESTOP
				|| sequence == Consts.GameSequence.PRECEDE_TAP) return;
			// When the tutorial check returns true, the release is consumed and no category
			// handling runs.
			if (CheckTutorialSequence()) return;
			// `ns` keeps the value from before this call, so the TITLE test below still sees TITLE
			// after `sequence` has been set to PURCHASEIN.
			Consts.GameSequence ns = sequence;
			switch (category) {
				case Consts.ButtonCategory.PURCHASE:
					switch (ns) {
						case Consts.GameSequence.TITLE:
						case Consts.GameSequence.SHOPWAIT:
						case Consts.GameSequence.RECHARGEWAIT:
						case Consts.GameSequence.STAGEINFOWAIT:
							if (type != Consts.ButtonType.PURCHASE) break;
							// `oldsequence` keeps the screen the purchase view was opened from;
							// the KPI store event is sent only when that screen was TITLE.
							oldsequence = sequence;
							sequence = Consts.GameSequence.PURCHASEIN;
							if (ns == Consts.GameSequence.TITLE) {
								KPI.Title(KPI.TitleSubEvent.Store);
							}
							break;
					}
					break;
				case Consts.ButtonCategory.PURCHASE_INFORMATION:
					switch (ns) {
						case Consts.GameSequence.PURCHASEWAIT:
							switch (type) {
								case Consts.ButtonType.PURCHASE_SCTRANSACTION:
									// The localized URL-LANGUAGE text is passed as the format
									// argument of the URL constant.
									Application.OpenURL(string.Format(Define.URL_TOKUTEI, Utility.LocalizeText("URL-LANGUAGE")));
									break;
								case Consts.ButtonType.PURCHASE_SETTLEMENT:
									Application.OpenURL(string.Format(Define.URL_SIKIN, Utility.LocalizeText("URL-LANGUAGE")));
									break;
								case Consts.ButtonType.CANCEL_SQUARE:
									sequence = Consts.GameSequence.PURCHASEOUT;
									break;
							}
							break;
					}
					break;
				case Consts.ButtonCategory.TITLE:
					switch (ns) {
						case Consts.GameSequence.TITLE:
							switch (type) {
								case Consts.ButtonType.SHOP_IN:
									// Entering the shop is blocked while either endless-tutorial
									// check, for WORK or for ENDLESS, is true; the tap then does
									// nothing.
									if (!CheckShowEndless(Consts.Mode.WORK) && !CheckShowEndless(Consts.Mode.ENDLESS)) {
										sequence = Consts.GameSequence.SHOPIN;
										Debug.Log("ショップ画面に遷移時広告");
										ShowBanner(true);
										ShowInterstitial(true);
										KPI.Title(KPI.TitleSubEvent.Shop);
									}
									break;
								case Consts.ButtonType.CHARACHANGE_IN:
									// Character change has one more gate than the shop: it also
									// waits until the first tutorial's DIALOG_2 check is false.
									if (!CheckShowFirst(Consts.TutorialSequence.DIALOG_2)
										&& !CheckShowEndless(Consts.Mode.WORK)
										&& !CheckShowEndless(Consts.Mode.ENDLESS)) {
										sequence = Consts.GameSequence.CHARACHANGEIN;
										Debug.Log("キャラクター選択画面表示時広告");
										ShowBanner(false);
										ShowInterstitial(true);
										KPI.Title(KPI.TitleSubEvent.CharacterSelect);
									}
									break;
								case Consts.ButtonType.TITLE_GAMEPLAY:
									// Play starts the `GamePlay` coroutine and leaves `sequence`
									// unchanged here.
									StartCoroutine(GamePlay());
									break;
							}
							break;
					}
					break;
				case Consts.ButtonCategory.TITLE_MODECHANGE:
					switch (ns) {
						case Consts.GameSequence.TITLE:
							switch (type) {
								case Consts.ButtonType.MODECHANGE_WORK:
									if (!CheckShowEndless(Consts.Mode.WORK)) {
										sequence = Consts.GameSequence.CHANGEGAMEMODE_WORK;
									}
									break;
								// Unlike WORK and CHALLENGE, switching to ENDLESS has no
								// `CheckShowEndless(WORK)` gate.
								case Consts.ButtonType.MODECHANGE_ENDLESS:
									sequence = Consts.GameSequence.CHANGEGAMEMODE_ENDLESS;
									break;
								case Consts.ButtonType.MODECHANGE_CHALLENGE:
									if (!CheckShowEndless(Consts.Mode.WORK)) {
										sequence = Consts.GameSequence.CHANGEGAMEMODE_CHALLENGE;
									}
									break;
								// The _NOT variants are locked modes; they only show the unlock
								// explanation dialog for that mode.
								case Consts.ButtonType.MODECHANGE_ENDLESS_NOT:
									ShowModeChangeDialog(Consts.UnlockType.ENDLESS);
									break;
								case Consts.ButtonType.MODECHANGE_CHALLENGE_NOT:
									ShowModeChangeDialog(Consts.UnlockType.CHALLENGE);
									break;
							}
							break;
					}
					break;
				case Consts.ButtonCategory.SHOP:
				case Consts.ButtonCategory.SHOP_TRADEMAG:
					switch (ns) {
						case Consts.GameSequence.SHOPWAIT:
							switch (type) {
								// Leaving the shop is held back while the shop tutorial's DIALOG_2
								// check is true.
								case Consts.ButtonType.SHOP_EXIT:
									if (!CheckShowShop(Consts.TutorialSequence.DIALOG_2)) {
										sequence = Consts.GameSequence.SHOPOUT;
									}
									break;
								case Consts.ButtonType.SHOP_TRADEMAG:
									sequence = Consts.GameSequence.CHANGETRADEMAG;
									break;
								case Consts.ButtonType.SHOP_HELP_POWER:
								case Consts.ButtonType.SHOP_HELP_BATTERY:
								case Consts.ButtonType.SHOP_HELP_ALCHEMY:
									// Setting GAMESTOP makes the guard at the top reject further
									// button releases while the help dialog is open; `oldsequence`
									// keeps SHOPWAIT.
									oldsequence = sequence;
									sequence = Consts.GameSequence.GAMESTOP;
									// The status key is the enum name without its prefix, e.g.
									// SHOP_HELP_BATTERY gives "BATTERY".
									xellDialog.SetStatus (type.ToString ().Replace ("SHOP_HELP_", string.Empty));
									StartCoroutine (ShowStatusHelpDialog());
									break;
							}
							break;
					}
					break;
				case Consts.ButtonCategory.SHOP_TAB:
					switch (ns) {
						case Consts.GameSequence.SHOPWAIT:
							switch (type) {
								case Consts.ButtonType.SHOP_TAB_STATUS:
									sequence = Consts.GameSequence.SHOPMENU_POWERUP;
									break;
								case Consts.ButtonType.SHOP_TAB_EQUIP:
									sequence = Consts.GameSequence.SHOPMENU_EQUIPMENT;
									break;
								case Consts.ButtonType.SHOP_TAB_TRADE:
									sequence = Consts.GameSequence.SHOPMENU_GEMTRADE;
									break;
							}
							break;
					}
					break;
				case Consts.ButtonCategory.SHOP_STATUS_POWER:
				case Consts.ButtonCategory.SHOP_STATUS_BATTERY:
				case Consts.ButtonCategory.SHOP_STATUS_ALCHEMY:
					switch (ns) {
						case Consts.GameSequence.SHOPWAIT:
							bool isPukButton = false;
							Consts.ButtonType firstButton = Consts.ButtonType.PUK_POWER_LV1;
							// Two contiguous enum ranges are recognized: the plain level buttons
							// and the _BUY buttons. `firstButton` is the start of whichever range
							// matched, so both kinds map to the same offsets.
							if ((int)Consts.ButtonType.PUK_POWER_LV1 <= (int)type && (int)type <= (int)Consts.ButtonType.PUK_ALCHEMY_LV5) {
								isPukButton = true;
								firstButton = Consts.ButtonType.PUK_POWER_LV1;
							}
							if ((int)Consts.ButtonType.PUK_POWER_LV1_BUY <= (int)type && (int)type <= (int)Consts.ButtonType.PUK_ALCHEMY_LV5_BUY) {
								isPukButton = true; 
								firstButton = Consts.ButtonType.PUK_POWER_LV1_BUY;
							}
							if (isPukButton) {
								// `% 5` gives the level slot within one status row, and
								// `statusIndex` relies on the POWER, BATTERY and ALCHEMY
								// categories being consecutive. Example: an offset of 7 gives slot
								// 2 and `shops[7]`.
								int slot = ((int)type - (int)firstButton) % 5;
								int statusIndex = (int)category - (int)Consts.ButtonCategory.SHOP_STATUS_POWER;
								// With `statusLVs[i]` = 2: slot 2 is buyable and not bought, so it
								// shows BUY; slot 1 is bought and slot 3 is out of reach, and both
								// show SOLD.
								bool isbuyable = statusLVs [statusIndex] >= slot;
								bool isbought = statusLVs [statusIndex] > slot;
								int shopIndex = (int)type - (int)firstButton;
								shopDialog.Set (shops [shopIndex], isbought || !isbuyable ? (int)Consts.XellScale.SOLD : (int)Consts.XellScale.BUY);
								sequence = Consts.GameSequence.PUKDIALOGPROCESS;
							}
							break;
					}
					break;
				case Consts.ButtonCategory.MISSION_SELECT:
					switch (ns) {
						case Consts.GameSequence.STAGEWAIT:
							switch (type) {
								case Consts.ButtonType.PAGE_PREV:
									MovePage(false);
									break;
								case Consts.ButtonType.PAGE_NEXT:
									MovePage(true);
									break;
								case Consts.ButtonType.MISSION_CANCEL:
									ShowBanner(true);
									sequence = Consts.GameSequence.STAGEOUT;
									break;
							}
							break;
					}
					break;
				case Consts.ButtonCategory.MISSION_INFORMATION:
					switch (ns) {
						case Consts.GameSequence.STAGEINFOWAIT:
							switch (type) {
								case Consts.ButtonType.MISSION_PLAY:
									// Any selected one-time item routes play through the item
									// purchase step; the loop does not stop early, but the result
									// is the same.
									bool isSelected_OnetimeItem = false;
									for (int i = 0; i < onetimeItems.Length; i++) {
										if (onetimeItems [i].IsSelected()) isSelected_OnetimeItem = true;
									}
									// The one-time item blocker is activated before branching, so
									// it is active on both play paths.
									untouchOnetimeItems.SetActive(true);
									if (isSelected_OnetimeItem) {
										sequence = Consts.GameSequence.STAGEINFOBUYONETIMEITEM;
									} else {
										sequence = Consts.GameSequence.STAGEINFOOK;
									}
									break;
								case Consts.ButtonType.CANCEL_SQUARE:
									sequence = Consts.GameSequence.STAGEINFOCANCEL;
									break;
								case Consts.ButtonType.MISSION_LEADERBOARD:
									oldsequence = sequence;
									sequence = Consts.GameSequence.LEADERBOARD;
									break;
								case Consts.ButtonType.MISSION_ENDLESS_LVUP:
									// The endless level is stepped by +1 or -1 through a coroutine
									// rather than inline.
									StartCoroutine(UpdateEndlessLV(1));
									break;
								case Consts.ButtonType.MISSION_ENDLESS_LVDOWN:
									StartCoroutine(UpdateEndlessLV(-1));
									break;
							}
							break;
					}
					break;
				case Consts.ButtonCategory.GAME:
					switch (ns) {
						case Consts.GameSequence.WAIT:
							// Pause is accepted only from WAIT; pausing also requests an
							// interstitial.
							if (type == Consts.ButtonType.GAME_PAUSE) {
								sequence = Consts.GameSequence.GAMEPAUSEIN;
								Debug.Log ("ポーズ画面を開いたとき");
								ShowInterstitial (true);
							}
							break;
					}
					break;
				case Consts.ButtonCategory.PAUSE:
					switch (ns) {
						case Consts.GameSequence.PAUSEMENU:
							switch (type) {
								case Consts.ButtonType.GAME_PLAY:
									sequence = Consts.GameSequence.GAMEPAUSEOUT;
									break;
								case Consts.ButtonType.GAME_TITLE:
									// From the pause menu the exit check is called with true, and
									// from results with false. The dialog's argument picks the
									// destination: true for title, false for retry.
									if (CanShowWorkExitDialog(true)) {
										ShowWorkExitDialog(true);
									} else {
										sequence = Consts.GameSequence.GAMEEND;
									}
									break;
								case Consts.ButtonType.GAME_RETRY:
									if (CanShowWorkExitDialog(true)) {
										ShowWorkExitDialog(false);
									} else {
										sequence = Consts.GameSequence.GAMERETRY;
									}
									break;
								case Consts.ButtonType.GAME_OPTION:
									// Options are initialized lazily on first open, with page 0
									// shown. Unlike the title path, an already set-up pause path
									// does not refresh the toggles.
									showsPauseMenu = true;
									oldsequence = sequence;
									sequence = Consts.GameSequence.OPTIONIN;
									if (!manageOptions.setuped) {
										manageOptions.Init (storage, manageSound, messageDialog);
										UpdateOptionPage (0);
									}
									break;
								case Consts.ButtonType.CANCEL_SQUARE:
									sequence = Consts.GameSequence.GAMEPAUSEOUT;
									break;
							}
							break;
					}
					break;
				case Consts.ButtonCategory.RESULT:
					switch (ns) {
						case Consts.GameSequence.GAMERESULTWAIT:
							switch (type) {
								case Consts.ButtonType.GAME_TITLE:
									if (CanShowWorkExitDialog(false)) {
										ShowWorkExitDialog(true);
									} else {
										sequence = Consts.GameSequence.GAMEEND;
									}
									// The KPI event is logged whether the exit dialog is shown or
									// the sequence changes directly.
									KPI.GameMode(gamemode, KPI.GameModeSubEvent.Title, GameLevel());
									break;
								case Consts.ButtonType.GAME_RETRY:
									if (CanShowWorkExitDialog(false)) {
										ShowWorkExitDialog(false);
									} else {
										sequence = Consts.GameSequence.GAMERETRY;
									}
									KPI.GameMode(gamemode, KPI.GameModeSubEvent.Retry, GameLevel());
									break;
								case Consts.ButtonType.GAME_CONTINUE:
									sequence = Consts.GameSequence.RECHARGEPROCESS;
									KPI.GameMode(gamemode, KPI.GameModeSubEvent.Continue, GameLevel());
									break;
								case Consts.ButtonType.GAME_PRESENT:
									sequence = Consts.GameSequence.PRESENTPROCESS;
									KPI.GameMode(gamemode, KPI.GameModeSubEvent.Present, GameLevel());
									break;
								case Consts.ButtonType.GAME_NEXTLV:
									sequence = Consts.GameSequence.GAMENEXT;
									break;
								case Consts.ButtonType.SHARE_TW:
									sequence = Consts.GameSequence.SHAREPROCESSTW;
									break;
								case Consts.ButtonType.SHARE_FB:
									sequence = Consts.GameSequence.SHAREPROCESSFB;
									break;
								case Consts.ButtonType.SHARE_EP:
									// The blinking highlight is switched off as soon as the
									// Everyplay share starts.
									buttonBlink.SetActive(false);
									sequence = Consts.GameSequence.SHAREPROCESSEP;
									break;
								case Consts.ButtonType.SHARE_EP_NOT:
									ShowEveryplayDialog();
									break;
							}
							break;
					}
					break;
				case Consts.ButtonCategory.CONTINUE:
					switch (ns) {
						case Consts.GameSequence.RECHARGEWAIT:
							switch (type) {
								case Consts.ButtonType.CONTINUE_USEORICHALCUM:
									// The continue cost is compared with the stored orichalcum
									// count. For example, 3 gems against `rechargeCount` 5 shows
									// the buy prompt and logs it, while 5 or more proceeds.
									if (storage.LoadGem (Consts.RockType.ORICHALCUM) >= rechargeCount) {
										sequence = Consts.GameSequence.RECHARGEOK;
									} else {
										ShowOrichalcumBuyPrompt ();
										KPI.PurchasePromptContinue (gamemode, GameLevel ());
									}
									break;
								case Consts.ButtonType.CONTINUE_USEMOVIE:
									// The ad-continue flag is set before the network check, so it
									// stays true even when the offline error is shown.
									usesAdContinue = true;
									if (Utility.IsNetworkConnected()) {
										sequence = Consts.GameSequence.RECHARGEOK_MOVIE;
									} else {
										ShowErrorDialog(string.Empty, Utility.LocalizeText("DIALOG-OFFLINE-ERROR"));
									}
									break;
								case Consts.ButtonType.CONTINUE_CANCEL:
									sequence = Consts.GameSequence.RECHARGECANCEL;
									break;
							}
							break;
					}
					break;
				case Consts.ButtonCategory.STATUS:
					switch (ns) {
						case Consts.GameSequence.TITLE:
							// The whole title status group, including options, share and
							// leaderboard, is ignored while the WORK endless check is true.
							if (!CheckShowEndless (Consts.Mode.WORK)) {
								switch (type) {
									case Consts.ButtonType.TITLE_OPTION:
										oldsequence = sequence;
										sequence = Consts.GameSequence.OPTIONIN;
										if (!manageOptions.setuped) {
											manageOptions.Init (storage, manageSound, messageDialog);
											UpdateOptionPage (0);
										} else {
											manageOptions.updateToggleOption ();
										}
										ShowBanner(false);
										break;
									case Consts.ButtonType.TITLE_SHARE:
									case Consts.ButtonType.TITLE_SHARE_L:
										StartCoroutine (Utility.Share (net.Share));
										KPI.Title(KPI.TitleSubEvent.Share);
										// Two KPI events are recorded for one title share: a title
										// sub-event and a share event tagged "Intent".
										KPI.Share (KPI.SharePoint.Title, "Intent", null);
										break;
									case Consts.ButtonType.TITLE_LEADERBOARD:
										oldsequence = sequence;
										sequence = Consts.GameSequence.LEADERBOARD;
										break;
									case Consts.ButtonType.TITLE_ACHIEVEMENT:
										oldsequence = sequence;
										sequence = Consts.GameSequence.ACHIEVEMENT;
										break;
									case Consts.ButtonType.TITLE_LEADERBOARD_NOT:
										ShowModeChangeDialog (Consts.UnlockType.ENDLESS);
										break;
									case Consts.ButtonType.TITLE_ACHIEVEMENT_NOT:
										ShowModeChangeDialog (Consts.UnlockType.CHARACHANGE);
										break;
								}
							}
							break;
					}
					break;
				case Consts.ButtonCategory.OPTION_PAGE:
					switch (ns) {
						case Consts.GameSequence.OPTIONWAIT:
							switch (type) {
								case Consts.ButtonType.CANCEL_SQUARE:
									ShowBanner(true);
									sequence = Consts.GameSequence.OPTIONOUT;
									break;
								case Consts.ButtonType.PAGE_PREV:
									UpdateOptionPage(-1);
									break;
								case Consts.ButtonType.PAGE_NEXT:
									UpdateOptionPage(1);
									break;
							}
							break;
					}
					break;
			}
		}
	}

	#endregion

	#region IEventConfig Members

	/// <summary>
	/// Queues a tap only after it passes every filter; with no `tapstack`, taps are dropped. A tap
	/// starts accepted and is rejected outside the listed sequences unless the title tutorial is
	/// showing.
	/// </summary>
	public void OnRelease(int taparea) {
		if (tapstack == null) return;
		bool accepts = true;
		if (sequence != Consts.GameSequence.WAIT
			&& sequence != Consts.GameSequence.GAMESTOP
			&& sequence != Consts.GameSequence.TUTORIALWAIT
			&& sequence != Consts.GameSequence.PRECEDE_TAP
			&& sequence != Consts.GameSequence.SHOPWAIT
			&& sequence != Consts.GameSequence.TITLE
			&& !showTitleTutorial) accepts = false;
		if (accepts) {
			// -1 from `CanTouchArea` means any area is allowed; otherwise only that area passes.
			// For example, a restriction of 2 rejects a tap on 3.
			if (tutorial.CanTouchArea() != -1 && tutorial.CanTouchArea() != taparea) accepts = false;
			// After start, with more than one mine and neither recharge nor battery allowed, taps
			// are rejected outside TUTORIALWAIT. Inside it, a tutorial touch other than NONE
			// enables the battery, and this tap is still accepted.
			if (isStarted && mineCounter > 1
				&& !usesRecharge && !canUseBattery) {
				if (sequence != Consts.GameSequence.TUTORIALWAIT) {
					accepts = false;
				} else {
					if (tutorial.touch () != (int)Consts.TutorialTouchPoint.NONE) {
						canUseBattery = true;
					}
				}
			}
			// An active special rock or bonus time rejects the tap regardless of the earlier
			// checks.
			if (usesSpecialRock || usesBonusTime) accepts = false;
		}
		if (accepts) tapstack.Add(new TapInfo(taparea));
	}

	#endregion
	
	/// <summary>
	/// Applies one tap area and, unless it returns early, moves the game to PROCESS with the
	/// automata on standby. Nothing happens while a shown tutorial is waiting.
	/// </summary>
	private void SetProcess(int taparea) {
		if (showsTutorial && tutorial.IsWait()) return;
		// True when the in-game tutorial is shown outside the title, or when any tutorial whose
		// DIALOG_2 or ENDLESS check holds sits in its WAIT step.
		bool tutorialWaiting = (showsTutorial && !showTitleTutorial)
			|| (CheckShowFirst(Consts.TutorialSequence.DIALOG_2) && firstSequence == Consts.TutorialSequence.WAIT)
			|| (CheckShowShop(Consts.TutorialSequence.DIALOG_2) && shopSequence == Consts.TutorialSequence.WAIT)
			|| (CheckShowEndless(Consts.Mode.ENDLESS) && endlessSequence == Consts.TutorialSequence.WAIT)
			|| (CheckShowModeChange(Consts.TutorialSequence.DIALOG_2) && modechangeSequence == Consts.TutorialSequence.WAIT)
			|| (CheckShowOnetime(Consts.TutorialSequence.DIALOG_2) && onetimeitemSequence == Consts.TutorialSequence.WAIT)
			|| (CheckShowCharaChange(Consts.TutorialSequence.DIALOG_2) && charachangeSequence == Consts.TutorialSequence.WAIT);
		// A deliver tap while a tutorial waits only advances the tutorial. When no tutorial waits,
		// a deliver tap falls to the last branch and is recorded as a normal mining area.
		if (taparea == (int)Consts.MineTapPoint.TAP_AREA_DELIVER && tutorialWaiting) {
			tutorial.Next();
			return;
		} else if (taparea == (int)Consts.MineTapPoint.TAP_AREA_BURST) {
			// With a full meter, a burst sets `usesSpecialRock`, which makes the tap handler
			// reject taps. It then resets the meter and starts the animations, and still continues
			// on to PROCESS.
			if (preparesBurst && burst.IsFullMeter) {
				burstCount++;
				usesSpecialRock = true;
				preparesBurst = false;
				burst.Reset(GetBurst());
				StartCoroutine(manageAnim.burstmode.FADEIN());
				StartCoroutine(manageAnim.burstmode.IN());
				StartCoroutine(burst.FadeOutMessage());
			} else {
				// A burst tap that is not ready only plays the push feedback and does not enter
				// PROCESS.
				StartCoroutine(burst.Push());
				return;
			}
		} else if (taparea == (int)Consts.MineTapPoint.TAP_AREA_NOTOUCHPANEL) {
			return;
		} else {
			// Any other area becomes the current mining target.
			mineTapAreaNow = taparea;
		}
		lock (this) {
			sequence = Consts.GameSequence.PROCESS;
			automata.status = Consts.AutomataStatus.STANDBY;
		}
	}
	/// <summary>
	/// The int and enum overloads here index the same `gameViews` array, so enum order must match
	/// the array layout.
	/// </summary>
	GameObject ViewObject(int category) {
		return gameViews [category];
	}
	GameObject ViewObject(Consts.ViewCategory category) {
		return gameViews [(int)category];
	}
	Transform ViewTransform(int category) {
		return gameViews [category].transform;
	}
	Transform ViewTransform(Consts.ViewCategory category) {
		return gameViews [(int)category].transform;
	}
	void ResetViewPosition(int category) {
		// Restores the view's saved local position from `gamePositions` at the same index.
		ViewTransform (category).localPosition = gamePositions [category];
	}
	void ResetViewPosition(Consts.ViewCategory category) {
		ViewTransform ((int)category).localPosition = gamePositions [(int)category];
	}

	int ButtonSize(int category) {
		// A negative category yields 0 buttons instead of an out-of-range access; `ButtonObject`
		// has no such guard.
		if (category < 0) return 0;
		return buttons [category].Length;
	}

	int ButtonSize(Consts.ButtonCategory category) {
		return ButtonSize ((int)category);
	}

	Button ButtonObject(int category, int i) {
		return buttons [category][i];
	}

	Button ButtonObject(Consts.ButtonCategory category, int i) {
		return buttons [(int)category][i];
	}

	GameObject LabelObject(int category) {
		return gameLabels [category].gameObject;
	}

	GameObject LabelObject(Consts.LabelCategory category) {
		return gameLabels [(int)category].gameObject;
	}

	void SetLabel(Consts.LabelCategory category, string str) {
		gameLabels [(int)category].text = str;
	}

	void SetLabel(Consts.LabelCategory category, int i, bool useComma) {
		// "#,0" inserts the current culture's group separator, e.g. 1234567 gives "1,234,567" in
		// an English culture, while the plain format gives "1234567".
		string format = useComma ? "{0:#,0}" : "{0}";
		SetLabel(category, string.Format(format, i));
	}

	void SetLabel(Consts.LabelCategory category, int i) {
		SetLabel(category, i, false);
	}

	PopupManager PopupObject(int category) {
		return managePopups[category];
	}
	PopupManager PopupObject(Consts.PopupCategory category) {
		return managePopups[(int)category];
	}

	/// <summary>
	/// Each storage object is created and its master data loaded before use. Sound levels and the
	/// present manager read from them, so this order is required.
	/// </summary>
	void GameLoad() {
		// データの読み込み
		storage = new Storage();
		storage.MasterLoad();
		storageM = new StorageMission();
		storageM.MasterLoad();
		storageI = new StorageItem();
		storageI.MasterLoad();
		manageSound.SetSoundBGM(storage.LoadSound(Consts.SoundType.BGM));
		manageSound.SetSoundSE(storage.LoadSound(Consts.SoundType.SE));
		managePresent.Init(storageI);
		managePresent.Notification(false);
		// The saved status-panel visibility places the panel and its arrow directly at the end or
		// start pose of their animations, without playing them.
		if (storage.LoadShowStatus()) {
			showsStatusMode = true;
			ViewTransform(Consts.ViewCategory.SHOP_STATUS).localPosition = manageAnim.showstatus.IN_TO();
			ViewTransform(Consts.ViewCategory.SHOP_STATUS_ARROW).localEulerAngles = manageAnim.statusarrow.ROTATEIN_TO();
		} else {
			showsStatusMode = false;
			ViewTransform(Consts.ViewCategory.SHOP_STATUS).localPosition = manageAnim.showstatus.IN_FROM();
			ViewTransform(Consts.ViewCategory.SHOP_STATUS_ARROW).localEulerAngles = manageAnim.statusarrow.ROTATEIN_FROM();
		}
		// User id and version are set last, after all storage has loaded.
		SetUserId();
		SetVersion();
	}
}

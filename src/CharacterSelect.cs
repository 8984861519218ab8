/*
 * Drives a character picker dialog. Setup fills a scroll grid with one CharSelectButton per
 * character whose version is within the stored unlock level, adds a trailing empty slot, and
 * builds digit sprite rows for progress and stats. Show(true) slides the dialog in and, once the
 * tween finishes, selects the saved automata type. SetSelectIndex then refreshes the texts, the
 * gauge, the stat numbers and the preview Automata, and swaps the OK and share buttons to inert
 * types for locked or empty slots. OK saves the choice and Cancel restores the character held when
 * the dialog opened; both close it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SocialConnector;

public class CharacterSelect : MonoBehaviour, IButtonConfig {

	public delegate void CallBack();
	/// <summary>
	/// Raised only by SetSelectIndex(index, true), and before the new index is stored.
	/// </summary>
	public CallBack OnSelect { get; set; }

	// for all
	public GameObject dialog;
	public UIGrid scrollViewGrid;
	public GameObject characterButtonPrefab;
	public UICenterOnChild centerOnChild;
	public UILabel characterName;
	public UILabel characterText;
	public UILabel characterProgress;
	public UILabel characterProgress2;
	public Gauge characterProgressGauge;
	public GameObject progressObject;
	public GameObject gpgsView;
	public GameObject[] numViews;
	public GameObject[] buttonViews;
	public UILabel selectedNumLabel;
	public UIButton selectButton;

	/// <summary>
	/// One entry per shown character plus the empty slot that Setup appends last, so Count - 1 is
	/// always the empty slot's index.
	/// </summary>
	private List<CharSelectButton> buttonList = new List<CharSelectButton>();
	private Character[] characterArray;
	private int currentSelected;
	/// <summary>
	/// Captured when ShowIn runs so that OnCancelButton can put the preview back on the character
	/// that was active before browsing.
	/// </summary>
	private int prevSelected;
	private Automata targetAutomata;
	private Storage storage;
	/// <summary>
	/// Set by Show at once, while the animation is still running; SetSelectIndex, OnPrevButton and
	/// OnNextButton return early while it is false.
	/// </summary>
	private bool active;
	private bool cancel;
	private UIRootScale rootScale;

	/// <summary>
	/// Start gives button i the type at index i. Entries 5 to 7 are the inert substitutes that
	/// SetSelectIndex writes into buttons 0, 2 and 3; OnRelease has no case for them, so pressing
	/// those buttons does nothing.
	/// </summary>
	private Consts.ButtonType[] types = new Consts.ButtonType[]{
		Consts.ButtonType.CHARA_OK,
		Consts.ButtonType.CHARA_CANCEL,
		Consts.ButtonType.SHARE_TW,
		Consts.ButtonType.SHARE_FB,
		Consts.ButtonType.ACHIEVEMENT,
		Consts.ButtonType.CHARA_NOT,
		Consts.ButtonType.SHARE_TW_NOT,
		Consts.ButtonType.SHARE_FB_NOT,
	};
	/// <summary>
	/// Digit count per numViews row: rows 0 and 1 hold progress and its maximum, and rows 2 to 4
	/// hold the power, battery and alchemy stats. Setup indexes this array with every numViews
	/// entry, so numViews may have at most five entries.
	/// </summary>
	private int[] digits = new int[]{
		Define.PROGRESS_MAX,
		Define.PROGRESS_MAX,
		4,
		4,
		4,
	};

	/// <summary>
	/// Buttons and digit sprites are created at depth + 1.
	/// </summary>
	private int depth = 6;
	public TweenPosition tweenIN;
	public TweenPosition tweenOUT;
	public Anim animPanel;
	public Anim animButtons;
	public UISprite bgTitle;
	public GameObject scrollParent;
	public UISprite bgScrollPanel;
	public UIPanel panelScrollView;
	public GameObject objectExplain;
	public GameObject objectButton;

	private Num[][] nums;
	public void Start()
	{
		currentSelected = 0;

		{
			// setup button
			buttons = new Button[buttonViews.Length];
			for (int i = 0; i < buttons.Length; i++ ) {
				GameObject prefabObj = Button.Instantiate (this, buttonViews [i], depth +1);
				buttons [i] = prefabObj.GetComponentInChildren<Button> ();
				buttons [i].category = Consts.ButtonCategory.CHARA_SELECT;
				buttons [i].type = types [i];
			}
			// State 1 asks Update to place and enable the buttons on its next run; Update then
			// sets it to 2 so this happens once.
			buttonUpdte = 1;
		}
	}

	private Button[] buttons;
	private int buttonUpdte;
	public void Update()
	{
		{
			// update button
			if( buttonUpdte == 1 ){
				buttonUpdte = 2;
				for( int i = 0; i < buttons.Length; i++ ){
					buttons[i].position = Vector3.zero;
					buttons[i].touch = true;
				}
			}
		}
	}

	public void OnRelease(Consts.ButtonCategory category, Consts.ButtonType type)
	{
		// Only the CHARA_SELECT category is handled. The CHARA_NOT and SHARE_*_NOT types have no
		// case here, which is what disables a button after SetSelectIndex swaps its type.
		lock( this ){

			switch (category) {
			case Consts.ButtonCategory.CHARA_SELECT://--------
				{
					switch (type) {
						case Consts.ButtonType.CHARA_OK: {
								OnSelectButton();
							}break;

						case Consts.ButtonType.CHARA_CANCEL: {
								OnCancelButton();
							}break;

						case Consts.ButtonType.SHARE_TW:
							OnTwitterButton();
							break;

						case Consts.ButtonType.SHARE_FB:
							OnFaceBookButton();
							break;

						case Consts.ButtonType.ACHIEVEMENT:
							OnAchievementButton();
							break;
					}
				}break;
			}

		}
	}

	public void Setup(Character[] characters, Automata target, Storage s, UIRootScale r)
    {
        characterArray = characters;
        targetAutomata = target;
        storage = s;
		rootScale = r;

		for (int i = 0; i < characterArray.Length; i++)
		{
			// A character is listed when its version is at most the stored unlock level; with a
			// stored level of 2, versions 0, 1 and 2 get buttons.
			if (characterArray[i].version <= storage.LoadUnlockCharacter())
			{
				GameObject button = NGUITools.AddChild(scrollViewGrid.gameObject, characterButtonPrefab);
				buttonList.Add(button.GetComponent<CharSelectButton>());

				buttonList[i].index = i;
				buttonList[i].id = characterArray[i].id;
				buttonList[i].parentDialog = this;
			}
		}

		{
			// The empty slot takes the next index after the character buttons, which keeps it last
			// in buttonList and in the grid.
			GameObject button = NGUITools.AddChild(scrollViewGrid.gameObject, characterButtonPrefab);
			CharSelectButton cb = button.GetComponent<CharSelectButton>();

			cb.parentDialog = this;
			cb.index = buttonList.Count;

			cb.SetEmpty(true);
			buttonList.Add(cb);
		}

		{
			// num create
			nums = new Num[numViews.Length][];
			for (int i = 0; i < nums.Length; i++) {
				nums [i] = new Num[digits [i]];
				for (int j = 0; j < digits [i]; j++) {
					// Each row j of nums has digits[j] sprites cloned from numViews[j].
					GameObject numObj = Num.Instantiate (numViews [i], depth +1);
					nums [i] [j] = numObj.GetComponentInChildren<Num> ();
				}
			}
		}

		setupUnlockFlag();

		// The grid is laid out before ResizeScrollPanel shifts and stretches the panels around it.
		scrollViewGrid.Reposition();
		ResizeScrollPanel();
    }

	/// <summary>
	/// Skips the trailing empty slot. ShowIn calls this again, so unlock states saved in storage
	/// since Setup appear each time the dialog opens.
	/// </summary>
	private void setupUnlockFlag() {
		for (int i = 0; i < buttonList.Count -1; i++) {
			buttonList[i].SetCharaType(characterArray[i], storage.LoadUnlockCharaList(i));
		}
	}

	public void Show(bool b)
	{
		// The coroutine runs up to its first yield before active is assigned. The tween callback
		// set in ShowIn therefore fires only after active is true.
		StartCoroutine(b ? ShowIn() : ShowOut());

		active = b;
		// Closing turns every NEW unlock flag into OPEN, so a character is flagged as new for one
		// opening only.
		if( !b )setNewUnlockFlagEnd();
	}

	public IEnumerator ShowIn()
	{
		cancel = false;
		dialog.SetActive(true);

		setupUnlockFlag();
		// Both panels are snapped to the start of their own in-tweens before the outer tween
		// begins.
		objectExplain.transform.localPosition = animPanel.tweenINPosition.from;
		objectButton.transform.localPosition = animButtons.tweenINPosition.from;

		// Browsing starts at the saved automata type, and prevSelected keeps it for Cancel.
		currentSelected = storage.LoadAutomataType();
		prevSelected = currentSelected;

		if (tweenIN != null)
		{
			tweenIN.ResetToBeginning();
			tweenIN.enabled = true;
			// Selection waits for the slide-in to finish. If tweenIN is null, nothing is selected
			// here and the panel animations are not started.
			EventDelegate.Set(tweenIN.onFinished, delegate()
			{
				SetSelectIndex(currentSelected);
			});
			// The panel and button animations begin 0.3 seconds after the outer tween starts.
			yield return new WaitForSeconds(0.3f);

			StartCoroutine(animPanel.IN());
			StartCoroutine(animButtons.IN());
		}
	}

	public IEnumerator ShowOut()
	{
		// The panels animate out first. The outer tween starts 0.2 seconds later and deactivates
		// the dialog when it finishes; EventDelegate.Set replaces any earlier onFinished callback.
		StartCoroutine(animPanel.OUT());
		StartCoroutine(animButtons.OUT());
		yield return new WaitForSeconds(0.2f);

		if (tweenOUT != null)
		{
			tweenOUT.ResetToBeginning();
			EventDelegate.Set(tweenOUT.onFinished, delegate()
			                  {
				dialog.SetActive(false);
			});
			tweenOUT.enabled = true;
		}
	}

	public void SetSelectIndex(int index, bool isClicked)
	{
		Debug.Log("SetSelectIndex(" + index + ")");
		// Calls made while the dialog is closed or closing are ignored, including the deferred
		// call from ShowIn.
		if (!IsActive) return;
		if (isClicked && OnSelect != null) OnSelect();
		currentSelected = index;

		for (int i = 0; i < buttonList.Count; i++) {
			if( i == index ) buttonList[i].SetSelect(true);
			else 			 buttonList[i].SetSelect(false);
		}
		// Shows a 1-based position over a total that includes the empty slot; selecting index 2
		// out of four characters plus the empty slot gives 3 over 5.
		selectedNumLabel.text = string.Format("{0,00}/{1,00}", index + 1, buttonList.Count);

		if (characterArray != null)
		{
			// Empty slot: the progress display is hidden, every stat row shows only S_MINUS icons,
			// and the action buttons become inert.
			if (index >= buttonList.Count -1) {
				progressObject.SetActive(false);
				characterProgress.text = string.Empty;
				characterProgress2.text = string.Empty;

				characterName.text = Utility.LocalizeText("EQUIP-99-NAME");
				characterText.text = Utility.LocalizeText("EQUIP-99-NAME");

				if( buttons != null) {
					buttons[ 0 ].type = types[ 5 ];
					buttons[ 2 ].type = types[ 6 ];
					buttons[ 3 ].type = types[ 7 ];
				}

				{
					for (int i = 0; i < 3; i++) {
						int numIndex = i + 2;
						for( int j = 0; j < nums[numIndex].Length; j ++){
							nums[numIndex][j].SetIcon(Consts.NumType.S_MINUS, Consts.NumColor.WHITE);
						}

						Utility.UpdateNumsPosition(ref nums[numIndex], ref numViews[numIndex],
						                           false, 0,-2,1);
					}
				}

				// Target
				targetAutomata.character = characterArray[0];
				targetAutomata.SetColor(false);
			} else {
				targetAutomata.character = characterArray[index];
				if( buttons != null ){
					// For a locked character the OK and share buttons get the inert types, while
					// the texts and stats below are still filled in.
					if (buttonList [index].isUnlocked) {
						buttons [0].type = types [0];
						buttons [2].type = types [2];
						buttons [3].type = types [3];
					} else {
						buttons [0].type = types [5];
						buttons [2].type = types [6];
						buttons [3].type = types [7];
					}
				}

				targetAutomata.SetColor( buttonList[index].isUnlocked);

				bool isNormalLv = targetAutomata.character.CheckNormalLV(storage.LoadMissionSize());
				characterName.text = GetCharacterNameText(buttonList[index].isUnlocked, index);
				characterText.text = GetCharacterText(buttonList[index].isUnlocked, index);

				// Argument 0 yields the current progress and 1 yields the maximum. A progress of
				// -1, or a failed normal-level check against the stored mission size, hides the
				// progress row and zeroes the gauge.
				int progress = targetAutomata.character.GetCharacterProgressText(0, storage);
				int max = targetAutomata.character.GetCharacterProgressText(1, storage);
				if (progress == -1 || !isNormalLv) {
					progressObject.SetActive(false);
					characterProgress.text = string.Empty;
					characterProgress2.text = string.Empty;

					characterProgressGauge.Set(0.0f);
				} else {
					progressObject.SetActive(true);
					Utility.UpdateNumsDigitS(ref nums[0], progress, digits[0], -1, Consts.NumColor.WHITE );
					Utility.UpdateNumsPosition(ref nums[0], ref numViews[0],
					                           false, 0,-2,-1);

					Utility.UpdateNumsDigitS(ref nums[1], max, digits[1], -1, Consts.NumColor.WHITE );
					Utility.UpdateNumsPosition(ref nums[1], ref numViews[1],
					                           false, 0,-2,1);

					characterProgressGauge.SetGaugeMax(1.0f);
					double current = progress;
					double target = max;
					// The gauge maximum is 1.0, so the fill is the ratio computed in double;
					// progress 3 of 12 gives 0.25.
					characterProgressGauge.Current((float)(current / target));
				}

				int[] absCharacterData = new int[]{
					targetAutomata.character.absPower,
					targetAutomata.character.absBattery,
					targetAutomata.character.absAlchemy
				};
				int[] characterData = new int[]{
					targetAutomata.character.power,
					targetAutomata.character.battery,
					targetAutomata.character.alchemy
				};
				for (int i = 0; i < 3; i++) {
					int numIndex = i + 2;

					// A positive stat is drawn blue, a negative one red and zero white. The digits
					// always show the absolute value, and the sign comes from the icon in the
					// first slot.
					Consts.NumColor colorType = characterData[i] != 0 ? 
					                             (characterData[i] > 0 ? Consts.NumColor.BLUE : Consts.NumColor.RED) : 
					                             Consts.NumColor.WHITE;

					Utility.UpdateNumsDigitXS(ref nums[numIndex], absCharacterData[i], digits[numIndex], -1, colorType);

					// Negative stats use the NumType just after S_MINUS, and zero or positive
					// stats use S_MINUS itself.
					Consts.NumType iconType = characterData[i] < 0 ? Consts.NumType.S_MINUS + 1 : Consts.NumType.S_MINUS;
					nums[numIndex][0].SetIcon(iconType, colorType);

					Utility.UpdateNumsPosition(ref nums[numIndex], ref numViews[numIndex],
					                           false, 0,-2,1);
				}
			}
		}

		// Scrolls the grid so the chosen button is centred, including when the empty slot is
		// chosen.
		centerOnChild.CenterOn(buttonList[index].gameObject.transform);
	}

	public void SetSelectIndex(int index)
	{
		// Programmatic selection, so OnSelect is not raised.
		SetSelectIndex(index, false);
	}
	
	public void Cancel()
	{
		OnCancelButton();
	}

	private string GetCharacterNameText(bool isUnlocked, int index)
    {
		return isUnlocked ? characterArray[index].title : Utility.LocalizeText("EQUIP-99-NAME");
    }

    private string GetCharacterText(bool isUnlocked, int index)
    {
		// At the call in SetSelectIndex, targetAutomata.character has just been set to
		// characterArray[index], so this checks the same character whose text is built.
		if( targetAutomata.character.CheckNormalLV(storage.LoadMissionSize()) ){
        	return  MakeUnlockText(characterArray[index]);
		}else{
			return Utility.LocalizeText("EQUIP-99-NAME");
		}

    }

	private string MakeUnlockText(Character character)
    {
		// The localization key is built from the enum name of the character's unlock target, and
		// the character's value fills the text's first placeholder.
		string textKey = "UNLOCK-CONDITION-" + character.target.ToString();
        string rawText = Utility.LocalizeText(textKey);
        return string.Format(rawText, character.value);
    }

	private void setNewUnlockFlagEnd() {
		for (int i = 0; i < buttonList.Count - 1; i++) {
			if( storage.LoadUnlockCharaList(i) == Define.AUTOMATA_UNLOCK_NEW){
				storage.SaveUnlockCharaList(i, Define.AUTOMATA_UNLOCK_OPEN);
			}
		}
	}

	public void OnCancelButton()
	{
		// Closing starts first. The preview then reverts to the character from when the dialog
		// opened, and nothing is saved.
		Show(false);

		cancel = true;
		targetAutomata.character = characterArray[prevSelected];
		targetAutomata.SetColor(true);

	}

	public void OnSelectButton()
	{
		Show(false);

		cancel = false;
		// Saving the index makes it the starting selection the next time ShowIn runs, and
		// prevSelected follows so a later cancel keeps it.
		storage.SaveAutomataType(currentSelected);
		targetAutomata.character = characterArray[currentSelected];
		prevSelected = currentSelected;
	}

	public void OnPrevButton()
	{
		if (!IsActive) return;

		// Wraps around: with five buttons, stepping back from 0 lands on 4, the empty slot.
		if (currentSelected > 0) {
			currentSelected --;
		} else {
			currentSelected = buttonList.Count -1;
		}
		SetSelectIndex(currentSelected);
	}

	public void OnNextButton()
	{
		if (!IsActive) return;

		// Stepping forward from the empty slot returns to index 0.
		if (currentSelected < buttonList.Count -1) {
			currentSelected ++;
		} else {
			currentSelected = 0;
		}
		SetSelectIndex(currentSelected);
	}

	public void OnFaceBookButton()
	{
		// Writes the share image before posting. The post text is the title for an unlocked
		// character, or the locked placeholder text otherwise, followed by the share footer.
		CreateShareImage(currentSelected);

		string post = GetCharacterNameText(buttonList[currentSelected].isUnlocked, currentSelected) + Define.SHARE_FOOTER();
		StartCoroutine(Utility.Share(post, ServiceType.Facebook));

		KPI.ShareCharacter("Facebook", characterArray[currentSelected].titleEn);
		KPI.Share(KPI.SharePoint.CharacterSelect, "Facebook", characterArray[currentSelected].titleEn);
	}

	public void OnTwitterButton()
	{
		CreateShareImage(currentSelected);

		string post = GetCharacterNameText(buttonList[currentSelected].isUnlocked, currentSelected) + Define.SHARE_FOOTER();
		StartCoroutine(Utility.Share(post, ServiceType.Twitter));

		KPI.ShareCharacter("Twitter", characterArray[currentSelected].titleEn);
		KPI.Share(KPI.SharePoint.CharacterSelect, "Twitter", characterArray[currentSelected].titleEn);
	}

	public void OnAchievementButton()
	{
		// When not signed in, the achievements UI opens from the sign-in success callback.
		if (GameCenter.IsSignIn())
		{
			GameCenter.ShowAchievementsUI();
		}
		else
		{
			GameCenter.GameSignIn(null, () =>
			{
				GameCenter.ShowAchievementsUI();
			});
		}
	}

	private bool CreateShareImage(int index)
	{
		Debug.Assert(0 <= index && index < characterArray.Length);

		bool result = false;

		// The resource path replaces "chara" in the sprite name with "share-", so a sprite named
		// chara3 loads Shares/share-3.
		string shareSprName = characterArray[index].sprite.Replace("chara", "share-");
		string spritePath = string.Format("Shares/{0}", shareSprName);
	
		Texture2D originalTexture = Resources.Load ( spritePath ) as Texture2D;
		if (originalTexture != null) {
			// Scales the loaded texture up four times in place, so 128x128 becomes 512x512, then
			// writes it as a PNG. Returns false when the resource does not load.
			TextureScale.Point (originalTexture, originalTexture.width * 4, originalTexture.height * 4);
			result = Utility.WriteTexturePNG (Utility.ScreenshotPath(), originalTexture);
			Resources.UnloadAsset (originalTexture);
		}

		return result;
	}

	public float duration
	{
		get
		{
			// The closing duration is taken from the out-tween.
			return tweenOUT.duration;
		}
	}
	public bool IsActive
	{
		get
		{
			return active;
		}
	}
	public bool IsCancel
	{
		get
		{
			return cancel;
		}
	}

	/// <summary>
	/// Spreads the root scale offset over the layout: the title moves up by the full offset and the
	/// scroll view up by half of it. The shadow moves down by half and grows by the full offset,
	/// and the scroll panel's clip rect grows by the full offset. With an offset of 100, the moves
	/// are +100, +50 and -50, and both heights grow by 100.
	/// </summary>
	private void ResizeScrollPanel()
	{
		Vector3 pos;

		// get screen offset
		float offset = rootScale.offset;
		float halfOffset = rootScale.offset / 2.0f;
		// title
		pos = bgTitle.gameObject.transform.localPosition;
		pos.y += offset;
		bgTitle.gameObject.transform.localPosition = pos;
		// scrollview
		pos = scrollParent.gameObject.transform.localPosition;
		pos.y += halfOffset;
		scrollParent.gameObject.transform.localPosition = pos;
		// shadow
		pos = bgScrollPanel.gameObject.transform.localPosition;
		pos.y -= halfOffset;
		bgScrollPanel.gameObject.transform.localPosition = pos;

		bgScrollPanel.height += (int)offset;
		float wide = panelScrollView.width;
		float height = panelScrollView.height + offset;
		panelScrollView.SetRect(0, 0, wide, height);
	}
}

/*
 * Shows a popup for one character. It displays the character's name, its unlock text, three signed
 * stat counters, and either share and select buttons when unlocked or a progress gauge when
 * locked. SetCharacter stores the data and raises charaUpdate to 1. The next Update draws it and
 * raises it to 2, and closing resets it to 0. Button presses come back through OnRelease. ShowAnim
 * plays the open and close animations, registers the dialog with the GameManager's popup list, and
 * fires the OnOpen, OnClose or OnSelect callbacks.
 */
using UnityEngine;
using System.Collections;

using Consts;

public class CharacterDialog : MonoBehaviour, IButtonConfig {
	/// <summary>
	/// Entries are paired by index with pos, so both arrays need the same order and length.
	/// </summary>
	private Consts.ButtonType[] types = {Consts.ButtonType.SHARE_TW, Consts.ButtonType.SHARE_FB, Consts.ButtonType.ACHIEVEMENT, Consts.ButtonType.CHARA_SELECT};
	
	/// <summary>
	/// Each entry is an {x, y} pair that Update assigns to the button of the same index.
	/// </summary>
	private int[][] pos = { new int[]{-49, 0}, new int[]{-29, 0}, new int[]{-9, 0}, new int[]{30, 0} };
	
	public GameObject dialog;
	public Anim animDialog;
	
	public GameObject fade;
	public Anim animShadow;
	
	public UISprite title;
	public UILabel labelName;
	public UILabel labelText;
	
	public GameObject parentView;
	public GameObject buttonView;
	
	public GameObject gaugeView;
	public GameObject[] numViews;
	public Gauge gauge;
	public UILabel labelNext;
	
	public GameManager gameManager;
	
	/// <summary>
	/// Redraw state: 0 means nothing to draw, 1 means new data waits for Update, and 2 means it has
	/// been drawn. Sharing is allowed only at 2.
	/// </summary>
	private int charaUpdate;

	private Automata automata;
	
	private Storage storage;
	private bool isUnlock;
	/// <summary>
	/// check and value hold the current and target progress passed in; -1 means the character's own
	/// progress is used instead.
	/// </summary>
	private int check;
	private int value;
	
	/// <summary>
	/// Digit count for each stat counter, indexed like numViews. Start sizes nums from it, and
	/// Update draws exactly three counters, so three numViews are expected.
	/// </summary>
	private int[] digits = new int[]{
		4, 4, 4
	};
	
	/// <summary>
	/// Goes from 1 to 2 on the first Update after Start, when the buttons get their positions and
	/// become touchable.
	/// </summary>
	private int buttonUpdte;
	private Button[] buttons;
	
	private Num[][] nums;
	
	public delegate void CallBack();
	public delegate void CharaChangeCallBack(int selected);
	
	public CharacterDialog.CallBack OnOpen { get; set; }
	public CharacterDialog.CallBack OnClose { get; set; }
	public CharacterDialog.CallBack OnSelect { get; set; }
	public CharacterDialog.CharaChangeCallBack OnCharaChange { get; set; }
	
	public void Awake() {
		this.automata = Automata.Instantiate(this.parentView).GetComponent<Automata>();
	}
	
	public void Start() {
		int depth = 10;
		
		this.buttons = new Button[this.types.Length];
		for (int i = 0; i < this.buttons.Length; i++) {
			this.buttons[i] = Button.Instantiate(this, this.buttonView, depth).GetComponentInChildren<Button>();
			
			this.buttons[i].category = Consts.ButtonCategory.CHARA_SELECT;
			this.buttons[i].type = this.types[i];
		}
		
		this.buttonUpdte = 1;
		
		
		this.nums = new Num[this.numViews.Length][];
		for (int i = 0; i < this.nums.Length; i++) {
			this.nums[i] = new Num[this.digits[i]];
			for (int j = 0; j < this.digits[i]; j++) {
				this.nums[i][j] = Num.Instantiate(this.numViews[i], depth).GetComponentInChildren<Num>();
			}
		}
	}
	
	public void Update() {
		if (this.buttonUpdte == 1) {
			this.buttonUpdte = 2;
			
			for (int i = 0; i < this.buttons.Length; i++) {
				this.buttons[i].positionX = this.pos[i][0];
				this.buttons[i].positionY = this.pos[i][1];
				this.buttons[i].touch = true;
			}
		}
		
		if (this.charaUpdate == 1) {
			this.charaUpdate = 2;
			
			// A locked character shows a localized placeholder name in place of its title.
			this.labelName.text = this.isUnlock ? this.automata.character.title : Utility.LocalizeText("EQUIP-99-NAME");
			this.labelText.text = this.automata.character.MakeUnlockText();
			this.labelNext.text = string.Empty;
			
			bool isnormal = this.automata.character.CheckNormalLV(this.storage.LoadMissionSize());
			int progressNow = this.automata.character.GetCharacterProgressText(0, this.storage);
			int progressTarget = this.automata.character.GetCharacterProgressText(1, this.storage);
			float per = 0;
			if (this.isUnlock) {
				this.title.spriteName = "TEXT-CHARA-UNLOCK";
				// An unlocked character gets a full tint ratio of 1 and the gauge is left
				// unchanged.
				per = 1;
			} else {
				this.title.spriteName = "TEXT-CHARA-NEXTUNLOCK";
				Debug.Log ("----- check:"+check);
				Debug.Log ("----- value:"+value);
				// Example: check 30 and value 100 give a label of 70 remaining and a gauge at 0.3.
				// With both set to -1, the character's progress values 0 and 1 are used instead.
				double valueCheck = this.check == -1 ? progressNow : this.check;
				double valueMax   = this.value == -1 ? progressTarget : this.value;
				string str = Utility.LocalizeText("RESULT-CHARACTER-NEXTUNLOCK");

				this.labelNext.text = string.Format(str, (int)(valueMax - valueCheck), this.automata.character.GetUnit());

				per = (float)(valueCheck / valueMax);
				this.gauge.Current(per);
			}
			
			int[] absStats = {
				this.automata.character.absPower, 
				this.automata.character.absBattery, 
				this.automata.character.absAlchemy
			};
			int[] stats = {
				this.automata.character.power, 
				this.automata.character.battery, 
				this.automata.character.alchemy
			};
			for (int j = 0; j < 3; j++) {
				// Positive stats are drawn blue, negative red and zero white. The magnitude comes
				// from absStats and the sign comes from stats.
				Consts.NumColor color = stats[j] > 0 ? Consts.NumColor.BLUE : stats[j] < 0 ? Consts.NumColor.RED : Consts.NumColor.WHITE;
				Utility.UpdateNumsDigitXS(ref this.nums[j], absStats[j], this.digits[j], -1, color);
				
				Consts.NumType signType = stats[j] < 0 ? Consts.NumType.S_MINUS : Consts.NumType.PLUS;
				// The first Num of each counter carries the sign icon: minus for negative stats,
				// plus otherwise, including zero.
				this.nums[j][0].SetIcon(signType, color);
				
				Utility.UpdateNumsPosition(ref this.nums[j], ref this.numViews[j], false, 0, -2, 1);
			}
			
			this.automata.SetColor(this.isUnlock, per);
			
			// Only one of the button row and the gauge is visible at a time, chosen by the unlock
			// state.
			this.buttonView.SetActive(this.isUnlock);
			this.gaugeView.SetActive(!this.isUnlock);
		}
	}

	public void OnRelease(Consts.ButtonCategory category, Consts.ButtonType type) {
		lock (this) {
			switch (category) {
			case Consts.ButtonCategory.CHARA_SELECT: {
				switch (type) {
				case Consts.ButtonType.SHARE_TW:
					SendSNS(SocialConnector.ServiceType.Twitter);
					break;
				case Consts.ButtonType.SHARE_FB:
					SendSNS(SocialConnector.ServiceType.Facebook);
					break;
				case Consts.ButtonType.ACHIEVEMENT:
					if (GameCenter.IsSignIn()) {
						GameCenter.ShowAchievementsUI();
					} else {
						// When the player is not signed in, the achievements screen opens from the
						// sign-in callback once sign-in succeeds.
						GameCenter.GameSignIn(null, delegate {
							GameCenter.ShowAchievementsUI();
						});
					}
					break;
				case Consts.ButtonType.CHARA_SELECT:
					// The chosen character is saved before listeners hear about it, and the dialog
					// then closes with isSelected true so OnSelect fires in place of OnClose.
					this.storage.SaveAutomataType(this.automata.character.id);
					if (this.OnCharaChange != null) {
						this.OnCharaChange(this.automata.character.id);
					}
					Show (false, true);

					KPI.UnlockCharacterDialog(this.automata.character.titleEn, true);
					break;
				}
				break;
			}
			}
		}
	}
	
	/// <summary>
	/// A null character leaves the earlier data and redraw state as they were.
	/// </summary>
	public void SetCharacter(Character character, int check, int value, bool isUnlock, Storage storage) {
		if (character == null) {
			return;
		}
		this.automata.character = character;
		this.check = check;
		this.value = value;
		this.isUnlock = isUnlock;
		this.storage = storage;
		this.charaUpdate = 1;
	}
	
	public void Show (bool b, bool isSelected) {
		StartCoroutine (this.ShowAnim (b, isSelected));
	}

	public void Show (bool b) {
		this.Show(b, false);
	}
	
	public bool IsShow() {
		return this.dialog.activeSelf;
	}

	public void OnBackKey() {
		this.OnCloseHandler();
	}
	
	/// <summary>
	/// Both the back key and the close button end here. They close without a selection, so OnClose
	/// fires and the KPI call is logged with false.
	/// </summary>
	public void OnCloseHandler() {
		this.Show(false);

		KPI.UnlockCharacterDialog(this.automata.character.titleEn, false);
	}
	
	private IEnumerator ShowAnim (bool b, bool isSelected){
		if (b) {
			this.dialog.SetActive(true);
			this.fade.SetActive(true);
			StartCoroutine(this.animDialog.SCALEIN());
			StartCoroutine(this.animShadow.FADEIN());
			
			// The dialog is added to the GameManager's popup list when opening and removed when
			// closing.
			this.gameManager.AddPopupDialog(this);
			
			if (this.OnOpen != null) {
				this.OnOpen();
			}
			
			yield return new WaitForSeconds (0.2f);
		} else {
			// The scale-out and fade-out animations start only for parts that are still visible,
			// so closing an already closed dialog plays nothing.
			if(this.dialog.activeSelf){
				StartCoroutine(this.animDialog.SCALEOUT());
			}
			if(this.fade.activeSelf){
				StartCoroutine(this.animShadow.FADEOUT());
			}
			this.gameManager.RemovePopupDialog(this);
			
			// Callbacks fire at the start of closing, before the 0.2 second wait and before the
			// objects are hidden.
			if (isSelected) {
				if (this.OnSelect != null) {
					this.OnSelect();
				}
			} else {
				if (this.OnClose != null) {
					this.OnClose();
				}
			}
			
			// The wait lets the close animations play before the objects are deactivated.
			// Resetting charaUpdate stops sharing until SetCharacter runs again.
			yield return new WaitForSeconds (0.2f);
			this.dialog.SetActive(false);
			this.fade.SetActive(false);
			
			this.charaUpdate = 0;
		}
	}
	
	private void SendSNS(SocialConnector.ServiceType type) {
		// Sharing is refused until Update has drawn the current character.
		if (this.charaUpdate < 2) {
			return;
		}
		
		if (this.automata.character == null) {
			return;
		}
		
		Utility.SetShareCharacter(this.automata.character, type);
		string share = this.automata.character.title + " " + Define.SHARE_FOOTER();
		StartCoroutine(Utility.Share(share, type));

		string service = type.ToString();
		KPI.ShareCharacter(service, this.automata.character.titleEn);
		KPI.Share(KPI.SharePoint.UnlockCharacter, service, this.automata.character.titleEn);
	}
}

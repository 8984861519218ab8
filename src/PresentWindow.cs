/*
 * Runs the present popup. Start creates two buttons and four rows of digit sprites, and Update
 * lays them out when buttonUpdte or numUpdate is 1, then sets the flag to 2. GET raises OnMovieAd.
 * The host then calls FinishMovie with the result; on success gems are rolled through
 * gameManager.managePresent, their counts are shown and the dialog flashes in. CLOSE reports the
 * stored result through OnAdd and hides the window. Show animates opening and closing and
 * registers the window with gameManager's popup list.
 */
using UnityEngine;
using System.Collections;

public class PresentWindow : MonoBehaviour, IButtonConfig {
	public delegate void CallBack();
	public CallBack OnOpen { get; set; }
	public CallBack OnClose { get; set; }
	public CallBack OnReturn { get; set; }
	public CallBack OnMovieAd { get; set; }

	public delegate void CallBackU(bool isSuccess);
	public CallBackU OnAdd { get; set; }

	/// <summary>
	/// Depth passed to every button and digit instance created in Start.
	/// </summary>
	private int depth = 16;
	public GameObject dialog;
	public Anim animDialog;
	public GameObject fade;
	public Anim animShadow;
	public GameObject flash;
	public Anim animFlash;

	/// <summary>
	/// Index i of types, pos and presentViews describes the same button; each pos entry is an x, y
	/// pair.
	/// </summary>
	Consts.ButtonType[] types = new Consts.ButtonType[2] {
		Consts.ButtonType.PRESENT_GET,
		Consts.ButtonType.PRESENT_CLOSE
	};
	int[][] pos = new int[][] {
		new int[] {0, -6 },
		new int[] {0, -64 }
	};

	/// <summary>
	/// Entry 0 holds the GET button and entry 1 the CLOSE button. Which one is active decides what
	/// the back key does.
	/// </summary>
	public GameObject[] presentViews;
	private bool update;
	private int buttonUpdte;
	private Button[] buttons;

	//PROCESS
	public GameObject[] numViews;
	public GameObject numParrentView;
	private int numUpdate;
	private Num[][] nums;
	/// <summary>
	/// Digit count for each row; row i of nums and numViews shows gem entry i.
	/// </summary>
	private static readonly int[] DIGITS = {
		Define.GEM_DIGIT + 2,
		Define.GEM_DIGIT + 2,
		Define.GEM_DIGIT + 2,
		Define.GEM_DIGIT + 2
	};
	static readonly Consts.NumType[] numtypes = {
		Consts.NumType.L_RUBY,
		Consts.NumType.L_EMERALD,
		Consts.NumType.L_SAPPHIRE,
		Consts.NumType.L_ORICHALCUM
	};
	/// <summary>
	/// Stays null until the first SetNum, and Update skips the row layout while it is null.
	/// </summary>
	int[] numcounts;
	Vector3 basePosition;
	bool isSuccess;

	/// <summary>
	/// numViews may hold at most four rows, since DIGITS and numtypes each have four entries.
	/// </summary>
	public void Start() {
		//buttons
		int size = 0;
		size = types.Length;
		buttons = new Button[size];
		for(int i = 0;i < size;i++) {
			buttons[i] = Button.Instantiate(this, presentViews[i], depth).GetComponentInChildren<Button>();
			buttons[i].category = Consts.ButtonCategory.PRESENT;
			buttons[i].type = types[i];
		}
		buttonUpdte = 1;

		size = numViews.Length;
		nums = new Num[size][];
		for(int i = 0;i < size;i++) {
			nums[i] = new Num[DIGITS[i]];
			for(int j = 0;j < DIGITS[i]; j++) {
				nums[i][j] = Num.Instantiate(numViews[i], depth).GetComponentInChildren<Num>();
			}
		}
		numUpdate = 1;

		basePosition = numParrentView.transform.localPosition;
	}
	public void Update() {
		//buttons
		if(buttonUpdte == 1) {
			buttonUpdte = 2;
			for(int i = 0;i < buttons.Length;i++) {
				buttons[i].positionX = pos[i][0];
				buttons[i].positionY = pos[i][1];
				buttons[i].touch = true;
			}
		}
		
		if(numUpdate == 1) {
			numUpdate = 2;
			int offsetY = 0;
			Vector3 localPosition = Vector3.zero;
			if(numcounts != null) {
				for(int i = 0, size = numViews.Length;i < size;i++) {
					numViews[i].SetActive(true);
					// Only rows that Utility reports active get new digits; the gem icon sits on
					// the first digit.
					if(Utility.IsActiveNums(nums[i])) {	//checked
						Utility.UpdateNumsDigitL(ref nums[i], numcounts[i], DIGITS[i], 90, Consts.NumColor.WHITE);
						nums[i][0].SetIcon(numtypes[i]);
						Utility.UpdateNumsPosition(ref nums[i], ref numViews[i], false, 0, -1);
					}
					// Only rows above zero are shown, stacked 14 units apart. Example: with three
					// rows, offsetY is 42 and the parent shifts up (42-14)/2 = 14 to centre them.
					if(numcounts[i] > 0) {
						localPosition = Vector3.zero;
						localPosition.x = 0;
						localPosition.y = -offsetY;
						numViews[i].transform.localPosition = localPosition;
						offsetY += 14;
					} else {
						numViews[i].SetActive(false);
					}
				}

				// Starts from basePosition captured in Start each time, so repeated layouts do not
				// add up the +38 shift.
				if(offsetY != 0) {
					localPosition = basePosition;
					localPosition.x = localPosition.x + 38;
					localPosition.y = localPosition.y + (offsetY - 14) / 2;
					numParrentView.transform.localPosition = localPosition;
				}
			}
		}
	}

	public void OnRelease(Consts.ButtonCategory category, Consts.ButtonType type) {
		// Releases come one at a time on the main thread; a second close during the close animation
		// finds isSuccess cleared by AddGems and grants nothing.
		lock(this) {
			switch(category) {
			case Consts.ButtonCategory.PRESENT:
				switch(type) {
				case Consts.ButtonType.PRESENT_GET:
					PlayMovie();
					break;
				case Consts.ButtonType.PRESENT_CLOSE:
					AddGems();
					Show(false);
					break;
				}
				break;
			}
		}
	}

	/// <summary>
	/// missionNo picks the gem tier in MakeGems.
	/// </summary>
	public void FinishMovie(bool isSuccess, int missionNo = 0) {
		StartCoroutine(CoFinishMovie(isSuccess, missionNo));
	}
	/// <summary>
	/// The result is kept for AddGems, which reports it when the window is closed.
	/// </summary>
	private IEnumerator CoFinishMovie(bool isSuccess, int missionNo) {
		this.isSuccess = isSuccess;

		SetTime();
		yield return null;
		if(isSuccess) {
			dialog.transform.localScale = Vector3.zero;
			presentViews[0].SetActive(true);
			presentViews[1].SetActive(true);
			yield return StartCoroutine(gameManager.managePresent.MakeGems(missionNo));
			SetNum(gameManager.managePresent.GetGems());
			yield return null;
			// Switching to the CLOSE view makes the back key and visible button collect, and
			// numUpdate 1 lays the rows out on the next Update.
			presentViews[0].SetActive(false);
			presentViews[1].SetActive(true);
			numUpdate = 1;
			yield return null;

			flash.SetActive(true);
			StartCoroutine(animFlash.FADEIN());
			yield return new WaitForSeconds(0.25f);
			StartCoroutine(animFlash.FADEOUT());
			StartCoroutine(animDialog.SCALEIN());
			yield return new WaitForSeconds(0.3f);
			flash.SetActive(false);
		} else {
			// On failure the GET view stays, so the ad can be tried again.
			presentViews[0].SetActive(true);
			presentViews[1].SetActive(false);
		}
	}

	public void SetNum(params int[] gems) {
		int size = numViews.Length;
		if(numcounts == null) {
			numcounts = new int[size];
		}
		for(int i = 0;i < numcounts.Length;i++) {
			// Negative amounts become -99, which fails the > 0 test in Update and hides that row.
			// gems must have at least as many entries as the four rows.
			numcounts[i] = gems[i] >= 0 ? gems[i] : -99;
		}
	}

	//PLAY MOVIE!
	private void PlayMovie() {
		if(OnMovieAd != null) {
			OnMovieAd();
		}
	}

	//数を増やす（増やすだけであって、増えるかは別）
	private void AddGems() {
		// Clears the result after reporting it, so a second close reports false.
		if(OnAdd != null) {
			OnAdd(isSuccess);
		}
		isSuccess = false;
	}

	/// <summary>
	/// When both views are active CLOSE wins; when neither is, GET is used.
	/// </summary>
	public void OnBackKey() {
		Consts.ButtonType type = Consts.ButtonType.PRESENT_GET;
		if(presentViews[0].activeSelf) {
			type = Consts.ButtonType.PRESENT_GET;
		}
		if(presentViews[1].activeSelf) {
			type = Consts.ButtonType.PRESENT_CLOSE;
		}
		OnRelease(Consts.ButtonCategory.PRESENT, type);
	}

	/// <summary>
	/// Hides without calling AddGems, so nothing is reported through OnAdd.
	/// </summary>
	public void OnCloseHandler() {
		if(OnClose != null) {
			OnClose();
		}
		Show(false);
	}

	//create dialog
	public void Show(bool b) {
		// Runs as a coroutine, so the window is only fully shown or hidden after its waits finish.
		StartCoroutine(ShowAnim(b));
	}

	public bool IsShow() {
		return dialog.activeSelf;
	}

	/// <summary>
	/// Opening resets to the GET view, adds the window to the popup list and raises OnOpen. Closing
	/// animates only visible parts, leaves the popup list at once, then after 0.3 s deactivates
	/// everything and raises OnReturn.
	/// </summary>
	private IEnumerator ShowAnim(bool b) {
		if(b) {
			dialog.transform.localScale = Vector3.zero;
			dialog.SetActive(true);
			fade.SetActive(true);
			flash.SetActive(false);
			yield return null;
			presentViews[0].SetActive(true);
			presentViews[1].SetActive(false);
			StartCoroutine(animDialog.SCALEIN());
			StartCoroutine(animShadow.FADEIN());

			gameManager.AddPopupDialog(this);

			if(OnOpen != null) {
				OnOpen();
			}
			yield return new WaitForSeconds(0.2f);
		} else {
			if(dialog.activeSelf) {
				StartCoroutine(animDialog.SCALEOUT());						//effect play
			}
			if(fade.activeSelf) {
				StartCoroutine(animShadow.FADEOUT());
			}
			gameManager.RemovePopupDialog(this);
			yield return new WaitForSeconds(0.3f);
			dialog.SetActive(false);
			fade.SetActive(false);
			flash.SetActive(false);
			presentViews[0].SetActive(false);
			presentViews[1].SetActive(false);
			if(OnReturn != null) {
				OnReturn();
			}
			yield return null;
		}
	}

	/// <summary>
	/// Shows the length of the next span for the current count, not the time left.
	/// </summary>
	private void SetTime() {
		labelNextTime.text = gameManager.managePresent.SpanToString(true);
	}
	public UILabel labelNextTime;

	public GameManager gameManager;
}

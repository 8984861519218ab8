/*
 * Shows a popup with two bonus numbers and a single get button. SetNum copies the fixed BONUSES
 * values into numcounts, and the next Update draws them. The get button and the back key both
 * close the popup through OnRelease. ShowAnim registers and unregisters the popup with gameManager
 * around its 0.2-second animations.
 */
using System.Collections;
using UnityEngine;

public class VersionUpBonus : MonoBehaviour, IButtonConfig
{
	public delegate void CallBack();

	/// <summary>
	/// Digit counts for the two number groups, in numViews order; BONUSES gives each group's value
	/// at the same index. A numViews longer than two entries would run past both arrays.
	/// </summary>
	private static readonly int[] DIGITS = new int[]
	{
		3,
		2
	};

	private static readonly int[] BONUSES = new int[]
	{
		Define.VERSION_UPGRADE_BONUS_N,
		Define.VERSION_UPGRADE_BONUS_P
	};

	private Consts.ButtonType[] types = new Consts.ButtonType[]
	{
		Consts.ButtonType.ENDLESSBONUS_GET
	};

	/// <summary>
	/// One zeroed position pair, so the get button sits at local 0,0.
	/// </summary>
	private int[][] pos = new int[][]
	{
		new int[2]
	};

	private bool update;

	private int depth = 6;

	public GameObject dialog;

	public Anim animDialog;

	public GameObject fade;

	public Anim animShadow;

	public GameObject[] numViews;

	public GameObject buttonView;

	public GameManager gameManager;

	private int buttonUpdte;

	private Button[] buttons;

	private int numUpdate;

	private Num[][] nums;

	private int[] numcounts;

	public VersionUpBonus.CallBack OnOpen
	{
		get;
		set;
	}

	public VersionUpBonus.CallBack OnClose
	{
		get;
		set;
	}

	public void Start()
	{
		int count = this.types.Length;
		this.buttons = new Button[count];
		for (int i = 0; i < count; i++)
		{
			this.buttons[i] = Button.Instantiate(this, this.buttonView, this.depth).GetComponentInChildren<Button>();
			this.buttons[i].category = Consts.ButtonCategory.ENDLESS_BONUS;
			this.buttons[i].type = this.types[i];
		}
		this.buttonUpdte = 1;
		count = this.numViews.Length;
		this.nums = new Num[count][];
		for (int j = 0; j < count; j++)
		{
			this.nums[j] = new Num[VersionUpBonus.DIGITS[j]];
			for (int k = 0; k < VersionUpBonus.DIGITS[j]; k++)
			{
				this.nums[j][k] = Num.Instantiate(this.numViews[j], this.depth).GetComponentInChildren<Num>();
			}
		}
		this.numUpdate = 1;
	}

	public void Update()
	{
		// Lays the button out once, on the first Update after Start.
		if (this.buttonUpdte == 1)
		{
			this.buttonUpdte = 2;
			for (int i = 0; i < this.buttons.Length; i++)
			{
				this.buttons[i].positionX = this.pos[i][0];
				this.buttons[i].positionY = this.pos[i][1];
				this.buttons[i].touch = true;
			}
		}
		if (this.numUpdate == 1)
		{
			// The flag is cleared even while numcounts is null, so nothing is drawn until SetNum
			// raises it again.
			this.numUpdate = 2;
			if (this.numcounts != null)
			{
				for (int j = 0; j < this.numViews.Length; j++)
				{
					if (Utility.IsActiveNums(this.nums[j]))
					{
						Utility.UpdateNumsDigitL(ref this.nums[j], this.numcounts[j], VersionUpBonus.DIGITS[j], 1, Consts.NumColor.WHITE);
						Utility.UpdateNumsPosition(ref this.nums[j], ref this.numViews[j], false, 0, -1);
					}
				}
			}
		}
	}

	public void OnRelease(Consts.ButtonCategory category, Consts.ButtonType type)
	{
		lock (this)
		{
			if (category != Consts.ButtonCategory.ENDLESS_BONUS)
			{
			}
			else
			{
				if (type != Consts.ButtonType.ENDLESSBONUS_GET)
				{
				}
				else
				{
					this.Show(false);
				}
			}
		}
	}

	/// <summary>
	/// Takes no input: it loads the fixed BONUSES values, allocating numcounts once at
	/// numViews.Length, and raises numUpdate so the next Update redraws them.
	/// </summary>
	public void SetNum()
	{
		if (this.numcounts == null)
		{
			this.numcounts = new int[this.numViews.Length];
		}
		for (int i = 0; i < this.numcounts.Length; i++)
		{
			this.numcounts[i] = VersionUpBonus.BONUSES[i];
		}
		this.numUpdate = 1;
	}

	public void Show(bool b)
	{
		base.StartCoroutine(this.ShowAnim(b));
	}

	public bool IsShow()
	{
		return this.dialog.activeSelf;
	}

	/// <summary>
	/// Treated as a press of the get button, so the back key closes the popup the same way.
	/// </summary>
	public void OnBackKey()
	{
		this.OnRelease(Consts.ButtonCategory.ENDLESS_BONUS, Consts.ButtonType.ENDLESSBONUS_GET);
	}

	/// <summary>
	/// On close, OnClose runs right after unregistering, while the out animations are still
	/// playing; the views are deactivated only after the 0.2-second wait.
	/// </summary>
	private IEnumerator ShowAnim(bool b)
	{
		if (b)
		{
			this.dialog.SetActive(true);
			this.fade.SetActive(true);
			base.StartCoroutine(this.animDialog.SCALEIN());
			base.StartCoroutine(this.animShadow.FADEIN());
			this.gameManager.AddPopupDialog(this);
			if (this.OnOpen != null)
			{
				this.OnOpen();
			}
			yield return new WaitForSeconds(0.2f);
		}
		else
		{
			if (this.dialog.activeSelf)
			{
				base.StartCoroutine(this.animDialog.SCALEOUT());
			}
			if (this.fade.activeSelf)
			{
				base.StartCoroutine(this.animShadow.FADEOUT());
			}
			this.gameManager.RemovePopupDialog(this);
			if (this.OnClose != null)
			{
				this.OnClose();
			}
			yield return new WaitForSeconds(0.2f);
			this.dialog.SetActive(false);
			this.fade.SetActive(false);
		}
		yield break;
	}
}

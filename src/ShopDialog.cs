/*
 * Shows one shop item in a popup with a cancel button and a confirm button. Set fills the labels
 * and icons and stores the item and mode. The next Update then retypes the confirm button from
 * oktypes[mode] and draws the price from the item's first gem count. Button presses come back
 * through OnRelease: cancel closes the popup, and the confirm types go to OnProcess with the
 * stored item. Closing through ShowAnim calls OnClose, then resets shop and mode, so the next
 * opening needs a fresh Set.
 */
using System.Collections;
using UnityEngine;

public class ShopDialog : MonoBehaviour, IButtonConfig
{
	public delegate void CallBack();

	public delegate void CallBackC(bool success, bool status);

	public delegate void CallBackP(Shop shop, Consts.ButtonType type);

	/// <summary>
	/// buttons[0] stays the cancel button. buttons[1] is retyped by mode in Update, so mode must
	/// index the five oktypes entries, 0 to 4.
	/// </summary>
	private Consts.ButtonType[] types = new Consts.ButtonType[]
	{
		Consts.ButtonType.CANCEL_SQUARE,
		Consts.ButtonType.SHOP_DIALOG_OK
	};

	private Consts.ButtonType[] oktypes = new Consts.ButtonType[]
	{
		Consts.ButtonType.SHOP_DIALOG_OK,
		Consts.ButtonType.SHOP_DIALOG_BUY,
		Consts.ButtonType.SHOP_DIALOG_EQUIPMENT,
		Consts.ButtonType.SHOP_DIALOG_SELECT,
		Consts.ButtonType.SHOP_DIALOG_NOTOK
	};

	/// <summary>
	/// Local x and y for buttons[i].
	/// </summary>
	private int[][] pos = new int[][]
	{
		new int[]
		{
			-54,
			0
		},
		new int[]
		{
			11,
			0
		}
	};

	private Shop shop = new Shop(0);

	/// <summary>
	/// -1 means no item is set; Update does not configure the buttons while it holds.
	/// </summary>
	private int mode = -1;

	/// <summary>
	/// One slot more than the gem digits; Update turns slot 0 into the gem icon.
	/// </summary>
	private int priceDigit = Define.GEM_DIGIT + 1;

	public GameObject dialog;

	public Anim animDialog;

	public GameObject fade;

	public Anim animShadow;

	public UISprite spriteIconPUK;

	public UISprite spriteIconEquip;

	public UISprite spriteRibbonHas;

	public UISprite spriteRibbonEquip;

	public GameObject priceView;

	public UILabel labelName;

	public UILabel labelExplainPUK;

	public UILabel labelExplainEquip;

	public UILabel labelFlavor;

	public UILabel labelShop;

	public GameObject buttonView;

	public GameManager gameManager;

	/// <summary>
	/// 1 asks Update to lay out the buttons and 2 means done; numUpdate works the same way for the
	/// price.
	/// </summary>
	private int buttonUpdte;

	private Button[] buttons;

	private int numUpdate;

	private Num[] nums;

	public ShopDialog.CallBack OnOpen
	{
		get;
		set;
	}

	public ShopDialog.CallBackC OnClose
	{
		get;
		set;
	}

	public ShopDialog.CallBackP OnProcess
	{
		get;
		set;
	}

	public void Start()
	{
		int depth = 10;
		this.buttons = new Button[this.types.Length];
		for (int i = 0; i < this.buttons.Length; i++)
		{
			this.buttons[i] = Button.Instantiate(this, this.buttonView, depth).GetComponentInChildren<Button>();
			this.buttons[i].category = Consts.ButtonCategory.SHOPDIALOG;
			this.buttons[i].type = this.types[i];
		}
		this.buttonUpdte = 1;
		this.nums = new Num[this.priceDigit];
		for (int j = 0; j < this.priceDigit; j++)
		{
			this.nums[j] = Num.Instantiate(this.priceView, depth).GetComponentInChildren<Num>();
		}
		this.numUpdate = 1;
	}

	public void Update()
	{
		// Needs both Start, which sets the flag, and Set, which gives a mode, so layout happens on
		// the first frame after both have run.
		if (this.buttonUpdte == 1 && this.mode != -1)
		{
			this.buttonUpdte = 2;
			this.buttons[1].type = this.oktypes[this.mode];
			for (int i = 0; i < this.buttons.Length; i++)
			{
				this.buttons[i].positionX = this.pos[i][0];
				this.buttons[i].positionY = this.pos[i][1];
				this.buttons[i].touch = true;
			}
		}
		// Price drawing also waits for the digit objects to be active and for a shop whose id is
		// not -1.
		if (this.numUpdate == 1 && Utility.IsActiveNums(this.nums) && this.shop.id != -1)
		{
			GemCount gemcount = this.shop.item.gemcount1;
			this.priceView.SetActive(true);
			Utility.UpdateNumsDigitS(ref this.nums, gemcount.count, this.priceDigit, 3, Consts.NumColor.WHITE);
			// Applied after the digits are written, so the gem icon overrides slot 0.
			this.nums[0].SetIconGem(gemcount.rtype);
			Utility.UpdateNumsPosition(ref this.nums, ref this.priceView, false, 0, -2);
			int offsetY = 0;
			Vector3 localPosition = Vector3.zero;
			// A zero price hides the whole price view.
			if (gemcount.count > 0)
			{
				localPosition = Vector3.zero;
				localPosition.x = 0f;
				localPosition.y = -offsetY;
				this.priceView.transform.localPosition = localPosition;
				offsetY += 14;
			}
			else
			{
				this.priceView.SetActive(false);
			}
			this.numUpdate = 2;
		}
	}

	/// <summary>
	/// Events from other categories are ignored. Cancel closes the popup and reports status true
	/// only in modes 0 and 4. Confirm presses of the four listed types go to OnProcess, which
	/// handles them and any closing. SHOP_DIALOG_NOTOK, the mode 4 type, falls through with no
	/// action.
	/// </summary>
	public void OnRelease(Consts.ButtonCategory category, Consts.ButtonType type)
	{
		lock (this)
		{
			if (category != Consts.ButtonCategory.SHOPDIALOG)
			{
			}
			else
			{
				switch (type)
				{
				case Consts.ButtonType.CANCEL_SQUARE:
					this.Show(false, this.mode == 0 || this.mode == 4);
					break;
				default:
					if (type == Consts.ButtonType.SHOP_DIALOG_OK || type == Consts.ButtonType.SHOP_DIALOG_BUY || type == Consts.ButtonType.SHOP_DIALOG_EQUIPMENT || type == Consts.ButtonType.SHOP_DIALOG_SELECT)
					{
						if (this.OnProcess != null)
						{
							this.OnProcess(this.shop, type);
						}
					}
					break;
				}
			}
		}
	}

	public void Set(Shop shop, int mode)
	{
		// Mode 2 shows both ribbons, mode 3 only the has ribbon, and other modes neither.
		this.spriteRibbonHas.gameObject.SetActive(mode == 2 || mode == 3);
		this.spriteRibbonEquip.gameObject.SetActive(mode == 2);
		bool isStatus = shop.type == Consts.ShopType.STATUS;
		this.spriteIconPUK.gameObject.SetActive(isStatus);
		this.labelExplainPUK.gameObject.SetActive(isStatus);
		this.labelFlavor.gameObject.SetActive(isStatus);
		bool isEquip = shop.type == Consts.ShopType.EQUIP;
		this.spriteIconEquip.gameObject.SetActive(isEquip);
		this.labelExplainEquip.gameObject.SetActive(isEquip);
		this.labelName.text = shop.name;
		this.spriteIconPUK.spriteName = shop.spriteName;
		this.spriteIconEquip.spriteName = shop.spriteName;
		this.labelExplainPUK.text = ((!isStatus) ? string.Empty : shop.explainPUK);
		this.labelExplainEquip.text = ((!isEquip) ? string.Empty : shop.explain);
		// CLERK_EXPLAINS is read from the POWER clerk on, by the item's puk type.
		this.labelFlavor.text = ((!isStatus) ? string.Empty : Utility.LocalizeText(Define.CLERK_EXPLAINS[(int)Consts.ClerkType.POWER + shop.puktype2Int]));
		// Status items show their explain text in the shop label; other items show a fixed
		// localized message.
		this.labelShop.text = ((!isStatus) ? Utility.LocalizeText("SHOP-3-MESSAGE") : shop.explain);
		this.shop = shop;
		this.mode = mode;
		// Raising both flags again makes the next Update retype the confirm button and redraw the
		// price for this item.
		this.buttonUpdte = 1;
		this.numUpdate = 1;
	}

	private IEnumerator CoSet(Shop shop, int mode)
	{
		yield return null;
		yield break;
	}

	public void Show(bool b, bool success, bool status)
	{
		base.StartCoroutine(this.ShowAnim(b, success, status));
	}

	/// <summary>
	/// The shorter overloads pass false for the missing success and status values.
	/// </summary>
	public void Show(bool b, bool status)
	{
		this.Show(b, false, status);
	}

	public void Show(bool b)
	{
		this.Show(b, false, false);
	}

	public bool IsShow()
	{
		return this.dialog.activeSelf;
	}

	/// <summary>
	/// The back key closes the popup with success and status both false.
	/// </summary>
	public void OnBackKey()
	{
		this.OnCloseHandler();
	}

	public void OnCloseHandler()
	{
		this.Show(false);
	}

	/// <summary>
	/// Opening activates the views, starts the scale and fade animations, registers the dialog with
	/// gameManager, calls OnOpen and waits 0.2 seconds. Closing plays the out animations only on
	/// views still active, unregisters at once, and waits 0.2 seconds before calling OnClose and
	/// deactivating.
	/// </summary>
	private IEnumerator ShowAnim(bool b, bool success, bool status)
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
			yield return new WaitForSeconds(0.2f);
			if (this.OnClose != null)
			{
				this.OnClose(success, status);
			}
			this.dialog.SetActive(false);
			this.fade.SetActive(false);
			// Clearing the item and mode blocks the Update work until the next Set.
			this.shop = new Shop(0);
			this.mode = -1;
		}
		yield break;
	}
}

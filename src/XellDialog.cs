/*
 * Shows an icon, a title and an explanation in a popup, filled either from a status name by
 * SetStatus or from an info type by SetXell. Both build sprite names and localization keys by
 * joining fixed prefixes and suffixes to the given name. Show runs ShowAnim, which keeps the popup
 * registered with gameManager while it is open and calls OnOpen or OnClose around 0.2-second
 * animations.
 */
using System.Collections;
using UnityEngine;

public class XellDialog : MonoBehaviour
{
	public delegate void CallBack();

	public GameObject dialog;

	public GameObject fade;

	public UILabel title;

	public UILabel explain;

	public UISprite sprite;

	public Anim animDialog;

	public Anim animShadow;

	public GameManager gameManager;

	public XellDialog.CallBack OnOpen
	{
		get;
		set;
	}

	public XellDialog.CallBack OnClose
	{
		get;
		set;
	}

	public void Start()
	{
	}

	public void SetStatus(string str)
	{
		// A null name leaves the current icon and texts unchanged.
		if (str == null)
		{
			return;
		}
		this.sprite.spriteName = "SHOP-ICON-" + str;
		this.title.text = Utility.LocalizeText("STATUS-" + str + "-TITLE");
		this.explain.text = Utility.LocalizeText("STATUS-" + str + "-EXPLAIN");
	}

	public void SetXell(Consts.InfoType type)
	{
		// For the GEM type the sprite name gets -ALL appended, giving GAMEINFO-ICON-GEM-ALL; other
		// types use the enum name alone.
		this.sprite.spriteName = "GAMEINFO-ICON-" + type.ToString() + ((type != Consts.InfoType.GEM) ? string.Empty : "-ALL");
		this.title.text = Utility.LocalizeText("XELL-" + type.ToString() + "-TITLE");
		this.explain.text = Utility.LocalizeText("XELL-" + type.ToString() + "-EXPLAIN");
	}

	public void Show(bool b)
	{
		base.StartCoroutine(this.ShowAnim(b));
	}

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
			// OnClose runs after the 0.2 seconds given to the out animations and before the views
			// are deactivated.
			yield return new WaitForSeconds(0.2f);
			if (this.OnClose != null)
			{
				this.OnClose();
			}
			this.dialog.SetActive(false);
			this.fade.SetActive(false);
		}
		yield break;
	}

	public bool IsShow()
	{
		return this.dialog.activeSelf;
	}

	public void OnBackKey()
	{
		this.OnCloseHandler();
	}

	public void OnCloseHandler()
	{
		if (this.OnClose != null)
		{
			this.OnClose();
		}
		this.Show(false);
	}
}

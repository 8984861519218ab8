/*
 * Holds the scene's animated UI parts, each an Anim, and turns a popup or alert category into the
 * matching enter or exit coroutine. Callers start PopupAnim or AlertAnim with StartCoroutine and
 * may yield on it to wait until the animation completes. Popups use one motion chosen per
 * category: slide, scale or fade. Alerts combine a slide and a fade running together. A category
 * without a case does nothing and the coroutine ends at once.
 */
using UnityEngine;
using System.Collections;

public class AnimManager : MonoBehaviour
{
	/// <summary>
	/// Inspector-assigned Anim references, one per animated UI element. If a reference reached by a
	/// case below is null, calling its method throws NullReferenceException.
	/// </summary>
	public Anim title;
	public Anim touch;
	public Anim touch2;
	public Anim info;
	public Anim info2;
	public Anim pausemenu;
	public Anim result;
	public Anim message;
	public Anim game;
	public Anim shop;
	public Anim howto;
	public Anim credit;
	public Anim option;
	public Anim mission;
	public Anim bg;
	public Anim frameL;
	public Anim frameR;
	public Anim upgrade;
	public Anim exitdialog;
	public Anim information;
	public Anim titlelogo;
	public Anim lvup;
	public Anim burstmax;
	public Anim rankup;
	public Anim breakcounter;
	public Anim pukdialog;
	public Anim missionexit;
	public Anim charastatus;
	public Anim burstmode;
	public Anim showstatus;
	public Anim sky;
	public Anim modechange;
	public Anim stage;
	public Anim stageinfo;
	public Anim letter;
	public Anim tutorial;
	public Anim statusarrow;
	public Anim mainstatus;
	public Anim mainstatusarrow;
	public Anim recharge;
	public Anim loading;
	public Anim bannercover;
	public Anim infoburst;
	public Anim infowork;
	public Anim purchase;
	public Anim charachange;
	public Anim obokbutton;

	/// <summary>
	/// isInside true plays the enter motion and false the exit. Howto, mission, option, stage,
	/// stage info, purchase and character change slide with IN and OUT at their configured
	/// durations; the two dialogs, information and recharge scale; loading fades. Each case yields
	/// on the chosen coroutine, so this one finishes when the animation does.
	/// </summary>
	public IEnumerator PopupAnim(Consts.PopupCategory category, bool isInside)
	{
		switch(category)
		{
			case Consts.PopupCategory.HOWTO:
				if(isInside)
				{
					yield return StartCoroutine(howto.IN());
				}
				else
				{
					yield return StartCoroutine(howto.OUT());
				}
				break;
			case Consts.PopupCategory.MISSION:
				if(isInside)
				{
					yield return StartCoroutine(mission.IN());
				}
				else
				{
					yield return StartCoroutine(mission.OUT());
				}
				break;
			case Consts.PopupCategory.OPTION:
				if(isInside)
				{
					yield return StartCoroutine(option.IN());
				}
				else
				{
					yield return StartCoroutine(option.OUT());
				}
				break;
			case Consts.PopupCategory.EXITDIALOG:
				if(isInside)
				{
					// Scale popups use SCALEIN and SCALEOUT, which take their durations from the
					// element's own scale tweens.
					yield return StartCoroutine(exitdialog.SCALEIN());
				}
				else
				{
					yield return StartCoroutine(exitdialog.SCALEOUT());
				}
				break;
			case Consts.PopupCategory.PUKDIALOG:
				if(isInside)
				{
					yield return StartCoroutine(pukdialog.SCALEIN());
				}
				else
				{
					yield return StartCoroutine(pukdialog.SCALEOUT());
				}
				break;
			case Consts.PopupCategory.INFORMATION:
				if(isInside)
				{
					yield return StartCoroutine(information.SCALEIN());
				}
				else
				{
					yield return StartCoroutine(information.SCALEOUT());
				}
				break;
			case Consts.PopupCategory.STAGE:
				if(isInside)
				{
					yield return StartCoroutine(stage.IN());
				}
				else
				{
					yield return StartCoroutine(stage.OUT());
				}
				break;
			case Consts.PopupCategory.STAGEINFO:
				if(isInside)
				{
					yield return StartCoroutine(stageinfo.IN());
				}
				else
				{
					yield return StartCoroutine(stageinfo.OUT());
				}
				break;
			case Consts.PopupCategory.RECHARGE:
				if(isInside)
				{
					yield return StartCoroutine(recharge.SCALEIN());
				}
				else
				{
					yield return StartCoroutine(recharge.SCALEOUT());
				}
				break;
			case Consts.PopupCategory.LOADING:
				if(isInside)
				{
					yield return StartCoroutine(loading.FADEIN());
				}
				else
				{
					yield return StartCoroutine(loading.FADEOUT());
				}
				break;
			case Consts.PopupCategory.PURCHASE:
				if(isInside)
				{
					yield return StartCoroutine(purchase.IN());
				}
				else
				{
					yield return StartCoroutine(purchase.OUT());
				}
				break;
			case Consts.PopupCategory.CHARACHANGE:
				if(isInside)
				{
					yield return StartCoroutine(charachange.IN());
				}
				else
				{
					yield return StartCoroutine(charachange.OUT());
				}
				break;
		}
	}

	/// <summary>
	/// isFade true shows the alert and false hides it. Each case starts one coroutine without
	/// waiting and yields on the other, so slide and fade run side by side. This coroutine finishes
	/// when the yielded one does, and if the unwaited one is longer it keeps running afterwards.
	/// </summary>
	public IEnumerator AlertAnim(Consts.ViewCategory category, bool isFade)
	{
		switch(category)
		{
		case Consts.ViewCategory.LVUP:
			if(isFade)
			{
				// The slide in runs unwaited while the fade in is awaited. For example, a 0.3 s
				// slide and a 0.5 s fade end this coroutine after 0.5 s.
				StartCoroutine(lvup.IN());
				yield return StartCoroutine(lvup.FADEIN());
			}
			else
			{
				// On hide the roles flip: the fade out runs unwaited and the slide out is awaited.
				StartCoroutine(lvup.FADEOUT());
				yield return StartCoroutine(lvup.OUT());
			}
			break;
		case Consts.ViewCategory.BURSTMAX:
			if(isFade)
			{
				StartCoroutine(burstmax.IN());
				yield return StartCoroutine(burstmax.FADEIN());
			}
			else
			{
				StartCoroutine(burstmax.FADEOUT());
				yield return StartCoroutine(burstmax.OUT());
			}
			break;
		case Consts.ViewCategory.RANKUP:
			if(isFade)
			{
				StartCoroutine(rankup.IN());
				yield return StartCoroutine(rankup.FADEIN());
			}
			else
			{
				StartCoroutine(rankup.FADEOUT());
				yield return StartCoroutine(rankup.OUT());
			}
			break;
		}
	}
}

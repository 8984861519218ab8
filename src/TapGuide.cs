/*
 * Shows and hides a tap guide with Anim coroutines. Init records the home position on its first
 * call, then on every call restores that position and hides the guide. Move and Back return at
 * once if the guide is already in the state they produce. Flash runs only while the guide is
 * visible, and its flag makes overlapping calls return until the 0.2-second flash ends and
 * spriteBlink's alpha is reset.
 */
using System.Collections;
using UnityEngine;

public class TapGuide : MonoBehaviour
{
	public UISprite spriteGuide;

	public UISprite spriteBlink;

	public Anim anim;

	private bool initialized;

	private bool flash;

	private Vector3 defaultPosition;

	public void Init()
	{
		if (!this.initialized)
		{
			this.initialized = true;
			this.defaultPosition = base.transform.localPosition;
		}
		base.transform.localPosition = this.defaultPosition;
		base.gameObject.SetActive(false);
	}

	public bool IsActive()
	{
		return base.gameObject.activeSelf;
	}

	public IEnumerator Move()
	{
		if (this.IsActive())
		{
			yield break;
		}
		base.gameObject.SetActive(true);
		yield return null;
		base.StartCoroutine(this.anim.IN());
		yield return new WaitForSeconds(0.3f);
		yield break;
	}

	public IEnumerator Back()
	{
		if (!this.IsActive())
		{
			yield break;
		}
		base.StartCoroutine(this.anim.OUT());
		yield return new WaitForSeconds(0.3f);
		base.gameObject.SetActive(false);
		yield return null;
		yield break;
	}

	public IEnumerator Flash()
	{
		if (!this.IsActive())
		{
			yield break;
		}
		if (this.flash)
		{
			yield break;
		}
		this.flash = true;
		base.StartCoroutine(this.anim.FADEIN());
		yield return new WaitForSeconds(0.2f);
		this.spriteBlink.alpha = 0f;
		this.flash = false;
		yield break;
	}
}

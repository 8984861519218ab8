/*
 * Runs the splash sequence once and exposes its completion through finished. Splash polls at each
 * frame end until rootScale reports finished, then either fades the logo in and out or just waits
 * half a second.
 */
using System.Collections;
using UnityEngine;

public class SplashManager : MonoBehaviour
{
	public UIRootScale rootScale = null;
	public Anim animFENBERA = null;
	public Anim animSOLMENIX = null;
	public Anim animLOGO = null;

	bool started = false;
	bool finish = false;

	/// <summary>
	/// Starts Splash only once; the started flag turns every later frame into an early return.
	/// </summary>
	public void Update()
	{
		if (this.started == true)
		{
			return;
		}

		StartCoroutine(Splash());
	}

	public bool finished
	{
		get {
			return this.finish;
		}
	}

	private IEnumerator Splash()
	{
		// This is set before the first yield, so it is already true when StartCoroutine returns
		// and the next Update does not start a second sequence.
		this.started = true;
		while (rootScale.finished == false) {
			yield return new WaitForEndOfFrame ();
		}

		if (Define.USE_SCENE_SPLASH) {
			// The logo path takes 1.5 seconds plus the fade-in and fade-out durations, because
			// each fade runs as its own coroutine while this one waits out its duration.
			yield return new WaitForSeconds (0.5f);
			StartCoroutine (animLOGO.FADEIN ());
			yield return new WaitForSeconds (animLOGO.tweenINAlpha.duration);
			yield return new WaitForSeconds (0.5f);
			StartCoroutine (animLOGO.FADEOUT ());
			yield return new WaitForSeconds (animLOGO.tweenOUTAlpha.duration);
			yield return new WaitForSeconds (0.5f);
		} else {
			yield return new WaitForSeconds (0.5f);
		}
		this.finish = true;
	}
}

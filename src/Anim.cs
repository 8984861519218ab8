/*
 * Plays a UI element's enter and exit animations by driving up to eight tween components as
 * coroutines: position, alpha, scale and rotation, each with an in and an out variant. Awake
 * caches each tween's configured duration, and Start caches the transform and the out-position
 * endpoints, so later calls can override a duration or shift the out path and still be replayed
 * from the original settings. Each coroutine rewinds its tween, enables it, waits for the
 * duration, then snaps the value to its end and disables it. Callers yield on these coroutines to
 * chain steps. When a tween is not assigned, the matching coroutine finishes at once.
 */
using UnityEngine;
using System.Collections;

public class Anim : MonoBehaviour
{
	public TweenPosition tweenINPosition;
	public TweenPosition tweenOUTPosition;
	public TweenAlpha tweenINAlpha;
	public TweenAlpha tweenOUTAlpha;
	public TweenScale tweenINScale;
	public TweenScale tweenOUTScale;
	public TweenRotation tweenINRotation;
	public TweenRotation tweenOUTRotation;

	/// <summary>
	/// Local transform captured in Start; Reset writes these values back.
	/// </summary>
	private Vector3 BasePosition;
	private Vector3 BaseRotation;
	private Vector3 BaseScale;
	
	/// <summary>
	/// Out-position endpoints as configured before any call offsets them. The offset overloads add
	/// to these copies rather than to the tween's current from and to, so repeated calls do not
	/// stack.
	/// </summary>
	private Vector3 BasePositionF;
	private Vector3 BasePositionT;

	/// <summary>
	/// Configured durations by index: 0 in-position, 1 out-position, 2 in-alpha, 3 out-alpha, 4
	/// in-scale, 5 out-scale, 6 in-rotation, 7 out-rotation. A slot stays 0 when its tween is not
	/// assigned.
	/// </summary>
	private float[] BaseDuration;

	/// <summary>
	/// Durations are read here, before any coroutine can run, because the duration overloads
	/// overwrite tween.duration and the parameterless ones restore it from this cache.
	/// </summary>
	void Awake()
	{
		BaseDuration = new float[8];
		for(int i=0; i<8; i++)
		{
			BaseDuration[i] = 0;
		}

		if(tweenINPosition != null)
		{
			BaseDuration[0] = tweenINPosition.duration;
		}

		if(tweenOUTPosition != null)
		{
			BaseDuration[1] = tweenOUTPosition.duration;
		}

		if(tweenINAlpha != null)
		{
			BaseDuration[2] = tweenINAlpha.duration;
		}

		if(tweenOUTAlpha != null)
		{
			BaseDuration[3] = tweenOUTAlpha.duration;
		}

		if(tweenINScale != null)
		{
			BaseDuration[4] = tweenINScale.duration;
		}

		if(tweenOUTScale != null)
		{
			BaseDuration[5] = tweenOUTScale.duration;
		}

		if(tweenINRotation != null)
		{
			BaseDuration[6] = tweenINRotation.duration;
		}

		if(tweenOUTRotation != null)
		{
			BaseDuration[7] = tweenOUTRotation.duration;
		}
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		// The transform's state when Start runs, not any later animated state, is what Reset
		// returns to.
		BasePosition = transform.localPosition;
		BaseRotation = transform.localEulerAngles;
		BaseScale = transform.localScale;

		BasePositionF = Vector3.zero;
		BasePositionT = Vector3.zero;
		if(tweenOUTPosition != null)
		{
			BasePositionF = tweenOUTPosition.from;
			BasePositionT = tweenOUTPosition.to;
		}
	}

	/// <summary>
	/// Returns Vector3.zero when no in-position tween is assigned, which callers cannot tell apart
	/// from a real zero endpoint.
	/// </summary>
	public Vector3 IN_TO()
	{
		if(tweenINPosition == null)
		{
			return Vector3.zero;
		}
		return tweenINPosition.to;
	}
	
	public Vector3 IN_FROM()
	{
		if(tweenINPosition == null)
		{
			return Vector3.zero;
		}
		return tweenINPosition.from;
	}

	public Vector3 ROTATEIN_TO()
	{
		if(tweenINRotation == null)
		{
			return Vector3.zero;
		}
		return tweenINRotation.to;
	}
	
	public Vector3 ROTATEIN_FROM()
	{
		if(tweenINRotation == null)
		{
			return Vector3.zero;
		}
		return tweenINRotation.from;
	}

	/// <summary>
	/// Ins this instance.
	/// </summary>
	public IEnumerator IN()
	{
		// ResetToBeginning rewinds the tween so it replays from its from value even after an
		// earlier run.
		if(tweenINPosition != null)
		{
			tweenINPosition.ResetToBeginning();
			tweenINPosition.duration = BaseDuration[0];
			tweenINPosition.enabled = true;
			// WaitForSeconds uses scaled time, so while Time.timeScale is 0 this coroutine does
			// not finish.
			yield return new WaitForSeconds(tweenINPosition.duration);
			
			// Writing the end value after the wait leaves the element exactly at its final state,
			// wherever the tween's last update landed. Disabling the tween then stops further
			// updates.
			tweenINPosition.value = tweenINPosition.to;
			tweenINPosition.enabled = false;
		}
	}

	/// <summary>
	/// Uses the given duration for this run. That duration stays on the tween until the next
	/// parameterless IN restores the cached one.
	/// </summary>
	public IEnumerator IN(float duration)
	{
		if(tweenINPosition != null)
		{
			tweenINPosition.ResetToBeginning();
			tweenINPosition.enabled = true;
			tweenINPosition.duration = duration;
			yield return new WaitForSeconds(tweenINPosition.duration);
			
			tweenINPosition.value = tweenINPosition.to;
			tweenINPosition.enabled = false;
		}
	}
	
	/// <summary>
	/// Outs this instance.
	/// </summary>
	public IEnumerator OUT()
	{
		if(tweenOUTPosition != null)
		{
			tweenOUTPosition.ResetToBeginning();
			tweenOUTPosition.duration = BaseDuration[1];
			tweenOUTPosition.enabled = true;
			yield return new WaitForSeconds(tweenOUTPosition.duration);
			
			tweenOUTPosition.value = tweenOUTPosition.to;
			tweenOUTPosition.enabled = false;
		}
	}

	/// <summary>
	/// Outs this instance.
	/// </summary>
	public IEnumerator OUT(float duration)
	{
		if(tweenOUTPosition != null)
		{
			tweenOUTPosition.ResetToBeginning();
			tweenOUTPosition.duration = duration;
			tweenOUTPosition.enabled = true;
			yield return new WaitForSeconds(tweenOUTPosition.duration);
			
			tweenOUTPosition.value = tweenOUTPosition.to;
			tweenOUTPosition.enabled = false;
		}
	}

	/// <summary>
	/// Shifts the configured out path: from becomes base from plus positionF, and to becomes base
	/// to plus positionT. Example: base from (0,0,0), to (0,-200,0), positionF and positionT
	/// (0,30,0) give from (0,30,0) and to (0,-170,0). The shifted endpoints stay on the tween after
	/// this run.
	/// </summary>
	public IEnumerator OUT(Vector3 positionF, Vector3 positionT)
	{
		if(tweenOUTPosition != null)
		{
			tweenOUTPosition.ResetToBeginning();
			Vector3 from = BasePositionF;
			Vector3 to = BasePositionT;
			from += positionF;
			to += positionT;
			tweenOUTPosition.from = from;
			tweenOUTPosition.to = to;
			tweenOUTPosition.duration = BaseDuration[1];
			tweenOUTPosition.enabled = true;
			yield return new WaitForSeconds(tweenOUTPosition.duration);
			
			tweenOUTPosition.value = tweenOUTPosition.to;
			tweenOUTPosition.enabled = false;
		}
	}

	/// <summary>
	/// Moves both endpoints by the same offset, translating the whole path without changing its
	/// length.
	/// </summary>
	public IEnumerator OUT(Vector3 position)
	{
		yield return StartCoroutine(OUT(position, position));
	}
	
	public IEnumerator OUT(Vector3 positionF, Vector3 positionT, float duration)
	{
		if(tweenOUTPosition != null)
		{
			tweenOUTPosition.ResetToBeginning();
			Vector3 from = BasePositionF;
			Vector3 to = BasePositionT;
			from += positionF;
			to += positionT;
			tweenOUTPosition.from = from;
			tweenOUTPosition.to = to;
			tweenOUTPosition.duration = duration;
			tweenOUTPosition.enabled = true;
			yield return new WaitForSeconds(tweenOUTPosition.duration);
			
			tweenOUTPosition.value = tweenOUTPosition.to;
			tweenOUTPosition.enabled = false;
		}
	}
	
	public IEnumerator OUT(Vector3 position, float duration)
	{
		yield return StartCoroutine(OUT(position, position, duration));
	}

	/// <summary>
	/// Fadeins this instance.
	/// </summary>
	public IEnumerator FADEIN()
	{
		// Delegates with the cached in-alpha duration; the nested coroutine runs on this
		// component.
		yield return StartCoroutine(FADEIN(BaseDuration[2]));
	}

	public IEnumerator FADEIN(float duration)
	{
		if(tweenINAlpha != null)
		{
			tweenINAlpha.ResetToBeginning();
			tweenINAlpha.duration = duration;
			tweenINAlpha.enabled = true;
			yield return new WaitForSeconds(tweenINAlpha.duration);
			
			tweenINAlpha.value = tweenINAlpha.to;
			tweenINAlpha.enabled = false;
		}
	}

	/// <summary>
	/// Fadeouts this instance.
	/// </summary>
	public IEnumerator FADEOUT()
	{
		yield return StartCoroutine(FADEOUT(BaseDuration[3]));
	}

	public IEnumerator FADEOUT(float duration)
	{
		if(tweenOUTAlpha != null)
		{
			tweenOUTAlpha.ResetToBeginning();
			tweenOUTAlpha.duration = duration;
			tweenOUTAlpha.enabled = true;
			yield return new WaitForSeconds(tweenOUTAlpha.duration);
			
			tweenOUTAlpha.value = tweenOUTAlpha.to;
			tweenOUTAlpha.enabled = false;
		}
	}

	/// <summary>
	/// Scalein this instance.
	/// </summary>
	public IEnumerator SCALEIN()
	{
		if(tweenINScale != null)
		{
			tweenINScale.ResetToBeginning();
			tweenINScale.duration = BaseDuration[4];
			tweenINScale.enabled = true;
			yield return new WaitForSeconds(tweenINScale.duration);
			
			tweenINScale.value = tweenINScale.to;
			tweenINScale.enabled = false;
		}
	}
	
	/// <summary>
	/// Scaleout this instance.
	/// </summary>
	public IEnumerator SCALEOUT()
	{
		yield return StartCoroutine(SCALEOUT(BaseDuration[5]));
	}

	public IEnumerator SCALEOUT(float duration)
	{
		if(tweenOUTScale != null)
		{
			tweenOUTScale.ResetToBeginning();
			tweenOUTScale.duration = duration;
			tweenOUTScale.enabled = true;
			yield return new WaitForSeconds(tweenOUTScale.duration);
			
			tweenOUTScale.value = tweenOUTScale.to;
			tweenOUTScale.enabled = false;
		}
	}

	/// <summary>
	/// Rotate In
	/// </summary>
	/// <returns></returns>
	public IEnumerator ROTATEIN()
	{
		if(tweenINRotation != null)
		{
			tweenINRotation.ResetToBeginning();
			tweenINRotation.duration = BaseDuration[6];
			tweenINRotation.enabled = true;
			yield return new WaitForSeconds(tweenINRotation.duration);
			
			// The rotation tween's value is a quaternion while its to is Euler angles, hence the
			// conversion.
			tweenINRotation.value = Quaternion.Euler(tweenINRotation.to);
			tweenINRotation.enabled = false;
		}
	}
	
	/// <summary>
	/// Rotate OUT
	/// </summary>
	/// <returns></returns>
	public IEnumerator ROTATEOUT()
	{
		if(tweenOUTRotation != null)
		{
			tweenOUTRotation.ResetToBeginning();
			tweenOUTRotation.duration = BaseDuration[7];
			tweenOUTRotation.enabled = true;
			yield return new WaitForSeconds(tweenOUTRotation.duration);
			
			tweenOUTRotation.value = Quaternion.Euler(tweenOUTRotation.to);
			tweenOUTRotation.enabled = false;
		}
	}

	/// <summary>
	/// Reset this instance.
	/// </summary>
	public void Reset()
	{
		// Undoes any position, rotation or scale left behind by finished tweens.
		transform.localPosition = BasePosition;
		transform.localEulerAngles = BaseRotation;
		transform.localScale = BaseScale;
	}

	/// <summary>
	/// Vertical distance of the configured out move, base from.y minus base to.y. For example, from
	/// y 0 and to y -200 give 200. Offsets passed to OUT are not included.
	/// </summary>
	public float OUTMoveY
	{
		get{
			return BasePositionF.y - BasePositionT.y;
		}
	}

	/// <summary>
	/// Reports the tween's current duration, which is the last value any OUT overload wrote and not
	/// necessarily the cached one; 0 when there is no out-position tween.
	/// </summary>
	public float durationMoveOUT
	{
		get{
			if(tweenOUTPosition != null)
			{
				return tweenOUTPosition.duration;
			}
			return 0;
		}
	}
}

// Stands in for NGUI's UITweener: runs from 0 to 1 (or back) over duration seconds of simulated time while enabled.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mDirection = 1f;

	// Sets the tweened value for a factor of 0 (from) to 1 (to).
	protected abstract void OnUpdate(float factor);

	// One frame's step; at either end the tween samples that end, disables itself and calls onFinished.
	void Update()
	{
		mFactor += (duration > 0f ? Time.deltaTime / duration : 1f) * mDirection;
		if (duration > 0f && mFactor > 0f && mFactor < 1f)
		{
			OnUpdate(mFactor);
			return;
		}
		mFactor = mFactor < 0f ? 0f : (mFactor > 1f ? 1f : mFactor);
		OnUpdate(mFactor);
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	public void PlayForward()
	{
		Play(1f);
	}

	public void PlayReverse()
	{
		Play(-1f);
	}

	void Play(float direction)
	{
		mDirection = direction;
		enabled = true;
		Update();
	}

	// Back to the start of the current direction: from when forward, to when reversed.
	public void ResetToBeginning()
	{
		mFactor = mDirection < 0f ? 1f : 0f;
		OnUpdate(mFactor);
	}

	protected static Vector3 Lerp(Vector3 a, Vector3 b, float f)
	{
		return new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
	}
}

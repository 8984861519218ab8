// Stands in for NGUI's UIScrollView: scrolled content that can be put back where it started.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	Vector3 mStart;

	void Awake()
	{
		mStart = transform.localPosition;
	}

	public void ResetPosition()
	{
		transform.localPosition = mStart;
	}
}

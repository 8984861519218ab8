// Stands in for NGUI's UIBasicSprite: a sprite widget with a fill amount (0..1) for filled bars.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	[SerializeField] float mFill = 1f;

	public float fillAmount
	{
		get { return mFill; }
		set { mFill = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}
}

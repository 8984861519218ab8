// Stands in for NGUI's UIPanel: a layer of widgets with a depth and a clipping rectangle.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public int depth;

	[SerializeField] float mWidth = Screen.width;
	[SerializeField] float mHeight = Screen.height;

	public float width { get { return mWidth; } }
	public float height { get { return mHeight; } }

	// Sets the clipping rectangle: its centre offset (not kept: nothing reads it) and size.
	public void SetRect(float x, float y, float width, float height)
	{
		mWidth = width;
		mHeight = height;
	}
}

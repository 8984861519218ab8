// Stands in for NGUI's UIWidget: an element with a colour, a size, a pivot and a draw depth.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public int depth;
	public int width = 100;
	public int height = 100;

	// The alpha is the colour's.
	public override float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}
}

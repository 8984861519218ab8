// Stands in for NGUI's UIGrid: lays its children out in a row of equal cells.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	internal float cellWidth = 200f;

	public void AddChild(Transform trans)
	{
		if (trans == null) return;
		trans.SetParent(transform, false);
		Reposition();
	}

	// Child i goes to x = i * cellWidth, y = 0, in child order.
	public virtual void Reposition()
	{
		int i = 0;
		foreach (Transform t in transform)
		{
			t.localPosition = new Vector3(i * cellWidth, 0f, t.localPosition.z);
			i++;
		}
	}
}

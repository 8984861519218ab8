// Stands in for NGUI's UIRect: the base of every drawn element, with its alpha.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

/*
 * In Start, sets this object's material and each direct child's material to render queue 3000,
 * Unity's Transparent queue, plus addQueue.
 */
using UnityEngine;
using MiniJSON;


public class DrawFront : MonoBehaviour
{
	[SerializeField]
	public int addQueue;
	void Start()
	{
		int newQueue = 3000 + addQueue;
		gameObject.GetComponent<Renderer>().material.renderQueue = newQueue;
		var t = gameObject.transform;
		for (int i=0; i<t.childCount; i++)
		{
			// Only direct children are changed, and each one must have a Renderer.
			t.GetChild(i).gameObject.GetComponent<Renderer>().material.renderQueue = newQueue;
		}
	}
}

/*
 * Builds a child object named OTItemData under the given parent, holding only this component, and
 * returns that object.
 */
using UnityEngine;

// View of one one-time item.
public class OTItemData : MonoBehaviour
{
	public static GameObject Instantiate(GameObject parent)
	{
		GameObject o = new GameObject("OTItemData");
		o.transform.SetParent(parent.transform, false);
		o.AddComponent<OTItemData>();
		return o;
	}
}

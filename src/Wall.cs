using UnityEngine;

// Collision cell of the wall and rock collider grids.
public class Wall : MonoBehaviour
{
	public static GameObject Instantiate(GameObject parent)
	{
		GameObject o = new GameObject("Wall");
		o.transform.SetParent(parent.transform, false);
		o.AddComponent<Wall>();
		return o;
	}

	public Vector3 position {
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}
}

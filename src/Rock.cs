using UnityEngine;

// Rock of the mining field; the game sets its sprite.
public class Rock : MonoBehaviour
{
	public static GameObject Instantiate(GameObject parent, int depth)
	{
		GameObject o = new GameObject("Rock");
		o.transform.SetParent(parent.transform, false);
		o.AddComponent<Rock>();
		o.AddComponent<UISprite>().depth = depth;
		return o;
	}
}

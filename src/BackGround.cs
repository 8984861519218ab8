using UnityEngine;

// Background strip behind the mining field; the game sets its sprite.
public class BackGround : MonoBehaviour
{
	public static GameObject Instantiate(GameObject parent)
	{
		GameObject o = new GameObject("BackGround");
		o.transform.SetParent(parent.transform, false);
		o.AddComponent<BackGround>();
		o.AddComponent<UISprite>();
		return o;
	}
}

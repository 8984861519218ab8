using UnityEngine;

// Depth marker line: every 5 m, every 10 m, or the record depth.
public class Cutline : MonoBehaviour
{
	public static GameObject Instantiate(GameObject parent, Consts.CutlineType type)
	{
		GameObject o = new GameObject("Cutline");
		o.transform.SetParent(parent.transform, false);
		o.AddComponent<Cutline>();
		o.AddComponent<UISprite>().spriteName = "cutline_" + type.ToString().ToLower();
		return o;
	}
}

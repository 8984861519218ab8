/*
 * Creates a "pagelight" sprite under the view, shifted SPACING units right for each index, so
 * index 3 sits at x 48.
 */
using UnityEngine;

// Page indicator light of one stage page.
public class PageLight : MonoBehaviour
{
	private const float SPACING = 16f;

	public static GameObject Instantiate(GameObject view, int index)
	{
		GameObject o = new GameObject("PageLight");
		o.transform.SetParent(view.transform, false);
		o.transform.localPosition = new Vector3(index * SPACING, 0f, 0f);
		o.AddComponent<PageLight>();
		o.AddComponent<UISprite>().spriteName = "pagelight";
		return o;
	}
}

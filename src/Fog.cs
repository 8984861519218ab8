using UnityEngine;

// Depth fog over the field; the game sets the alpha of its sprite.
public class Fog : MonoBehaviour
{
	public void Init()
	{
		UISprite sprite = GetComponent<UISprite>();
		if (sprite == null) {
			sprite = gameObject.AddComponent<UISprite>();
			sprite.spriteName = "fog";
		}
		sprite.alpha = 0f;
	}
}

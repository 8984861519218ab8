/*
 * Fades a white sprite, made on first use, to clear: Init sets the starting alpha and the FlashIn
 * coroutine lowers it over half a second.
 */
using System.Collections;
using UnityEngine;

// Full-screen white fade.
public class Fade : MonoBehaviour
{
	private const float FLASH_TIME = 0.5f;

	private UISprite _sprite;

	// mode is the starting cover: 0 clear, 1 white.
	public void Init(int mode)
	{
		SetAlpha(mode);
	}

	// Clears the white cover.
	public IEnumerator FlashIn()
	{
		for (float t = 0f; t < FLASH_TIME; t += Time.deltaTime) {
			// Min stops alpha from ever rising, so a lighter cover stays as it is; at t = 0.25 the
			// ramp gives 0.5.
			SetAlpha(Mathf.Min(Sprite().alpha, 1f - t / FLASH_TIME));
			yield return null;
		}
		SetAlpha(0f);
	}

	private void SetAlpha(float alpha)
	{
		Sprite().alpha = alpha;
		Sprite().enabled = alpha > 0f;
	}

	private UISprite Sprite()
	{
		if (_sprite == null) {
			_sprite = gameObject.AddComponent<UISprite>();
			_sprite.spriteName = "fade_white";
		}
		return _sprite;
	}
}

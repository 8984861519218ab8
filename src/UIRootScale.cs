using UnityEngine;

// Fits the NGUI root to the screen: the views are laid out for WIDTH x HEIGHT, and a taller
// screen leaves offset UI units of extra height that the callers spread over the views.
public class UIRootScale : MonoBehaviour
{
	private const float WIDTH = 320f;
	private const float HEIGHT = 480f;

	public bool finished { get; private set; }
	public float offset { get; private set; }

	void Start()
	{
		// The width is kept and the height follows the aspect; a wider screen gives no offset.
		if (Screen.width > 0) {
			offset = Mathf.Max(0f, WIDTH * Screen.height / Screen.width - HEIGHT);
		}
		finished = true;
	}
}

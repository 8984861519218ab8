/*
 * Creates a button object under a view, with its own sprite and owner, and draws its face from its
 * category and type. Setting category or type renames the sprite at once. A release reaches the
 * owner's OnRelease with the current pair.
 */
using UnityEngine;

// Game button: a release reports its category and type to the owner.
public class Button : MonoBehaviour
{
	public bool touch = true;

	[SerializeField] private Consts.ButtonCategory _category = Consts.ButtonCategory.EMPTY;
	[SerializeField] private Consts.ButtonType _type;

	private IButtonConfig owner;
	private UISprite sprite;

	public static GameObject Instantiate(IButtonConfig config, GameObject view, int depth)
	{
		GameObject o = new GameObject("Button");
		o.transform.SetParent(view.transform, false);
		Button button = o.AddComponent<Button>();
		button.owner = config;
		button.sprite = o.AddComponent<UISprite>();
		button.sprite.depth = depth;
		return o;
	}

	public Vector3 position {
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	public float positionX {
		get { return transform.localPosition.x; }
		set { Vector3 p = transform.localPosition; p.x = value; transform.localPosition = p; }
	}

	public float positionY {
		get { return transform.localPosition.y; }
		set { Vector3 p = transform.localPosition; p.y = value; transform.localPosition = p; }
	}

	public Consts.ButtonCategory category {
		get { return _category; }
		set { _category = value; ShowFace(); }
	}

	public Consts.ButtonType type {
		get { return _type; }
		set { _type = value; ShowFace(); }
	}

	// The face names what a press sends.
	private void ShowFace()
	{
		if (sprite != null) {
			// Skipped while sprite is null, which holds for any Button not made by Instantiate,
			// since only Instantiate assigns it.
			sprite.spriteName = "btn " + _category + " " + _type;
		}
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

	public void Release()
	{
		// Nothing is sent while touch is false, the object is inactive or disabled, or no owner
		// was set.
		if (touch && isActiveAndEnabled && owner != null) {
			owner.OnRelease(category, type);
		}
	}
}

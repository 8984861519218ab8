using UnityEngine;

// Game button: a release reports its category and type to the owner.
public class Button : MonoBehaviour
{
	public Consts.ButtonCategory category = Consts.ButtonCategory.EMPTY;
	public Consts.ButtonType type;
	public bool touch = true;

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

	void Update()
	{
		// The face names what a press sends.
		if (sprite != null) {
			sprite.spriteName = "btn " + category + " " + type;
		}
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

	public void Release()
	{
		if (touch && isActiveAndEnabled && owner != null) {
			owner.OnRelease(category, type);
		}
	}
}

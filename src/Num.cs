using UnityEngine;

// One slot of a number display: a digit or an icon drawn by sprite name ("num_3", "num_plus");
// an empty slot has no sprite.
public class Num : MonoBehaviour
{
	// Digit widths of SMALL, MIDDLE, LARGE, XSMALL and MLARGE.
	private static readonly int[] WIDTHS = { 14, 20, 32, 10, 26 };

	private UISprite sprite;
	private int _width;

	public static GameObject Instantiate(GameObject view, int depth)
	{
		GameObject o = new GameObject("Num");
		o.transform.SetParent(view.transform, false);
		Num num = o.AddComponent<Num>();
		num.sprite = o.AddComponent<UISprite>();
		num.sprite.depth = depth;
		num.sprite.spriteName = string.Empty;
		return o;
	}

	public int width {
		get { return _width; }
	}

	public int positionX {
		set { Vector3 p = transform.localPosition; p.x = value; transform.localPosition = p; }
	}

	public bool IsEmpty()
	{
		return string.IsNullOrEmpty(sprite.spriteName);
	}

	public void SetNum(int num, Consts.NumType type)
	{
		SetNum(num, type, Consts.NumColor.WHITE);
	}

	// A negative digit or the EMPTY colour leaves the slot empty; 99 is the bar.
	public void SetNum(int num, Consts.NumType type, Consts.NumColor color)
	{
		if (num < 0 || color == Consts.NumColor.EMPTY) {
			Set(string.Empty, 0);
		} else {
			Set(num == 99 ? "num_bar" : "num_" + num, Width(type));
		}
	}

	public void SetHyphen()
	{
		SetIcon(Consts.NumType.HYPHEN);
	}

	public void SetXSHyphen()
	{
		SetIcon(Consts.NumType.XS_HYPHEN);
	}

	public void SetIcon(Consts.NumType type)
	{
		Set("num_" + type.ToString().ToLower(), Width(type));
	}

	public void SetIcon(Consts.NumType type, Consts.NumColor color)
	{
		if (color == Consts.NumColor.EMPTY) {
			Set(string.Empty, 0);
		} else {
			SetIcon(type);
		}
	}

	// RockType RUBY to ORICHALCUM run in the same order as NumType RUBY to ORICHALCUM.
	public void SetIconGem(Consts.RockType type)
	{
		SetIcon(Utility.IsGem(type) ? Consts.NumType.RUBY + Utility.GemNum(type) : Consts.NumType.GEM);
	}

	public void SetSPlus(Consts.NumColor color)
	{
		SetIcon(Consts.NumType.S_PLUS, color);
	}

	private void Set(string name, int w)
	{
		sprite.spriteName = name;
		_width = w;
	}

	// Digits take their size's width; icons go by their prefix (XS_, S_, L_), others are middle.
	private static int Width(Consts.NumType type)
	{
		string name = type.ToString();
		if ((int)type < WIDTHS.Length) {
			return WIDTHS[(int)type];
		}
		if (name.StartsWith("XS_")) {
			return WIDTHS[(int)Consts.NumType.XSMALL];
		}
		if (name.StartsWith("S_")) {
			return WIDTHS[(int)Consts.NumType.SMALL];
		}
		if (name.StartsWith("L_")) {
			return WIDTHS[(int)Consts.NumType.LARGE];
		}
		return WIDTHS[(int)Consts.NumType.MIDDLE];
	}
}

using UnityEngine;

// One shop item row of a shop scroll view.
public class Cell : MonoBehaviour
{
	private const float ROW_HEIGHT = 60f;

	public Shop shopdata { get; private set; }

	private UISprite icon;
	private UILabel label;
	private bool unlock;
	private int magnification;

	public static GameObject Instantiate(GameObject parent, Consts.CellType type, int index, Shop shop, bool unlock)
	{
		GameObject o = new GameObject("Cell");
		o.transform.SetParent(parent.transform, false);
		o.transform.localPosition = new Vector3(0f, -index * ROW_HEIGHT, 0f);
		Cell cell = o.AddComponent<Cell>();
		cell.shopdata = shop;
		cell.icon = o.AddComponent<UISprite>();
		cell.label = o.AddComponent<UILabel>();
		cell.SetUnlock(unlock, true);
		return o;
	}

	// A locked item shows the unknown name; nothing animates, so every change is immediate.
	public void SetUnlock(bool unlock, bool immediate)
	{
		this.unlock = unlock;
		Refresh();
	}

	// mag is the index picked in the pulldown: 0 is x1, 1 is x2 and so on.
	public void changeMagnification(int mag)
	{
		magnification = mag;
		Refresh();
	}

	private void Refresh()
	{
		icon.spriteName = unlock ? shopdata.spriteName : "cell_lock";
		label.text = !unlock ? Utility.LocalizeText("EQUIP-99-NAME") : shopdata.name + (magnification > 0 ? " x" + (magnification + 1) : string.Empty);
	}
}

using UnityEngine;

public class ShopView : MonoBehaviour
{
	public GameObject[] fObjects;

	public GameObject[] hObjects;

	public GameObject[] hObjects2;

	public GameObject[] qObjects;

	public GameObject[] qObjects2;

	public UISprite[] sprites;

	public UISprite[] sprites2;

	public UIPanel[] panels;

	public void Start()
	{
	}

	/// <summary>
	/// Shifts and grows the layout by the root offset. For example, an offset of 80 moves f objects
	/// up by 80, h objects by ±40, and q objects by ±20. It also adds 80 to sprites and panel
	/// heights and 20 to sprites2. Each call adds again.
	/// </summary>
	public void ResizeScrollPanel(UIRootScale rootScale)
	{
		Vector3 localPosition = Vector3.zero;
		float offset = rootScale.offset;
		float num = rootScale.offset / 2f;
		float num2 = rootScale.offset / 4f;
		float width = 0f;
		float height = 0f;
		for (int i = 0; i < this.fObjects.Length; i++)
		{
			localPosition = this.fObjects[i].transform.localPosition;
			localPosition.y += offset;
			this.fObjects[i].transform.localPosition = localPosition;
		}
		for (int j = 0; j < this.hObjects.Length; j++)
		{
			localPosition = this.hObjects[j].transform.localPosition;
			localPosition.y += num;
			this.hObjects[j].transform.localPosition = localPosition;
		}
		for (int k = 0; k < this.hObjects2.Length; k++)
		{
			localPosition = this.hObjects2[k].transform.localPosition;
			localPosition.y -= num;
			this.hObjects2[k].transform.localPosition = localPosition;
		}
		for (int l = 0; l < this.qObjects.Length; l++)
		{
			localPosition = this.qObjects[l].transform.localPosition;
			localPosition.y += num2;
			this.qObjects[l].transform.localPosition = localPosition;
		}
		for (int m = 0; m < this.qObjects2.Length; m++)
		{
			localPosition = this.qObjects2[m].transform.localPosition;
			localPosition.y -= num2;
			this.qObjects2[m].transform.localPosition = localPosition;
		}
		for (int n = 0; n < this.sprites.Length; n++)
		{
			this.sprites[n].height += (int)offset;
		}
		for (int num3 = 0; num3 < this.sprites2.Length; num3++)
		{
			this.sprites2[num3].height += (int)num2;
		}
		for (int num4 = 0; num4 < this.panels.Length; num4++)
		{
			width = this.panels[num4].width;
			height = this.panels[num4].height + offset;
			this.panels[num4].SetRect(0f, 0f, width, height);
		}
	}
}

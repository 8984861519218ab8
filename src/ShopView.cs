/*
 * Stretches a shop layout by the offset from a UIRootScale. Objects move up or down by the full,
 * half or quarter offset according to their group, sprites grow taller, and scroll panels get a
 * taller clip rect.
 */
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
	/// Each call adds to the current positions and sizes, so calling it twice applies the offset
	/// twice. Example: offset 40 moves fObjects +40, hObjects +20, hObjects2 -20, qObjects +10 and
	/// qObjects2 -10. It grows sprites by 40, sprites2 by 10 and panel heights by 40. Sprite
	/// heights go through an int cast, so offset 10 moves quarter groups by 2.5 but adds only 2 to
	/// sprites2.
	/// </summary>
	public void ResizeScrollPanel(UIRootScale rootScale)
	{
		Vector3 localPosition = Vector3.zero;
		float offset = rootScale.offset;
		float halfOffset = rootScale.offset / 2f;
		float quarterOffset = rootScale.offset / 4f;
		float width = 0f;
		float height = 0f;
		for (int i = 0; i < this.fObjects.Length; i++)
		{
			localPosition = this.fObjects[i].transform.localPosition;
			localPosition.y += offset;
			this.fObjects[i].transform.localPosition = localPosition;
		}
		for (int i = 0; i < this.hObjects.Length; i++)
		{
			localPosition = this.hObjects[i].transform.localPosition;
			localPosition.y += halfOffset;
			this.hObjects[i].transform.localPosition = localPosition;
		}
		for (int i = 0; i < this.hObjects2.Length; i++)
		{
			localPosition = this.hObjects2[i].transform.localPosition;
			localPosition.y -= halfOffset;
			this.hObjects2[i].transform.localPosition = localPosition;
		}
		for (int i = 0; i < this.qObjects.Length; i++)
		{
			localPosition = this.qObjects[i].transform.localPosition;
			localPosition.y += quarterOffset;
			this.qObjects[i].transform.localPosition = localPosition;
		}
		for (int i = 0; i < this.qObjects2.Length; i++)
		{
			localPosition = this.qObjects2[i].transform.localPosition;
			localPosition.y -= quarterOffset;
			this.qObjects2[i].transform.localPosition = localPosition;
		}
		for (int i = 0; i < this.sprites.Length; i++)
		{
			this.sprites[i].height += (int)offset;
		}
		for (int i = 0; i < this.sprites2.Length; i++)
		{
			this.sprites2[i].height += (int)quarterOffset;
		}
		for (int i = 0; i < this.panels.Length; i++)
		{
			width = this.panels[i].width;
			height = this.panels[i].height + offset;
			// The panel rect is rebuilt at origin 0,0 with its current width.
			this.panels[i].SetRect(0f, 0f, width, height);
		}
	}
}

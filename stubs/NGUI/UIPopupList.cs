// Stands in for NGUI's UIPopupList: a drop-down list; choosing an item calls its onChange list.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	// The list whose onChange list is running.
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string mValue;

	public bool isOpen { get; private set; }

	// Choosing an item closes the list and calls onChange with current set to this list.
	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value;
			isOpen = false;
			UIPopupList old = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = old;
		}
	}

	// The position of value in items, -1 when none.
	public int index { get { return items.IndexOf(mValue); } }

	public void Show()
	{
		isOpen = true;
	}
}

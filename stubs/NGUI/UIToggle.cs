// Stands in for NGUI's UIToggle: a check box whose change calls its onChange list.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	// The toggle whose onChange list is running.
	public static UIToggle current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] bool mValue;

	// A change calls onChange with current set to this toggle.
	public bool value
	{
		get { return mValue; }
		set
		{
			if (mValue == value) return;
			mValue = value;
			UIToggle old = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = old;
		}
	}
}

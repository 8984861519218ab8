// Stands in for NGUI's EventDelegate: a callback, or a method named on a target, called from a list.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;

	Callback mCallback;

	public EventDelegate() { }

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	// Calls the callback, or else the parameterless method methodName on target while it exists.
	public void Execute()
	{
		if (mCallback != null)
		{
			mCallback();
		}
		else if (target != null && !string.IsNullOrEmpty(methodName))
		{
			MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m != null) m.Invoke(target, null);
		}
	}

	// Calls each in turn; a callback may change the list meanwhile.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray())
		{
			if (d != null) d.Execute();
		}
	}

	// Replaces the list's contents with the one callback.
	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		EventDelegate d = new EventDelegate(callback);
		list.Clear();
		list.Add(d);
		return d;
	}
}

// Stands in for UnityEngine.GameObject: an active flag, components and a place in the Transform tree.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		// false for a prefab held by Resources: it gets no messages and no frames.
		internal readonly bool live;

		public GameObject(string name)
		{
			this.name = name;
			live = Player.prefabMode == 0;
			if (live) Player.objects.Add(this);
			transform = new Transform();
			Attach(transform);
		}

		public Transform transform { get; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Player.Refresh(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			Attach(c);
			if (live && c is MonoBehaviour b) Player.behaviours.Add(b);
			Player.Refresh(this);
			return c;
		}

		void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t) return t;
			return default(T);
		}

		internal Component GetComponent(Type type)
		{
			return components.Find(c => type.IsInstanceOfType(c));
		}

		// Searches this object and its active descendants, depth first.
		public T GetComponentInChildren<T>()
		{
			T t = GetComponent<T>();
			if (t != null) return t;
			foreach (Transform child in transform)
				if (child.gameObject.active && (t = child.gameObject.GetComponentInChildren<T>()) != null) return t;
			return default(T);
		}

		/// <summary>
		/// Only the whole name matches here, where Unity also accepts a slash-separated path.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Player.objects.Find(o => o.name == name && !o.destroyed && o.activeInHierarchy);
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null);
		}

		public void SendMessage(string methodName, object value)
		{
			bool found = false;
			// Inactive objects get the message too, unlike Unity, which sends none to them.
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour b) found |= Player.Send(b, methodName, value == null ? null : new[] { value }, true);
			if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}

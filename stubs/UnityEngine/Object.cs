// Stands in for UnityEngine.Object: a named engine object that compares equal to null once destroyed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		// Destruction happens at the end of the frame, as in Unity.
		public static void Destroy(Object obj)
		{
			if (obj != null && !Player.doomed.Contains(obj)) Player.doomed.Add(obj);
		}

		// A deep copy of the object (or of a component's GameObject) with references inside it remapped.
		public static Object Instantiate(Object original)
		{
			var map = new Dictionary<Object, Object>();
			// Only GameObjects and components can be copied here, and anything else fails this
			// cast, while Unity also clones assets such as materials.
			GameObject src = original is Component c ? c.gameObject : (GameObject)original;
			Player.defer++;
			GameObject copy;
			try
			{
				copy = Clone(src, null, map);
				copy.name = src.name + "(Clone)";
				foreach (var pair in map)
					if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			}
			finally { Player.defer--; }
			Player.Refresh(copy);
			return map[original];
		}

		static GameObject Clone(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name);
			go.active = src.active;
			map[src] = go;
			Transform t = go.transform, st = src.transform;
			map[st] = t;
			t.localPosition = st.localPosition;
			t.localScale = st.localScale;
			t.localEulerAngles = st.localEulerAngles;
			if (parent != null) t.SetParent(parent, false);
			foreach (Component from in src.components)
			{
				if (from is Transform) continue;
				map[from] = go.AddComponent(from.GetType());
				if (from is Behaviour b) ((Behaviour)map[from]).on = b.on;
			}
			foreach (Transform child in st) Clone(child.gameObject, t, map);
			return go;
		}

		// Copies what Unity serializes: public and [SerializeField] instance fields, not delegates.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type type = from.GetType(); type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(f.FieldType)
						&& (f.IsPublic || f.IsDefined(typeof(SerializeField))))
						f.SetValue(to, Remap(f.GetValue(from), map));
		}

		/// <summary>
		/// Other values, such as class instances, are shared with the original, unlike Unity, which
		/// gives the copy its own serializable ones.
		/// </summary>
		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
			if (v is Array a)
			{
				var b = (Array)a.Clone();
				if (a.Rank == 1) for (int i = 0; i < b.Length; i++) b.SetValue(Remap(b.GetValue(i), map), i);
				return b;
			}
			if (v is IList list && v.GetType().IsGenericType)
			{
				var l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in list) l.Add(Remap(e, map));
				return l;
			}
			return v;
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			return IsNull(x) ? IsNull(y) : !IsNull(y) && ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public override bool Equals(object o)
		{
			return o is Object x ? this == x : o == null && destroyed;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			// This gives the short type name, where Unity includes the namespace, as in "Cube
			// (UnityEngine.GameObject)".
			return name + " (" + GetType().Name + ")";
		}
	}
}

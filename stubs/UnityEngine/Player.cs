// Stands in for the Unity player: it builds a scene, runs frames that send Unity's messages, and takes typed commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Object> doomed = new List<Object>();
		// While defer > 0, objects are being built and get their Awake/OnEnable afterwards; while prefabMode > 0 they are prefabs.
		internal static int defer, prefabMode;
		internal static bool quit;
		internal static string nextScene;
		static bool backPending;

		public static bool Quitting { get { return quit; } }

		public static int Main(string[] args)
		{
			// Without GAME_SERVER the stand-in game server runs here and GAME_SERVER points at it.
			if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER"))) Environment.SetEnvironmentVariable("GAME_SERVER", GameServer.Server.Start());
			Load(args.Length > 0 ? args[0] : "GameManager");
			string line;
			while (!quit && (line = Console.In.ReadLine()) != null) Command(line);
			PlayerPrefs.Save();
			return 0;
		}

		// Starts a fresh run: all engine state is dropped (PlayerPrefs are read again from GAME_DATA_DIR) and the scene is built.
		public static void Load(string scene)
		{
			// The last run's scene is torn down as a scene change does, then forgotten.
			foreach (GameObject o in Unload()) Forget(o);
			doomed.Clear();
			defer = prefabMode = 0;
			quit = backPending = Input.escapeDown = false;
			nextScene = GUI.press = null;
			GUI.drawn.Clear();
			GUI.drawing.Clear();
			Time.Reset();
			Random.InitState(0);
			PlayerPrefs.Reload();
			Social.Reset();
			Resources.cache.Clear();
			Build(scene);
		}

		static void Forget(GameObject o)
		{
			o.destroyed = true;
			foreach (Component c in o.components) c.destroyed = true;
		}

		static void Build(string scene)
		{
			if (SceneBuilder.SceneNames.TryGetValue(scene, out string s)) scene = s;
			Type root = SceneBuilder.ComponentType(scene);
			if (root == null) throw new ArgumentException("no scene " + scene);
			SceneBuilder.Build(scene, root);
		}

		// One frame: Start, Update, coroutines, LateUpdate, OnPostRender, OnGUI, then destruction and scene loads.
		public static void Frame()
		{
			if (quit) return;
			Time.Advance();
			Input.escapeDown = backPending;
			backPending = false;
			MonoBehaviour[] all = behaviours.ToArray();
			foreach (MonoBehaviour b in all)
				if (Running(b) && !b.started)
				{
					b.started = true;
					Send(b, "Start");
				}
			foreach (MonoBehaviour b in all)
				if (Running(b) && b.started) Send(b, "Update");
			foreach (Coroutine c in routines.ToArray()) c.Step();
			foreach (MonoBehaviour b in all)
				if (Running(b) && b.started) Send(b, "LateUpdate");
			foreach (MonoBehaviour b in all)
				if (Running(b) && b.GetComponent<Camera>() != null) Send(b, "OnPostRender");
			GUI.drawing = new List<string>();
			foreach (MonoBehaviour b in all)
				if (Running(b)) Send(b, "OnGUI");
			GUI.drawn = GUI.drawing;
			GUI.press = null;
			Input.escapeDown = false;
			EndFrame();
		}

		static bool Running(MonoBehaviour b)
		{
			return b.enabledSent && !b.destroyed;
		}

		// Destroys what Destroy named, then loads the next scene if LoadLevel asked for one.
		static void EndFrame()
		{
			while (doomed.Count > 0)
			{
				Object[] list = doomed.ToArray();
				doomed.Clear();
				foreach (Object o in list) Kill(o);
			}
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			routines.RemoveAll(c => c.done);
			if (nextScene != null && !quit)
			{
				string scene = nextScene;
				nextScene = null;
				Unload();
				Build(scene);
			}
		}

		// Destroys the scene's root objects and their children (OnDisable, OnDestroy) and drops the scene's lists;
		// returns the objects the scene held.
		static GameObject[] Unload()
		{
			foreach (GameObject o in objects.ToArray())
				if (o.transform.parent == null) Kill(o);
			GameObject[] held = objects.ToArray();
			objects.Clear();
			behaviours.Clear();
			routines.Clear();
			return held;
		}

		static void Kill(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform) Kill(child.gameObject);
				foreach (Component c in go.components.ToArray())
					if (!(c is Transform)) Kill(c);
				go.transform.SetParent(null, false);
				go.destroyed = go.transform.destroyed = true;
				return;
			}
			if (o is MonoBehaviour b)
			{
				if (b.enabledSent)
				{
					b.enabledSent = false;
					Send(b, "OnDisable");
				}
				if (b.awoken) Send(b, "OnDestroy");
				Stop(b);
			}
			o.destroyed = true;
			if (o is Component k && !(k is Transform)) k.gameObject.components.Remove(k);
		}

		static void Stop(MonoBehaviour b)
		{
			foreach (Coroutine c in routines)
				if (c.owner == b) c.done = true;
		}

		// Sends Awake, OnEnable and OnDisable as the object's active state and the component's enabled flag require.
		internal static void Refresh(GameObject go)
		{
			if (defer > 0 || !go.live) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b) Refresh(b);
			foreach (Transform child in go.transform) Refresh(child.gameObject);
		}

		internal static void Refresh(MonoBehaviour b)
		{
			GameObject go = b.gameObject;
			if (defer > 0 || b.destroyed || !go.live) return;
			if (!b.awoken && go.activeInHierarchy)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			bool run = b.awoken && b.on && go.activeInHierarchy;
			if (run != b.enabledSent)
			{
				b.enabledSent = run;
				Send(b, run ? "OnEnable" : "OnDisable");
			}
			if (!go.activeInHierarchy || b.destroyed) Stop(b);
		}

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		// Calls the message method of that name, private or public; an IEnumerator result runs as a coroutine.
		// An exception is logged and the frame goes on, as in Unity. Returns whether there was such a method.
		internal static bool Send(MonoBehaviour b, string name, object[] args = null, bool orNoArgs = false)
		{
			int n = args == null ? 0 : args.Length;
			MethodInfo m = Method(b.GetType(), name, n);
			if (m == null && orNoArgs && n > 0) m = Method(b.GetType(), name, n = 0);
			if (m == null) return false;
			try
			{
				object r = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, n == 0 ? null : args, null);
				if (r is IEnumerator e) b.StartCoroutine(e);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return true;
		}

		static MethodInfo Method(Type type, string name, int argc)
		{
			if (methods.TryGetValue((type, name, argc), out MethodInfo m)) return m;
			for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo x in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (x.Name == name && x.GetParameters().Length == argc) m = x;
			return methods[(type, name, argc)] = m;
		}

		// Runs one typed command (see README); output goes to Console.Out.
		public static void Command(string line)
		{
			string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || quit) return;
			string arg = line.Trim().Substring(w[0].Length).Trim();
			try
			{
				switch (w[0])
				{
				case "wait":
					Frames((int)Math.Round(double.Parse(arg, CultureInfo.InvariantCulture) * 60.0));
					break;
				case "frames":
					Frames(int.Parse(arg));
					break;
				case "tap":
					Call(Get(Find("GameManager", false), arg), "Release");
					break;
				case "press":
					Call(Find("Button", true, b => Get(b, "category").ToString() == w[1] && Get(b, "type").ToString() == w[2]), "Release");
					break;
				case "click":
					Click(w[1]);
					break;
				case "toggle":
					object toggle = Get(Find(w[1].Split('.')[0], true), w[1].Split('.')[1]);
					if (toggle is GameObject g) toggle = g.components.Find(c => c.GetType().Name == "UIToggle");
					Set(toggle, "value", !(bool)Get(toggle, "value"));
					Type ut = toggle.GetType();
					Set(ut, "current", toggle);
					Click(w[2]);
					Set(ut, "current", null);
					break;
				case "back":
					backPending = true;
					break;
				case "pause":
				case "resume":
					foreach (MonoBehaviour b in behaviours.ToArray())
						if (Running(b)) Send(b, "OnApplicationPause", new object[] { w[0] == "pause" });
					break;
				case "gui":
					GUI.press = arg;
					break;
				case "show":
					Show();
					break;
				case "state":
					Console.Out.WriteLine("sequence " + Get(Find("GameManager", false), "sequence"));
					break;
				default:
					Console.Out.WriteLine("unknown command: " + line);
					break;
				}
			}
			catch (Exception e)
			{
				Console.Out.WriteLine("command failed: " + line + ": " + e.Message);
			}
			EndFrame();
		}

		static void Frames(int n)
		{
			for (int i = 0; i < n && !quit; i++) Frame();
		}

		static void Click(string target)
		{
			string[] p = target.Split('.');
			Call(Find(p[0], true), p[1]);
		}

		// The first live component of that class name (active ones only if asked) that passes the test.
		static MonoBehaviour Find(string type, bool active, Func<MonoBehaviour, bool> test = null)
		{
			foreach (MonoBehaviour b in behaviours)
				if (!b.destroyed && b.GetType().Name == type && (!active || b.gameObject.activeInHierarchy) && (test == null || test(b))) return b;
			throw new InvalidOperationException("no " + (active ? "active " : "") + type);
		}

		static readonly BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;

		internal static object Get(object o, string member)
		{
			int k = member.IndexOf('[');
			if (k > 0) return ((Array)Get(o, member.Substring(0, k))).GetValue(int.Parse(member.Substring(k + 1).TrimEnd(']')));
			MemberInfo m = Member(o, member, out object target);
			return m is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)m).GetValue(target);
		}

		static void Set(object o, string member, object value)
		{
			MemberInfo m = Member(o, member, out object target);
			if (m is FieldInfo f) f.SetValue(target, value);
			else ((PropertyInfo)m).SetValue(target, value);
		}

		// The field, else the property, of that name: an instance one of o, or a static one when o is a Type.
		static MemberInfo Member(object o, string member, out object target)
		{
			Type t = o as Type ?? o.GetType();
			target = o is Type ? null : o;
			return (MemberInfo)t.GetField(member, All) ?? t.GetProperty(member, All) ?? throw new MissingMemberException(t.Name, member);
		}

		static void Call(object o, string method)
		{
			if (o == null) throw new NullReferenceException("nothing to call " + method + " on");
			MethodInfo m = o.GetType().GetMethod(method, Type.EmptyTypes) ?? throw new MissingMethodException(o.GetType().Name, method);
			try
			{
				m.Invoke(o, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		// Prints each active label's text and sprite's name (none if empty) with its object path, then what OnGUI drew.
		static void Show()
		{
			foreach (GameObject o in objects)
				if (o.transform.parent == null && !o.destroyed) Show(o, o.name);
			foreach (string s in GUI.drawn) Console.Out.WriteLine(s);
		}

		static void Show(GameObject o, string path)
		{
			if (!o.active) return;
			foreach (Component c in o.components)
			{
				if (!(c is Behaviour b) || !b.on) continue;
				string k = c.GetType().Name;
				string v = k == "UILabel" ? Get(c, "text") as string : k == "UISprite" ? Get(c, "spriteName") as string : null;
				if (!string.IsNullOrEmpty(v)) Console.Out.WriteLine(path + ": " + (k == "UISprite" ? "[" + v + "]" : v.Replace("\n", "\\n")));
			}
			foreach (Transform child in o.transform) Show(child.gameObject, path + "/" + child.name);
		}
	}
}

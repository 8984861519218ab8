// Stands in for Unity's scene and prefab files: builds an object from its root component, filling public fields as the editor would.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class SceneBuilder
	{
		// The only scene data. Array lengths by Class.field: a number, or an enum type whose members less EMPTY and MAX
		// count it. Other arrays are empty.
		static readonly Dictionary<string, string> Lengths = new Dictionary<string, string>
		{
			{ "GameManager.gameViews", "115" }, { "GameManager.btnViews", "22" }, { "GameManager.numsViews", "34" },
			{ "GameManager.managePopups", "Consts.PopupCategory" }, { "GameManager.gameLabels", "Consts.LabelCategory" },
			{ "GameManager.scoreboards", "Consts.ScoreBoardType" }, { "GameManager.shopScrollViews", "Consts.CellType" },
			{ "GameManager.pukHelps", "Consts.PowerUpType" }, { "GameManager.pukLevels", "Consts.PowerUpType" },
			{ "GameManager.pukBlinks", "Consts.PowerUpType" }, { "GameManager.focusFrames", "1" },
			{ "CharacterDialog.numViews", "3" }, { "CharacterSelect.numViews", "5" }, { "CharacterSelect.buttonViews", "5" },
			{ "EndlessBonus.numViews", "3" }, { "InfoWebView.webViewPositionMarker", "4" }, { "MessageDialog.threeButtonLabels", "3" },
			{ "Options.langSelect", "11" }, { "OptionWindow.langSelect", "11" }, { "Options.pages", "3" },
			{ "PopupManager.subsprites", "17" }, { "PopupManager.explains", "4" }, { "PopupManager.numViews", "1" },
			{ "PresentWindow.presentViews", "2" }, { "PresentWindow.numViews", "4" }, { "ScoreBoard.numViews", "11" },
			{ "VersionUpBonus.numViews", "2" }, { "Automata.atlasList", "4" },
			{ "Tutorial.sprites", "Tutorial+TutorialSprite" }, { "Tutorial.anims", "Tutorial+TutorialAnim" },
		};

		// What an object holds besides its own component, by Class.field or by component class; "prefab" makes it a prefab (not live).
		static readonly Dictionary<string, string> With = new Dictionary<string, string>
		{
			{ "GameManager.focusFrames", "TweenAlpha TweenScale" }, { "InfoWebView.closeButton", "UISprite" },
			{ "IntroductionManager.bootLoading", "TextMesh" }, { "OptionWindow.langSelect", "UILabel" },
			{ "PopupManager.progressBlink", "TweenAlpha" }, { "ScoreBoard.progressBlink", "TweenAlpha" },
			{ "CharacterSelect.characterButtonPrefab", "prefab CharSelectButton" }, { "SpriteAnim", "UISprite" },
			{ "DebugScene", "SoundManager" }, { "Options.pushSetting", "UIToggle" },
		};

		// Objects that the code finds by name, put under the root: name, then what it holds.
		static readonly Dictionary<string, string[]> Named = new Dictionary<string, string[]>
		{
			{ "GameManager", new[] { "TapjoyUnity", "CaptureLeftTop", "CaptureRightBottom", "UI Camera:Camera UICamera ScreenCapture" } },
			{ "DialogTest", new[] { "UI Root", "UI Camera:Camera UICamera" } },
		};

		// GameObject fields of these names start inactive, as the scenes save their dialogs closed.
		static readonly string[] Hidden = { "dialog", "fade" };

		// The scenes: a field of one of these types is never given a new object.
		static readonly string[] Scenes = { "GameManager", "DebugScene", "DialogTest" };
		// The names Application.LoadLevel uses for them.
		internal static readonly Dictionary<string, string> SceneNames = new Dictionary<string, string> { { "Main2", "GameManager" }, { "Debug", "DebugScene" } };

		// The touch area of each Tap held by a GameManager field (burst and deliver are Consts.MineTapPoint's;
		// 5555, 3333 and 1111 are the title tutorial's areas; 7777 skips the intro).
		static readonly Dictionary<string, int> TapAreas = new Dictionary<string, int>
		{
			{ "tapRight", 0 }, { "tapLeft", 1 }, { "tapBurst", (int)Consts.MineTapPoint.TAP_AREA_BURST }, { "tapTutorial", (int)Consts.MineTapPoint.TAP_AREA_DELIVER }, { "tapGameInfoTop", 4 },
			{ "tapGameInfoBottom", 5 }, { "tapStage", 5555 }, { "tapPlay", 3333 }, { "tapSelect", 1111 }, { "tapIntroduction", 7777 },
		};

		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		// The component class of that name in the loaded assemblies (game classes, then UnityEngine's).
		internal static Type ComponentType(string name)
		{
			if (types.TryGetValue(name, out Type found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				if ((a.GetType(name) ?? a.GetType("UnityEngine." + name)) is Type t && t.IsSubclassOf(typeof(Component)) && !t.IsAbstract && found == null)
					found = t;
			return types[name] = found;
		}

		internal static GameObject Build(string scene, Type root)
		{
			Player.defer++;
			GameObject go;
			try
			{
				go = new GameObject(root.Name);
				Component c = go.AddComponent(root);
				Fill(go, Spec(With, root.Name), new List<Component>());
				if (Named.TryGetValue(scene, out string[] named))
					foreach (string n in named)
					{
						string[] w = (n + ":").Split(':');
						var o = new GameObject(w[0]);
						o.transform.SetParent(go.transform, false);
						Fill(o, w[1].Split(' '), new List<Component>());
					}
				foreach (var tap in TapAreas)
					if (root.GetField(tap.Key) is FieldInfo f && f.GetValue(c) is Component t && t.GetType().GetField("area") is FieldInfo area)
						area.SetValue(t, tap.Value);
			}
			finally { Player.defer--; }
			Player.Refresh(go);
			return go;
		}

		// A prefab named name holding the named components, built as a scene object is but not live.
		internal static GameObject Prefab(string name, params string[] components)
		{
			Player.prefabMode++;
			try
			{
				var go = new GameObject(name);
				Fill(go, components, new List<Component>());
				return go;
			}
			finally { Player.prefabMode--; }
		}

		static string[] Spec(Dictionary<string, string> table, string key)
		{
			return table.TryGetValue(key, out string s) ? s.Split(' ') : new string[0];
		}

		// Adds the named components, then fills the public fields of every component of go.
		static void Fill(GameObject go, string[] add, List<Component> path)
		{
			foreach (string a in add)
				if (a != "" && ComponentType(a) is Type t && go.GetComponent(t) == null) go.AddComponent(t);
			int at = path.Count;
			path.AddRange(go.components.FindAll(c => !(c is Transform)));
			foreach (Component c in path.GetRange(at, path.Count - at))
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					Type t = f.FieldType;
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || f.GetValue(c) != null) continue;
					string key = f.DeclaringType.Name + "." + f.Name;
					// As Unity saves them, arrays and strings are never null.
					if (t.IsArray && t.GetArrayRank() == 1)
					{
						Array a = Array.CreateInstance(t.GetElementType(), Length(key));
						if (Makeable(t.GetElementType()))
							for (int i = 0; i < a.Length; i++)
							{
								a.SetValue(Make(t.GetElementType(), f.Name + "[" + i + "]", key, c, path), i);
								// An element of an array counted by an enum knows its own member, as the inspector sets it.
								if (a.GetValue(i)?.GetType().GetField("category") is FieldInfo cat && cat.FieldType.FullName == Lengths[key])
									cat.SetValue(a.GetValue(i), Enum.ToObject(cat.FieldType, i));
							}
						f.SetValue(c, a);
					}
					else if (Makeable(t)) f.SetValue(c, Make(t, f.Name, key, c, path));
					else if (t == typeof(string)) f.SetValue(c, "");
				}
			// A dialog's own parts sit under its dialog object, so they show and hide with it.
			foreach (Component c in path.GetRange(at, path.Count - at))
				if (c.GetType().GetField("dialog")?.GetValue(c) is GameObject dialog)
					foreach (Transform child in new List<Transform>(c.transform.children))
						if (child.name != "dialog" && child.name != "fade") child.SetParent(dialog.transform, false);
			path.RemoveRange(at, path.Count - at);
		}

		static bool Makeable(Type t)
		{
			return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
		}

		static int Length(string key)
		{
			if (!Lengths.TryGetValue(key, out string n)) return 0;
			if (int.TryParse(n, out int k)) return k;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				if (a.GetType(n) is Type e) return Array.FindAll(Enum.GetNames(e), s => s != "EMPTY" && s != "MAX").Length;
			return 0;
		}

		// The component of that type on the path above; else the root's object when the root holds its only one of that
		// type in a field of the same name; else a new object named after the field under its owner.
		static object Make(Type t, string name, string key, Component owner, List<Component> path)
		{
			Component above = path.FindLast(p => t.IsInstanceOfType(p));
			if (above != null || t.IsAbstract || Array.IndexOf(Scenes, t.Name) >= 0) return above;
			Component root = path[0];
			if (owner.gameObject != root.gameObject && root.GetType().GetField(name) is FieldInfo shared && shared.FieldType == t
				&& Array.FindAll(root.GetType().GetFields(), f => f.FieldType == t).Length == 1)
			{
				if (shared.GetValue(root) == null) shared.SetValue(root, Make(t, name, key, root, path.GetRange(0, 1)));
				return shared.GetValue(root);
			}
			var add = new List<string>();
			if (t != typeof(GameObject) && t != typeof(Transform)) add.Add(t.Name);
			add.AddRange(Spec(With, t.Name));
			add.AddRange(Spec(With, key));
			bool prefab = add.Contains("prefab");
			if (prefab) Player.prefabMode++;
			GameObject go = new GameObject(name);
			if (!prefab) go.transform.SetParent(owner.transform, false);
			Fill(go, add.ToArray(), path);
			if (t == typeof(GameObject) && Array.IndexOf(Hidden, name) >= 0) go.SetActive(false);
			if (prefab) Player.prefabMode--;
			return t == typeof(GameObject) ? go : t == typeof(Transform) ? go.transform : go.GetComponent(t);
		}
	}
}

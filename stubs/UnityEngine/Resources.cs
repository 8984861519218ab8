// Stands in for UnityEngine.Resources: assets from the Resources folder beside the program, and prefabs built from component classes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		// Loading the same path again gives the same asset.
		internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			if (!cache.TryGetValue(path, out Object o) || o == null) cache[path] = o = Find(path);
			return o;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			return new ResourceRequest(Load<T>(path));
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (var pair in cache)
				if (ReferenceEquals(pair.Value, assetToUnload)) { cache.Remove(pair.Key); break; }
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}

		// A file <path>.<ext> as a TextAsset, else a prefab: "FadePanel" (a fading panel), or a GameObject holding the component class of that name.
		static Object Find(string path)
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(full), file = null;
			if (Directory.Exists(dir))
				foreach (string f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
					if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full)) file = f;
			Object asset = null;
			if (file != null) asset = new TextAsset(File.ReadAllText(file));
			else if (path == "FadePanel") asset = SceneBuilder.Prefab(path, "UISprite", "TweenAlpha");
			else if (SceneBuilder.ComponentType(path) != null) asset = SceneBuilder.Prefab(path, path);
			if (asset != null) asset.name = Path.GetFileName(path);
			return asset;
		}
	}
}

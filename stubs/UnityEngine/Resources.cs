// Stand-in for Unity 4's UnityEngine.Resources: TextAssets from <ResourcesRoot>/Resources/<path>.txt (null when missing); other assets that aren't there are blank placeholders named after the path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		// Unity hands back the same object for the same asset.
		internal static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

		static string Folder { get { return Path.Combine(Engine.ResourcesRoot, "Resources"); } }

		public static Object Load(string path) { return Load(path, null); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			path = path.Replace('\\', '/').Trim('/');
			Type type = systemTypeInstance ?? GuessType(path);
			if (type == null) return null;
			string key = type.FullName + ":" + path;
			Object cached;
			if (s_cache.TryGetValue(key, out cached) && cached) return cached;
			Object o = Make(path, type);
			if (o != null) s_cache[key] = o;
			return o;
		}

		static Object Make(string path, Type type)
		{
			string txt = Path.Combine(Folder, path + ".txt");
			if (type == typeof(TextAsset) || type == typeof(Object))
			{
				if (File.Exists(txt)) return new TextAsset(Path.GetFileName(path), File.ReadAllBytes(txt));
				if (type == typeof(TextAsset)) return null;
			}
			// Missing art, sound, clips and prefabs: blank placeholders.
			Object o = Engine.BlankAsset(type == typeof(Object) ? typeof(Texture2D) : type, Path.GetFileName(path));
			return o;
		}

		// An untyped Load names no type: a text file if there is one; else by the file that is
		// there (or the folder's words): sound, prefab, animation clip, otherwise a texture. A
		// folder holding text files gives null for a missing one (a missing text file).
		static Type GuessType(string path)
		{
			if (File.Exists(Path.Combine(Folder, path + ".txt"))) return typeof(TextAsset);
			string dir = Path.GetDirectoryName(Path.Combine(Folder, path));
			string file = Path.GetFileName(path);
			if (Directory.Exists(dir))
			{
				foreach (string f in Directory.GetFiles(dir, file + ".*"))
				{
					Type t = TypeForExtension(Path.GetExtension(f));
					if (t != null) return t;
				}
				if (Directory.GetFiles(dir, "*.txt").Length > 0) return null;
			}
			string p = path.ToLowerInvariant();
			if (p.Contains("audio") || p.Contains("sound") || p.Contains("music") || p.Contains("sfx")) return typeof(AudioClip);
			if (p.Contains("prefab")) return typeof(GameObject);
			if (p.Contains("anim")) return typeof(AnimationClip);
			if (p.StartsWith("textfiles")) return null;
			return typeof(Texture2D);
		}

		static Type TypeForExtension(string ext)
		{
			switch (ext.ToLowerInvariant())
			{
				case ".txt": case ".json": case ".csv": case ".bytes": return typeof(TextAsset);
				case ".png": case ".jpg": case ".jpeg": case ".tga": case ".psd": return typeof(Texture2D);
				case ".wav": case ".ogg": case ".mp3": case ".aif": return typeof(AudioClip);
				case ".anim": return typeof(AnimationClip);
				case ".prefab": return typeof(GameObject);
				case ".mat": return typeof(Material);
			}
			return null;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			Object[] all = LoadAll(path, typeof(T));
			T[] r = new T[all.Length];
			for (int i = 0; i < all.Length; i++) r[i] = (T)all[i];
			return r;
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

		// Every asset of that type in the folder (files that are there; none when it is missing).
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> r = new List<Object>();
			string dir = Path.Combine(Folder, (path ?? "").Replace('\\', '/').Trim('/'));
			if (!Directory.Exists(dir)) return r.ToArray();
			string rel = (path ?? "").Replace('\\', '/').Trim('/');
			foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
			{
				Type t = TypeForExtension(Path.GetExtension(f));
				if (t == null || !systemTypeInstance.IsAssignableFrom(t)) continue;
				string sub = Path.GetRelativePath(dir, f).Replace('\\', '/');
				sub = sub.Substring(0, sub.Length - Path.GetExtension(sub).Length);
				Object o = Load(rel.Length > 0 ? rel + "/" + sub : sub, t);
				if (o != null) r.Add(o);
			}
			return r.ToArray();
		}

		public static void UnloadAsset(Object assetToUnload) { }

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_done = true }; }
	}
}

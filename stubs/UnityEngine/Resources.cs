// Stand-in for the Unity engine: Resources (registered prefabs, shipped data files, blank placeholders), TextAsset, AssetBundle, Caching.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] data;
		internal TextAsset(byte[] d) { data = d; }
		public string text { get { return Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
	}

	public static class Resources
	{
		// data files: <dir>/<path>.txt or .bytes, dir from ZENSATRA_RESOURCES or "Resources" under the working directory
		static byte[] file(string path)
		{
			string dir = Environment.GetEnvironmentVariable("ZENSATRA_RESOURCES");
			if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "Resources");
			foreach (string ext in new[] { ".txt", ".bytes" })
			{
				string f = Path.Combine(dir, path + ext);
				if (File.Exists(f)) return File.ReadAllBytes(f);
			}
			return null;
		}

		public static Object Load(string path) { return Load(path, null); }
		// as in Unity, loading a path again answers the same object
		internal static Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		public static Object Load(string path, Type type)
		{
			GameObject p;
			if (Host.prefabs.TryGetValue(path, out p)) return type == null || type == typeof(GameObject) || type == typeof(Object) ? p : (Object)p.GetComponent(type);
			string key = path + "|" + type;
			Object o;
			if (!loaded.TryGetValue(key, out o) || o == null) loaded[key] = o = make(path, type);
			return o;
		}
		static Object make(string path, Type type)
		{
			byte[] d = file(path);
			string leaf = Path.GetFileName(path);
			// no type asked: a data file, else a sound by its folder, else an (empty) text
			if (type == null) type = d != null || !path.Contains("sound") ? typeof(TextAsset) : typeof(AudioClip);
			if (type == typeof(TextAsset)) return new TextAsset(d ?? new byte[0]) { name = leaf };
			if (type == typeof(Material)) return new Material(Shader.Find("Unlit/Transparent")) { name = leaf, mainTexture = new Texture2D(64, 64) { name = leaf } };
			if (type == typeof(Texture) || type == typeof(Texture2D)) return new Texture2D(64, 64) { name = leaf };
			if (type == typeof(AudioClip)) return new AudioClip { name = leaf, length = 1f };
			if (type == typeof(GameObject))
			{
				// a model with no parts: an empty object kept out of the scene, as a prefab is
				GameObject g = new GameObject(leaf);
				Host.asset(g);
				return g;
			}
			return null;
		}
		public static void UnloadUnusedAssets() { GC.Collect(); }
	}

	public class AssetBundle : Object
	{
		public Object mainAsset;
		public void Unload(bool all) { if (all && mainAsset != null) Object.Destroy(mainAsset); }
	}

	public static class Caching
	{
		// nothing is cached: downloads always go to the server
		public static bool CleanCache() { return true; }
	}
}

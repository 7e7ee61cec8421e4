// Stand-in for UnityEngine's Resources (the Unity engine is not on this machine): text assets are read
// from files under Resources.root; textures, sprites, materials, shaders and audio clips are blank
// placeholders named after the path (there are no art files). FindObjectsOfTypeAll includes inactive objects.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] TextExtensions = { ".json", ".txt", ".bytes", ".xml", ".csv", ".yaml", ".html", ".htm", ".md" };
		static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

		/// <summary>Host hook: the folder that stands for the game's Resources folders.</summary>
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		/// <summary>The asset at the path (no extension) of that type, or null; the same object on every call.</summary>
		public static Object Load(string path, Type type)
		{
			path = path.Replace('\\', '/');
			if (loaded.TryGetValue((Path.Combine(root, path), type), out Object cached) && cached != null)
				return cached;
			Object asset = null;
			string file = FindText(path);
			if (file != null && type.IsAssignableFrom(typeof(TextAsset)))
				asset = new TextAsset { text = File.ReadAllText(file) };
			else if (type == typeof(Texture) || type == typeof(Texture2D))
				asset = new Texture2D(1, 1);
			else if (type == typeof(Sprite))
				asset = new Sprite();
			else if (type == typeof(Material))
				asset = new Material(Shader.Find("Standard"));
			else if (type == typeof(Shader))
				asset = new Shader();
			else if (type == typeof(AudioClip))
				asset = new AudioClip();
			if (asset != null)
			{
				asset.name = Path.GetFileName(path);
				loaded[(Path.Combine(root, path), type)] = asset;
			}
			return asset;
		}

		static string FindText(string path)
		{
			foreach (string extension in TextExtensions)
			{
				string file = Path.Combine(root, path + extension);
				if (File.Exists(file))
					return file;
			}
			return null;
		}

		internal static void Reset() => loaded.Clear();

		/// <summary>Every object of the type, active or not, as an array of that element type.</summary>
		public static Object[] FindObjectsOfTypeAll(Type type) => Engine.Find(type, true);
	}
}

// Stand-in for the game engine (not on these machines): Resources, read from the folder Resources
// beside the program. A prefab made of components is built by the host and handed in by its path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> m_loaded = new Dictionary<string, Object>();

		/// The folder the assets are read from.
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// A prefab built by the host: it leaves the world and is only copied from then on.
		public static void add_prefab(string path, GameObject prefab)
		{
			Engine.remove_root(prefab);
			prefab.in_world = false;
			m_loaded[path] = prefab;
		}

		/// A text file of any extension is a TextAsset; an image file is a prefab holding a
		/// SpriteRenderer whose sprite has the file's name; a missing asset gives null.
		public static T Load<T>(string path) where T : Object
		{
			Object found;
			if(m_loaded.TryGetValue(path, out found) && found is T) return (T)found;
			string file = find_file(path);
			if(file == null) return null;
			string name = Path.GetFileName(path);
			Object asset = null;
			if(typeof(T) == typeof(TextAsset)) {
				asset = new TextAsset(File.ReadAllText(file)) { name = name };
			}
			else if(typeof(T) == typeof(GameObject) && file.EndsWith(".png")) {
				var go = new GameObject(name, false);
				go.AddComponent<SpriteRenderer>().sprite = new Sprite(name, Png.read_texture(file, name));
				asset = go;
			}
			else if(typeof(T) == typeof(AudioClip)) {
				asset = new AudioClip(name);
			}
			if(asset == null) return null;
			m_loaded[path] = asset;
			return (T)asset;
		}

		static string find_file(string path)
		{
			string full = Path.Combine(root, path);
			string dir = Path.GetDirectoryName(full);
			if(!Directory.Exists(dir)) return null;
			foreach(var f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*")) return f;
			return null;
		}

		public static void UnloadUnusedAssets() { }
	}
}

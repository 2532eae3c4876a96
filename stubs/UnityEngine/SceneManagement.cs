// Stand-in for the game engine (not on these machines): scene loading. The scenes' content comes
// from builders that the host hands in by scene name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		static readonly Dictionary<string, Action> m_builders = new Dictionary<string, Action>();
		static string m_pending;
		static Scene m_active;

		public static void add_scene(string name, Action builder) { m_builders[name] = builder; }

		/// At the end of the frame, every object not kept is destroyed and the scene is built.
		public static void LoadScene(string sceneName)
		{
			if(!m_builders.ContainsKey(sceneName)) {
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			m_pending = sceneName;
		}

		public static Scene GetActiveScene() { return m_active; }

		internal static void load_pending()
		{
			if(m_pending == null) return;
			string name = m_pending;
			m_pending = null;
			Engine.unload_scene();
			m_active = new Scene { name = name };
			Engine.build_scene(m_builders[name]);
		}

		internal static void reset() { m_pending = null; m_active = new Scene(); }
	}
}

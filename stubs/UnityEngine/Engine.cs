// Stand-in for the game engine (not on these machines): the world of objects and the frame loop
// that sends the engine's messages. Its own members follow the project's style.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> m_roots = new List<GameObject>();
		static readonly List<Object> m_pendingDestroys = new List<Object>();
		static readonly Dictionary<string, MethodInfo> m_messages = new Dictionary<string, MethodInfo>();
		static bool m_deferAwake;

		/// Destroys every object at once and starts the clock anew (a new run of the program).
		public static void reset()
		{
			foreach(var root in m_roots.ToArray()) destroy_now(root);
			m_roots.Clear();
			m_pendingDestroys.Clear();
			Coroutine.clear();
			SceneManager.reset();
			Time.reset();
			Input.reset();
			GUI.reset();
			Screen.reset();
		}

		/// Runs one frame in the engine's order.
		public static void run_frame()
		{
			Time.next_frame();
			foreach(var b in behaviours()) {
				if(!b.started && b.isActiveAndEnabled) { b.started = true; send(b, "Start"); }
			}
			foreach(var b in behaviours()) {
				if(b.started && b.isActiveAndEnabled) send(b, "Update");
			}
			Coroutine.run_due(false);
			foreach(var b in behaviours()) {
				if(b.started && b.isActiveAndEnabled) send(b, "LateUpdate");
			}
			foreach(var b in behaviours()) {
				var g = b as UI.Graphic;
				if(g != null && b.started && b.isActiveAndEnabled) g.rebuild_if_dirty();
			}
			GUI.reset();
			foreach(var b in behaviours()) {
				if(b.isActiveAndEnabled) send(b, "OnGUI");
			}
			Coroutine.run_due(true);
			Input.reset();
			while(m_pendingDestroys.Count > 0) {
				var list = m_pendingDestroys.ToArray();
				m_pendingDestroys.Clear();
				foreach(var o in list) destroy_now(o);
			}
			SceneManager.load_pending();
		}

		/// Runs frames for the given game time.
		public static void run_seconds(float seconds)
		{
			int frames = Mathf.Max(1, (int)Math.Round(seconds / Time.deltaTime));
			for(int i = 0; i < frames; i++) run_frame();
		}

		/// Sends a message to every active behaviour that has it, in hierarchy order.
		public static void broadcast(string message, params object[] args)
		{
			foreach(var b in behaviours()) {
				if(b.isActiveAndEnabled) send(b, message, args);
			}
		}

		internal static void add_root(GameObject go)
		{
			go.in_world = true;
			if(!m_roots.Contains(go)) m_roots.Add(go);
		}
		internal static void remove_root(GameObject go) { m_roots.Remove(go); }

		static bool is_live(GameObject go)
		{
			return go.transform.root.gameObject.in_world && go.activeInHierarchy;
		}

		/// Every active object in the world, in hierarchy order.
		public static List<GameObject> active_objects()
		{
			var list = new List<GameObject>();
			foreach(var root in m_roots.ToArray()) gather(root.transform, list);
			return list;
		}
		static void gather(Transform t, List<GameObject> list)
		{
			if(!t.gameObject.activeInHierarchy) return;
			list.Add(t.gameObject);
			foreach(var c in t.children) gather(c, list);
		}

		static List<MonoBehaviour> behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach(var go in active_objects()) {
				foreach(var c in go.components) {
					var b = c as MonoBehaviour;
					if(b != null) list.Add(b);
				}
			}
			return list;
		}

		/// Builds a scene: no Awake until the builder is done, then Awake in hierarchy order.
		internal static void build_scene(Action builder)
		{
			m_deferAwake = true;
			try { builder(); }
			finally { m_deferAwake = false; }
			foreach(var root in m_roots.ToArray()) {
				foreach(var c in root.GetComponentsInChildren<Component>(true)) Cloner.normalize(c);
			}
			foreach(var root in m_roots.ToArray()) awake_tree(root);
		}

		internal static void on_component_added(Component c)
		{
			var b = c as MonoBehaviour;
			if(b != null && !m_deferAwake && is_live(c.gameObject)) awake(b);
		}

		internal static void on_activation_changed(GameObject go, bool wasActive)
		{
			if(!go.transform.root.gameObject.in_world) return;
			bool now = go.activeInHierarchy;
			if(now && !wasActive && !m_deferAwake) awake_tree(go);
			if(wasActive && !now) Coroutine.stop_under(go);
		}

		internal static void awake_tree(GameObject go)
		{
			if(!is_live(go)) return;
			foreach(var c in go.components.ToArray()) {
				var b = c as MonoBehaviour;
				if(b != null) awake(b);
			}
			foreach(var child in go.transform.children.ToArray()) awake_tree(child.gameObject);
		}

		static void awake(MonoBehaviour b)
		{
			if(b.awoken || b.is_destroyed) return;
			b.awoken = true;
			send(b, "Awake");
		}

		internal static void destroy_later(Object o)
		{
			if(o != null && !m_pendingDestroys.Contains(o)) m_pendingDestroys.Add(o);
		}

		/// A game object goes with its children and components; OnDestroy runs for the awoken ones.
		internal static void destroy_now(Object o)
		{
			if(o.is_destroyed) return;
			var go = o as GameObject;
			if(go == null) {
				var c = (Component)o;
				if(c is Transform) return;
				destroy_component(c);
				c.gameObject.detach(c);
				return;
			}
			foreach(var child in go.transform.children.ToArray()) destroy_now(child.gameObject);
			foreach(var c in go.components.ToArray()) destroy_component(c);
			var parent = go.transform.parent;
			if(parent != null) parent.children.Remove(go.transform);
			else remove_root(go);
			go.mark_destroyed();
		}

		static void destroy_component(Component c)
		{
			var b = c as MonoBehaviour;
			if(b != null) {
				Coroutine.stop_all(b);
				if(b.awoken) send(b, "OnDestroy");
			}
			c.mark_destroyed();
		}

		/// Destroys every root that is not kept across scene loads.
		internal static void unload_scene()
		{
			foreach(var root in m_roots.ToArray()) {
				if(!root.keep_on_load) destroy_now(root);
			}
		}

		/// Calls the named message method, public or not, declared on the type or a base class.
		internal static void send(MonoBehaviour target, string message, params object[] args)
		{
			var method = find_message(target.GetType(), message, args.Length);
			if(method == null) return;
			try {
				method.Invoke(target, args);
			}
			catch(TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
		}

		static MethodInfo find_message(Type type, string message, int argc)
		{
			string key = type.FullName + ":" + message;
			MethodInfo found;
			if(m_messages.TryGetValue(key, out found)) return found;
			for(var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach(var m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					if(m.Name == message && m.GetParameters().Length == argc) { found = m; break; }
				}
				if(found != null) break;
			}
			m_messages[key] = found;
			return found;
		}
	}
}

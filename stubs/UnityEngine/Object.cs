// Stand-in for the game engine (not on these machines): objects, game objects, components and
// behaviours, with the engine's null semantics for destroyed objects.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	/// <summary>
	/// The bounds are dropped here, while Unity's RangeAttribute keeps them in its min and max
	/// fields.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

	/// <summary>
	/// The text is dropped here, while Unity's TooltipAttribute keeps it in its tooltip field.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public class Object
	{
		string m_name;
		bool m_destroyed;

		public string name
		{
			get { var c = this as Component; return c != null ? c.gameObject.name : m_name; }
			set { var c = this as Component; if(c != null) c.gameObject.name = value; else m_name = value; }
		}

		internal bool is_destroyed { get { return m_destroyed; } }
		internal void mark_destroyed() { m_destroyed = true; }

		static bool is_null(Object o) { return (object)o == null || o.m_destroyed; }

		/// A destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			if(is_null(a) || is_null(b)) return is_null(a) && is_null(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !is_null(o); }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && m_destroyed); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		/// <summary>
		/// The type shows by its short name here, whereas Unity prints its full name with the
		/// namespace, as in UnityEngine.GameObject.
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// Deferred to the end of the frame.
		public static void Destroy(Object obj) { Engine.destroy_later(obj); }
		public static void DestroyObject(Object obj) { Engine.destroy_later(obj); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.instantiate(original); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type)
		{
			foreach(var go in Engine.active_objects()) {
				foreach(var c in go.components) {
					if(type.IsInstanceOfType(c)) return c;
				}
			}
			return null;
		}

		/// For a component, its game object's root is kept.
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.keep_on_load = true;
		}
	}

	public class ScriptableObject : Object { }

	public sealed class GameObject : Object
	{
		readonly List<Component> m_components = new List<Component>();
		bool m_activeSelf = true;

		internal bool keep_on_load;
		internal bool in_world;

		public bool isStatic { get; set; }
		public string tag { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true, Array.IndexOf(components, typeof(RectTransform)) >= 0)
		{
			foreach(var t in components) {
				if(t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
			}
		}

		/// An object outside the world (a prefab asset or a copy being built) gets no messages.
		internal GameObject(string name, bool inWorld, bool rect = false)
		{
			this.name = name;
			tag = "Untagged";
			var t = rect ? new RectTransform() : new Transform();
			attach(t);
			if(inWorld) Engine.add_root(this);
		}

		internal List<Component> components { get { return m_components; } }
		internal void attach(Component c)
		{
			c.m_gameObject = this;
			m_components.Add(c);
		}
		internal void detach(Component c) { m_components.Remove(c); }

		public Transform transform { get { return (Transform)m_components[0]; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				var p = transform.parent;
				return m_activeSelf && !is_destroyed && (p == null || p.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if(m_activeSelf == value) return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			Engine.on_activation_changed(this, was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach(RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if(req.m_Type0 == typeof(RectTransform)) {
					if(!(transform is RectTransform)) transform.become_rect();
				}
				else if(GetComponent(req.m_Type0) == null) {
					AddComponent(req.m_Type0);
				}
			}
			var c = (Component)Activator.CreateInstance(type, true);
			attach(c);
			Engine.on_component_added(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach(var c in m_components) {
				if(type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach(var c in m_components) {
				if(c is T) list.Add((T)(object)c);
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			var all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		/// Self first, then the children in hierarchy order; inactive objects only when asked.
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if(!includeInactive && !go.activeInHierarchy) return;
			foreach(var c in go.m_components) {
				if(c is T) list.Add((T)(object)c);
			}
			foreach(var child in go.transform.children) collect(child.gameObject, includeInactive, list);
		}

		public T GetComponentInParent<T>()
		{
			for(var t = transform; t != null; t = t.parent) {
				if(!t.gameObject.activeInHierarchy) continue;
				var c = t.gameObject.GetComponent(typeof(T));
				if(c != null) return (T)(object)c;
			}
			return default(T);
		}

		/// Active objects only.
		public static GameObject Find(string name)
		{
			foreach(var go in Engine.active_objects()) {
				if(go.name == name) return go;
			}
			return null;
		}

		/// <summary>
		/// A tag that no active object carries gives null here, even when the tag was never
		/// defined, while Unity throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach(var go in Engine.active_objects()) {
				if(go.tag == tag) return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;

		/// <summary>
		/// Setting this only flips the field, whereas Unity also sends OnEnable or OnDisable when
		/// the value changes.
		/// </summary>
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isActiveAndEnabled { get { return m_Enabled && !is_destroyed && m_gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		/// Runs the routine at once up to its first yield.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if(!gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutine.start(this, routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			if(routine != null) routine.stop();
		}
	}
}

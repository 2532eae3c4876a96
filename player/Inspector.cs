using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace player
{
	/// <summary>
	/// What the engine's inspector holds for a scene: objects, components, serialized fields and
	/// button wiring, set in code.
	/// </summary>
	public static class Inspector
	{
		/// Forms and pages are this size; the root canvas is the screen's.
		public static readonly Vector2 FORM_SIZE = new Vector2(1080, 1920);

		public static GameObject obj(string name, Transform parent = null)
		{
			var go = new GameObject(name);
			if(parent != null) go.transform.SetParent(parent, false);
			return go;
		}

		public static GameObject ui(string name, Transform parent, Vector2? size = null)
		{
			var go = new GameObject(name, typeof(RectTransform));
			if(parent != null) go.transform.SetParent(parent, false);
			((RectTransform)go.transform).sizeDelta = size ?? new Vector2(200, 100);
			return go;
		}

		/// An inactive template outside the scene's running objects, copied by the scripts.
		public static GameObject prefab(string name)
		{
			var go = new GameObject(name, typeof(RectTransform));
			go.SetActive(false);
			((RectTransform)go.transform).sizeDelta = FORM_SIZE;
			return go;
		}

		public static T add<T>(GameObject go, params object[] fields) where T : Component
		{
			var c = go.AddComponent<T>();
			for(int i = 0; i + 1 < fields.Length; i += 2) set(c, (string)fields[i], fields[i + 1]);
			return c;
		}

		/// Sets a serialized field, declared on the type or a base class.
		public static void set(object target, string field, object value)
		{
			for(var t = target.GetType(); t != null; t = t.BaseType) {
				var f = t.GetField(field, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if(f != null) { f.SetValue(target, value); return; }
			}
			throw new ArgumentException(target.GetType().Name + " has no field " + field);
		}

		/// A Button whose onClick calls the target's method, as the inspector wires it.
		public static Button button(string name, Transform parent, UnityEngine.Object target = null, string method = null)
		{
			var b = add<Button>(ui(name, parent));
			if(target != null) b.onClick.add_persistent_listener(target, method);
			return b;
		}

		public static Text text(string name, Transform parent, string value = "")
		{
			var t = add<Text>(ui(name, parent));
			t.text = value;
			return t;
		}

		public static Sprite sprite(string name) { return new Sprite(name, new Texture2D(64, 64) { name = name }); }

		public static AudioClip clip(string name) { return new AudioClip(name); }

		/// What every scene but Splash starts with: its Awake runs first. Gives the root canvas.
		public static Transform common()
		{
			add<galdelio.common.SceneMainCommon>(obj("SceneMainCommon"));
			add<EventSystem>(obj("EventSystem"));
			var cameraObject = obj("Main Camera");
			cameraObject.tag = "MainCamera";
			cameraObject.transform.localPosition = new Vector3(0, 0, -10);
			var camera = add<Camera>(cameraObject);
			add<lanralin.FkCamera2D>(cameraObject);
			var root = ui("RootCanvas", null);
			add<Canvas>(root).worldCamera = camera;
			add<lanralin.LetterBoxPainter>(ui("LetterBox", root.transform, FORM_SIZE)).color = Color.black;
			return root.transform;
		}

		/// A form or page of the full size.
		public static T form<T>(string name, Transform parent, params object[] fields) where T : Component
		{
			return add<T>(ui(name, parent, FORM_SIZE), fields);
		}
	}
}

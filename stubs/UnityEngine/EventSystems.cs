// Stand-in for the game engine (not on these machines): the event system, pointer events and their
// handlers, and a touch input module that turns a finger on a named object into those events.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void Start() { }
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	/// While it is off, input goes nowhere.
	public class EventSystem : UIBehaviour { }

	public class BaseEventData { }

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) { }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
		public int pointerId { get; set; }
	}

	public abstract class PointerInputModule
	{
		public const int kMouseLeftId = -1;
	}

	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static readonly EventFunction<IPointerDownHandler> pointerDownHandler = (h, e) => h.OnPointerDown((PointerEventData)e);
		public static readonly EventFunction<IPointerUpHandler> pointerUpHandler = (h, e) => h.OnPointerUp((PointerEventData)e);
		public static readonly EventFunction<IPointerClickHandler> pointerClickHandler = (h, e) => h.OnPointerClick((PointerEventData)e);
		public static readonly EventFunction<IBeginDragHandler> beginDragHandler = (h, e) => h.OnBeginDrag((PointerEventData)e);
		public static readonly EventFunction<IDragHandler> dragHandler = (h, e) => h.OnDrag((PointerEventData)e);
		public static readonly EventFunction<IEndDragHandler> endDragHandler = (h, e) => h.OnEndDrag((PointerEventData)e);

		/// Sends the event to every active handler on the object; true when there was one.
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			bool any = false;
			if(target == null) return false;
			foreach(var c in handlers<T>(target)) {
				any = true;
				try { functor(c, eventData); }
				catch(Exception e) { Debug.LogException(e); }
			}
			return any;
		}

		/// The handlers on an active object whose behaviours are enabled.
		static List<T> handlers<T>(GameObject go)
		{
			var list = new List<T>();
			if(!go.activeInHierarchy) return list;
			foreach(var c in go.GetComponents<T>()) {
				var b = c as Behaviour;
				if(b == null || b.isActiveAndEnabled) list.Add(c);
			}
			return list;
		}

		/// The object itself or its nearest ancestor that handles the event.
		public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
		{
			for(var t = root == null ? null : root.transform; t != null; t = t.parent) {
				if(handlers<T>(t.gameObject).Count > 0) return t.gameObject;
			}
			return null;
		}
	}

	/// The input module's part: a finger on an object that is on screen, as the player types it.
	/// Its answers say what the finger reached.
	public static class TouchInput
	{
		const int FINGER = 0;

		/// Down, up and click; a Button's onClick runs through its pressed state.
		public static string tap(GameObject target)
		{
			string refused = refuse(target);
			if(refused != null) return refused;
			var data = new PointerEventData(null) { pointerId = FINGER };
			data.position = data.pressPosition = screen_point(target);
			var down = ExecuteEvents.GetEventHandler<IPointerDownHandler>(target);
			ExecuteEvents.Execute(down, data, ExecuteEvents.pointerDownHandler);
			ExecuteEvents.Execute(down, data, ExecuteEvents.pointerUpHandler);
			var click = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
			if(click == null) return "nothing handles a tap on " + target.name;
			var button = click.GetComponent<UI.Button>();
			if(button != null && !button.IsInteractable()) return click.name + " is off";
			ExecuteEvents.Execute(click, data, ExecuteEvents.pointerClickHandler);
			return "tapped " + click.name;
		}

		/// A drag of dx screen pixels over a few frames: begin, drag and end handlers.
		public static string swipe(GameObject target, float dx)
		{
			string refused = refuse(target);
			if(refused != null) return refused;
			var handler = ExecuteEvents.GetEventHandler<IDragHandler>(target);
			if(handler == null) return "nothing handles a drag on " + target.name;
			const int STEPS = 5;
			Vector2 start = screen_point(target);
			var data = new PointerEventData(null) { pointerId = FINGER, position = start, pressPosition = start };
			ExecuteEvents.Execute(ExecuteEvents.GetEventHandler<IPointerDownHandler>(target), data, ExecuteEvents.pointerDownHandler);
			Engine.run_frame();
			for(int i = 1; i <= STEPS; i++) {
				data.delta = new Vector2(dx / STEPS, 0);
				data.position = start + new Vector2(dx * i / STEPS, 0);
				if(i == 1) ExecuteEvents.Execute(handler, data, ExecuteEvents.beginDragHandler);
				ExecuteEvents.Execute(handler, data, ExecuteEvents.dragHandler);
				Engine.run_frame();
			}
			data.delta = Vector2.zero;
			ExecuteEvents.Execute(handler, data, ExecuteEvents.endDragHandler);
			ExecuteEvents.Execute(ExecuteEvents.GetEventHandler<IPointerUpHandler>(target), data, ExecuteEvents.pointerUpHandler);
			return "swiped " + handler.name;
		}

		/// The finger is lifted from the object.
		public static string release(GameObject target)
		{
			string refused = refuse(target);
			if(refused != null) return refused;
			var data = new PointerEventData(null) { pointerId = FINGER, position = screen_point(target) };
			var up = ExecuteEvents.GetEventHandler<IPointerUpHandler>(target);
			ExecuteEvents.Execute(up, data, ExecuteEvents.pointerUpHandler);
			return "released " + target.name;
		}

		/// Why a finger cannot reach the object, or null when it can.
		public static string refuse(GameObject target)
		{
			var eventSystem = Object.FindObjectOfType<EventSystem>();
			if(eventSystem == null || !eventSystem.enabled) return "input is off";
			if(target == null || !target.activeInHierarchy) return "no such object on screen";
			if(!is_ui(target)) {
				var collider = target.GetComponent<Collider2D>();
				if(collider == null || !collider.enabled) return target.name + " cannot be touched";
			}
			if(!on_screen(target)) return target.name + " is not on screen";
			return null;
		}

		static bool is_ui(GameObject go) { return go.GetComponentInParent<Canvas>() != null; }

		/// The object's centre in screen pixels: a UI object through its root canvas, which covers
		/// the screen, anything else through the main camera.
		public static Vector2 screen_point(GameObject go)
		{
			if(is_ui(go)) {
				var rt = go.transform as RectTransform;
				Vector3 world = go.transform.position;
				if(rt != null) {
					var corners = new Vector3[4];
					rt.GetWorldCorners(corners);
					world = (corners[0] + corners[2]) * 0.5f;
				}
				var canvas = go.transform.root;
				Vector3 local = canvas.worldToLocalMatrix.MultiplyPoint3x4(world);
				return new Vector2(local.x + Screen.width * 0.5f, local.y + Screen.height * 0.5f);
			}
			var camera = GameObject.FindGameObjectWithTag("MainCamera");
			if(camera == null) return Vector2.zero;
			return camera.GetComponent<Camera>().WorldToScreenPoint(go.transform.position);
		}

		public static bool on_screen(GameObject go)
		{
			Vector2 p = screen_point(go);
			return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
		}
	}
}

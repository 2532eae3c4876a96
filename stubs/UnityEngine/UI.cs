// Stand-in for the game engine (not on these machines): the UI's graphics and controls. Meshes are
// built when dirty and kept as vertices; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
		public Vector2 uv0;

		public static UIVertex simpleVert
		{
			get { return new UIVertex { color = new Color32(255, 255, 255, 255) }; }
		}
	}
}

namespace UnityEngine.UI
{
	public class VertexHelper
	{
		readonly List<UIVertex> m_vertices = new List<UIVertex>();

		public int currentVertCount { get { return m_vertices.Count; } }
		public void Clear() { m_vertices.Clear(); }
		public void AddUIVertexQuad(UIVertex[] verts) { m_vertices.AddRange(verts); }
	}

	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		bool m_dirty = true;

		public Color color { get { return m_Color; } set { m_Color = value; SetVerticesDirty(); } }
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
		public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
		public virtual Texture mainTexture { get { return Texture2D.whiteTexture; } }
		/// The vertices of the last rebuild.
		public int vertex_count { get; private set; }

		public virtual void SetVerticesDirty() { m_dirty = true; }
		/// <summary>
		/// Returns the rect as it is; Unity snaps it to pixels when the canvas is pixel perfect.
		/// </summary>
		public Rect GetPixelAdjustedRect() { return rectTransform.rect; }

		protected virtual void OnPopulateMesh(VertexHelper vh)
		{
			vh.Clear();
			Rect r = GetPixelAdjustedRect();
			var quad = new UIVertex[4];
			quad[0].position = new Vector3(r.xMin, r.yMin);
			quad[1].position = new Vector3(r.xMin, r.yMax);
			quad[2].position = new Vector3(r.xMax, r.yMax);
			quad[3].position = new Vector3(r.xMax, r.yMin);
			for(int i = 0; i < 4; i++) quad[i].color = color;
			vh.AddUIVertexQuad(quad);
		}

		internal void rebuild_if_dirty()
		{
			if(!m_dirty) return;
			m_dirty = false;
			var vh = new VertexHelper();
			OnPopulateMesh(vh);
			vertex_count = vh.currentVertCount;
		}
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		[SerializeField] Sprite m_Sprite;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; SetVerticesDirty(); } }
		public override Texture mainTexture { get { return m_Sprite != null ? (Texture)m_Sprite.texture : Texture2D.whiteTexture; } }

		public void SetNativeSize()
		{
			// Unity also divides by the sprite's pixels per unit and sets anchorMax to anchorMin;
			// this stub only copies the sprite's rect size.
			if(m_Sprite != null) rectTransform.sizeDelta = m_Sprite.rect.size;
		}
	}

	public class RawImage : MaskableGraphic
	{
		[SerializeField] Texture m_Texture;
		public Texture texture { get { return m_Texture; } set { m_Texture = value; SetVerticesDirty(); } }
		public override Texture mainTexture { get { return m_Texture != null ? m_Texture : Texture2D.whiteTexture; } }
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] string m_Text = string.Empty;
		public string text { get { return m_Text; } set { m_Text = value; SetVerticesDirty(); } }
	}

	public struct ColorBlock
	{
		public Color normalColor { get; set; }
		public Color highlightedColor { get; set; }
		public Color pressedColor { get; set; }
		public Color disabledColor { get; set; }
	}

	public struct SpriteState
	{
		public Sprite highlightedSprite { get; set; }
		public Sprite pressedSprite { get; set; }
		public Sprite disabledSprite { get; set; }
	}

	/// A control that takes the finger while it is interactable. With an Animator, a press enters
	/// its "Pressed" state and the release its "Normal" one.
	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		[SerializeField] bool m_Interactable = true;
		[SerializeField] ColorBlock m_Colors;
		[SerializeField] SpriteState m_SpriteState;

		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public ColorBlock colors { get { return m_Colors; } set { m_Colors = value; } }
		public SpriteState spriteState { get { return m_SpriteState; } set { m_SpriteState = value; } }

		/// <summary>
		/// Unity also returns false when a parent CanvasGroup blocks interaction; this stub reads
		/// only the flag.
		/// </summary>
		public virtual bool IsInteractable() { return m_Interactable; }

		public virtual void OnPointerDown(PointerEventData eventData) { play("Pressed"); }
		public virtual void OnPointerUp(PointerEventData eventData) { play("Normal"); }

		/// <summary>
		/// Unity drives the Animator through trigger names from the transition settings, and only
		/// for the Animation transition; this stub plays the state by name whatever the transition.
		/// </summary>
		void play(string state)
		{
			var animator = GetComponent<Animator>();
			if(animator != null && IsActive() && IsInteractable()) animator.Play(state);
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[System.Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if(IsActive() && IsInteractable()) m_OnClick.Invoke();
		}
	}

	/// Setting isOn fires onValueChanged when the value changes; a tap flips it.
	public class Toggle : Selectable, IPointerClickHandler
	{
		[System.Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		[SerializeField] bool m_IsOn;
		public ToggleEvent onValueChanged = new ToggleEvent();

		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if(m_IsOn == value) return;
				m_IsOn = value;
				onValueChanged.Invoke(value);
			}
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if(IsActive() && IsInteractable()) isOn = !isOn;
		}
	}

	/// Keeps its value in its range; setting it fires onValueChanged when it changes.
	public class Slider : Selectable
	{
		[System.Serializable]
		public class SliderEvent : UnityEvent<float> { }

		[SerializeField] float m_MinValue;
		[SerializeField] float m_MaxValue = 1f;
		[SerializeField] float m_Value;
		[SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

		/// <summary>
		/// Unity clamps value again when the range changes; these setters leave value as it is.
		/// </summary>
		public float minValue { get { return m_MinValue; } set { m_MinValue = value; } }
		public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; } }
		public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		public float value
		{
			get { return m_Value; }
			set
			{
				float v = Mathf.Clamp(value, m_MinValue, m_MaxValue);
				if(v == m_Value) return;
				m_Value = v;
				m_OnValueChanged.Invoke(v);
			}
		}
	}
}

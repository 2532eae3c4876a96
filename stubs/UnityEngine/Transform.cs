// Stand-in for the game engine (not on these machines): the transform hierarchy and the UI's
// rect transforms.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		[SerializeField] protected Vector3 m_LocalPosition;
		[SerializeField] Vector3 m_LocalEulerAngles;
		[SerializeField] Vector3 m_LocalScale = Vector3.one;

		Transform m_parent;
		readonly List<Transform> m_children = new List<Transform>();

		internal List<Transform> children { get { return m_children; } }

		public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
		public Transform root { get { return m_parent == null ? this : m_parent.root; } }
		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int index) { return m_children[index]; }

		public void SetParent(Transform parent) { SetParent(parent, true); }
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 world = position;
			bool was = gameObject.activeInHierarchy;
			bool inWorld = gameObject.in_world;
			if(m_parent != null) m_parent.m_children.Remove(this);
			else Engine.remove_root(gameObject);
			m_parent = parent;
			if(parent != null) parent.m_children.Add(this);
			else if(inWorld) Engine.add_root(gameObject);
			// Only the world position is kept here, and the local rotation and scale stay as they
			// were; Unity with worldPositionStays also keeps the world rotation and scale.
			if(worldPositionStays) position = world;
			Engine.on_activation_changed(gameObject, was);
		}

		/// Replaces this transform by a RectTransform at the same place in the hierarchy.
		internal void become_rect()
		{
			var rect = new RectTransform();
			rect.m_LocalPosition = m_LocalPosition;
			rect.m_parent = m_parent;
			rect.m_children.AddRange(m_children);
			foreach(var c in m_children) c.m_parent = rect;
			if(m_parent != null) m_parent.m_children[m_parent.m_children.IndexOf(this)] = rect;
			var comps = gameObject.components;
			rect.m_gameObject = gameObject;
			comps[0] = rect;
		}

		public void SetAsLastSibling()
		{
			var list = m_parent != null ? m_parent.m_children : null;
			// A root object is left where it is, while Unity moves it to the end of the scene's
			// root order.
			if(list != null) { list.Remove(this); list.Add(this); }
		}

		public virtual Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Vector3 localEulerAngles { get { return m_LocalEulerAngles; } set { m_LocalEulerAngles = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Quaternion localRotation { get { return Quaternion.Euler(m_LocalEulerAngles); } }

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.localToWorldMatrix.MultiplyPoint3x4(localPosition); }
			set { localPosition = m_parent == null ? value : m_parent.worldToLocalMatrix.MultiplyPoint3x4(value); }
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				var local = Matrix4x4.TRS(localPosition, localRotation, m_LocalScale);
				return m_parent == null ? local : m_parent.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get
			{
				var r = localRotation;
				var inverse = Matrix4x4.Scale(new Vector3(1 / m_LocalScale.x, 1 / m_LocalScale.y, 1 / m_LocalScale.z))
					* Matrix4x4.Rotate(new Quaternion(-r.x, -r.y, -r.z, r.w))
					* Matrix4x4.Translate(-localPosition);
				return m_parent == null ? inverse : inverse * m_parent.worldToLocalMatrix;
			}
		}
	}

	public sealed class RectTransform : Transform
	{
		[SerializeField] Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		[SerializeField] Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		[SerializeField] Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
		[SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100);
		[SerializeField] Vector2 m_AnchoredPosition;

		public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
		public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
		public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
		public Vector2 anchoredPosition { get { return m_AnchoredPosition; } set { m_AnchoredPosition = value; } }

		public Vector2 offsetMin
		{
			get { return m_AnchoredPosition - scale(m_SizeDelta, m_Pivot); }
			set
			{
				Vector2 d = value - offsetMin;
				m_SizeDelta -= d;
				m_AnchoredPosition += scale(d, Vector2.one - m_Pivot);
			}
		}
		public Vector2 offsetMax
		{
			get { return m_AnchoredPosition + scale(m_SizeDelta, Vector2.one - m_Pivot); }
			set
			{
				Vector2 d = value - offsetMax;
				m_SizeDelta += d;
				m_AnchoredPosition += scale(d, m_Pivot);
			}
		}

		static Vector2 scale(Vector2 a, Vector2 b) { return new Vector2(a.x * b.x, a.y * b.y); }

		/// A root canvas covers the screen; any other rect follows its parent's rect and anchors.
		Rect parent_rect
		{
			get
			{
				var p = parent as RectTransform;
				if(p != null) return p.rect;
				return new Rect(0, 0, 0, 0);
			}
		}

		public Rect rect
		{
			get
			{
				if(parent == null && gameObject.GetComponent<Canvas>() != null) {
					return new Rect(-Screen.width * 0.5f, -Screen.height * 0.5f, Screen.width, Screen.height);
				}
				Rect pr = parent_rect;
				Vector2 size = scale(pr.size, m_AnchorMax - m_AnchorMin) + m_SizeDelta;
				return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
			}
		}

		/// The pivot's place in the parent: the anchors' reference point plus anchoredPosition.
		Vector2 anchor_reference
		{
			get
			{
				Rect pr = parent_rect;
				Vector2 a = m_AnchorMin + scale(m_AnchorMax - m_AnchorMin, m_Pivot);
				return pr.position + scale(pr.size, a);
			}
		}

		public override Vector3 localPosition
		{
			get { Vector2 p = anchor_reference + m_AnchoredPosition; return new Vector3(p.x, p.y, m_LocalPosition.z); }
			set { m_AnchoredPosition = (Vector2)value - anchor_reference; m_LocalPosition.z = value.z; }
		}

		public void GetLocalCorners(Vector3[] corners)
		{
			Rect r = rect;
			corners[0] = new Vector3(r.xMin, r.yMin);
			corners[1] = new Vector3(r.xMin, r.yMax);
			corners[2] = new Vector3(r.xMax, r.yMax);
			corners[3] = new Vector3(r.xMax, r.yMin);
		}

		public void GetWorldCorners(Vector3[] corners)
		{
			GetLocalCorners(corners);
			var m = localToWorldMatrix;
			for(int i = 0; i < 4; i++) corners[i] = m.MultiplyPoint3x4(corners[i]);
		}
	}
}

/*
 * Base UIBehaviour for UI parts. It gives typed RectTransform access, cached component lookups
 * that delegate to FkUnityUtil, and shortcuts for anchored position and size.
 */
using valretra;
using UnityEngine;
using UnityEngine.EventSystems;

namespace lanralin {
	/** ＵＩの基底クラス */
	[RequireComponent(typeof(RectTransform))]
	public class FkUIBase : UIBehaviour {
        /** ＲｅｃｔＴｒａｎｓｆｏｒｍ */
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
        /** 親ＲｅｃｔＴｒａｎｓｆｏｒｍ */
		public RectTransform parentRectTransform { get { return (RectTransform)transform.parent; } }
        
		/** キャッシュ付きコンポーネント取得 */
		protected ComponentType get_cached_component<ComponentType>(ref ComponentType cachedComponent) {
			// The caller's field is passed by ref, so each subclass holds its own cache field per
			// component.
			return FkUnityUtil.get_cached_component(this, ref cachedComponent);
		}
        
		/** キャッシュ付きコンポーネント取得（直下の子のみ） */
		protected ComponentType get_cached_component_in_children<ComponentType>(ref ComponentType cachedComponent) {
			return FkUnityUtil.get_cached_component_in_children(this, ref cachedComponent);
		}
        
		/** キャッシュ付きコンポーネント取得（直下の親のみ） */
		protected ComponentType get_cached_component_in_parent<ComponentType>(ref ComponentType cachedComponent) {
			return FkUnityUtil.get_cached_component_in_parent(this, ref cachedComponent);
		}

		/** キャッシュ付きオブジェクト取得 */
		protected ObjectType get_cached_object<ObjectType>(ref ObjectType cachedObject) where ObjectType : Object {
			// Unlike the other helpers, this one does not pass this, so the lookup does not depend
			// on this component.
			return FkUnityUtil.get_cached_object(ref cachedObject);
		}

		/** Xアンカー位置 */
		public float anchoredPositionX {
			get { return rectTransform.anchoredPosition.x; }
			// Changes only x and keeps the current y.
			set { GuiUtil.set_anchored_position_x(rectTransform, value); }
		}

		/** Yアンカー位置 */
		public float anchoredPositionY {
			get { return rectTransform.anchoredPosition.y; }
			// Changes only y and keeps the current x.
			set { GuiUtil.set_anchored_position_y(rectTransform, value); }
		}
		
		/** 横サイズ */
		public float width {
			// Reads rect.width, the laid-out size, which differs from sizeDelta.x when the anchors
			// stretch.
			get { return GuiUtil.get_width(this.rectTransform); }
		}
		
		/** 縦サイズ */
		public float height {
			get { return GuiUtil.get_height(this.rectTransform); }
		}
	}
}

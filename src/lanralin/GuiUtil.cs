/*
 * Static helpers for RectTransform layout, quad meshes, Selectable styling and screen-to-local
 * conversion. Vector and struct properties such as sizeDelta or pivot return copies. Each setter
 * therefore reads the value, changes one component and assigns it back. The quad builders produce
 * the vertex order that VertexHelper.AddUIVertexQuad expects; LetterBoxPainter and NumberSprite
 * use them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace lanralin {
	/** ＧＵＩ関連便利メソッド群 */
	public static class GuiUtil {
		#region 高さ設定/取得

		/** 高さ設定 */
		public static void set_height(RectTransform rt, float height) {
			// sizeDelta.y equals the height only when the vertical anchors meet. With stretched
			// anchors it is a size added to the anchor span.
			Vector2 size = rt.sizeDelta;
			size.y = height;
			rt.sizeDelta = size;
		}

		/** 高さ取得 */
		public static float get_height(RectTransform rt) {
			// rect.height is the final laid-out height, whatever the anchors.
			return rt.rect.height;
		}

		#endregion

		#region 幅設定/取得

		/** 幅設定 */
		public static void set_width(RectTransform rt, float width) {
			Vector2 size = rt.sizeDelta;
			size.x = width;
			rt.sizeDelta = size;
		}
		
		/** 幅取得 */
		public static float get_width(RectTransform rt) {
			// rect.width is the final laid-out width.
			return rt.rect.width;
		}

		#endregion

		#region Pos設定

		/** Xローカル位置設定 */
		public static void set_local_position_x(RectTransform rt, float x) {
			Vector3 pos = rt.localPosition;
			pos.x = x;
			// The whole Vector3 is written back, so y and z are kept.
			rt.localPosition = pos;
		}

		/** Yローカル位置設定 */
		public static void set_local_position_y(RectTransform rt, float y) {
			Vector3 pos = rt.localPosition;
			pos.y = y;
			rt.localPosition = pos;
		}

		#endregion

		#region AnchoredPos設定

		/** アンカー基準Ｘ */
		public static void set_anchored_position_x(RectTransform rt, float x) {
			Vector2 pos = rt.anchoredPosition;
			pos.x = x;
			// Only x changes; y is kept from the copy.
			rt.anchoredPosition = pos;
		}
		
		/** アンカー基準Ｙ */
		public static void set_anchored_position_y(RectTransform rt, float y) {
			Vector2 pos = rt.anchoredPosition;
			pos.y = y;
			rt.anchoredPosition = pos;
		}

		#endregion
		
		#region Offset設定

		/** オフセットMin設定 */
		public static void set_offset_min_x(RectTransform rt, float x) {
			Vector2 offsetMin = rt.offsetMin;
			offsetMin.x = x;
			// offsetMin is the bottom-left corner relative to the anchors.
			rt.offsetMin = offsetMin;
		}

		/** オフセットMin設定 */
		public static void set_offset_min_y(RectTransform rt, float y) {
			Vector2 offsetMin = rt.offsetMin;
			offsetMin.y = y;
			rt.offsetMin = offsetMin;
		}

		/** オフセットMax設定 */
		public static void set_offset_max_x(RectTransform rt, float x) {
			Vector2 offsetMax = rt.offsetMax;
			offsetMax.x = x;
			// offsetMax is the top-right corner relative to the anchors.
			rt.offsetMax = offsetMax;
		}

		/** オフセットMax設定 */
		public static void set_offset_max_y(RectTransform rt, float y) {
			Vector2 offsetMax = rt.offsetMax;
			offsetMax.y = y;
			rt.offsetMax = offsetMax;
		}
		#endregion
		
		#region LocalPosition設定

		/** ローカル位置Ｙ（直下） */
		public static void set_local_position_bottom(RectTransform rt, float bottom) {
			// Moves the pivot so the bottom edge lands at bottom. Height 100, pivot.y 0.5, bottom
			// 20 gives y 70.
			GuiUtil.set_local_position_y(rt, bottom + rt.rect.height * rt.pivot.y);
		}
		
		/** ローカル位置Ｙ（直上） */
		public static void set_local_position_top(RectTransform rt, float top) {
			// Height 100, pivot.y 0.25, top 200 gives y 125, putting the top edge at 200.
			GuiUtil.set_local_position_y(rt, top - rt.rect.height * (1 - rt.pivot.y));
		}
		
		/** ローカル位置Ｘ（左）　*/
		public static void set_local_position_left(RectTransform rt, float left) {
			// Width 80, pivot.x 0.5, left 10 gives x 50.
			GuiUtil.set_local_position_x(rt, left + rt.rect.width * rt.pivot.x);
		}
		
		/** ローカル位置Ｘ（右） */
		public static void set_local_position_right(RectTransform rt, float right) {
			// Width 80, pivot.x 0, right 100 gives x 20.
			GuiUtil.set_local_position_x(rt, right - rt.rect.width * (1 - rt.pivot.x));
		}

		#endregion
		
		#region アンカー配置

		/** アンカー設定 */
		public static void set_anchor_x(RectTransform rt, float min, float max) {
			// anchorMin and anchorMax are each copied and written back, keeping their y values.
			Vector2 v = rt.anchorMin; v.x = min; rt.anchorMin = v;
			v = rt.anchorMax; v.x = max; rt.anchorMax = v;
		}
		
		/** アンカー設定 */
		public static void set_anchor_y(RectTransform rt, float min, float max) {
			Vector2 v = rt.anchorMin; v.y = min; rt.anchorMin = v;
			v = rt.anchorMax; v.y = max; rt.anchorMax = v;
		}
		
		/** アンカー＆ピボットセットアップ（左上基準） */
		public static void set_anchor_and_pivot_left_top(RectTransform rt) {
			// With all three at the top-left, anchoredPosition measures from the parent's top-left
			// corner to this element's top-left corner.
			rt.anchorMin = new Vector2(0, 1);
			rt.anchorMax = new Vector2(0, 1);
			rt.pivot = new Vector2(0, 1);
		}
		
		/** ピボットＸ（横幅基準）を設定 */
		public static void set_pivot_x(RectTransform rt, float x) {
			Vector2 pivot = rt.pivot;
			pivot.x = x;
			rt.pivot = pivot;
		}

		/** ピボットＹ（縦幅基準）を設定 */
		public static void set_pivot_y(RectTransform rt, float y) {
			Vector2 pivot = rt.pivot;
			pivot.y = y;
			rt.pivot = pivot;
		}
		#endregion

		#region レクトアクセス
		
		/** スクリーン座標での矩形を返す */
		public static Rect get_screen_rect(RectTransform rt) {
			// The corners are in world space. The result matches screen pixels only where world
			// units are pixels, as in a Screen Space - Overlay canvas.
			Vector3[] corners = new Vector3[4];
			rt.GetWorldCorners(corners);	// ０から順にＫｅｙｐａｄの１、７、９、３の位置
			return corners_to_rect(corners);
		}
		
		/** ローカル座標での矩形を返す */
		public static Rect get_local_rect(RectTransform rt) {
			Vector3[] corners = new Vector3[4];
			rt.GetLocalCorners(corners);
			return corners_to_rect(corners);
		}
		
		private static Rect corners_to_rect(Vector3[] corners) {
			// Corner 0 is the bottom-left and corner 2 the top-right, which give min and max
			// directly.
			return Rect.MinMaxRect(corners[0].x, corners[0].y, corners[2].x, corners[2].y);
		}
		
		/** アンカーを無視した親空間における矩形を返す（localRectを加工している） */
		public static Rect get_rect_in_parent(RectTransform rt) {
			// rect.position is relative to the pivot, so adding localPosition moves it into parent
			// space. Width 100, pivot 0.5, local x 30 gives rect.x -50 + 30 = -20. Rotation and
			// scale are ignored.
			Rect r = rt.rect;
			Vector2 p = r.position;
			p.x += rt.localPosition.x;
			p.y += rt.localPosition.y;
			r.position = p;
			return r;
		}
		#endregion
		
		#region テクスチャ座標系
		
		/** ４つの頂点値を生成 */
		public static UIVertex[] build_uivertex_quad(float l, float t, float r, float b, Color32 color) {
			// Vertices run bottom-left, top-left, top-right, bottom-right, clockwise, as
			// AddUIVertexQuad expects.
			var verts = new UIVertex[]{UIVertex.simpleVert, UIVertex.simpleVert, UIVertex.simpleVert, UIVertex.simpleVert};
			verts[0].position = new Vector3(l, b);	// 左下
			verts[1].position = new Vector3(l, t);	// 左上
			verts[2].position = new Vector3(r, t);	// 右上
			verts[3].position = new Vector3(r, b);	// 右下
			verts[0].color = verts[1].color = verts[2].color = verts[3].color = color;  
			return verts;
		}
		
		/** ４つの頂点値を生成 */
		public static UIVertex[] build_uivertex_quad(Rect rcQuad, Color32 color) {
			// yMax is passed as the top and yMin as the bottom, matching the parameter order.
			return build_uivertex_quad(rcQuad.xMin, rcQuad.yMax, rcQuad.xMax, rcQuad.yMin, color);
		}
		
		/** ４つの頂点値を、ＵＶ座標を含めて生成  */
		public static UIVertex[] build_uivertex_quad(Rect rcQuad, Rect uvQuad, Color32 color) {
			// 座標を生成
			var verts = GuiUtil.build_uivertex_quad(rcQuad.xMin, rcQuad.yMax, rcQuad.xMax, rcQuad.yMin, color);
			
			// UV座標を設定
			verts[0].uv0 = new Vector2(uvQuad.xMin, uvQuad.yMin);
			// UV corners follow the vertex order, so the lower v goes to the bottom vertices.
			verts[1].uv0 = new Vector2(uvQuad.xMin, uvQuad.yMax);
			verts[2].uv0 = new Vector2(uvQuad.xMax, uvQuad.yMax);
			verts[3].uv0 = new Vector2(uvQuad.xMax, uvQuad.yMin);
			return verts;
		}

		/** 矩形とＵＶ矩形、テクスチャサイズから四頂点設定を行う */
		public static UIVertex[] build_uivertex_quad(Rect rcQuad, Vector2 regionOffset, Vector2 regionSize, Vector2 textureSize, Color32 color) {
			// テスクチャUVサイズを求める
			float tleft   = (regionOffset.x               ) / textureSize.x;
			// The region offset is in the texture's bottom-up pixel coordinates. Offset (128, 0),
			// size 64 in a 640×64 texture gives u 0.2–0.3 and v 0–1.
			float tbottom = (regionOffset.y + regionSize.y) / textureSize.y;
			float tright  = (regionOffset.x + regionSize.x) / textureSize.x;
			float ttop    = (regionOffset.y               ) / textureSize.y;
			return GuiUtil.build_uivertex_quad(rcQuad, Rect.MinMaxRect(tleft, ttop, tright, tbottom), color);
		}
		
		#endregion 

		#region セレクタブルレイアウト

		/** セレクタブルのレイアウトを設定 */
		public static void set_selectable_colors(Selectable selectable, Color normal, Color highlited, Color pressed, Color disabled) {
			// ColorBlock is a struct, so the change takes effect only when it is assigned back.
			ColorBlock cb = selectable.colors;
			cb.normalColor = normal;
			cb.highlightedColor = highlited;
			cb.pressedColor = pressed;
			cb.disabledColor = disabled;
			selectable.colors = cb;
		}

		/** セレクタブルのスプライトレイアウトを設定 */
		public static void set_selectable_sprites(Selectable selectable, Sprite highlited, Sprite pressed, Sprite disabled) {
			// SpriteState is a struct, so the change takes effect only when it is assigned back.
			SpriteState ss = selectable.spriteState;
			ss.highlightedSprite = highlited;
			ss.pressedSprite = pressed;
			ss.disabledSprite = disabled;
			selectable.spriteState = ss;
		}
		#endregion

		#region スクリーン座標系

		/** スクリーン座標からローカルRectTransformの座標に変換する */
		public static Vector2 screen_to_local(RectTransform rt, Vector2 pt) {
			// pt is treated as a world point with z 0. The z of the result is dropped when it
			// converts to Vector2.
			return rt.worldToLocalMatrix.MultiplyPoint3x4(pt);
		}
		
		/** スクリーンサイズをローカルサイズに変換? */
		public static Vector2 screen_to_local_size(RectTransform rt, Vector2 size) {
			// Subtracting the transformed origin removes the translation and leaves scale and
			// rotation. With a world-to-local scale of 0.5, size 100 becomes 50.
			Vector2 o = screen_to_local(rt, new Vector2(0, 0));
			Vector2 v = screen_to_local(rt, size);
			return v - o;
		}
		#endregion

	}
}

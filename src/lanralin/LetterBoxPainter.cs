/*
 * RawImage that paints its color outside its own rect, out to the camera's canvas reference
 * extent. It draws bars above and below when height is left over, or left and right when width is
 * left over. The mesh is rebuilt whenever the screen size changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace lanralin {
    /** 矩形の外側をペイントできるＵＩ */
    public class LetterBoxPainter : RawImage {
        private FkCamera2D m_camera;
        private int m_screenWidth;              // スクリーンサイズ
        private int m_screenHeight;
        
        /** コンストラクタ */
        public LetterBoxPainter() {
        }

        protected override void Start() {
            base.Start();
            // The canvas must have a worldCamera that carries FkCamera2D, or the mesh step fails.
            m_camera = base.canvas.worldCamera.GetComponent<FkCamera2D>();
        }

        /** 更新 */
        public void LateUpdate() {
            // 画面回転時などに再描画
            int width = Screen.width; int height = Screen.height;
            // The stored size starts at 0, so the first LateUpdate always marks the mesh dirty.
            if(width != m_screenWidth || height != m_screenHeight) {
                m_screenWidth = width;
                m_screenHeight = height;
                SetVerticesDirty();
            }
        }

        /** メッシュを生成 */
        protected override void OnPopulateMesh(VertexHelper toFill) {
            toFill.Clear();

            Rect r = GetPixelAdjustedRect();
            
            // カメラのスケール
            // デフォルトのキャンバスのスケーラと同じ式
            float canvasReferenceHeight = m_camera.referenceHeight * m_camera.get_screen_scale_y();
            float canvasReferenceWidth = Screen.width / (float)Screen.height * canvasReferenceHeight;

            // 縦が余っている場合
            if(canvasReferenceHeight > r.height) {
                // The spare height is split in half so both bars match. Canvas 2338.6 with rect
                // 1920 gives about 209.3 each.
                float offset = (canvasReferenceHeight - r.height) * 0.5f;
                // The top bar runs from the rect's top edge upward by offset; the next quad
                // mirrors it below the bottom edge.
                toFill.AddUIVertexQuad(GuiUtil.build_uivertex_quad(r.xMin, r.yMax + offset, r.xMax, r.yMax, color));
                toFill.AddUIVertexQuad(GuiUtil.build_uivertex_quad(r.xMin, r.yMin, r.xMax, r.yMin - offset, color));
                // Returning here means at most one pair of bars is drawn, and vertical bars take
                // precedence.
                return;
            }
            
            // 横が余っている場合
            if(canvasReferenceWidth > r.width) {
                float offset = (canvasReferenceWidth - r.width) * 0.5f;
                // The left bar ends at the rect's left edge; the next quad starts at the right
                // edge.
                toFill.AddUIVertexQuad(GuiUtil.build_uivertex_quad(r.xMin - offset, r.yMax, r.xMin, r.yMin, color));
                toFill.AddUIVertexQuad(GuiUtil.build_uivertex_quad(r.xMax, r.yMax, r.xMax + offset, r.yMin, color));
            }
        }
    }
}

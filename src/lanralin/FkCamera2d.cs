/*
 * Orthographic 2D camera that always shows the reference width. On screens taller than the
 * reference aspect, it shows more height instead of cropping.
 */
using UnityEngine;

namespace lanralin {
    /** ２Ｄ専用カメラ */
    public class FkCamera2D : MonoBehaviour {
        /** Ｘ方向のサイズ */
        public float referenceWidth { get { return m_referenceResolution.x; } }
        /** Ｙ方向のサイズ */
        public float referenceHeight { get { return m_referenceResolution.y; } }

        void Start() {
            m_camera = GetComponent<Camera>();
        }
        
        /**
            カメラのスケール値を返す。Ｘホームサイズに対して、Ｙホームサイズがどれだけ大きいかを返す（最小値は１）
        */
        public float get_screen_scale_y() {
            // Example: reference 1080×1920 on a 1125×2436 screen gives 2.165 × 0.5625 ≈ 1.218. A
            // 1536×2048 screen gives 0.75, which is raised to 1.
            return Mathf.Max(Screen.height / (float)Screen.width * (referenceWidth / referenceHeight), 1);
        }
        
        void Update() {
            // Recomputed every frame, so rotation or a resize takes effect on the next frame. 1920
            // × 0.5 × 1.218 ≈ 1169.
            m_camera.orthographicSize = referenceHeight * 0.5f * get_screen_scale_y();
        }
        
        //===============================
        
        private Camera m_camera;
        [SerializeField] private Vector2 m_referenceResolution = new Vector2(1080, 1920);	// 優先解像度
    }
}

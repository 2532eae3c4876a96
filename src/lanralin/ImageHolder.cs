/*
 * UI holder for one Image built from a prefab in Resources and attached under this transform.
 * destroy_image destroys that image's GameObject.
 */
using valretra;
using UnityEngine;
using UnityEngine.UI;

namespace lanralin {
    /** 画像保持用 */
    public class ImageHolder : FkUIBase {
        /** コンストラクタ */
        public ImageHolder() {
        }

        /** プレハブから生成 */
        public void instantiate_from_resources(string folder, string name) {
            // 画像にする
            m_image = FkUnityUtil.attach_object_from_resources(this.transform, folder, name).GetComponent<Image>();
        }

        /** 画像を破棄する */
        public void destroy_image() {
            // Only the image from the latest instantiate_from_resources call is tracked here.
            if(m_image != null) {
                GameObject.Destroy(m_image.gameObject);
                // Clearing the reference makes a second destroy_image call do nothing.
                m_image = null;
            }
        }

        //===============================
        
        private Image m_image;
    }
}

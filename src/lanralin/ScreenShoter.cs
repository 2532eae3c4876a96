/*
 * Saves screenshots on the F5 key as PNG files in the persistent data path. It waits for the end
 * of the frame so the rendered image can be read from the screen into an RGB texture before
 * encoding.
 */
using UnityEngine;
using System.Collections;

namespace lanralin
{
    public class ScreenShoter : valretra.FkSingletonMonoBehaviour<ScreenShoter>
    {
        protected override bool isPersistentSingleton { get { return true; } }

        private int m_count = 0;

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.F5))
            {
                StartCoroutine(
                    save_screen_shot_at_frame_end(string.Format("ss{0:00}", m_count++))
                    );
            }
        }

        public IEnumerator save_screen_shot_at_frame_end(string prefix)
        {
            yield return new WaitForEndOfFrame();
            save_screen_shot(prefix, Screen.width, Screen.height);
        }

        public void save_screen_shot(string prefix, int width, int height)
        {
            Texture2D texture = capture(width, height);
            System.IO.File.WriteAllBytes(valretra.FkUnityUtil.get_app_data_path() + "/" + prefix + ".png", texture.EncodeToPNG());
        }

        private Texture2D capture(int width, int height)
        {
            Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, false);
            // Reads from the lower-left corner of the active render target, which is why the
            // caller waits for the frame to end.
            texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            texture.Apply();
            return texture;
        }
    }
}

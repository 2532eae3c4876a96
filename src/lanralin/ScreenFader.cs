/*
 * Tints the whole screen in OnGUI with a colour whose alpha a coroutine moves from one value to
 * another over time. A persistent singleton keeps it alive across scene loads. start_fade cancels
 * any fade it started earlier and can call back when done, while the wait_fade coroutines let a
 * caller yield on the fade itself.
 */
using UnityEngine;

namespace lanralin
{
    /// <summary>
    /// フェードフィルター
    /// </summary>
    public class ScreenFader : valretra.FkSingletonMonoBehaviour<ScreenFader>
    {
        protected override bool isPersistentSingleton { get { return true; } }

        public delegate void OnFadeDone();

        private float m_alpha = 0f;
        private Coroutine m_currentCoroutine = null;

        private Color m_color = Color.black;

        public void start_fade(float from, float to, float duration, OnFadeDone onFadeDone)
        {
            reset_fade(from);
            // The handle is stored so that reset_fade or a later start_fade can stop this fade.
            m_currentCoroutine = StartCoroutine(fade_tick(from, to, duration, onFadeDone));
        }
        public void start_fade(float to, float duration, OnFadeDone onFadeDone)
        {
            // Continues from the alpha shown now, so an interrupted fade resumes without a jump.
            start_fade(m_alpha, to, duration, onFadeDone);
        }
        public void set_color(Color color)
        {
            m_color = color;
        }
        public void reset_fade(float alpha)
        {
            if (m_currentCoroutine != null)
            {
                StopCoroutine(m_currentCoroutine);
                m_currentCoroutine = null;
            }
            m_alpha = alpha;
        }
        public System.Collections.IEnumerator wait_fade(float from, float to, float duration)
        {
            float elapsed = 0f;

            // With a zero duration the loop still runs once, so alpha reaches to only after one
            // frame.
            while (elapsed <= duration)
            {
                // The clamp keeps t at 1 on the last frame even when elapsed slightly overshoots
                // duration.
                float t = valtedor.ValteDorUtil.clamp(elapsed / duration, 0f, 1f);
                m_alpha = valtedor.ValteDorUtil.lerp(from, to, t);

                elapsed += Time.deltaTime;
                yield return null;
            }

            m_alpha = to;
        }
        public System.Collections.IEnumerator wait_fade_in(float duration)
        {
            yield return wait_fade(m_alpha, 0f, duration);
        }
        public System.Collections.IEnumerator wait_fade_out(float duration)
        {
            yield return wait_fade(m_alpha, 1f, duration);
        }

        private System.Collections.IEnumerator fade_tick(float from, float to, float duration, OnFadeDone onFadeDone)
        {
            yield return wait_fade(from, to, duration);

            // Cleared before the callback, so the callback can start a new fade without it being
            // taken as the current one.
            m_currentCoroutine = null;

            if (onFadeDone != null) {
                onFadeDone();
            }
        }

        public void OnGUI()
        {
            // Nothing is drawn at zero alpha; otherwise the white texture tinted by m_color and
            // m_alpha covers the full screen.
            if (m_alpha > 0f)
            {
                Color color = m_color;
                color.a = m_alpha;
			    GUI.color = color;
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Texture2D.whiteTexture);
            }
        }
    }
}

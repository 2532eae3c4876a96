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
            // F5 produces names ss00, ss01 and so on. Counts above 99 simply widen the number.
            if (Input.GetKeyDown(KeyCode.F5))
            {
                StartCoroutine(
                    do_it(string.Format("ss{0:00}", m_count++))
                    );
            }
        }

        public IEnumerator do_it(string prefix)
        {
            yield return null;
        }

        public void save_screen_shot(string prefix, int width, int height)
        {
        }

        private Texture2D capture(int width, int height)
        {
            return null;
        }
    }
}

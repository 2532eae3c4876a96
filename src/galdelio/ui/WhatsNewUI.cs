/*
 * What's-new dialog that fades its canvas group in when opened. On close it fades out, then closes
 * and shows ads. Its text comes from the "Text/whats_new" resource. Both fades use anim_tick,
 * which waits, lerps alpha over a duration, sets the end value, re-enables input and runs an
 * optional completion callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using valretra;
using valtedor;
using galdelio.ads;

namespace galdelio.ui {
    [RequireComponent(typeof(Canvas))]
    public class WhatsNewUI : UIFormBase {
        [SerializeField]
        CanvasGroup m_canvasGroup;

        [SerializeField]
        Text m_text;

        protected override void Start() {
            base.Start();
            m_text.text = Resources.Load<TextAsset>("Text/whats_new").text;
        }

        public override void open(MainMenu menu, UIFormBase callerForm, bool destroyCallerForm) {
            // Fades from 0 to 1 over 0.15 s after a 0.3 s wait. Input is enabled when the fade
            // ends.
            StartCoroutine(anim_tick(0, 1, 0.3f, 0.15f));
        }

        public void on_click_close() {
            // Clicks during a fade are ignored, and input is turned off so the close sequence runs
            // only once.
            if(is_event_system_enable()) {
                set_event_system_enable(false);
                StartCoroutine(
                    anim_tick(1, 0, 0.25f, 0.15f,
                    ()=>{
                        close();
                        Ads.instance.show();
                    })
                );
            }
        }

        IEnumerator anim_tick(float start, float end, float wait, float duration, System.Action onComplete = null) {
            m_canvasGroup.alpha = start;
            yield return new WaitForSeconds(wait);
            float elapsed = 0f;
            while(elapsed < duration) {
                // For example, with a 0.15 s duration and 0.05 s frames, t steps through 0, 0.33
                // and 0.67, then alpha snaps to end.
                float t = elapsed / duration;
                m_canvasGroup.alpha = ValteDorUtil.lerp(start, end, t);
                elapsed += Time.deltaTime;
                yield return null;
            }
            m_canvasGroup.alpha = end;
            // Input is re-enabled even after the closing fade, just before onComplete closes the
            // form.
            set_event_system_enable(true);
            if(onComplete != null) {
                onComplete();
            }
        }

        public override void open_menu() {
        }
    }
}

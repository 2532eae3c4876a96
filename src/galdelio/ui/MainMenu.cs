/*
 * Overlay menu placed above the form that invoked it. open_menu records the caller, disables the
 * entry leading to that caller's own form and suspends the caller, then fades the canvas group in.
 * Closing fades out, closes the menu, resumes the caller and unloads unused assets. open_form
 * gives the chosen form this menu, the caller and the destroy flag, then registers it as
 * MainMenuManager's current form. Input is off from the start of each fade until menu_anim_tick
 * finishes.
 */
using UnityEngine;
using System.Collections;
using valretra;
using valtedor;

namespace galdelio.ui {
    public class MainMenu : UIFormBase {
        /// <summary>
        /// The first value is the pause in seconds before a fade starts, and the second is the fade
        /// length. A fade takes about 0.15 s in all.
        /// </summary>
        readonly float MENU_TRANSITION_DELAY    = 0.1f;
        readonly float MENU_TRANSITION_DURATION = 0.05f;

        [SerializeField]
        CanvasGroup m_canvasGroup;

        UIFormBase m_callerForm;

        bool m_destroyCaller;

        public void set_caller_form(UIFormBase callerForm, bool destroyCaller) {
            // Draws one sorting step above the caller, for example caller order 5 → menu order 6.
            // callerForm is dereferenced here and by get_key, so it must be non-null.
            canvas.sortingOrder = callerForm.canvas.sortingOrder + 1;
            m_callerForm = callerForm;
            m_destroyCaller = destroyCaller;
            string key = callerForm.get_key();
            // Only the first entry whose key matches the caller's key is disabled, so the menu
            // can't reopen the form that is already showing.
            foreach(var button in GetComponentsInChildren<MainMenuButton>()) {
                if(button.get_key() == key) {
                    button.disable_button();
                    break;
                }
            }
            if(m_callerForm != null) {
                m_callerForm.suspend(true);
            }
        }

        public void open_form(UIFormBase form) {
            if(form != null) {
                set_event_system_enable(false);
                // The opened form receives this menu and the original caller. It can then animate
                // both away, as RoomUI does, or leave them in place.
                form.open(this, m_callerForm, m_destroyCaller);
                // 開いた画面のオープン処理から"open_menu"が呼ばれている可能性があるので
                // それを試みてから、フォームをCurrentにする
                FindObjectOfType<MainMenuManager>().set_current_form(form);
                form.suspend(false);
            }
        }

        public void on_close_click() {
            // Repeat clicks are ignored while a fade is running.
            if(is_event_system_enable()) {
                set_event_system_enable(false);
                StartCoroutine(close_menu_anim());
            }
        }

        IEnumerator close_menu_anim() {
            // Alpha fades from 1 to 0 before close runs, so the caller is resumed only after the
            // fade.
            yield return menu_anim_tick(1f, 0);
            close();
            if(m_callerForm != null) {
                m_callerForm.suspend(false);
            }
            Resources.UnloadUnusedAssets();
        }

        IEnumerator menu_anim_tick(float start, float end) {
            m_canvasGroup.alpha = start;
            yield return new WaitForSeconds(MENU_TRANSITION_DELAY);
            float elapsed = 0f;
            // t = elapsed/duration. With 0.05 s and roughly 60 fps frames, t runs about 0, 0.33
            // and 0.67, then the loop exits and alpha is set exactly to end.
            while(elapsed < MENU_TRANSITION_DURATION) {
                var t = elapsed / MENU_TRANSITION_DURATION;
                m_canvasGroup.alpha = ValteDorUtil.lerp(start, end, t);
                elapsed += Time.deltaTime;
                yield return null;
            }
            m_canvasGroup.alpha = end;
            // Input comes back on only when a fade finishes, including the closing fade just
            // before close runs.
            set_event_system_enable(true);
        }

        public override void close() {
            // Re-enables the manager's menu button so the menu can be opened again.
            FindObjectOfType<MainMenuManager>().set_menu_button_enable(true);
            base.close();
        }

        public void open_menu(UIFormBase callerForm, bool destroyCaller) {
            set_caller_form(callerForm, destroyCaller);
            set_event_system_enable(false);
            StartCoroutine(open_menu_anim());
        }

        IEnumerator open_menu_anim() {
            yield return menu_anim_tick(0f, 1f);
        }

        /// <summary>
        /// Empty: this menu is opened through open_menu(callerForm, destroyCaller) instead.
        /// </summary>
        public override void open(MainMenu menu, UIFormBase callerForm, bool destroyCallerForm) {
        }

        public override void open_menu() {
        }
    }
}

/*
 * Tutorial form with two entry paths. The three-argument open uses the close button as the exit
 * and starts the slide-in. The coroutine open, started by the title screen while the screen is
 * faded out, uses the start button, waits briefly, fades in and enables input. The pager calls
 * on_page_changed, which shows the exit button only on the last page and next/prev only where such
 * pages exist. Paging plays a sound, and a tap on the final page invokes the exit button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using valretra;
using lanralin;
using galdelio.data;
using galdelio.entry;
using galdelio.sound;
using galdelio.ads;

namespace galdelio.ui {
    [RequireComponent(typeof(Canvas))]
    public class TutorialUI : UIFormBase {
        /// <summary>
        /// Stored in play data when the tutorial is finished. Raising it makes TitleUI show the
        /// tutorial again before the next start.
        /// </summary>
        public static readonly int TUTORIAL_VERSION = 1;

        [SerializeField]
        Button m_closeButton;

        [SerializeField]
        Button m_startButton;

        [SerializeField]
        AudioClip m_pagingSE;

        [SerializeField]
        TutorialPager m_pager;

        [SerializeField]
        Button m_prevButton;

        [SerializeField]
        Button m_nextButton;

        /// <summary>
        /// Set by one of the open methods to the close or start button. That must happen before
        /// on_page_changed or on_click_final_page uses it.
        /// </summary>
        Button m_exitButton;

        public override void open(MainMenu menu, UIFormBase callerForm, bool destroyCallerForm) {
            m_exitButton = m_closeButton;
            set_event_system_enable(false);
            StartCoroutine(open_form_sub(menu, callerForm, destroyCallerForm));
        }

        public IEnumerator open(float fadeDuration) {
            m_exitButton = m_startButton;
            // A short pause before fading in from the title screen's fade-out.
            yield return new WaitForSeconds(0.2f);
            yield return ScreenFader.instance.wait_fade_in(fadeDuration);
            set_event_system_enable(true);
        }

        /// <summary>
        /// チュートリアル画像ページが変更される時にコールされるデリゲート
        /// </summary>
        public void on_page_changed(Pager<TutorialPage> pager) {
            m_exitButton.gameObject.SetActive(!pager.has_next_page());
            m_nextButton.gameObject.SetActive( pager.has_next_page());
            m_prevButton.gameObject.SetActive( pager.has_prev_page());
        }

        public void on_page_changing(Pager<TutorialPage> pager) {
            SoundManager.instance.play_ui_se(m_pagingSE);
        }

        public void on_start_click() {
            if(is_event_system_enable()) {
                // チュートリアルを読んだことを記録
                GameDataManager.instance.playData.tutorialVersion = TUTORIAL_VERSION;
                // Saved at once, so later starts skip the tutorial.
                GameDataManager.instance.save();

                set_event_system_enable(false);
                FindObjectOfType<EntrySceneMain>().start_game();
            }
        }

        public override void open_menu() {
            if(is_event_system_enable()) {
                FindObjectOfType<MainMenuManager>().show_main_menu(this);
            }
        }

        public void on_click_final_page() {
            // Runs the exit button's listeners, exactly as a click on it would.
            m_exitButton.onClick.Invoke();
        }
    }
}

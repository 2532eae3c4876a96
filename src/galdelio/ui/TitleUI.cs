/*
 * Title screen controller. When shown, it compares the current app version with the one stored for
 * the what's-new dialog. If they differ, it records the new version, saves and shows the dialog;
 * otherwise it shows ads. Start launches the game directly, or, if the stored tutorial version is
 * below TutorialUI.TUTORIAL_VERSION, fades out and opens the tutorial. Settings opens with no
 * menu, and a debug toggle shows or hides the debug buttons together with ads.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using valretra;
using lanralin;
using galdelio.entry;
using galdelio.ads;
using galdelio.data;
using UnityEngine.SceneManagement;

namespace galdelio.ui {
    public class TitleUI : UIFormBase {
        [SerializeField]
        EntrySceneMain m_sceneMain;

        [SerializeField]
        GameObject m_settingsUI;

        [SerializeField]
        GameObject m_tutorialUI;

        [SerializeField]
        GameObject m_whatsNewUI;

        [SerializeField]
        GameObject m_debugButtonsRoot;

        /// <summary>
        /// Buttons under m_debugButtonsRoot, excluding those whose name starts with "_"; the toggle
        /// leaves the excluded ones alone.
        /// </summary>
        List<Button> m_debugButtons;

        /// <summary>
        /// Starts true, so the first toggle hides the debug buttons and the ads.
        /// </summary>
        bool m_debugButtonVisible = true;

        protected override void Awake() {
            base.Awake();
        }

        protected override void Start() {
            base.Start();
            m_debugButtons = new List<Button>();
            var buttons = m_debugButtonsRoot.GetComponentsInChildren<Button>();
            foreach(var button in buttons) {
                if(!button.name.StartsWith("_")) {
                    m_debugButtons.Add(button);
                }
            }
        }

        public void on_title_show() {
            // 最終起動バージョンと現在のバージョンが異なれば、初回起動状態にする
            if(GameDataManager.instance.playData.whatsNewVersion != Application.version) {
                // The version is stored and saved before the dialog is shown, so the dialog
                // appears once per version even if the app quits while it is open.
                GameDataManager.instance.playData.whatsNewVersion = Application.version;
                GameDataManager.instance.save();
                show_whats_new();
            }
            else {
                Ads.instance.show();
            }
        }

        public void show_whats_new() {
            Ads.instance.hide();
            var whatsnewui = UIFormBase.instantiate_form(m_whatsNewUI).GetComponent<WhatsNewUI>();
            // Opened with no menu and no caller; WhatsNewUI only fades in, and its close handler
            // shows ads again.
            whatsnewui.open(null, null, false);
        }
        
        public void on_start_click() {
            if(is_event_system_enable()) {
                // Input is disabled here and never re-enabled by this class, which blocks a second
                // start.
                set_event_system_enable(false);
                Ads.instance.hide();
                // For example, stored 0 with TUTORIAL_VERSION 1 → the tutorial runs; stored 1 →
                // the game starts at once.
                if(GameDataManager.instance.playData.tutorialVersion >= TutorialUI.TUTORIAL_VERSION) {
                    m_sceneMain.start_game();
                }
                else {
                    StartCoroutine(start_tutorial());
                }
            }
        }

        IEnumerator start_tutorial() {
            var fadeDuration = 0.4f;
            // The tutorial is created while the screen is faded out, and its open then fades back
            // in over the same 0.4 s.
            yield return ScreenFader.instance.wait_fade_out(fadeDuration);
            var tutorialUI = UIFormBase.instantiate_form(m_tutorialUI).GetComponent<TutorialUI>();
            StartCoroutine(tutorialUI.open(fadeDuration));
        }

        public void on_settings_click() {
            Ads.instance.hide();
            open_form(m_settingsUI);
        }

        void open_form(GameObject prefab) {
            if(is_event_system_enable()) {
                set_event_system_enable(false);
                var form = UIFormBase.instantiate_form(prefab).GetComponent<UIFormBase>();
                // Opened with no menu, this form as caller and destroy false, so SettingsUI shows
                // its own close button.
                form.open(null, this, false);
            }
        }

        /// <summary>
        /// Both overrides are empty: on this screen, opening through the menu and opening a menu do
        /// nothing.
        /// </summary>
        public override void open(MainMenu menu, UIFormBase callerForm, bool destroyCallerForm) {
        }

        public override void open_menu() {
        }

        public void start_cat_viewer() {
            Ads.instance.hide();
            // Loads the named scene, replacing the current one.
            SceneManager.LoadScene("CatViewer");
        }

        public void start_anim_check() {
            Ads.instance.hide();
            SceneManager.LoadScene("AnimCheck");
        }

        public void toggle_debug_buttons() {
            m_debugButtonVisible = !m_debugButtonVisible;
            if(m_debugButtons != null) {
                foreach(var button in m_debugButtons) {
                    button.gameObject.SetActive(m_debugButtonVisible);
                }
            }
            // Ads follow the visibility of the debug buttons.
            if(m_debugButtonVisible) {
                Ads.instance.show();
            }
            else {
                Ads.instance.hide();
            }
        }
    }
}

/*
 * Settings form. Opened without a menu, it shows a close button that slides the form out, closes
 * it and shows ads again. Opened from the menu, it shows the menu button instead. close saves game
 * data before the base close runs, so settings such as VolumeSettings' values are written on
 * leaving.
 */
using UnityEngine;
using UnityEngine.UI;
using valretra;
using galdelio.data;
using galdelio.ads;

namespace galdelio.ui {
    [RequireComponent(typeof(Canvas))]
    public class SettingsUI : UIFormBase {
        [SerializeField]
        Button m_closeButton;

        [SerializeField]
        Button m_menuButton;

        public override void open(MainMenu menu, UIFormBase callerForm, bool destroyCallerForm) {
            // menu is null when the form is opened from the title screen's settings button.
            if(menu == null) {
                m_closeButton.gameObject.SetActive(true);
                m_closeButton.onClick.AddListener(close_this_form);
            }
            else {
                m_menuButton.gameObject.SetActive(true);
            }
            StartCoroutine(open_form_sub(menu, callerForm, destroyCallerForm));
        }

        public override void close() {
            GameDataManager.instance.save();
            base.close();
        }

        void close_this_form() {
            set_event_system_enable(false);
            StartCoroutine(
                close_form_sub(
                    (x)=>{
                        anchoredPositionX = x;
                    },
                    ()=>{
                        close();
                        Ads.instance.show();
                    }
                )
            );
        }

        public override void open_menu() {
            FindObjectOfType<MainMenuManager>().show_main_menu(this);
        }
    }
}

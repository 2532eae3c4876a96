/*
 * History screen showing text loaded from a resource. Opened with no menu, it shows a return
 * button that slides the form out, closes it and shows ads again. Opened from the main menu, it
 * shows the menu button instead, and open_menu reopens the main menu only while input is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using valretra;
using galdelio.ads;

namespace galdelio.ui {
    [RequireComponent(typeof(Canvas))]
    public class HistoryUI : UIFormBase {
        [SerializeField]
        Button m_returnButton;

        [SerializeField]
        Button m_menuButton;

        [SerializeField]
        Text m_historyText;

        protected override void Start() {
            base.Start();
            // Loads the TextAsset at the Resources path "Text/history" once, when the form starts.
            m_historyText.text = Resources.Load<TextAsset>("Text/history").text;
        }

        public override void open(MainMenu menu, UIFormBase callerForm, bool destroyCallerForm) {
            set_event_system_enable(false);
            // A null menu means the form was opened directly, as TitleUI.open_form does, rather
            // than from MainMenu.open_form.
            if(menu == null) {
                m_returnButton.gameObject.SetActive(true);
                m_returnButton.onClick.AddListener(close_this_form);
            }
            else {
                m_menuButton.gameObject.SetActive(true);
            }
            StartCoroutine(open_form_sub(menu, callerForm, destroyCallerForm));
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
            // Menu requests are ignored while input is disabled, for example during an open or
            // close transition.
            if(is_event_system_enable()) {
                FindObjectOfType<MainMenuManager>().show_main_menu(this);
            }
        }
    }
}

/*
 * Tracks the current form and whether the menu button may be used. A menu-button click asks the
 * current form to open its menu and then blocks the button. When allowed, show_main_menu
 * instantiates the menu prefab under the root canvas and opens it for the caller. MainMenu.close
 * re-enables the button.
 */
using UnityEngine;
using lanralin;

namespace galdelio.ui {
    public class MainMenuManager : FkUIBase {

        [SerializeField]
        Canvas m_rootCanvas;

        [SerializeField]
        GameObject m_mainMenu;

        [SerializeField]
        UIFormBase m_currentUIForm;

        /// <summary>
        /// Defaults to false. Clicks and show_main_menu are ignored until it is set true.
        /// </summary>
        bool m_menuButtonEnable;

        public void on_menu_button_click() {
            if(m_menuButtonEnable) {
                m_currentUIForm.open_menu();
                // Blocks further clicks until the button is enabled again, which MainMenu.close
                // does.
                set_menu_button_enable(false);
            }
        }

        public void set_menu_button_enable(bool enable) {
            m_menuButtonEnable = enable;
        }

        public void set_current_form(UIFormBase form) {
            m_currentUIForm = form;
        }

        public void show_main_menu(UIFormBase callerForm, bool destroyCaller=true) {
            if(m_menuButtonEnable) {
                m_menuButtonEnable  = false;
                var mainmenu = Instantiate(m_mainMenu);
                if(!mainmenu.activeSelf) {
                    // Activates the copy in case the prefab was saved inactive.
                    mainmenu.SetActive(true);
                }
                // Passing false keeps the prefab's local layout instead of preserving its world
                // position.
                mainmenu.transform.SetParent(m_rootCanvas.transform, false);
                mainmenu.GetComponent<MainMenu>().open_menu(callerForm, destroyCaller);
            }
        }
    }
}

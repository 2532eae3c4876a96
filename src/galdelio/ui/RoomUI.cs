/*
 * Form for the room screen. Its menu is opened with destroyCaller false, and suspending the form
 * suspends the GameSceneMain. Being "opened" from the menu slides the menu and the caller form out
 * together, then closes both, which reveals the room again.
 */
using UnityEngine;
using UnityEngine.UI;
using valretra;
using galdelio.data;
using galdelio.entry;
using galdelio.game;
using galdelio.sound;
using galdelio.ads;

namespace galdelio.ui {
    public class RoomUI : UIFormBase {
        public override void open_menu() {
            FindObjectOfType<MainMenuManager>().show_main_menu(this, destroyCaller:false);
        }

        public override void open(MainMenu menu, UIFormBase callerForm, bool destroyCallerForm) {
            set_event_system_enable(false);
            StartCoroutine(
                close_form_sub(
                    (x)=>{
                        // Both panels get the same x at every step, so they slide out as one.
                        menu.anchoredPositionX       = x;
                        callerForm.anchoredPositionX = x;
                    },
                    ()=>{
                        // The menu button is re-enabled before the menu and caller are closed;
                        // MainMenu.close sets it again.
                        FindObjectOfType<MainMenuManager>().set_menu_button_enable(true);
                        menu.close();
                        callerForm.close();
                    }
                )
            );
        }

        public override void suspend(bool suspended) {
            FindObjectOfType<GameSceneMain>().suspend(suspended);
            
        }
    }
}

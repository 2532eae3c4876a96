/*
 * Main-menu entry that opens a form when clicked. The form comes from instantiating the assigned
 * prefab or, failing that, from finding a scene object by name. Its key, taken from its GameObject
 * name with the pattern Button(.+), lets MainMenu disable the entry matching the form that opened
 * the menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using valretra;

namespace galdelio.ui {
    public class MainMenuButton : UIBehaviour {
        [SerializeField]
        string m_formName;

        [SerializeField]
        GameObject m_formPrefab;

        protected override void Awake() {
            base.Awake();
            Button button = GetComponent<Button>();
            button.onClick.AddListener(on_click);
        }

        public string get_key() {
            return FkUtil.get_match_single_group("Button(.+)", name);
        }

        public void disable_button() {
            GetComponent<Button>().interactable = false;
        }

        UIFormBase get_form() {
            UIFormBase form = null;
            // A prefab takes priority over the name. With neither set the result is null, and
            // MainMenu.open_form then does nothing.
            if(m_formPrefab != null) {
                form = UIFormBase.instantiate_form(m_formPrefab).GetComponent<UIFormBase>();
            }
            else if(m_formName != string.Empty) {
                form = GameObject.Find(m_formName).GetComponent<UIFormBase>();
            }
            return form;
        }

        public void on_click() {
            var menu = GetComponentInParent<MainMenu>();
            // Clicks made while the menu is fading are ignored.
            if(menu.is_event_system_enable()) {
                menu.open_form(get_form());
            }
        }
    }
}

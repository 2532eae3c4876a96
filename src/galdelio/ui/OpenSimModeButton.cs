/*
 * Button that hides ads and activates the assigned simulation panel; the sim panels' close
 * handlers show ads again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using galdelio.data;
using galdelio.ads;

namespace galdelio.ui {
    public class OpenSimModeButton : UIBehaviour {
        [SerializeField]
        GameObject m_simModeUI;

        protected override void Awake() {
            base.Awake();
            GetComponent<Button>().onClick.AddListener(on_click);
        }

        void on_click() {
            Ads.instance.hide();
            m_simModeUI.SetActive(true);
        }
    }
}

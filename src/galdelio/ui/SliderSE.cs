/*
 * Plays the assigned UI sound effect when a pointer press on this object is released: once per
 * drag, not once per value change.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using galdelio.sound;

namespace galdelio.ui {
    public class SliderSE : UIBehaviour, IPointerUpHandler {
        [SerializeField]
        AudioClip m_audioClip;

        public void OnPointerUp(PointerEventData eventData) {
            SoundManager.instance.play_ui_se(m_audioClip);
        }
    }
}

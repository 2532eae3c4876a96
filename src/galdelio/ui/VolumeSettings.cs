/*
 * Binds a volume slider and a mute toggle to the audio volume entry named by m_key in the saved
 * preferences. Awake copies the stored values into the controls and then subscribes. Each change
 * assigns the new value to the fetched entry and asks SoundManager to apply the settings.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using valretra;
using galdelio.ads;
using galdelio.data;
using galdelio.sound;

namespace galdelio.ui {
    /// <summary>
    /// ボリューム管理用
    /// </summary>
    public class VolumeSettings : UIBehaviour {
        [SerializeField]
        string m_key;

        [SerializeField]
        Slider m_volumeSlider;

        [SerializeField]
        Toggle m_checkButton;

        protected override void Awake() {
            base.Awake();

            var volume = GameDataManager.instance.preferences.get_audio_volume(m_key);
            // Set before the listeners are added, so loading the stored values doesn't trigger a
            // write or an apply.
            m_volumeSlider.value = volume.volume;
            m_checkButton.isOn   = volume.mute;

            m_volumeSlider.onValueChanged.AddListener(on_slider_changed);
            m_checkButton.onValueChanged.AddListener(on_toggle_changed);
        }

        void on_slider_changed(float value) {
            var volume = GameDataManager.instance.preferences.get_audio_volume(m_key);
            // Only a real change is written, so assigning the same value doesn't reapply settings.
            if(volume.volume != value) {
                volume.volume = value;
                SoundManager.instance.apply_settings();
            }

        }

        void on_toggle_changed(bool isOn) {
            var volume = GameDataManager.instance.preferences.get_audio_volume(m_key);
            // The toggle being on means the sound is muted.
            if(isOn != volume.mute) {
                volume.mute = isOn;
                SoundManager.instance.apply_settings();
            }
        }
    }
}

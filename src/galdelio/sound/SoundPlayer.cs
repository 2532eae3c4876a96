/*
 * Wraps one AudioSource so its volume is a user volume times a separate fade factor, which lets
 * fades run without losing the volume setting. fade_out runs a coroutine that lerps the fade
 * factor to 0 over the given time and can stop playback when it ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace galdelio.sound
{
	/**
	 * @brief サウンドプレイヤー
	 */
	public class SoundPlayer : MonoBehaviour
	{
		[SerializeField] private AudioSource m_audioSource;
		private float m_volume = 1.0f;
		private float m_fade = 1.0f;

		public float volume {
			get{ return m_volume; }
			set {
				m_volume = value;
				// Both setters write volume times fade; volume 0.8 with fade 0.5 gives 0.4.
				m_audioSource.volume = m_volume * m_fade;
			}
		}

		public bool mute{
			get{ return m_audioSource.mute; }
			set{ m_audioSource.mute = value; }
		}

		public float fadeVolume {
			get{ return m_fade; }
			set {
				m_fade = value;
				m_audioSource.volume = m_volume * m_fade;
			}
		}

		/**
		 * @brief 再生
		 */
		public void play(AudioClip audioClip, float delay = 0.0f) {
			m_audioSource.clip = audioClip;
			m_audioSource.PlayDelayed(delay);
		}

		/**
		 * @brief フェードアウト
		 */
		public void fade_out(float duration, bool stopOnFadeComplete)
		{
			float start = m_fade;
			float target = 0.0f;
			System.Action onFadeComplete = () => {
				if(stopOnFadeComplete) stop();
			};
			// The fade starts from the current factor, so a source that is already partly faded
			// continues from there.
			StartCoroutine(fade_sub(start, target, duration, onFadeComplete));
		}
		
		private IEnumerator fade_sub(float start, float target, float duration, System.Action onFadeComplete)
		{
			float t = 0.0f;
			// Runs once per frame; t usually passes duration between frames, so the exact target
			// is assigned after the loop.
			while(t <= duration)
			{
				fadeVolume = valtedor.ValteDorUtil.lerp(start, target, t / duration);
				t += Time.deltaTime;
				yield return null;
			}
			
			fadeVolume = target;
			
			// The fade factor stays at 0 after a fade-out, so later playback is silent until
			// fadeVolume is raised.
			if(onFadeComplete != null) onFadeComplete();
		}

		/**
		 * @brief 停止
		 */
		public void stop() {
			m_audioSource.Stop();
		}
	}
}

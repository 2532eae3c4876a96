/*
 * Central sound access. init_instance creates one SoundManager from the Prefabs/Singleton
 * SoundManager resource and keeps it across scene loads. BGM goes through a SoundPlayer and sound
 * effects through one shared AudioSource. apply_settings combines the master and per-channel
 * preferences for each player. play_se by name loads clips from Audio/SE in Resources on first use
 * and caches them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace galdelio.sound
{
	/**
	 * @brief サウンド再生の管理
	 */
	public class SoundManager : MonoBehaviour
	{
		[SerializeField] private SoundPlayer m_bgmPlayer;
		[SerializeField] private AudioSource m_sePlayer;
		/// <summary>
		/// Clip cache filled on demand by play_se(string); clips that fail to load are not stored,
		/// so each later call tries again.
		/// </summary>
		private Dictionary<string, AudioClip> m_seDict = new Dictionary<string, AudioClip>(10);

		private static SoundManager m_instance;
		public static SoundManager instance { get{ return m_instance; } }

		/**
		 * @brief 初期化
		 */
		public static SoundManager init_instance()
		{
			if(m_instance == null)
			{
				m_instance = valretra.FkUnityUtil.instantiate_from_resources("Prefabs/Singleton", "SoundManager").GetComponent<SoundManager>();
				// Activates the instance in case the prefab was saved inactive.
				if(!m_instance.gameObject.activeSelf) m_instance.gameObject.SetActive(true);
				GameObject.DontDestroyOnLoad(m_instance.gameObject);
			}
			
			return m_instance;
		}

		public SoundPlayer bgmPlayer{ get{ return m_bgmPlayer; } }

		/**
		 * @brief 設定の適用
		 */
		public void apply_settings()
		{
			// GameDataManager must already exist here; SceneMainCommon touches it before calling
			// this.
			galdelio.data.Preferences prefs = valretra.FkSingletonMonoBehaviour<galdelio.data.GameDataManager>.instance.preferences;
			
			galdelio.data.Preferences.AudioVolume master = prefs.get_audio_volume("master");
			galdelio.data.Preferences.AudioVolume bgm = prefs.get_audio_volume("bgm");
			galdelio.data.Preferences.AudioVolume se = prefs.get_audio_volume("se");

			// Master scales each channel; master 0.5 and bgm 0.8 give 0.4, and muting master mutes
			// both players.
			m_bgmPlayer.volume = master.volume * bgm.volume;
			m_bgmPlayer.mute = master.mute || bgm.mute;
			m_sePlayer.volume = master.volume * se.volume;
			m_sePlayer.mute = master.mute || se.mute;
		}
	
		/**
		 * @brief UI用SE再生
		 */
		public void play_ui_se(AudioClip clip)
		{
			// Both clip overloads play on the same SE source, and PlayOneShot lets clips overlap
			// instead of cutting each other off.
			if(clip != null) m_sePlayer.PlayOneShot(clip);
		}

		/**
		 * @brief SE再生
		 */
		public void play_se(AudioClip clip)
		{
			if(clip != null) m_sePlayer.PlayOneShot(clip);
		}

		/**
		 * @brief SE再生
		 * @description 再生したいクリップ名だけで再生する場合はこっち
		 */
		public void play_se(string name)
		{
			// クリップ名はnull or 空文字の場合は何もしない
			if(name == null || name == string.Empty) return;
			
			AudioClip clip = null;
			if(m_seDict.ContainsKey(name)) {
				clip = m_seDict[name];
			} else {
				clip = Resources.Load<AudioClip>("Audio/SE/" + name);
				if(clip != null) m_seDict.Add(name, clip);
			}
			
			play_se(clip);
		}
	}
}

/*
 * Shared scene setup that creates the data, sound, ad and screen singletons in Awake, before scene
 * code uses them. It also tracks application focus and pause in static flags shared by all
 * instances.
 */
using UnityEngine;
using galdelio.data;
using galdelio.sound;

namespace galdelio.common
{
	// GameSceneMain, TitleSceneMain に共通するロジック
	public class SceneMainCommon : MonoBehaviour 
	{
		private static bool m_focused = false;
		private static bool m_paused = false;
		
		public static bool is_application_in_background(){
			// Background means unfocused and paused together; losing focus alone does not count.
			return !m_focused && m_paused;
		}

		public void Awake()
		{
			// singletonインスタンスの初期化
			valretra.FkSingleton<AppConfig>.touch_instance();
			valretra.FkSingleton<CatDefList>.touch_instance();
			valretra.FkSingleton<BookDefList>.touch_instance();
			valretra.FkSingletonMonoBehaviour<GameDataManager>.touch_instance();
			valretra.FkSingleton<CatPauseInfoList>.touch_instance();

			//サウンド管理クラス初期化
			SoundManager.init_instance();
			// apply_settings reads GameDataManager preferences, so GameDataManager has to be
			// touched before this, as it is above.
			SoundManager.instance.apply_settings();

			galdelio.ads.Ads.touch_instance();
			lanralin.ScreenFader.touch_instance();
			lanralin.ScreenShoter.touch_instance();
		}

		public void OnApplicationFocus(bool focus)
		{
			m_focused = focus;
		}
		
		public void OnApplicationPause(bool pause)
		{
			m_paused = pause;
		}
	}
}

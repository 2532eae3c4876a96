/*
 * Drives the title scene. Input is disabled while the screen fades in; then input returns, title
 * music starts and the title UI appears. start_game disables input again, fades out the music and
 * screen, and loads the "Game" scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using valretra;
using lanralin;
using galdelio.sound;
using galdelio.ui;

namespace galdelio.entry {
/** シーンエントリー */
public class EntrySceneMain : MonoBehaviour {
	[SerializeField] AudioClip m_bgm;
	[SerializeField] float m_startDelay = 0.3f;
	[SerializeField] float m_fadeDuration = 0.4f;

	[SerializeField] TitleUI m_titleUI;

	void Start() {
		EventSystem eventSystem = FindObjectOfType<EventSystem>();
		// Input stays off so taps during the fade-in are ignored.
		eventSystem.enabled = false;
		
		StartCoroutine(entry_main());
	}

	IEnumerator entry_main() {
		Resources.UnloadUnusedAssets();
		SoundManager.instance.bgmPlayer.stop();
		ScreenFader.instance.reset_fade(1.0f);
		yield return ScreenFader.instance.wait_fade_in(m_fadeDuration);

		EventSystem eventSystem = FindObjectOfType<EventSystem>();
		eventSystem.enabled = true;
		
		// Set before play so the title track plays at full fade volume.
		SoundManager.instance.bgmPlayer.fadeVolume = 1.0f;
		SoundManager.instance.bgmPlayer.play(m_bgm, 0.0f);

		m_titleUI.on_title_show();
    }

	/** ゲームスタート */
	public void start_game() {
		StartCoroutine(start_game_sub());
	}

	IEnumerator start_game_sub() {
		// フェードアウトのみ
		SoundManager.instance.bgmPlayer.fade_out(0.5f, true);
		
		EventSystem eventSystem = FindObjectOfType<EventSystem>();
		// Disabling input here blocks a second start press while the delay and fade run.
		eventSystem.enabled = false;
		
		yield return new WaitForSeconds(m_startDelay);
		yield return ScreenFader.instance.wait_fade_out(m_fadeDuration);
		// Reached only after the fade-out finishes, so the scene switch happens on a covered
		// screen.
		SceneManager.LoadScene("Game");
	}
}
}

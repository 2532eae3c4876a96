/*
 * Shows the logo for m_duration seconds, then loads the "Entry" scene. Non-tablet devices are
 * forced to portrait. Once the device is portrait, or the object is destroyed, orientation goes
 * back to auto-rotation.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using valretra;

namespace galdelio.splash {
/** シーンエントリー */
public class SplashSceneMain : MonoBehaviour {
	[SerializeField] RectTransform m_logo;
	[SerializeField] float m_duration = 1.0f;
	
	private bool m_isPortrait;
	private bool m_needsRotationModeReset;

	void Awake() {
		// Caps rendering at 60 frames per second.
		Application.targetFrameRate = 60;
	}
	
	/** 破棄時処理 */
	public void OnDestroy() {
		// 終了時にオート状態に戻す
		if(m_needsRotationModeReset) {
			// Restores auto-rotation even if the scene ends before Update could.
			Screen.orientation = ScreenOrientation.AutoRotation;
			m_needsRotationModeReset = false;
		}
	}

	void Start() {
		// タブレット以外は縦向きに固定する
		m_needsRotationModeReset = FkUnityUtil.force_portrait_if_device_is_not_tablet(this);
		
		// 位置調整
		adjust_logo_position();

		// メインルーチンスタート
		StartCoroutine(splash_main());
	}
	
	void Update() {
		// The flag is true only when Start forced portrait, so this runs at most once, on the
		// first portrait frame.
		if(m_needsRotationModeReset && FkUnityUtil.is_portrait()) {
			Screen.orientation = ScreenOrientation.AutoRotation;
			m_needsRotationModeReset = false;
		}
	}

	/** ロゴの位置を調整する */
	void adjust_logo_position() {
		// Measured once at Start; the logo does not move on later rotations.
		m_isPortrait = FkUnityUtil.is_portrait();
		
		if(m_isPortrait) {
			m_logo.anchoredPosition = new Vector2(0, 0);
		} else {
			// Landscape gets a fixed offset of -8, -64.
			m_logo.anchoredPosition = new Vector2(-8, -64);
		}
	}
    
    IEnumerator splash_main() {
		yield return new WaitForSeconds(m_duration);
		SceneManager.LoadScene("Entry");
    }
}
}

/*
 * Plays its clip as a UI sound each time the Button on the same object is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using galdelio.sound;

namespace galdelio.ui
{
	/// ボタン エフェクト音
	public class ButtonSE : UIBehaviour
	{
		/// SE
		[SerializeField]
		AudioClip m_audioClip = null;

		protected override void Awake()
		{
			// Requires a Button component on the same object.
			gameObject.GetComponent<Button>().onClick.AddListener( play_se);
		}

		/// SE再生
		void play_se()
		{
			SoundManager.instance.play_ui_se(m_audioClip);
		}
	}
}

/*
 * Plays its clip through SoundManager.play_se on any pointer click this object receives from the
 * event system, without needing a Button.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using galdelio.sound;

namespace galdelio.ui
{
	/// クリック エフェクト音
	public class ClickSE : UIBehaviour, IPointerClickHandler
	{
		/// SE
		[SerializeField]
		AudioClip m_audioClip;

		public void OnPointerClick( PointerEventData eventData)
		{
			SoundManager.instance.play_se( m_audioClip);
		}
	}
}

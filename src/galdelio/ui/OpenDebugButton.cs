/*
 * Button handler that hides ads and activates the debug panel, the counterpart of
 * DebugUI.on_close_click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using galdelio.ads;

namespace galdelio.ui
{
	/// デバッグ画面を開くボタン
	public class OpenDebugButton : UIBehaviour
	{
		/// デバッグ画面
		[SerializeField]
		GameObject m_debugUI;

		protected override void Awake()
		{
			base.Awake();
			GetComponent<Button>().onClick.AddListener(on_click);
		}

		void on_click()
		{
			Ads.instance.hide();
			m_debugUI.SetActive(true);
		}
	}
}

/*
 * Keeps one bottom-centered banner ad registered with the AMoAd plugin, registering in Awake and
 * unregistering in OnDestroy. show and hide only call the plugin when m_shown actually changes.
 * While the banner is visible, Update re-shows it whenever the screen orientation flips.
 */
using UnityEngine;

namespace galdelio.ads
{
	//広告周りの処理
	public class Ads : valretra.FkSingletonMonoBehaviour<Ads>
	{
		private string m_sid = "YOUR_AMOAD_SID";
		/// <summary>
		/// True from a show call until the matching hide; Update checks orientation only while this
		/// is set.
		/// </summary>
		private bool m_shown;
		private bool m_isPortrait;
		
		protected override bool isPersistentSingleton {
			get{ return true; }
		}

		public void Awake()
		{
			register();
		}

		public void OnDestroy()
		{
			unregister();
		}

		public void register()
		{
			//登録処理
			AMoAdUnityPlugin.Register(m_sid, AMoAdUnityPlugin.HorizontalAlign.Center, AMoAdUnityPlugin.VerticalAlign.Bottom, AMoAdUnityPlugin.AdjustMode.Fixed, AMoAdUnityPlugin.RotateTransition.None, AMoAdUnityPlugin.ClickTransition.None, null, 0, 0, AMoAdUnityPlugin.AndroidRotateTransition.Rotate, AMoAdUnityPlugin.AndroidClickTransition.None, 30000);
		}

		public void unregister()
		{
			//登録解除処理
			if(m_sid != null) AMoAdUnityPlugin.Unregister(m_sid);
		}

		public void show()
		{
			//表示処理
			if(m_sid != null && !m_shown)
			{
				AMoAdUnityPlugin.Show(m_sid);
				m_shown = true;
				// Orientation when the banner was shown; Update compares it with the current one
				// each frame.
				m_isPortrait = valretra.FkUnityUtil.is_portrait();
			}
		}

		public void hide()
		{
			//非表示処理
			if(m_sid != null && m_shown)
			{
				AMoAdUnityPlugin.Hide(m_sid);
				m_shown = false;
			}
		}

		public void Update()
		{
			if(m_shown && m_isPortrait != valretra.FkUnityUtil.is_portrait())
			{
				// The stored orientation is flipped first, then hide and show redo the banner, and
				// show stores the current orientation again.
				m_isPortrait = !m_isPortrait;
				hide();
				show();
			}
		}
	}
}

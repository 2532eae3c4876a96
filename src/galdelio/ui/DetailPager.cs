/*
 * Horizontal pager for detail pages whose adapter is supplied from outside through set_adapter,
 * and which plays the paging sound before each page turn.
 */
using UnityEngine;
using galdelio.ui;
using valretra;
using lanralin;
using galdelio.data;
using galdelio.sound;

namespace galdelio.ui
{
	/// 詳細ページャー
	public class DetailPager : HorizontalPager<DetailPage>
	{
		/// ページテンプレート
		[SerializeField]
		DetailPage m_pageView;
		protected override DetailPage pageTemplate {
			get { return m_pageView; }
		}

		/// ページめくりSE
		[SerializeField]
		AudioClip m_pagingSE;

		/// ページアダプタ
		DetailPagerAdapter m_adapter;
		protected override PagerAdapter<DetailPage> pagerAdapter {
			get { return m_adapter; }
		}

		public void set_adapter(DetailPagerAdapter adapter)
		{
			// Until this is called, pagerAdapter returns null.
			m_adapter = adapter;
		}

		protected override OnPagerAction onPageChanging {
			get { return on_page_changing; }
		}

		/// <summary>
		/// ページ遷移前に呼ばれるフック
		/// </summary>
		void on_page_changing(Pager<DetailPage> pager)
		{
			SoundManager.instance.play_ui_se(m_pagingSE);
		}
	}
}

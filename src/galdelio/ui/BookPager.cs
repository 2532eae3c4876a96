/*
 * Horizontal pager for the book that connects the base pager to a BookPagerAdapter, the page
 * template, and BookUI's hooks for before and after a page change.
 */
using UnityEngine;
using lanralin;

namespace galdelio.ui
{
	/// 図鑑用ページャー
	public class BookPager : HorizontalPager<BookPage>
	{
		/// 図鑑full画面
		[SerializeField]
		BookUI m_bookUI = null;

		/// ページテンプレート
		[SerializeField]
		BookPage m_pageView = null;

		protected override BookPage pageTemplate {
			get { return m_pageView; }
		}
		
		/// ページアダプタ
		BookPagerAdapter m_adapter;
		protected override PagerAdapter<BookPage> pagerAdapter {
			get { return m_adapter; }
		}

		protected override OnPagerAction onPageChanged {
			get { return m_bookUI.on_page_changed; }
		}

		protected override OnPagerAction onPageChanging {
			get { return m_bookUI.on_page_changing; }
		}


		//--------------------------------------------------
		// オーバーライド
		//--------------------------------------------------
		protected override void Awake()
		{
			// Created before base.Awake, so pagerAdapter is already set when the base class runs
			// its Awake.
			m_adapter = new BookPagerAdapter();

			base.Awake();
		}

		/// <summary>
		/// 全ページ数
		/// </summary>
		public int totalPages {
			// Follows the number of book entries at the moment of the call.
			get { return m_adapter.num_of_pages(); }
		}

		/// <summary>
		/// 現在のページ番号（１から）
		/// </summary>
		public int currentPage {
			// currentPageId counts from 0, so page id 0 is shown as 1.
			get { return currentPageId + 1; }
		}
	}
}

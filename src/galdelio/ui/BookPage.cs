/*
 * One page of the book that holds the BookItem cells found among its children and passes each
 * bound entry to the cell at the given index.
 */
using UnityEngine;
using UnityEngine.UI;
using valretra;
using lanralin;
using galdelio.data;

namespace galdelio.ui
{
	/// 図鑑ページ
	public class BookPage : PageView
	{
        /// 図鑑アイテム
        BookItem[] m_items;

		/// <summary>
		/// ページ当たりの図鑑項目数
		/// </summary>
		public static readonly int ITEMS_PER_PAGE = 9;

		//--------------------------------------------------
		// オーバーライド
		//--------------------------------------------------
		protected override void Awake()
		{
			base.Awake();
			
			// An array that is already set is kept, so the lookup runs once.
			if ( m_items == null) {
				m_items = GetComponentsInChildren<BookItem>();
			}
		}

		/// <summary>
		/// 図鑑アイテムにデータをバインド
		/// </summary>
		public void bind_item_data(int indexInPage, BookDef bookDef)
		{
			// indexInPage must be below the number of child cells; BookPagerAdapter passes 0 to 8.
			m_items[indexInPage].bind_data(bookDef);
		}

	}

}

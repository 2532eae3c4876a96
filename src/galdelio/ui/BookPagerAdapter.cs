/*
 * Maps pager page ids to book entries, with ITEMS_PER_PAGE entries per page and ids starting at 0.
 * Binding a page fills its nine cells from BookDefList over several frames.
 */
using UnityEngine;
using valretra;
using lanralin;
using galdelio.data;
using System.Collections;


namespace galdelio.ui
{
	/// 図鑑用ページャー アダプタ
	public class BookPagerAdapter : PagerAdapter<BookPage>
	{
		//--------------------------------------------------
		// オーバーライド
		//--------------------------------------------------
		public bool has_prev_page(int id)
		{
			return id - 1 >= 0;
		}

		public int num_of_pages()
		{
			// Ceiling division: 10 entries give (10 + 8) / 9 = 2 pages, 9 give 1, and 0 give 0.
			return (FkSingleton<BookDefList>.instance.num_of_items() + BookPage.ITEMS_PER_PAGE - 1) / BookPage.ITEMS_PER_PAGE;
		}

		public bool has_next_page(int id)
		{
			return id + 1 < num_of_pages();
		}

		public int get_prev_page(int id)
		{
			return id - 1;
		}

		public int get_next_page(int id)
		{
			return id + 1;
		}

		public int get_initial_page()
		{
			return 0;
		}

		//--------------------------------------------------
		// カスタム メソッド
		//--------------------------------------------------
		/// ページ内に割り当てられた図鑑項目定義を返す
		BookDef get_item_def_in_page(int pageId, int itemIndexInPage)
		{
			// Page 2, cell 4 maps to entry 2 × 9 + 4 = 22.
			int itemId = pageId * BookPage.ITEMS_PER_PAGE + itemIndexInPage;
			return FkSingleton<BookDefList>.instance.get_item(itemId);
		}

		
		public void bind_page_view(int id, BookPage pageView)
		{
			// Runs on the page view, so the binding stops if that page is disabled or destroyed.
			pageView.StartCoroutine(bind_page_view_coroutine(id, pageView));
		}

		public IEnumerator bind_page_view_coroutine(int id, BookPage pageView)
		{
			for (int i = 0; i < BookPage.ITEMS_PER_PAGE; i++) {
				// 図鑑パーツにテクスチャ割り当て
				pageView.bind_item_data(i, get_item_def_in_page(id, i));
				// Yields after indices 1, 3, 5 and 7, so the nine cells are bound in five steps of
				// two, two, two, two and one.
				if ( (i & 1) == 1) {
					// ひとつおきにコルーチンを一旦抜ける
					yield return null;
				}
			}
		}
	}
}

/*
 * Pager adapter over a list of book definitions. Page ids are list indexes, and navigation steps
 * by one within 0..Count-1. Binding hands the book at an id to a DetailPage.
 */
using UnityEngine;
using System.Collections.Generic;
using galdelio.data;

namespace galdelio.ui {
    public class DetailPagerAdapter : lanralin.PagerAdapter<DetailPage> {
        IList<BookDef> m_bookItemList;

        /// <summary>
        /// Index of the first page shown. It is stored as given and not range-checked here.
        /// </summary>
        int m_initialPos;

        public DetailPagerAdapter(IList<BookDef> items, int pos) {
            m_bookItemList = items;
            m_initialPos   = pos;
        }

        public bool has_prev_page(int id) {
            return id > 0;
        }

        public bool has_next_page(int id) {
            return (id + 1) < m_bookItemList.Count;
        }

        public int  get_prev_page(int id) {
            return id - 1;
        }

        public int get_next_page(int id) {
            return id + 1;
        }

        public int get_initial_page() {
            return m_initialPos;
        }

        public void bind_page_view(int id, DetailPage pageView) {
            pageView.bind_data(m_bookItemList[id]);
        }

        /// <summary>
        /// Binds synchronously exactly like bind_page_view, then yields a single frame.
        /// </summary>
        public System.Collections.IEnumerator bind_page_view_coroutine(int id, DetailPage pageView) {
            pageView.bind_data(m_bookItemList[id]);
            yield return null;
        }
    }
}

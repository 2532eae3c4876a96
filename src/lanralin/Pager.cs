/*
 * Declares the public paging API and the settings that concrete pagers use, namely page spacing,
 * direction reversal and snap duration. The adapter decides which page ids exist around the
 * current one, and the template supplies the view to clone. Callbacks are opt-in through
 * overridable properties.
 */
using UnityEngine;

namespace lanralin
{
    /// <summary>
    /// %GameObjectとしての実体などに関するインターフェースを持つ抽象的なPager。
    /// これだけ継承するのは自由
    /// </summary>
    public abstract class Pager<PageType> : FkUIBase
        where PageType : PageView
    {
        /// <summary>
        /// Both checks ask the adapter about the page currently shown, so they depend on
        /// currentPageId being set.
        /// </summary>
        public bool has_prev_page() { return pagerAdapter.has_prev_page(currentPageId); }
        public bool has_next_page() { return pagerAdapter.has_next_page(currentPageId); }

        public abstract int currentPageId { get; }

        public abstract void reset_page();
        public abstract void page_to_prev();
        public abstract void page_to_next();

        [SerializeField]
        protected float m_pageOffset;
        [SerializeField]
        protected bool m_reverse;
        [SerializeField]
        protected float m_pagingDuration = 0.25f;

        /// <summary>
        /// Both default to no callback; subclasses override them to be notified before and after a
        /// page turn.
        /// </summary>
        protected virtual OnPagerAction onPageChanged { get { return null; } }
        protected virtual OnPagerAction onPageChanging { get { return null; } }

        public delegate void OnPagerAction(Pager<PageType> pager);

        protected abstract PageType pageTemplate { get; }
        protected abstract PagerAdapter<PageType> pagerAdapter { get; }
    }
}

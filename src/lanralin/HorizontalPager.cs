/*
 * Makes the base pager scroll sideways by reading and writing each page's anchored x, taking its
 * width as the page size and the x component of pointer positions.
 */
using UnityEngine;

namespace lanralin
{
    /// <summary>
    /// 横方向にスクロールするページャー
    /// </summary>
    public abstract class HorizontalPager<PageType> : BasePager<PageType>
        where PageType : PageView
    {
        protected override void set_page_pos(PageType page, float pos) { page.anchoredPositionX = pos; }
        protected override float get_page_pos(PageType page) { return page.anchoredPositionX; }
        protected override float get_page_width(PageType page) { return page.width; }
        protected override float get_vector_axis(Vector2 v) { return v.x; }
    }
}

/*
 * Makes the base pager scroll vertically by using each page's anchored y, its height as the page
 * size and the y component of pointer positions.
 */
using UnityEngine;

namespace lanralin
{
    /// <summary>
    /// 縦方向にスクロールするページャー
    /// </summary>
    public abstract class VerticalPager<PageType> : BasePager<PageType>
        where PageType : PageView
    {
        protected override void set_page_pos(PageType page, float pos) { page.anchoredPositionY = pos; }
        protected override float get_page_pos(PageType page) { return page.anchoredPositionY; }
        protected override float get_page_width(PageType page) { return page.height; }
        protected override float get_vector_axis(Vector2 v) { return v.y; }
    }
}

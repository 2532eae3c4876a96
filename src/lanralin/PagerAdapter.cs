using System.Collections;

namespace lanralin {
    /// <summary>
    /// Supplies page navigation and data binding to a pager; ids are indices chosen by the adapter.
    /// </summary>
    public interface PagerAdapter<PageType> where PageType : PageView {
        /// <summary>
        /// 前ページの有無をbool型で返す
        /// </summary>
        /// <param name="id">前ページのidがあるかどうかを検証するidでCurrent</param>
        bool has_prev_page(int id);
        
        /// <summary>
        /// 次ページの有無をbool型で返す
        /// </summary>
        /// <param name="id">次ページのidがあるかどうかを検証するidでCurrent</param>
        bool has_next_page(int id);

        /// <summary>
        /// 前ページのidを返す
        /// </summary>
        /// <param name="id">前ページのidを求めたいページのid</param>
        int  get_prev_page(int id);

        /// <summary>
        /// 次ページのidを返す
        /// </summary>
        /// <param name="id">次ページのidを求めたいページのid</param>
        int  get_next_page(int id);

        /// <summary>
        /// Pagerに最初に表示させるページIDを返す
        /// </summary>
        int get_initial_page();

        /// <summary>
        /// PagerがRebindすると同時にページにバインドするデータを返す
        /// </summary>
        /// <param name="id">ページIDがわたってくるのでそってバインドさせるデータを返す。</param>
        /// <param name="pageView">BindするPageView</param>
        void bind_page_view(int id, PageType pageView);

        /// <summary>
        /// ホントは上のさくしてPageごと非同期で順次バインドさせたかったけど
        /// ScrollRectのボトムがトップになるバグで割とマジで出来ず、先に実装した上をわざわざ非同期で呼ぶコド
        /// 
        /// .と思ってたけどRebindの非同期、出来てるっぽいがRectのバグが再現しだす
        /// </summary>
        IEnumerator bind_page_view_coroutine(int id, PageType pageView);
    }
}

/*
 * Adds the page id that the pager writes when binding a view.
 */
namespace lanralin
{
    public abstract class PageView : FkUIBase
    {
        public int pageId { get; set; }
    }
}

/*
 * Plain data holder for one news list item, with every field kept as a string.
 */
namespace Weather.Mobile.Models
{
    /// <summary>
    /// 新闻列表中的一条；Id 为空、标题为“更多”的一条是底部加载更多
    /// </summary>
    public class News
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Time { get; set; }
        public string Pic { get; set; }
        public string Summary { get; set; }
    }
}

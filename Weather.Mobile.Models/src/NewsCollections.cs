/*
 * One page of news items together with its paging fields, which are kept as strings.
 */
using System.Collections.Generic;
using System.Windows;

namespace Weather.Mobile.Models
{
    /// <summary>
    /// 一页新闻列表
    /// </summary>
    public class NewsCollections
    {
        public List<News> Newses { get; set; }
        public string PageCount { get; set; }
        public string CurrentPageNum { get; set; }
        /// <summary>
        /// 是否有下一页
        /// </summary>
        public Visibility IsNext { get; set; }
    }
}

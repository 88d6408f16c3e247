/*
 * Picks a template for each news list item: the load-more row, a text-only row or a picture row.
 */
using Weather.Mobile.Core.Template;
using System.Windows;
using Weather.Mobile.Models;

namespace Weather.Mobile.Template
{
    public class NewsListTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// 新闻列表图文
        /// </summary>
        public DataTemplate ListTemplate { get; set; }

        /// <summary>
        /// 新闻列表纯文
        /// </summary>
        public DataTemplate NoPicListTemplate { get; set; }

        /// <summary>
        /// 底部加载更多
        /// </summary>
        public DataTemplate MoreTemplate { get; set; }
        
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var news = item as News;
            // The load-more row is a News with no Id and the title 更多. It is checked first, so its
            // Pic value never matters.
            if (news != null)
            {
                //底部加载
                if (string.IsNullOrEmpty(news.Id) && news.Title == "更多")
                {
                    return MoreTemplate;
                }
                //纯文
                else if (string.IsNullOrWhiteSpace(news.Pic))
                {
                    return NoPicListTemplate;
                }
                //图文
                else
                {
                    return ListTemplate;
                }
            }
            // Items that are not News use the base selector's choice.
            return base.SelectTemplate(item, container);
        }
    }
}

/*
 * Plain data holder for one full news article. The text is held both as Content and as the
 * paragraph list, and the picture fields are strings.
 */
using System.Collections.Generic;

namespace Weather.Mobile.Models
{
    /// <summary>
    /// 新闻正文；PList 为按段落拆分的正文文字
    /// </summary>
    public class NewsDetail
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string LongTitle { get; set; }
        public string Content { get; set; }
        public string Author { get; set; }
        public string From { get; set; }
        public string TitlePic { get; set; }
        public string Pic { get; set; }
        public string Summary { get; set; }
        public string Time { get; set; }
        public List<string> PList { get; set; }
    }
}

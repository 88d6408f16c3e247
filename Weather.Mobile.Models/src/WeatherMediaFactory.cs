/*
 * Media overview for a city is built by awaiting the remote payload, then converting its city,
 * radar and satellite parts (medium size), then awaiting page 1 of the news list.
 * CreateRadarPicture and CreateCloudPicture share one pattern: keep each even-indexed frame,
 * compose a path from prefix parts, and sort the result oldest first. CreateVideo flattens every
 * category's list and sorts it newest first. GetNewsDetails turns article HTML into plain-text
 * paragraphs. Only GetNewsDetails catches a parse failure; elsewhere, parse, cast or index errors
 * reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Json;
using System.Threading.Tasks;
using System.Windows;
using RalneLio;
using Weather.Mobile.Core;

namespace Weather.Mobile.Models
{
    /// <summary>
    /// Builds app-side weather models from the JSON returned by the RalneLio async tasks; every
    /// method reads fixed short keys and casts them to strings.
    /// </summary>
    public class WeatherMediaFactory
    {

        /// <summary>
        /// create weathermedia by cityid asynchronously
        /// </summary>
        /// <param name="cityId"></param>
        /// <returns></returns>
        public static async Task<WeatherMedia> CreateWeatherMedia(string cityId)
        {
            // Nothing is converted until the whole media payload has arrived, so a failed request
            // leaves no partly built WeatherMedia.
            RalneLio.WeatherMedia weatherMedia = await new WeatherMediaAsyncTask().GetWeatherMedia(cityId, Language.ZH_CN);

            WeatherMedia media = new WeatherMedia();
            media.City = WeatherFactory.CreateCity(weatherMedia.cityInfo);
            // FileSize.M has ordinal 1, so the second '|' entry of the radar size list is used for
            // every path.
            media.WeatherCityRadarPictures = CreateRadarPicture(weatherMedia.radarInfo, FileSize.M);
            media.WeatherCloudPictures = CreateCloudPicture(weatherMedia.satelliteImageryInfo, FileSize.M);
            // The news request runs only after both image lists are built.
            media.News = await CreateNews(cityId, 1);
            media.VideoPageUri = "http://videos.example/forecast/";

            return media;
        }

        /// <summary>
        /// create news
        /// </summary>
        /// <param name="cityId"></param>
        /// <param name="pageNum"></param>
        /// <returns></returns>
        public static async Task<NewsCollections> CreateNews(string cityId, int pageNum)
        {
            // The category is fixed to "news"; pageNum is sent as its decimal text, e.g. 3 becomes
            // "3".
            string s = await new NewsListAsyncTask().GetNewsList("news", pageNum.ToString());
            JsonValue val = JsonValue.Parse(s);
            NewsCollections newses = new NewsCollections();

            // Without "l1" the collection is returned with default properties: no list, no page
            // counts and no IsNext value.
            if (val.ContainsKey("l1"))
            {
                JsonArray l1 = (JsonArray)val["l1"];

                var newsList = new List<News>();
                foreach (JsonValue jv in l1)
                {
                    newsList.Add(new News
                    {
                        Id = (string) jv["n1"],
                        Title = (string) jv["n2"],
                        Time = (string) jv["n3"],
                        Pic = (string) jv["n4"],
                        Summary = (string) jv["n5"]
                    });
                }
                newses.Newses = newsList;
                newses.PageCount = (string) val["l3"];
                newses.CurrentPageNum = (string) val["l2"];
                // For example, pageNum 1 and l3 "5" give Visible, while pageNum 5 and l3 "5" give
                // Collapsed; a null l3 converts to 0 (Collapsed) and non-numeric text throws
                // FormatException.
                newses.IsNext = pageNum < Convert.ToInt32(newses.PageCount)
                    ? Visibility.Visible
                    : Visibility.Collapsed;
            }

            return newses;
        }

        /// <summary>
        /// get newsdetail by id.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static async Task<NewsDetail> GetNewsDetails(string id)
        {
            // A null or empty id returns null before any request is made.
            if(string.IsNullOrEmpty(id))
                return null;

            string s = await new NewsContentAsyncTask().GetNewsContent("news", id);
            JsonValue val = null;
            try
            {
                val = JsonValue.Parse(s);
            }
            catch (Exception)
            {
                val = null;
            }
            // A body that fails to parse is handled like a null parse result, so callers only have
            // to test for null.
            if (val == null)
                return null;

            string pic = System.Text.RegularExpressions.Regex.Match((string)val["c6"], "<IMG[^>]*?src=\"(?<img>http://[^\"]+)\"", System.Text.RegularExpressions.RegexOptions.IgnoreCase).Groups["img"].Value;
            string content = (string)val["c6"];
            var plist = new List<string>();
            // Without RegexOptions.Singleline, '.' stops at line breaks, so a <p> element whose
            // text spans lines is not matched and adds no paragraph.
            var matchs = System.Text.RegularExpressions.Regex.Matches(content, "<p>(?<p>.+?)</p>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            foreach (System.Text.RegularExpressions.Match match in matchs)
            {
                string paragraph = match.Groups["p"].Value;
                // When the whole paragraph is wrapped in a single element with a matching closing
                // tag, only the inner text of that element is kept.
                if (System.Text.RegularExpressions.Regex.IsMatch(paragraph, "^<([^\\s>]+)[^>]*>(?<p>.+)</\\1>$", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                {
                    paragraph = System.Text.RegularExpressions.Regex.Match(paragraph, "^<([^\\s>]+)[^>]*>(?<p>.+)</\\1>$", System.Text.RegularExpressions.RegexOptions.IgnoreCase).Groups["p"].Value;
                }
                // Lazy "<.+?>" removes each remaining tag on its own and keeps the text between
                // tags.
                paragraph = System.Text.RegularExpressions.Regex.Replace(paragraph, "<.+?>", "");
                // Only &nbsp; is decoded; other HTML entities stay as written.
                plist.Add(paragraph.Replace("&nbsp;", " "));
            }

            // Content keeps the raw HTML of c6, while PList holds the cleaned paragraphs in
            // document order.
            return new NewsDetail
            {
                Id = id,
                Title = (string)val["c1"],
                LongTitle = (string)val["c2"],
                Content = (string)val["c6"],
                Author = (string)val["c8"],
                From = (string)val["c7"],
                TitlePic = (string)val["c3"],
                Pic = pic,
                PList = plist,
                Summary = (string)val["c5"],
                Time = (string)val["c4"]
            };
        }


        /// <summary>
        /// create radar pictures
        /// </summary>
        /// <param name="radarInfo"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        internal static List<WeatherTrendPicture> CreateRadarPicture(JsonObject radarInfo, FileSize size)
        {
            // Null or empty input yields null rather than an empty list, so callers must test for
            // null.
            if (radarInfo == null || radarInfo.Count <= 0)
                return null;

            var pictures = new List<WeatherTrendPicture>();

            string r1 = (string)radarInfo["r1"];
            string r2 = (string)radarInfo["r2"];
            string r3 = (string)radarInfo["r3"];
            // The size ordinal indexes the '|'-split list, e.g. "a|b|c" with FileSize.S (2) gives
            // "c"; a list with fewer entries than ordinal + 1 throws IndexOutOfRangeException.
            string r4 = ((string)radarInfo["r4"]).Split('|')[(int)size];
            string r5 = (string)radarInfo["r5"];
            JsonValue r6 = radarInfo["r6"];

            // Only even indices are read, so 7 entries give frames 0, 2, 4 and 6.
            for (int i = 0; i < r6.Count; i++)
            {
                if (i % 2 > 0)
                    continue;

                // Each frame is an array whose element 0 is the file-name part and element 1 is
                // the time text.
                JsonArray frame = (JsonArray)r6[i];

                // Insert(10, " ") needs a time string of at least ten characters, and the result
                // must parse in Convert.ToDateTime for the sort below; the path is r2 + r4 + "/" +
                // r5 + frame[0] + "." + r3, e.g. "x/" "m" "p" "01" "png" gives "x/m/p01.png".
                pictures.Add(new WeatherTrendPicture
                {
                    PicName = r1,
                    Time = ((string)frame[1]).Insert(10, " "),
                    FilePath = string.Format("{0}{1}/{2}{3}.{4}", r2, r4, r5, (string)frame[0], r3)
                });
            }
            //升序排列

            pictures.Sort((x, y) => Convert.ToDateTime(x.Time).CompareTo(Convert.ToDateTime(y.Time)));

            return pictures;
        }

        /// <summary>
        /// create satellite cloud pictures
        /// </summary>
        /// <param name="cloudInfo"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        internal static List<WeatherTrendPicture> CreateCloudPicture(JsonObject cloudInfo, FileSize size)
        {
            // Mirrors CreateRadarPicture with the s-keys; null or empty input again yields null.
            if (cloudInfo == null || cloudInfo.Count <= 0)
                return null;

            List<WeatherTrendPicture> pictures = new List<WeatherTrendPicture>();

            string s1 = (string)cloudInfo["s1"];
            string s2 = (string)cloudInfo["s2"];
            string s3 = (string)cloudInfo["s3"];
            // Same size selection as for radar: the ordinal picks one entry of the '|'-split list.
            string s4 = ((string)cloudInfo["s4"]).Split('|')[(int)size];
            string s5 = (string)cloudInfo["s5"];
            JsonValue s6 = cloudInfo["s6"];

            // Odd indices are skipped here too, so frame data is read from even positions only.
            for (int i = 0; i < s6.Count; i++)
            {
                if (i % 2 > 0)
                    continue;

                JsonArray frame = (JsonArray)s6[i];

                pictures.Add(new WeatherTrendPicture
                {
                    PicName = s1,
                    Time = ((string)frame[1]).Insert(10, " "),
                    FilePath = string.Format("{0}{1}/{2}{3}.{4}", s2, s4, s5, (string)frame[0], s3)
                });
            }
            //升序排列

            pictures.Sort((x, y) => Convert.ToDateTime(x.Time).CompareTo(Convert.ToDateTime(y.Time)));

            return pictures;
        }

        /// <summary>
        /// create video.
        /// </summary>
        /// <param name="videoInfo"></param>
        /// <returns></returns>
        internal static List<Video> CreateVideo(JsonObject videoInfo)
        {
            // Null or empty input yields null, not an empty list.
            if (videoInfo == null || videoInfo.Count <= 0)
                return null;

            var video = new List<Video>();

            //视频下载图片文件格式
            string v1 = (string) videoInfo["v1"];
            // Only formats[0] is used when building paths.
            string[] formats = v1.Split('|');

            //视频尺寸Pxx格式
            string v2 = (string) videoInfo["v2"];
            // Only sizes[0] is used, so every video gets the same size suffix.
            string[] sizes = v2.Split('|');
            string v5 = (string) videoInfo["v5"];

            // Each v7 entry is a category: va is its name, vb a URL key and vc its list of videos.
            foreach (JsonValue item in videoInfo["v7"])
            {
                string categoryName = (string) item["va"];
                string urlKey = (string) item["vb"];
                JsonValue videoList = item["vc"];

                foreach (JsonValue jv in videoList)
                {
                    // Each video array holds name, file id and time at indices 0, 1 and 2; e.g. v5
                    // "b/", key "k", id "7", size "P1" and format "mp4" give "b/k7_P1.mp4".
                    video.Add(new Video()
                    {
                        VideoName = (string) jv[0],
                        CategoryName = categoryName,
                        ReleaseTime = ((string) jv[2]).Insert(10, " "),
                        FilePath = string.Format("{0}{1}{2}_{3}.{4}", v5, urlKey, (string) jv[1], sizes[0], formats[0])
                    });
                }
            }

            // y is compared with x, so the list runs newest first, the reverse of the picture
            // lists.
            video.Sort((x, y) => Convert.ToDateTime(y.ReleaseTime).CompareTo(Convert.ToDateTime(x.ReleaseTime)));

            return video;
        }
    }
}

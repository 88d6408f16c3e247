/*
 * The usage statistics the pages report, kept in VeldaNia's UserData record: page views (time from
 * EnterPage to LeavePage, counted and summed per page), browsed cities, shares, the GPS location
 * and the changes to the user's cities and indexes. PostUserData sends the record through
 * VeldaNia's StatisticAsyncTask; Clear starts a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VeldaNia;
using VeldaNia.Util;

namespace Weather.Mobile.Models
{
    /// <summary>
    /// A static front over the VeldaNia.UserData instance, so every page reads and writes the same
    /// record, plus two lists held only here.
    /// </summary>
    public static class UserData
    {
        /// <summary>
        /// LeavePage pops the most recent push, so nested pages pair inner first; a LeavePage
        /// without a pending EnterPage makes Pop throw InvalidOperationException on the empty
        /// stack.
        /// </summary>
        private static readonly Stack<DateTime> _stcStartTime = new Stack<DateTime>();
        private static readonly List<string> _previewEarlyWaringIds = new List<string>();
        /// <summary>
        /// Index 0 is the previous fix and index 1 the latest; the setter reads value[1], so any
        /// assigned array needs at least two elements.
        /// </summary>
        private static Location[] _gpsCityList = { new Location(), new Location() };

        /// <summary>
        /// GetInstance is called on every access instead of caching the record in a field here.
        /// </summary>
        private static VeldaNia.UserData Data
        {
            get { return VeldaNia.UserData.GetInstance(); }
        }

        /// <summary>
        /// 进入页面的时间
        /// </summary>
        public static Stack<DateTime> StcStartTime
        {
            get { return _stcStartTime; }
        }

        public static void EnterPage()
        {
            StcStartTime.Push(DateTime.Now);
        }

        /// <summary>
        /// 记录页面浏览：次数加一，停留秒数累加
        /// </summary>
        public static void LeavePage(string pageTypeName)
        {
            // The int cast truncates to whole seconds, so a stay of 12.8 s adds 12.
            int duration = (int)(DateTime.Now - StcStartTime.Pop()).TotalSeconds;
            var info = Data.PageViewInfo.FirstOrDefault(p => p.PageName == pageTypeName);
            // A page seen for the first time gets its own entry, so later visits add to it instead
            // of creating duplicates.
            if (info == null)
            {
                info = new PageViewInfo { PageName = pageTypeName };
                Data.PageViewInfo.Add(info);
            }
            info.Count++;
            info.Duration += duration;
        }

        public static List<string> BrowseCityIds
        {
            get { return Data.ViewedCityId; }
            set { Data.ViewedCityId = value; }
        }

        /// <summary>
        /// 查看过的预警，发送时写入预警信息
        /// </summary>
        public static List<string> PreviewEarlyWaringIds
        {
            get { return _previewEarlyWaringIds; }
        }

        public static List<SharedInfo> Share
        {
            get { return Data.SharedInfo; }
        }

        /// <summary>
        /// 上一次和最近一次GPS定位的城市；最近一次为发送的位置
        /// </summary>
        public static Location[] GpsCityList
        {
            get { return _gpsCityList; }
            set
            {
                // The local array is replaced before value[1] becomes the record's location.
                _gpsCityList = value;
                Data.Location = value[1];
            }
        }

        public static List<string> AddCityList
        {
            get { return Data.BookedInfo.BookedCityChangeLog.AddCity; }
        }

        public static List<string> DeleteCityList
        {
            get { return Data.BookedInfo.BookedCityChangeLog.DeleteCity; }
        }

        public static List<string> AddIndexList
        {
            get { return Data.BookedInfo.BookedIndexChangeLog.AddIndex; }
        }

        public static List<string> DeleteIndexList
        {
            get { return Data.BookedInfo.BookedIndexChangeLog.DeleteIndex; }
        }

        /// <summary>
        /// 已定制城市
        /// </summary>
        public static void AddMyAddCityList(string cityNum)
        {
            Data.BookedInfo.BookedCityId.Add(cityNum);
        }

        public static void Clear()
        {
            Data.ClearData();
            // These ids live outside the record, so ClearData alone would leave them for the next
            // post.
            PreviewEarlyWaringIds.Clear();
        }

        /// <summary>
        /// 发送统计数据（带上推送通道地址）；isExit 为 true 时先记下退出时间
        /// </summary>
        public static async Task<string> PostUserData(bool isExit = false)
        {
            var data = Data;
            // The exit status is set only when isExit is true.
            if (isExit)
            {
                data.SetAppStatus(Constants.AppStatus.EXIT);
            }
            data.PushAdd = Settings.ChannelUri;
            // The warning fields are written only when a warning was viewed; ids "a" and "b"
            // become "a,b".
            if (PreviewEarlyWaringIds.Count > 0)
            {
                data.WarningInfo.ViewedWarning = true;
                data.WarningInfo.WarningId = string.Join(",", PreviewEarlyWaringIds);
            }
            // Returns the string that StatisticAsyncTask.PostUserData produces.
            return await new StatisticAsyncTask().PostUserData(data);
        }
    }
}

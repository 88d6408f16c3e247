/*
 * Fetches an ad feed for this device, pulls ad entries out of the response text with regular
 * expressions, and keeps the list in static fields. GetAdInfo builds the request URL from the
 * device ID. It reads Lid and LogUrl once, then builds one AdEntry per MediaPlayerData match.
 * GetFirstAd loads the list lazily and records the first entry's report URL, which
 * GetFirstReportUrl returns after running the same load.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Weather.Mobile.Core.Helpers;
using Weather.Mobile.ViewModels.ViewEntity;
using System.Windows;
using Coding4Fun.Phone.Controls;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
namespace Weather.Mobile.ViewModels.ViewModel.Ad
{
    public class AdFactory
    {
        /// <summary>
        /// The {0} slot is filled with the device ID string in GetAdInfo.
        /// </summary>
        private const string AdLink = @"http://ads.example/app.aspx?dtype=103&mid=11&uid={0}";
        /// <summary>
        /// Stays null until a load yields ads; GetAdInfo returns either null or a list with at
        /// least one entry, so a failed or empty load is tried again on the next call.
        /// </summary>
        private static List<AdEntry> _adCache = null;

        private static async Task<List<AdEntry>> GetAdInfo()
        {
            try
            {
                var uid = DeviceHelper.GetDeviceUniqueIDByString();

                var response = await RequestHelper.Get(string.Format(AdLink, uid));
                if (string.IsNullOrEmpty(response)) return null;
                var lidMatch = Regex.Match(response, @"<Lid>(?<lid>.*)</Lid>");
                var logUrlMatch = Regex.Match(response, @"<LogUrl>(?<logUrl>.*)</LogUrl>");
                var lid = lidMatch.Groups["lid"].Value;
                var logUrl = logUrlMatch.Groups["logUrl"].Value;
                // The log URL may arrive wrapped in CDATA markers, which are stripped so it can be
                // used as a plain URL prefix.
                if (logUrl.Contains("<![CDATA["))
                {
                    logUrl = logUrl.Replace("<![CDATA[", "").Replace("]]>", "");
                }
                // Without a Lid no ads are built at all, even if media entries are present.
                if (string.IsNullOrEmpty(lid)) return null;
                List<AdEntry> ads = null;
                MatchCollection mediaPlayerData = Regex.Matches(response, @"<MediaPlayerData>(?<mpd>.*)</MediaPlayerData>");
                if (mediaPlayerData.Count > 0)
                {
                    ads = new List<AdEntry>();
                    for (int i = 0; i < mediaPlayerData.Count; i++)
                    {
                        var aidMatch = Regex.Match(mediaPlayerData[i].Groups["mpd"].Value, @"<Aid>(?<aId>.*)</Aid>");
                        var aId = aidMatch.Groups["aId"].Value;

                        var pathMatch = Regex.Match(mediaPlayerData[i].Groups["mpd"].Value, @"<MaterialPath>(?<PicPath>.*)</MaterialPath>");
                        var picPath = pathMatch.Groups["PicPath"].Value;

                        var linkMatch = Regex.Match(mediaPlayerData[i].Groups["mpd"].Value, @"<LinkUrl>(?<LinkPath>.*)</LinkUrl>");
                        var linkPath = linkMatch.Groups["LinkPath"].Value;

                        // The report URL adds Aid, Lid, Uid and fixed fields to the log URL,
                        // joined with & if the log URL already has a query string and with ?
                        // otherwise; Type={0} is left as a format slot for a later string.Format.
                        ads.Add(new AdEntry()
                        {
                            ReportUrl = logUrl + (logUrl.IndexOf("?") > -1 ? @"&" : "?") + "Aid=" + aId + "&Lid=" + lid + "&Type={0}&Uid=" + uid + "&Duration=0&Url=&MD5=",
                            AdV = new AdViewEntry()
                            {
                                PicPath = picPath,
                                PicClickLink = linkPath,
                                LinkUriKind = UriKind.Absolute
                            }
                        });
                    }
                }
                return ads;
            }
            catch
            {
                // Any exception from the request or the parsing is swallowed and reads as no ads.
                return null;
            }
        }
        public static async Task<AdEntry> GetFirstAd()
        {
            if (_adCache == null)
            {
                _adCache = await GetAdInfo();
            }
            if (_adCache != null && _adCache.Count > 0)
            {
                _reportUrl = _adCache[0].ReportUrl;
                return _adCache[0];
            }
            return null;
        }

        /// <summary>
        /// Stays empty until GetFirstAd finds an ad, so GetFirstReportUrl returns an empty string
        /// when there are none.
        /// </summary>
        private static string _reportUrl = "";
        public static async Task<string> GetFirstReportUrl()
        {
            await GetFirstAd();
            return _reportUrl;
        }

    }
}

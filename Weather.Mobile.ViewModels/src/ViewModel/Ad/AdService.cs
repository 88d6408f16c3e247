/*
 * Supplies the ad picture and sends ad report requests. GetAdPic keeps one static entry for the
 * whole process, filled from the first ad or from a packaged fallback picture. ReportLog formats
 * the first report address with the given type and issues a GET request to it.
 */
namespace Weather.Mobile.ViewModels.ViewModel.Ad
{
    using System;
    using System.Threading.Tasks;
    using System.Windows;

    using global::Weather.Mobile.Core.Helpers;

    using global::Weather.Mobile.ViewModels.ViewEntity;

    public class AdService
    {
        #region 成员变量

        private static AdViewEntry _adVe;
        #endregion

        #region 公有方法

        public static async Task<AdViewEntry> GetAdPic()
        {
            // 缓存当前广告，避免每次请求网络数据。
            if (AdService._adVe != null)
            {
                return AdService._adVe;
            }

            var ad = await AdFactory.GetFirstAd();

            // With no ad, or an ad without a picture, the packaged picture is cached, so later
            // calls also skip the network and keep the fallback.
            if (ad == null || ad.AdV == null || string.IsNullOrEmpty(ad.AdV.PicPath))
            {
                AdService._adVe = new AdViewEntry()
                                      {
                                          PicClickLink = "",
                                          PicPath = "../Assets/Images/ad.png",
                                          LinkUriKind = UriKind.Relative
                                      };

                return AdService._adVe;
            }

            AdService._adVe = ad.AdV;

            return AdService._adVe;
        }

        /// <summary>
        /// Returns true both when no report address exists and when the GET completes. Only an
        /// exception, such as a failed request, gives false.
        /// </summary>
        public static async Task<bool> ReportLog(string type)
        {
            try
            {
                var reportUrl = await AdFactory.GetFirstReportUrl();

                if (string.IsNullOrEmpty(reportUrl))
                {
                    return true;
                }

                // The report address is used as a format string, so the type fills any {0}
                // placeholder. A malformed format ends up in the catch and returns false.
                await RequestHelper.Get(string.Format(reportUrl, type));

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion
    }
}

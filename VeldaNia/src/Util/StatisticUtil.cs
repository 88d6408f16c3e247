/*
 * Gathers device and app details as strings: the manufacturer, a unique device id, a user id, the
 * app version from the manifest, and the OS version. Length-capped values are blanked, not cut, by
 * CheckStringLength.
 */
using RalneLio;
using Microsoft.Phone.Info;
using System;
using System.Xml.Linq;

namespace VeldaNia.Util
{
    public class StatisticUtil
    {
        public static string GetDeviceType()
        {
            return CheckStringLength(DeviceStatus.DeviceManufacturer, 50);
        }

        public static string GetDeviceId()
        {
            return CheckStringLength(RalneLio.UserDeviceInfo.GetDeviceUniqueId(), 40);
        }

        public static string GetUserId()
        {
            return RalneLio.UUIDUtil.GetUID();
        }

        public static string GetSoftVersion()
        {
            string appManifestFilePath = "WMAppManifest.xml";

            // The manifest is loaded from the app package, and the Version attribute of its App
            // element is returned as written.
            XDocument appManifestFileDocument = XDocument.Load(appManifestFilePath);

            XAttribute versionNumberAttribute = appManifestFileDocument.Root
                               .Element("App")
                               .Attribute("Version");

            return versionNumberAttribute.Value;
        }

        public static string GetOsVersion()
        {
            // OSVersion is turned into text by concatenation, its "Microsoft Windows CE " prefix
            // is replaced by "wp_", and then the 50-character cap applies.
            return CheckStringLength((Environment.OSVersion + "").Replace("Microsoft Windows CE ", "wp_"), 50);
        }

        public static string GetPhoneNumber()
        {
            return "";
        }

        /// <summary>
        /// Returns "" for null or for any string longer than length, so an over-long value is
        /// dropped whole. For example, a 51-character manufacturer against a cap of 50 gives "".
        /// </summary>
        public static string CheckStringLength(string src, int length)
        {
            if (src == null)
            {
                return "";
            }
            if (src.Length > length)
            {
                return "";
            }
            return src;
        }


    }
}

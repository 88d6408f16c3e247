/*
 * Device and app values sent with the upgrade and metadata requests.
 */
using System;
using System.Xml.Linq;
using Microsoft.Phone.Info;

namespace RalneLio
{
    public class DeviceUtil
    {
        public static string GetOsVersion()
        {
            return (Environment.OSVersion + "").Replace("Microsoft Windows CE ", "wp_");
        }

        /// <summary>
        /// 应用版本,取自WMAppManifest.xml
        /// </summary>
        public static string GetSoftVersion()
        {
            return XDocument.Load("WMAppManifest.xml").Root.Element("App").Attribute("Version").Value;
        }

        public static string GetDeviceType()
        {
            return DeviceStatus.DeviceManufacturer;
        }

        /// <summary>
        /// The phone gives apps no access to the SIM's IMSI, so it is sent empty.
        /// </summary>
        public static string GetIMSI()
        {
            return string.Empty;
        }
    }
}

using System;
using Microsoft.Phone;
using Microsoft.Phone.Info;

namespace VeldaNia
{
    public class UserDeviceInfo
    {
        /// <summary>
        /// The mobile Advertising ID
        /// </summary>
        public static string GetUserID()
        {
            object value = new object();
            String advertisingIdStr = "";
            if (UserExtendedProperties.TryGetValue("ANID", out value))
            {
                if (value == null)
                {
                    return "";
                }
                advertisingIdStr = value as String;
                advertisingIdStr = advertisingIdStr.Substring(2, 32);
            }
            return advertisingIdStr;
        }

        /// <summary>
        /// 底层硬件唯一标识符
        /// </summary>
        /// <returns>string</returns>
        public static string GetDeviceUniqueId()
        {
            byte[] items = DeviceExtendedProperties.GetValue("DeviceUniqueId") as byte[];
            string item = "";
            string result = "";
            foreach (byte b in items)
            {
                item = b.ToString();

                if (1 == item.Length)
                {
                    item = "00" + item;
                }
                else if (2 == item.Length)
                {
                    item = "0" + item;
                }
                result += item;
            }
            return result;
        }

        /// <summary>
        /// 底层硬件制造商ID
        /// </summary>
        /// <returns>string</returns>
        public static string GetDeviceManufacturer()
        {
            string item = DeviceExtendedProperties.GetValue("DeviceManufacturer").ToString();
            return item;
        }

        /// <summary>
        /// 用户内存
        /// </summary>
        /// <returns>string</returns>
        public static string GetApplicationCurrentMemoryUsage()
        {
            string item = DeviceExtendedProperties.GetValue("ApplicationCurrentMemoryUsage").ToString();
            return item;
        }

        /// <summary>
        /// 底层硬件设备ID。
        /// </summary>
        /// <returns>string</returns>
        public static string GetDeviceName()
        {
            string item = DeviceExtendedProperties.GetValue("DeviceName").ToString();
            return item;
        }

        /// <summary>
        /// 操作系统版本
        /// </summary>
        /// <returns>string</returns>
        public static string GetDeviceFirmwareVersion()
        {
            string item = DeviceExtendedProperties.GetValue("DeviceFirmwareVersion").ToString();
            return item;
        }

        /// <summary>
        /// 硬件型号
        /// </summary>
        /// <returns>string</returns>
        public static string GetDeviceHardwareVersion()
        {
            string item = DeviceExtendedProperties.GetValue("DeviceHardwareVersion").ToString();
            return item;
        }

        /// <summary>
        /// 用户内存上限
        /// </summary>
        /// <returns>string</returns>
        public static string GetDeviceTotalMemory()
        {
            string item = DeviceExtendedProperties.GetValue("DeviceTotalMemory").ToString();
            return item;
        }

        /// <summary>
        /// 用户内存峰值
        /// </summary>
        /// <returns>string</returns>
        public static string GetApplicationPeakMemoryUsage()
        {
            string item = DeviceExtendedProperties.GetValue("ApplicationPeakMemoryUsage").ToString();
            return item;
        }
    }
}

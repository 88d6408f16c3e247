/*
 * Reads device and user identifiers, hardware details and memory figures from the phone's extended
 * property stores and returns each as a string. The two identifier methods reshape their raw
 * values, trimming the advertising ID text and turning the unique ID bytes into decimal digits.
 * The other getters return the property value's ToString() as is. The methods share no state and
 * can be called in any order.
 */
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
            object value;
            String advertisingIdStr = "";
            // A missing "ANID" entry leaves the result at "", the same as a null value.
            if (UserExtendedProperties.TryGetValue("ANID", out value))
            {
                if (value == null)
                {
                    return "";
                }
                advertisingIdStr = value as String;
                // Keeps the 32 characters that start at index 2, so the string must be at least 34
                // characters long or Substring throws.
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
            // Each byte becomes exactly three decimal digits, so n bytes always give 3n characters
            // and the boundaries between bytes can be recovered.
            foreach (byte b in items)
            {
                item = b.ToString();

                // Left-pads with zeros to width three: byte 7 becomes "007", 42 becomes "042", and
                // 200 stays "200".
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
            // This and the getters below call ToString on the raw property value, so a number such
            // as a memory size comes back in its default decimal form.
            return DeviceExtendedProperties.GetValue("DeviceManufacturer").ToString();
        }

        /// <summary>
        /// 用户内存
        /// </summary>
        /// <returns>string</returns>
        public static string GetApplicationCurrentMemoryUsage()
        {
            return DeviceExtendedProperties.GetValue("ApplicationCurrentMemoryUsage").ToString();
        }

        /// <summary>
        /// 底层硬件设备ID。
        /// </summary>
        /// <returns>string</returns>
        public static string GetDeviceName()
        {
            return DeviceExtendedProperties.GetValue("DeviceName").ToString();
        }

        /// <summary>
        /// 操作系统版本
        /// </summary>
        /// <returns>string</returns>
        public static string GetDeviceFirmwareVersion()
        {
            return DeviceExtendedProperties.GetValue("DeviceFirmwareVersion").ToString();
        }

        /// <summary>
        /// 硬件型号
        /// </summary>
        /// <returns>string</returns>
        public static string GetDeviceHardwareVersion()
        {
            return DeviceExtendedProperties.GetValue("DeviceHardwareVersion").ToString();
        }

        /// <summary>
        /// 用户内存上限
        /// </summary>
        /// <returns>string</returns>
        public static string GetDeviceTotalMemory()
        {
            return DeviceExtendedProperties.GetValue("DeviceTotalMemory").ToString();
        }

        /// <summary>
        /// 用户内存峰值
        /// </summary>
        /// <returns>string</returns>
        public static string GetApplicationPeakMemoryUsage()
        {
            return DeviceExtendedProperties.GetValue("ApplicationPeakMemoryUsage").ToString();
        }
    }
}

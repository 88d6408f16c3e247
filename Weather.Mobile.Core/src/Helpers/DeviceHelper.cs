/*
 * Passes the device unique ID through from UserDeviceInfo, formatted with three decimal digits per
 * byte.
 */
namespace Weather.Mobile.Core.Helpers
{
    public class DeviceHelper
    {
        /// <summary>
        /// 设备唯一标识，每个字节三位十进制数字
        /// </summary>
        public static string GetDeviceUniqueIDByString()
        {
            return VeldaNia.UserDeviceInfo.GetDeviceUniqueId();
        }
    }
}

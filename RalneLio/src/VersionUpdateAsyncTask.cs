/*
 * Asks the service whether an app upgrade exists. It fills the upgrade template with the OS
 * version, stored device ID, software version, device type and the caller's version type. The
 * request is encrypted and posted, and the decrypted reply comes back as text, or the ERROR
 * constant on any failure.
 */
using RalneLio.Utility;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace RalneLio
{
    /// <summary>
    /// 检查是否有应用升级
    /// </summary>
    public class VersionUpdateAsyncTask
    {
        /// <summary>
        /// This is an instance field, so it holds the result of the latest call made on this
        /// object.
        /// </summary>
        private string returnStr;
        public async Task<String> VersionUpdateAsync(String versionType)
        {
            try
            {
                String mobileVersion = DeviceUtil.GetOsVersion();
                // The ID is empty until GetUIDFromServer has saved one, so the #USERID placeholder
                // is then replaced with nothing.
                String userId = UUIDUtil.GetUID();
                String softwareVersion = DeviceUtil.GetSoftVersion();
                String deviceType = DeviceUtil.GetDeviceType();
                byte[] request = Constants.STR_UPGRADE.Replace("#MOBILEVERSION", mobileVersion).Replace("#USERID", userId)
                            .Replace("#SOFTWAREVERSION", softwareVersion).Replace("#DEVICETYPE", deviceType).Replace("#VERSIONTYPE", versionType)
                            .ToByteArrayByUTF8Format();
                byte[] data = await WebHelper.GetData(Constants.HTTP_HOST, DecStr.encrypt(request), false);
                returnStr = DecStr.decrypt(data).ToStringByUTF8Format();
            }
            catch(Exception)
            {
                returnStr = Constants.ERROR;
            }
            return returnStr;
        }
    }
}

/*
 * Requests a new device ID from the service and stores it through UUIDUtil.SaveUID, where GetUID
 * and the upgrade check read it. The request template is UTF-8 encoded and encrypted, and the
 * reply is decrypted back to text.
 */
using RalneLio.Utility;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace RalneLio
{
    /// <summary>
    /// generate new uuid by rest invoke service api and save it to isolated storage settings
    /// </summary>
    public class UUIDAsyncTask
    {
        /// <summary>
        /// 通过服务接口生成新的UUID并保存
        /// </summary>
        public static async Task<String> GetUIDFromServer()
        {
            String returnStr = string.Empty;
            try
            {
                byte[] request = Constants.STR_UUID.ToByteArrayByUTF8Format();
                request = DecStr.encrypt(request);
                byte[] data = await WebHelper.GetData(Constants.HTTP_HOST, request, false);
                // A null or empty reply leaves any previously stored ID unchanged.
                if (data != null && data.Length > 0)
                {
                    data = DecStr.decrypt(data);
                    UUIDUtil.SaveUID(data.ToStringByUTF8Format());
                }
            }
            catch (Exception)
            {
                // The ID is saved, not returned: success gives an empty string, and any exception
                // gives the ERROR constant.
                returnStr = Constants.ERROR;
            }
            return returnStr;
        }
    }


}

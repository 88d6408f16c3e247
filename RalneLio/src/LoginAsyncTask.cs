/*
 * Builds a login request by filling placeholders in the STR_LOGIN template, encrypts it with
 * DecStr, posts it to the login endpoint and returns the decrypted UTF-8 reply, or Constants.ERROR
 * when the reply is null or empty.
 */
using System;
using System.Threading.Tasks;

namespace RalneLio
{
    public class LoginAsyncTask
    {
        public async Task<string> Login(string nameOrEmail, string password,UserType userType)
        {
            string result = "";
            // Each Replace fills one token in turn: the device id from UUIDUtil, the credentials
            // as given, and the enum name of userType.
            string request = Constants.STR_LOGIN.Replace("#USERID", UUIDUtil.GetUID()).Replace("#NAMEOREMAIL", nameOrEmail).Replace("#PASSWORD", password).Replace("#USERTYPE", userType.ToString());
            byte[] reqByte = DecStr.encrypt(request.ToByteArrayByUTF8Format());
            byte[] resultByte = await WebHelper.GetData(Constants.Login_URL, reqByte,false);
            if (resultByte != null && resultByte.Length > 0)
            {
                resultByte = DecStr.decrypt(resultByte);
                result = resultByte.ToStringByUTF8Format();
            }
            else
            {
                result = Constants.ERROR;
            }

            return result;
        }
    }
}

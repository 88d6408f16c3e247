/*
 * Builds a registration request from the STR_REGISTER template, encrypts it with DecStr and posts
 * it to Constants.Login_URL, the endpoint the login task also uses, then returns the decrypted
 * UTF-8 reply or Constants.ERROR when the reply is null or empty.
 */
using System;
using System.Threading.Tasks;

namespace RalneLio
{
    public class RegisterAsyncTask
    {
        public async Task<string> Register(string userName, string password,string email)
        {
            string result = "";
            // Each Replace fills one template token: the device id from UUIDUtil, then the user
            // name, password and email as given.
            string request = Constants.STR_REGISTER.Replace("#USERID", UUIDUtil.GetUID()).Replace("#USERNAME", userName).Replace("#PASSWORD", password).Replace("#EMAIL", email);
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

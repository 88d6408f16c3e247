using System;

namespace VeldaNia.Util
{
    public class DecStr
    {
        static string KEY = Constants.KEY;
        public static byte[] encrypt(byte[] buffer)
        {
            int key_index = 0;
            int key_len;
            byte[] keystr = null;
            try
            {
                keystr = KEY.ToByteArrayByUTF8Format();
            }
            catch (Exception e)
            {
            }
            
            key_len = keystr.Length;

            for (int i = 0; i < buffer.Length; i++)
            {
                buffer[i] ^= keystr[key_index];
                key_index++;
                if (key_index == key_len)
                {
                    key_index = 0;
                }
            }
            return buffer;
        }

        public static byte[] decrypt(byte[] buffer)
        {
            return encrypt(buffer);
        }
    }
}

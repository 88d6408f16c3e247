/*
 * Applies a repeating-key XOR with the UTF-8 bytes of Constants.KEY. Because XOR undoes itself,
 * decrypt simply calls encrypt, and both change the given array in place and return it.
 */
using System;

namespace RalneLio
{
    public class DecStr
    {
        static string KEY = Constants.KEY;
        public static byte[] encrypt(byte[] buffer)
        {
            int key_index = 0;
            byte[] keystr = KEY.ToByteArrayByUTF8Format();

            for (int i = 0; i < buffer.Length; i++)
            {
                buffer[i] ^= keystr[key_index];
                key_index++;
                // Wraps back to the first key byte.
                if (key_index == keystr.Length)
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

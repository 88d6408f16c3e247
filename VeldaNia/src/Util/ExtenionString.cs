/*
 * Extension methods that convert between strings and UTF-8 byte arrays, decoding the whole array.
 */
using System.Text;

namespace VeldaNia.Util
{
    static class ExtenionString
    {
        public static byte[] ToByteArrayByUTF8Format(this string str)
        {
            return Encoding.UTF8.GetBytes(str);
        }

        public static string ToStringByUTF8Format(this byte[] data)
        {
            return Encoding.UTF8.GetString(data, 0, data.Length);
        }
    }
}

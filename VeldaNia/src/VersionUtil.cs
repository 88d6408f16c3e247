/*
 * Reports this library's fixed version string.
 */
namespace VeldaNia
{
    public class VersionUtil
    {
        public static string GetLibVersion()
        {
            return "AOI_WindowsPhone_1.2.10";
        }
    }
}


/*
 * Shared constants: an error marker string, an application status enum, a statistics endpoint and
 * a key string.
 */
namespace VeldaNia.Util
{
    public class Constants
    {
        public static readonly string ERROR = "error";
        public enum AppStatus
        {
            START, LOGIN, LOGOUT, EXIT
        }
        public static readonly string HOST_USERDATA = "http://stats.example/statistService/statInterface";

        public static readonly string KEY = "<encryption-key>";
    }
}

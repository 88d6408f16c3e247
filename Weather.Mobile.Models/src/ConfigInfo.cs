/*
 * Exposes a cache time setting whose getter always returns zero.
 */
namespace Weather.Mobile.Models
{
    public class ConfigInfo
    {
        public static double CacheTime
        {
            get { return 0.0; }
        }
    }
}

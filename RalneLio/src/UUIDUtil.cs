/*
 * Keeps the device ID under a single key in application settings. SaveUID adds the ID or replaces
 * it, and GetUID returns it, or an empty string if none was saved.
 */
using System.IO.IsolatedStorage;

namespace RalneLio
{
    public class UUIDUtil
    {
        private static readonly string USER_ID = "user_id";
        private static readonly string USER_SD_FILE_PATH = "/weather/";
        private static readonly string USER_SD_FILE_NAME = "init.properties";

        /// <summary>
        /// The shared settings instance is captured once, when the class is first used.
        /// </summary>
        private static IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;

        public static void SaveUID(string uid)
        {
            // An existing key is updated in place, because Add on a present key throws.
            if (settings.Contains(USER_ID))
            {
                settings[USER_ID] = uid;
                return;
            }
            settings.Add(USER_ID, uid);
        }

        public static string GetUID()
        {
            string uid = string.Empty;
            if (settings.Contains(USER_ID))
            {
                uid = settings[USER_ID].ToString();
            }
            return uid;
        }
    }
}

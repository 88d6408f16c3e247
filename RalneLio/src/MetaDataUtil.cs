/*
 * Persists two strings, the configuration JSON and an app key, in the application's
 * IsolatedStorageSettings under fixed keys, with one setter and one getter for each.
 */
using System;
using System.Linq;
using System.IO.IsolatedStorage;
using System.Windows;

namespace RalneLio
{
    public class MetaDataUtil
    {
        static readonly string METADATA = "metaData";
        static readonly string AppKey = "AppKey";

        /// <summary>
        /// The Contains check picks Add for a new key and the indexer for an existing one, because
        /// Add on a key already present throws. Nothing here calls Save on the settings.
        /// </summary>
        public static void SaveMetaData(string metaData)
        {
            IsolatedStorageSettings ISS = IsolatedStorageSettings.ApplicationSettings;
            if (!ISS.Contains(METADATA))
            {
                ISS.Add(METADATA, metaData);
            }
            else
            {
                ISS[METADATA] = metaData;
            }
        }

        /// <summary>
        /// Returns string.Empty rather than null when nothing was saved, which MetaData and
        /// MetaDataAsyncTask test for with IsNullOrEmpty and IsNullOrWhiteSpace.
        /// </summary>
        public static string GetMetaData()
        {
            IsolatedStorageSettings ISS = IsolatedStorageSettings.ApplicationSettings;
            if (ISS.Contains(METADATA))
            {
                return ISS[METADATA].ToString();
            }
            return string.Empty;
        }

        public static void SetAppKey(string appKey)
        {
            IsolatedStorageSettings ISS = IsolatedStorageSettings.ApplicationSettings;
            if (!ISS.Contains(AppKey))
            {
                ISS.Add(AppKey, appKey);
            }
            else
            {
                ISS[AppKey] = appKey;
            }
        }

        /// <summary>
        /// Like GetMetaData, returns string.Empty when no key was set.
        /// </summary>
        public static string GetAppKey()
        {
            IsolatedStorageSettings ISS = IsolatedStorageSettings.ApplicationSettings;
            if (ISS.Contains(AppKey))
            {
                return ISS[AppKey].ToString();
            }
            return string.Empty;
        }
    }

}

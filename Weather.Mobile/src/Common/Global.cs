/*
 * Stores the shared RequestContext city dictionary as JSON in "weather.txt" in the "Weather"
 * folder of FileStorage. Start reads that file and adds each city keyed by CityNum, and
 * SaveToIsolatedStorage writes every value back to it. Both methods are async void, so callers
 * continue before the work ends. SetSinaWeibo only fills WeiboSdk's static settings.
 */
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Windows;
using Weather.Mobile.Core.Helpers;
using Weather.Mobile.Core.LocalStorage;
using Weather.Mobile.Models;
using Weather.Mobile.ViewModels;

namespace Weather.Mobile.Common
{
    public class Global
    {
        public void SetSinaWeibo()
        {
            WeiboSdk.SdkData.AppKey = "YOUR_WEIBO_APP_KEY";
            WeiboSdk.SdkData.AppSecret = "YOUR_WEIBO_APP_SECRET";
            WeiboSdk.SdkData.RedirectUri = "http://www.redirect.example";
        }

        public async void Start()
        {
            const string fileName = "weather.txt";
            // If the file is missing, nothing is loaded and the dictionary keeps what it already
            // holds.
            if (FileStorage.FileExists("Weather", fileName))
            {
                var data = FileStorage.Read("Weather", fileName);
                using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(data)))
                {
                    // The JSON helper reads from a stream, so the file text is first encoded as
                    // UTF-8 bytes in memory.
                    var cityContexts =await JsonSerializationHelper.Deserialize<CityContextCollection>(ms);
                    if (cityContexts != null)
                    {
                        foreach (var city in cityContexts.Collection)
                        {
                            // Dictionary.Add throws if a CityNum is already a key.
                            RequestContext.CityCollection.Add(city.CityNum, city);
                        }
                    }
                }
            }
        }
        
        public async void SaveToIsolatedStorage()
        {
            // The order of the saved cities is the dictionary's enumeration order.
            var cities = RequestContext.CityCollection.Values.ToList();
            var cityContexts = new CityContextCollection {Collection = cities};
            var json = await JsonSerializationHelper.Serialize(cityContexts);
            // Overwrites the whole file with the current cities.
            FileStorage.Save("Weather", "weather.txt", json);
        }
    }
}

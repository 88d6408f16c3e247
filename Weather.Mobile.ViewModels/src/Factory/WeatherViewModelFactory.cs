/*
 * Builds weather view models for one city, with files and settings keyed by the city number and
 * the model's type name. GetWeatherCache restores a model from that city's text file through
 * JsonSerializationHelper, or builds a new one and calls UpdateWeather. GetWeather always builds
 * and refreshes a new model. RemoveWeather deletes the file and its last-save-time setting.
 */
using System.Text;
using System.Threading.Tasks;
using Weather.Mobile.Core.Helpers;
using Weather.Mobile.Core.LocalStorage;

namespace Weather.Mobile.ViewModels.Factory
{
    //WeatherViewModel工厂
    public class WeatherViewModelFactory
    {
        public async static Task<T> GetWeatherCache<T>(string cityNum)
            where T : class ,IWeatherViewModel ,new()
        {
            // Only the type's simple name is used, so two types with the same name share one file
            // per city.
            var fileName = string.Format("{0}.txt", typeof(T).Name);
            
            // A cached file is restored as is, without refreshing; only a cache miss triggers
            // UpdateWeather.
            if (FileStorage.FileExists(cityNum,fileName))
            {
                var weatherString = FileStorage.Read(cityNum, fileName);
                // The stored text is turned back into UTF-8 bytes so the helper can read it from a
                // stream.
                var serializableObject = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(weatherString));
                
                return await JsonSerializationHelper.Deserialize<T>(serializableObject);
            }

            var weather = new T
            {
                CityNum = cityNum
            };
            await weather.UpdateWeather();

            return weather;

        }

        /// <summary>
        /// Unlike GetWeatherCache, this never reads the cached file and needs T to derive from
        /// WeatherViewModelBase.
        /// </summary>
        public async static Task<T> GetWeather<T>(string cityNum)
            where T : WeatherViewModelBase ,IWeatherViewModel ,new()
        {
            var weather = new T
            {
                CityNum = cityNum
            };
            await weather.UpdateWeather();

            return weather;

        }

        /// <summary>
        /// The last-save-time setting is cleared only when the file exists, so a stray setting with
        /// no file stays behind.
        /// </summary>
        public static void RemoveWeather<T>(string cityNum) where T : WeatherViewModelBase, IWeatherViewModel
        {
            var fileName = string.Format("{0}.txt",typeof(T).Name);

            if (FileStorage.FileExists(cityNum,fileName))
            {
                // The key joins city number and type name; for example, city 101 with type X gives
                // 101_X_LastSaveTime.
                SettingsStorage.Remove(string.Format("{0}_{1}_LastSaveTime", cityNum, typeof(T).Name));
                FileStorage.DeleteFile(cityNum, fileName);
            }

        }
    }
}

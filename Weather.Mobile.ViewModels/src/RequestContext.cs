/*
 * Holds the process-wide current request and a dictionary of city contexts keyed by city number.
 * The static constructor creates both before first use. SetCurrentCity makes the current city
 * whatever CityContext.CreateCityContext returns, which can be null.
 */
namespace Weather.Mobile.ViewModels
{
    using System.Collections.Generic;

    using Weather.Mobile.Core.ViewModel;

    using global::Weather.Mobile.ViewModels.ViewModel.Weather;

    public class RequestContext : ViewModelBase, IApplication
    {
        #region 静态属性

        public static RequestContext Current;
        public static Dictionary<string, CityContext> CityCollection { get; set; }
        #endregion

        #region 公有属性

        #region 城市参数

        public CityContext City { get; set; }

        #endregion

        #endregion

        static RequestContext()
        {
            Current = new RequestContext();

            CityCollection = new Dictionary<string, CityContext>();
        }

        public static void SetCurrentCity(string cityNum)
        {
            Current.City = CityContext.CreateCityContext(cityNum);
        }
    }
}

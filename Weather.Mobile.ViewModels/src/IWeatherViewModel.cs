/*
 * Contract for a bindable weather view model: a serializable city number plus an asynchronous
 * refresh that reports success.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace Weather.Mobile.ViewModels
{
    public interface IWeatherViewModel : INotifyPropertyChanged
    {
        [DataMember]
        string CityNum { get; set; }

        Task<bool> UpdateWeather();
    }
}

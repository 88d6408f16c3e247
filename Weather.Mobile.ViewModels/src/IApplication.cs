/*
 * Exposes the currently selected city context as a settable property.
 */
using Weather.Mobile.Models;

namespace Weather.Mobile.ViewModels
{
    public interface IApplication
    {
        CityContext City { get; set; }
    }
}

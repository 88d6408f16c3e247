/*
 * Wraps a list of city contexts in one settable property.
 */
namespace Weather.Mobile.ViewModels
{
    using System.Collections.Generic;
    using System.IO.IsolatedStorage;

    public class CityContextCollection
    {
        public List<CityContext> Collection { get; set; }
    }
}

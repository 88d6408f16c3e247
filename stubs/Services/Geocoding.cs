// Stand-in for the reverse geocoding service at api.weather.example/geo/<longitude>/<latitude>:
// the nearest city of the server's city table (Data/cities.csv), answered as an address whose
// part after "+" is the city id: "<province><name>+<id>".
using System;
using System.Globalization;
using System.Linq;

namespace Services
{
    static class Geocoding
    {
        public static string Address(Call call)
        {
            double longitude = double.Parse(call.Path[0], CultureInfo.InvariantCulture);
            double latitude = double.Parse(call.Path[1], CultureInfo.InvariantCulture);
            double scale = Math.Cos(latitude * Math.PI / 180);
            var city = Cities.All.OrderBy(c => Math.Pow((c.Longitude - longitude) * scale, 2) + Math.Pow(c.Latitude - latitude, 2)).First();
            return city.Province + city.Name + "+" + city.Id;
        }
    }
}

// Stand-in for the city service at data.weather.example: the server's own city table
// (Data/cities.csv: city id, name, province, longitude, latitude,
// and 1 for a hot city), and the hot-city list drawn from it.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace Services
{
    public class City
    {
        public string Id;
        public string Name;
        public string Province;
        public double Longitude;
        public double Latitude;
        public bool Hot;
    }

    public static class Cities
    {
        public static readonly List<City> All = File.ReadLines(Path.Combine(Server.DataFiles, "cities.csv")).Skip(1)
            .Select(line => line.Split(','))
            .Select(f => new City
            {
                Id = f[0],
                Name = f[1],
                Province = f[2],
                Longitude = double.Parse(f[3], CultureInfo.InvariantCulture),
                Latitude = double.Parse(f[4], CultureInfo.InvariantCulture),
                Hot = f[5] == "1"
            }).ToList();

        /// <summary>
        /// The hot cities as a JSON array of {id, name, province}.
        /// </summary>
        public static string Hot(Call call)
        {
            var hot = new JsonArray();
            foreach (var city in All.Where(c => c.Hot))
            {
                hot.Add(new JsonObject { ["id"] = city.Id, ["name"] = city.Name, ["province"] = city.Province });
            }
            return Server.Json(hot);
        }
    }
}

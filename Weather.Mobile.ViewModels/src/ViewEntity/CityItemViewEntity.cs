/*
 * Holds one city's display fields and derives from them the letter group a city belongs to and the
 * first city that matches typed input.
 */
using System.Linq;
using Weather.Mobile.Core.Helpers;
using Weather.Mobile.Models;

namespace Weather.Mobile.ViewModels.ViewEntity
{
    public class CityItemViewEntity
    {
        public string Id { get; set; }

        public string Pinyin { get; set; }

        public string Spell { get; set; }

        public string Name { get; set; }

        public string ProvinceName { get; set; }

        public static string GetFirstNameKey(CityItemViewEntity item)
        {
            // Only the first pinyin character decides the group, lowercased, so a pinyin starting
            // with "B" gives "b".
            char charKey = char.ToLower(item.Pinyin[0]);

            // Anything outside a to z, such as a digit or a non-Latin character, goes to the '#'
            // group, which is also the first group in ItemsViewEntity's list.
            if (charKey < 'a' || charKey > 'z')
            {
                charKey = '#';
            }

            return charKey.ToString();
        }

        public static CityItemViewEntity GetFirstItemBySearch(string input)
        {
            // Matching is case-sensitive on pinyin or name, and the earliest match by pinyin wins.
            // When nothing matches, there is no item.
            City firstCity = City.Cities.Where(c => c.AreaPinyin.StartsWith(input) || c.AreaName.StartsWith(input))
                .OrderBy(c => c.AreaPinyin).FirstOrDefault();
            if (firstCity == null) return null;
            // The matched city's fields are copied into a new view entity, so callers get the same
            // shape as the entries built in ItemsViewEntity.
            return new CityItemViewEntity
            {
                Id = firstCity.Id,
                Name = firstCity.AreaName,
                Pinyin = firstCity.AreaPinyin,
                Spell = firstCity.Spell,
                ProvinceName = firstCity.ProvinceName
            };
        }
    }
}

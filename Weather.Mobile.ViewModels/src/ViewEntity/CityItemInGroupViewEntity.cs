/*
 * Groups city entries under one upper-cased key, such as a letter or '#', and reports whether the
 * group holds any cities.
 */
using System.Collections.Generic;

namespace Weather.Mobile.ViewModels.ViewEntity
{
    public class CityItemInGroupViewEntity : List<CityItemViewEntity>
    {
        public CityItemInGroupViewEntity(string category)
        {
            Key = category.ToUpper();
        }

        public string Key { get; set; }

        public bool HasItems
        {
            get { return Count > 0; }
        }

    }
}

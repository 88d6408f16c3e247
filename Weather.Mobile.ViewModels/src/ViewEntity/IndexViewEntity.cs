/*
 * Plain data holder for one index entry on a given day: its abbreviation, name, level,
 * description, and whether it is a custom index.
 */
using Weather.Mobile.Models;

namespace Weather.Mobile.ViewModels.ViewEntity
{
    public class IndexViewEntity
    {
        public int Day { get; set; }
        public string Abbreviation { get; set; }
        public string Name { get; set; }
        public string Level { get; set; }
        public string Description { get; set; }
        public bool IsCustomIndex { get; set; }
    }
}

/*
 * Builds the full city index: every city becomes a view entity, the entities are sorted by pinyin,
 * and each one is placed in one of 27 groups, '#' and then a to z, shown under upper-case keys.
 */
using System.Collections.Generic;
using System.Linq;
using Weather.Mobile.Models;

namespace Weather.Mobile.ViewModels.ViewEntity
{
    /// <summary>
    /// 所有的城市
    /// </summary>
    public class ItemsViewEntity : List<CityItemInGroupViewEntity>
    {
        const string Groups = @"#abcdefghijklmnopqrstuvwxyz";

        public ItemsViewEntity()
        {
            var cityItems =  City.Cities.Select(c => new CityItemViewEntity
            {
                Id = c.Id,
                Pinyin = c.AreaPinyin,
                Spell = c.Spell,
                Name = c.AreaName,
                ProvinceName = c.ProvinceName
            })
            .OrderBy(c => c.Pinyin)
            .ToList();

            var groupMap = new Dictionary<string, CityItemInGroupViewEntity>();

            // 初始化分类
            foreach (var group in Groups)
            {
                var citys = new CityItemInGroupViewEntity(group.ToString());
                Add(citys);
                groupMap[group.ToString()] = citys;
            }

            foreach (var c in cityItems)
            {
                // GetFirstNameKey returns either '#' or a lowercase letter, and these are exactly
                // the map keys, so every city finds a group. Sorting beforehand keeps each group
                // in pinyin order.
                groupMap[CityItemViewEntity.GetFirstNameKey(c)].Add(c);
            }
        }
    }
}

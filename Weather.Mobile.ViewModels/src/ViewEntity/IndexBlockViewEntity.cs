/*
 * Keeps a list of abbreviations saved under the "CustomIndexs" settings key. Adding stores an
 * abbreviation once, deleting removes it, and each change writes the whole list back through
 * SettingsStorage.
 */
using System.Collections.Generic;
using System.Linq;
using Weather.Mobile.ViewModels.ViewModel.Weather;
using Weather.Mobile.Core.LocalStorage;

namespace Weather.Mobile.ViewModels.ViewEntity
{
	public class IndexBlockViewEntity
	{
        /// <summary>
        /// 生活指数视图实体
        /// </summary>
        public List<IndexViewEntity> Indexes { get; set; }

        /// <summary>
        /// 设置个性化生活指数
        /// </summary>
        /// <param name="abbreviation">生活指数缩写名</param>
        public static void SetCustomIndex(string abbreviation)
        {
            var indexList = SettingsStorage.Get("CustomIndexs", null);
            if (indexList == null)
            {
                SettingsStorage.Set("CustomIndexs", new List<string> { abbreviation });
            }
            else
            {
                // If the stored value is not a List<string>, the cast gives null and the add is
                // skipped without error.
                var customIndexList = indexList as List<string>;
                if (customIndexList != null && !customIndexList.Contains(abbreviation))
                {
                    customIndexList.Add(abbreviation);
                    // Writing the list back is what stores the change; an abbreviation already
                    // present skips both the Add and the write, so no duplicates build up.
                    SettingsStorage.Set("CustomIndexs", customIndexList);
                }
            }
        }

        /// <summary>
        /// 删除个性化生活指数
        /// </summary>
        /// <param name="abbreviation">生活指数缩写名</param>
        public static void DeleteCustomIndex(string abbreviation)
        {
            var indexList = SettingsStorage.Get("CustomIndexs", null);
            // With nothing stored there is nothing to delete; removing an abbreviation that is
            // absent still rewrites the unchanged list.
            if (indexList == null) return;
            var customIndexList = indexList as List<string>;
            if (customIndexList != null)
            {
                customIndexList.Remove(abbreviation);
                SettingsStorage.Set("CustomIndexs", customIndexList);
            }
        }
	}

}

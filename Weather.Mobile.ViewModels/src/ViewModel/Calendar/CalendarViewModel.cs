/*
 * Wraps Almanac.GetAlmanacInfo for a view, passing the date's year, month and day separately so
 * any time-of-day part is ignored.
 */
using System;
using System.Threading.Tasks;
using Weather.Mobile.Models;

namespace Weather.Mobile.ViewModels.ViewModel.Calendar
{
    /// <summary>
    /// 日历VM
    /// </summary>
    public class CalendarViewModel
    {
        /// <summary>
        /// 获取万年历信息
        /// </summary>
        public async Task<Almanac> GetAlmanac(DateTime date)
        {
            return await Almanac.GetAlmanacInfo(date.Year, date.Month, date.Day);
        }
    }
}

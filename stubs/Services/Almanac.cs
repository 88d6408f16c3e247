// Stand-in for the almanac service at data.weather.example/almanac/<year>/<month>/<day>.html: the
// Chinese calendar of the date under the keys "a"-"l" that the app reads. .NET's
// ChineseLunisolarCalendar gives the lunar date and the lunar year's zodiac; the day's stem and
// branch count from 1949-10-01, a 甲子 day; the month's and the year's follow the solar terms (the
// year begins at 立春), dated by the 21st-century formula (day = [Y*0.2422+C] - [L/4]). The keys
// the calendar cannot work out (d-l: auspicious and inauspicious activities, deities, lunar
// mansion) are empty.
using System;
using System.Globalization;
using System.Text.Json.Nodes;

namespace Services
{
    static class Almanac
    {
        const string Stems = "甲乙丙丁戊己庚辛壬癸";
        const string Branches = "子丑寅卯辰巳午未申酉戌亥";
        const string Zodiac = "鼠牛虎兔龙蛇马羊猴鸡狗猪";
        const string Months = "正二三四五六七八九十冬腊";
        const string Digits = "一二三四五六七八九十";

        /// <summary>
        /// The 24 solar terms in calendar order, two a month from 小寒 in January; the first of each
        /// month's pair begins a month of the stem-branch calendar.
        /// </summary>
        static readonly string[] Terms = { "小寒", "大寒", "立春", "雨水", "惊蛰", "春分", "清明", "谷雨", "立夏", "小满", "芒种", "夏至", "小暑", "大暑", "立秋", "处暑", "白露", "秋分", "寒露", "霜降", "立冬", "小雪", "大雪", "冬至" };
        static readonly double[] TermC = { 5.4055, 20.12, 3.87, 18.73, 5.63, 20.646, 4.81, 20.1, 5.52, 21.04, 5.678, 21.37, 7.108, 22.83, 7.5, 23.13, 7.646, 23.042, 8.318, 23.438, 7.438, 22.36, 7.18, 21.94 };

        public static string Day(Call call)
        {
            var date = new DateTime(int.Parse(call.Path[0]), int.Parse(call.Path[1]), int.Parse(call.Path[2].Replace(".html", "")));
            var calendar = new ChineseLunisolarCalendar();
            int year = calendar.GetYear(date), month = calendar.GetMonth(date), day = calendar.GetDayOfMonth(date);
            int leap = calendar.GetLeapMonth(year);
            string lunar = (month == leap ? "闰" : "") + Months[(leap > 0 && month >= leap ? month - 1 : month) - 1] + "月"
                + (day == 20 ? "二十" : day == 30 ? "三十" : "初十廿"[(day - 1) / 10].ToString() + Digits[(day - 1) % 10]);
            int first = 2 * (date.Month - 1);
            if (date.Day == TermDay(date.Year, first) || date.Day == TermDay(date.Year, first + 1))
            {
                lunar += " " + Terms[date.Day == TermDay(date.Year, first) ? first : first + 1];
            }

            int sexagenary = calendar.GetSexagenaryYear(date);
            int yearBranch = calendar.GetTerrestrialBranch(sexagenary) - 1;
            // The month's branch changes on the first term of each month (寅 from 立春); its stem
            // and the year's stem and branch follow the solar year, which begins at 立春.
            int monthBranch = (date.Day >= TermDay(date.Year, first) ? date.Month : date.Month - 1) % 12;
            int solarYear = date.Month > 2 || date.Month == 2 && date.Day >= TermDay(date.Year, 2) ? date.Year : date.Year - 1;
            int monthStem = ((solarYear - 4) % 10 % 5 * 2 + 2 + (monthBranch + 10) % 12) % 10;
            int days = ((int)(date - new DateTime(1949, 10, 1)).TotalDays % 60 + 60) % 60;
            string stemBranch = Stems[(solarYear - 4) % 10] + "" + Branches[(solarYear - 4) % 12] + "年 "
                + Stems[monthStem] + Branches[monthBranch] + "月 " + Stems[days % 10] + Branches[days % 12] + "日";

            var almanac = new JsonObject { ["a"] = lunar, ["b"] = stemBranch, ["c"] = Zodiac[yearBranch].ToString() };
            foreach (var key in "defghijkl")
            {
                almanac[key.ToString()] = "";
            }
            return Server.Json(almanac);
        }

        /// <summary>
        /// The day of its month on which the term falls; January's and February's terms count the
        /// leap days of the years before.
        /// </summary>
        static int TermDay(int year, int term)
        {
            int y = year % 100;
            return (int)Math.Floor(y * 0.2422 + TermC[term]) - (int)Math.Floor((term < 4 ? y - 1 : y) / 4.0);
        }
    }
}

/*
 * Turns numeric weather codes into Chinese display text and tile icon paths. Text comes from
 * WeatherParseUtil with Language.ZH_CN. The wind methods replace a parser result of "error" with a
 * fallback message, and the icon path picks a night or day folder by the local hour.
 */
using System;
using System.Json;
using RalneLio;
using System.Text.RegularExpressions;

namespace Weather.Mobile {
    public class NumConverter {

        /// <summary>
        /// 天气现象
        /// </summary>
        public static string ToWeatherPhenomena(string num) {
            // The parser result is returned as is, with no "error" fallback like the wind methods
            // have.
            return WeatherParseUtil.parseWeather(num, Language.ZH_CN);
        }

        public static string ToWindDirection(string num) {
            string symbol = WeatherParseUtil.parseWindDirection(num, Language.ZH_CN);
            if (symbol != "error") {
                return symbol;
            }
            return "暂无数据";
        }

        public static string ToWindPower(string num) {

            string symbol = WeatherParseUtil.parseWindForce(num, Language.ZH_CN);
            if (symbol != "error") {
                return symbol;
            }
            return "暂无数据";
        }

        public static string ToTileWeatherPhenomenaImage(string num) {
            // A two-digit code with a leading zero loses it, so "05" becomes "5" and icon names
            // carry no leading zero.
            if ((new Regex("^0[0-9]$")).IsMatch(num)) {                        
                num = num.Remove(0, 1);
            }

            DateTime now = DateTime.Now;
            // Hours 0–7 and 20–23 count as night, so 19:59 gives day5.png and 20:00 gives
            // night5.png.
            if (now.Hour < 8 || DateTime.Now.Hour >= 20) {
                return string.Format("/Assets/Night/night{0}.png", num);
            }

            return string.Format("/Assets/Day/day{0}.png", num);
        }
    }
}

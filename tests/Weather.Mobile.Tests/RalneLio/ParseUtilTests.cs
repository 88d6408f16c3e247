/*
 * Checks the tables that turn weather, wind and warning codes into text, and the ERROR result for
 * empty or unknown codes.
 */
using Xunit;

namespace RalneLio.Tests
{
    public class ParseUtilTests
    {
        [Fact]
        public void CodesBecomeNamesInTheAskedLanguage()
        {
            // Each |-separated code is named, and the names are joined the same way.
            Assert.Equal("晴|多云", WeatherParseUtil.parseWeather("00|01", Language.ZH_CN));
            Assert.Equal("Thundershower with hail", WeatherParseUtil.parseWeather("05", Language.EN));
            Assert.Equal("东北风", WeatherParseUtil.parseWindDirection("1", Language.ZH_CN));
            Assert.Equal("3-4级", WeatherParseUtil.parseWindForce("1", Language.ZH_CN));
        }

        [Fact]
        public void EmptyOrUnknownCodeIsError()
        {
            Assert.Equal(Constants.ERROR, WeatherParseUtil.parseWeather("", Language.ZH_CN));
            // One unknown code makes the whole answer ERROR.
            Assert.Equal(Constants.ERROR, WeatherParseUtil.parseWeather("00|77", Language.ZH_CN));
        }

        [Fact]
        public void WarningTextIsIntroductionAndDefenseGuide()
        {
            // The warning text splits on | into the introduction and the defense guide.
            string[] info = WarningParseUtil.GetWarningInfo("0204").Split('|');
            Assert.StartsWith("暴雨红色预警信号：3小时内降雨量将达100毫米以上", info[0]);
            Assert.Contains("停课", info[1]);
            Assert.Equal(Constants.ERROR, WarningParseUtil.GetWarningInfo("9999"));
        }
    }
}

/*
 * Checks the open city's life-index lists and the data series behind its live and forecast charts:
 * values, axis labels, plotted point coordinates and time labels. Each test caches Beijing, opens
 * it, and reads the index or chart objects from WeatherDataObject. The expected coordinates show
 * how values are mapped onto pixels, so changing a chart's scale or offsets means updating these
 * numbers.
 */
using System;
using System.Linq;
using Weather.Mobile.Models;
using Weather.Mobile.ViewModels.ViewModel.Chart;
using Xunit;

namespace ViewModels.Tests
{
    /// <summary>
    /// The open city's life indexes and charts, as the index, chart and trend pages use them.
    /// </summary>
    public class WeatherTests : PhoneTest
    {
        [Fact]
        public void IndexesShowEachDayAndTheCustomList()
        {
            Cached(Beijing);
            var index = Open(Beijing).WeatherDataObject.Index;
            // The default setting holds ten abbreviations, x0 to x9.
            Assert.Equal(Enumerable.Range(0, 10).Select(i => "x" + i), Settings.IndexListSetting);
            Assert.Equal("今天3", index.IndexList[3].Description);
            // Switching days changes both the description prefix and the level text of each entry.
            index.ToTomorrw();
            Assert.Equal(new[] { "明天0", "明0" }, new[] { index.IndexList[0].Description, index.IndexList[0].Level });
            index.ToAcquired();
            Assert.Equal("后天9", index.IndexList[9].Description);

            // The view is still on the day after tomorrow, so the saved list shows 后天 entries,
            // ordered x0 then x11 whatever order was passed.
            index.SaveCustomIndex(new[] { "x11", "x0" }.ToList());
            index.PropertyChange();
            Assert.Equal(new[] { "后天0", "后天11" }, index.IndexList.Select(i => i.Description));
            Assert.Equal(new[] { "x0", "x11" }, index.GetCustomIndexList().Where(i => i.IsCustomIndex).Select(i => i.Abbreviation));
            // The full list holds x0 to x11, twelve entries, and only the saved two are flagged
            // custom.
            Assert.Equal(12, index.GetCustomIndexList().Count);
            Assert.Equal("x11", UserData.AddIndexList.Last());
            // The nine defaults left out of the custom list, x1 to x9, are recorded as deleted.
            Assert.Equal(Enumerable.Range(1, 9).Select(i => "x" + i), UserData.DeleteIndexList);
        }

        [Fact]
        public void LiveChartsSampleEveryFourthHourAndDetailChartsShowTheDay()
        {
            Cached(Beijing);
            var weather = Open(Beijing).WeatherDataObject;
            var chart = weather.LiveChart;
            var release = DateTime.Today.AddHours(14);
            // Seven samples are taken: every fourth hour from 23 hours before release up to 3
            // hours before, plus the release hour itself.
            Assert.Equal(new[] { 20, 24, 23, 22, 21, 20, 24 }, chart.LiveTemperatures);
            Assert.Equal(new[] { 24, 23, 22, 21, 20 }, chart.LiveYTemperatures);
            // The Y scale is 30 per degree from a top of 20: the maximum of 24 plots at 20, and
            // the minimum of 20 plots at 20 + 4 × 30 = 140.
            Assert.Equal(new[] { 140.0, 20 }, new[] { 0, 1 }.Select(i => chart.LiveTemperaturePoints[i].Y));
            Assert.Equal(330, chart.LiveTemperaturePoints[6].X);
            Assert.Equal(new[] { release.AddHours(-23).ToString(), release.AddHours(-3).ToString(), release.ToString() }, new[] { 0, 5, 6 }.Select(i => chart.LivePartHours[i]));
            Assert.Equal(new[] { 40, 48, 56, 64, 72, 80, 88 }, chart.LiveHumidities);

            var detail = chart.GetLiveChartDetail(weather.Weather.Live);
            detail.ChangeLiveTemperatureDetailChart();
            Assert.Equal(24, detail.LiveDetailTemperatures.Count);
            Assert.Equal(new[] { 25, 24, 23, 22, 21, 20 }, detail.LiveDetailYTemperatures);
            // The detail chart uses a top of 30 and 40 per degree below its maximum of 25, so the
            // last hour's 23° plots at 110.
            Assert.Equal(30 + 40 * (25 - 23), detail.LiveDetailTemperaturePoints[23].Y);
            Assert.Equal(new[] { release.AddHours(-23).ToString(), release.ToString() }, new[] { detail.LiveDetailHours.First(), detail.LiveDetailHours.Last() });
            detail.DrawHumidityDetailChart();
            // The humidity detail is drawn on the same detail object, and its last hourly value is
            // 86.
            Assert.Equal(86, detail.LiveDetailHumidities.Last());
        }

        [Fact]
        public void ForecastChartsPlotDayAndNightOnOneAxis()
        {
            Cached(Beijing);
            var weather = Open(Beijing).WeatherDataObject;
            var chart = weather.ForecastChart;
            Assert.True(chart.IsDay);
            Assert.Equal(new[] { 20, 19, 18, 17, 16 }, chart.NightTemperatures);
            Assert.Equal(new[] { 31, 27, 23, 19, 15 }, chart.ForecastYTemperatures);
            // Day and night share one scale of 7.5 per degree from a top of 20 at 31°. A first
            // high of 30 plots at 27.5, and a low of 20 plots at 20 + 11 × 7.5 = 102.5.
            Assert.Equal(new[] { 27.5, 102.5 }, new[] { chart.DaytimeTemperaturePoints[0].Y, chart.NightTemperaturePoints[0].Y });
            // Day labels are DateTime strings, so index 2 is the third forecast day.
            Assert.Equal(DateTime.Parse("2014-07-03").ToString(), chart.ForecastPartDays[2]);

            var detail = chart.GetDetailViewModel(weather.Weather.Forecasts);
            Assert.Equal(new[] { 30, 29, 28, 27, 26, 25, 24 }, detail.DaytimeTemperatures);
            // The detail chart covers seven days with six Y labels, from 32 down to 12 in steps of
            // 4.
            Assert.Equal(new[] { 32, 28, 24, 20, 16, 12 }, detail.ForecastYTemperatures);
            // The first day point sits at X 50 and the seventh night point at X 530, which spans
            // 480 across six gaps.
            Assert.Equal(new[] { 50.0, 530 }, new[] { detail.DaytimeTemperaturePoints[0].X, detail.NightTemperaturePoints[6].X });
            Assert.Equal(7, detail.ForecastPartDays.Count);
        }
    }
}

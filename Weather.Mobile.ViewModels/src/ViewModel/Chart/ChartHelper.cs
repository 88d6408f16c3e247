/*
 * Helpers for temperature line charts. They pick a y-axis range split into a given number of equal
 * steps, produce the axis labels, and map values to canvas points. GetYInterval, or its _d variant
 * for one-decimal values, runs first and outputs the top value and the step. GetY and GetPoint
 * then take both, so the labels and the points share one scale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows;

namespace Weather.Mobile.ViewModels.ViewModel.Chart
{
    public class ChartHelper
    {
        /// <summary>
        /// 格式转换
        /// </summary>
        /// <param name="points"></param>
        public static PointCollection ConvertPointCollection(IEnumerable<Point> points)
        {
            var collection = new PointCollection();
            // Null or empty input yields an empty collection rather than null.
            if (points == null || !points.Any()) return collection;
            foreach (var item in points)
            {
                collection.Add(item);
            }
            return collection;
        }

        /// <summary>
        /// 计算Y轴温度区间
        /// </summary>
        /// <param name="values">温度集合</param>
        /// <param name="number">区间</param>
        /// <param name="maxValue">Y轴最大值</param>
        /// <returns>相邻数值之间的间隔</returns>
        public static int GetYInterval(List<int> values, double number, out int maxValue)
        {
            // values must be non-empty, since Max and Min throw on an empty list.
            var vMax = values.Max();
            var vMin = values.Min();
            // A zero span would give a step of 0, so one bound is moved by one first: the top is
            // raised when the value is at most number, otherwise the bottom is lowered.
            if (vMax == vMin)
            {
                if (vMax <= number)
                {
                    vMax++;
                }
                else
                {
                    vMin--;
                }
            }

            bool raiseMax = true;
            // Widens the span one unit at a time until it is a multiple of number. While the span
            // is at least number it alternates between raising the top and lowering the bottom;
            // below that it only raises the top. Example: values 3 and 10 with number 5 go 3–10,
            // 3–11, 2–11, 2–12, giving step 2 and top 12.
            while ((vMax - vMin) % number != 0)
            {
                if (vMax - vMin >= number)
                {
                    if (raiseMax) vMax++; else vMin--;
                }
                else
                {
                    vMax++;
                }
                raiseMax = !raiseMax;
            }
            var yInterval = (int)Math.Ceiling((vMax - vMin) / number);
            maxValue = vMax;
            return yInterval;
        }

        /// <summary>
        /// 设置Y轴的值集合
        /// </summary>
        /// <param name="number">区间</param>
        /// <param name="yInterval">相邻数值之间的间隔</param>
        /// <param name="vMax">Y轴最大值</param>
        public static IEnumerable<int> GetY(List<int> values, int number, int yInterval, int vMax)
        {
            var targets = new List<int>();
            // number intervals need number + 1 labels, listed from the top down; top 12 and step 2
            // with number 5 give 12, 10, 8, 6, 4, 2.
            var loops = number + 1;
            for (int i = 0; i < loops; i++)
            {
                targets.Add(vMax - yInterval * i);
            }
            return targets;
        }

        /// <param name="values">温度集合</param>
        /// <param name="number">区间</param>
        /// <param name="yInterval">相邻数值之间的间隔</param>
        /// <param name="vMax">Y轴最大值</param>
        /// <param name="leftMargin">左边距</param>
        /// <param name="topMargin">上边距</param>
        /// <param name="calibrationWidth">格子长</param>
        /// <param name="calibrationHeight">格子宽</param>
        public static PointCollection GetPoint(List<int> values, int number, int yInterval, int vMax, double leftMargin, double topMargin, double calibrationWidth, double calibrationHeight)
        {
            var points = new PointCollection();
            for (int i = 0; i < values.Count; i++)
            {
                // Guards the division below against a step of 0.
                if (yInterval == 0) yInterval = 1;
                // Each axis step is one cell high, so y grows as the value falls below the top,
                // and x advances one cell width per value. Example: top 12, step 2, value 8, top
                // margin 30 and cell height 40 give y = 30 + 4 * 40 / 2 = 110.
                points.Add(new Point(leftMargin + calibrationWidth * i, topMargin + (vMax - values[i]) * calibrationHeight / yInterval));
            }
            return points;
        }
        /// <summary>
        /// 计算Y轴温度区间
        /// </summary>
        /// <param name="values">温度集合</param>
        /// <param name="number">区间</param>
        /// <param name="maxValue">Y轴最大值</param>
        /// <returns>相邻数值之间的间隔</returns>
        public static double GetYInterval_d(List<double> values, double number, out double maxValue)
        {
            // Values are rounded to one decimal and scaled by 10, so the widening loop below works
            // in whole tenths; the step and top are scaled back at the end. Example: 1.5 and 2.0
            // with number 5 give a span of 5 tenths, step 0.1 and top 2.0.
            var vMax = Math.Round(values.Max(), 1) * 10;
            var vMin = Math.Round(values.Min(), 1) * 10;
            if (vMax == vMin)
            {
                if (vMax <= number)
                {
                    vMax++;
                }
                else
                {
                    vMin--;
                }
            }

            bool raiseMax = true;
            while ((vMax - vMin) % number != 0)
            {
                if (vMax - vMin >= number)
                {
                    // Unlike the integer version, the bottom is lowered only while it is above
                    // zero; otherwise the top is raised instead.
                    if (raiseMax) vMax++; else if (vMin > 0) vMin--; else vMax++;
                }
                else
                {
                    vMax++;
                }
                raiseMax = !raiseMax;
            }
            var yInterval = Math.Ceiling((vMax - vMin) / number) / 10;
            maxValue = vMax / 10;
            return yInterval;
        }

        /// <summary>
        /// 设置Y轴的值集合
        /// </summary>
        /// <param name="number">区间</param>
        /// <param name="yInterval">相邻数值之间的间隔</param>
        /// <param name="vMax">Y轴最大值</param>
        public static IEnumerable<string> GetY_d(List<double> values, int number, double yInterval, double vMax)
        {
            List<string> targets = new List<string>();
            var loops = number + 1;
            for (int i = 0; i < loops; i++)
            {
                // Rounding to one decimal keeps floating-point residue from the multiplication out
                // of the label text.
                targets.Add(Math.Round(vMax - yInterval * i, 1).ToString());
            }
            return targets;
        }

        /// <param name="values">温度集合</param>
        /// <param name="number">区间</param>
        /// <param name="yInterval">相邻数值之间的间隔</param>
        /// <param name="vMax">Y轴最大值</param>
        /// <param name="leftMargin">左边距</param>
        /// <param name="topMargin">上边距</param>
        /// <param name="calibrationWidth">格子长</param>
        /// <param name="calibrationHeight">格子宽</param>
        public static PointCollection GetPoint_d(List<double> values, int number, double yInterval, double vMax, double leftMargin, double topMargin, double calibrationWidth, double calibrationHeight)
        {
            PointCollection points = new PointCollection();
            for (int i = 0; i < values.Count; i++)
            {
                if (yInterval == 0) yInterval = 1;
                // Same mapping as GetPoint, applied to fractional values.
                points.Add(new Point(leftMargin + calibrationWidth * i, topMargin + (vMax - values[i]) * calibrationHeight / yInterval));
            }
            return points;
        }
    }
}

/*
 * The labelled dots of the trend charts drawn in code: for each point, its value as a label
 * above it and a dot on it, added to the chart's canvas.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Weather.Mobile.Controls
{
    static class ChartPoints
    {
        public static void Draw(Canvas canvas, PointCollection points, IList values, double labelRise, Color fill)
        {
            for (var i = 0; i < points.Count; i++)
            {
                var label = new TextBlock();
                label.Text = values[i].ToString();
                label.FontSize = 16;
                label.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 102, 168));
                label.Margin = new Thickness(points[i].X - 5, points[i].Y - labelRise, 0, 0);
                canvas.Children.Add(label);

                var dot = new System.Windows.Shapes.Ellipse();
                dot.Fill = new SolidColorBrush(fill);
                dot.Width = 10;
                dot.Height = 10;
                dot.Margin = new Thickness(points[i].X - 5, points[i].Y - 5, 0, 0);
                canvas.Children.Add(dot);
            }
        }
    }
}

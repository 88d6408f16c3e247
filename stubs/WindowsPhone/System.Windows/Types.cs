// Stand-in for Silverlight's System.Windows value types, enums, event arguments, resources,
// templates and styles, MessageBox and Deployment, as the phone app uses them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Xml.Linq;
using Microsoft.Phone;

namespace System.Windows
{
    /// <summary>
    /// Most types here only hold what they are given. The application's ResourceDictionary (theme
    /// set) answers keys it lacks from Theme, which builds a value from the key's name on first use
    /// and caches it. MessageBox hands the question to the host's Ask callback when one is set.
    /// </summary>
    public enum Visibility { Visible, Collapsed }
    public enum HorizontalAlignment { Left, Center, Right, Stretch }
    public enum VerticalAlignment { Top, Center, Bottom, Stretch }
    public enum TextWrapping { NoWrap = 1, Wrap = 2 }
    public enum GridUnitType { Auto, Pixel, Star }
    public enum MessageBoxButton { OK, OKCancel }
    public enum MessageBoxResult { None = 0, OK = 1, Cancel = 2, Yes = 6, No = 7 }

    public struct Thickness
    {
        public Thickness(double uniformLength) : this(uniformLength, uniformLength, uniformLength, uniformLength)
        {
        }

        public Thickness(double left, double top, double right, double bottom) : this()
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }

        public override string ToString()
        {
            return Left + "," + Top + "," + Right + "," + Bottom;
        }
    }

    public struct Point
    {
        public Point(double x, double y) : this()
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }

        public override string ToString()
        {
            return X + "," + Y;
        }
    }

    public struct Size
    {
        public Size(double width, double height) : this()
        {
            Width = width;
            Height = height;
        }

        public double Width { get; set; }
        public double Height { get; set; }
    }

    public struct Rect
    {
        public Rect(double x, double y, double width, double height) : this()
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }

    public struct GridLength
    {
        public GridLength(double pixels) : this(pixels, GridUnitType.Pixel)
        {
        }

        public GridLength(double value, GridUnitType type) : this()
        {
            Value = value;
            GridUnitType = type;
        }

        public double Value { get; private set; }
        public GridUnitType GridUnitType { get; private set; }

        public static GridLength Auto { get { return new GridLength(1, GridUnitType.Auto); } }
    }

    public struct Duration
    {
        /// <summary>
        /// The TimeSpan is dropped, so every Duration here equals Automatic; Silverlight's Duration
        /// keeps it and reports it through HasTimeSpan and TimeSpan.
        /// </summary>
        public Duration(TimeSpan timeSpan) : this()
        {
        }

        public static Duration Automatic { get { return new Duration(); } }
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEventArgs : EventArgs
    {
        public object OriginalSource { get; internal set; }
    }

    public class ExceptionRoutedEventArgs : RoutedEventArgs
    {
        public Exception ErrorException { get; internal set; }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled)
        {
            ExceptionObject = ex;
            Handled = handled;
        }

        public Exception ExceptionObject { get; set; }
        public bool Handled { get; set; }
    }

    /// <summary>Keyed resources; the application's dictionary falls back to the phone theme.</summary>
    public class ResourceDictionary : DependencyObject, IEnumerable
    {
        readonly Dictionary<object, object> items = new Dictionary<object, object>();
        internal bool theme;

        public object this[object key]
        {
            get
            {
                object v;
                return items.TryGetValue(key, out v) ? v : theme ? Theme.Find(key as string) : null;
            }
            set { items[key] = value; }
        }

        public int Count { get { return items.Count; } }

        public void Add(object key, object value)
        {
            items.Add(key, value);
        }

        public bool Contains(object key)
        {
            return items.ContainsKey(key) || (theme && Theme.Find(key as string) != null);
        }

        public bool Remove(object key)
        {
            return items.Remove(key);
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    /// <summary>The phone theme's resources (brushes, font sizes, families, text styles) by name.</summary>
    internal static class Theme
    {
        static readonly Dictionary<string, object> made = new Dictionary<string, object>();

        internal static object Find(string key)
        {
            if (key == null || !key.StartsWith("Phone"))
                return null;
            object v;
            if (made.TryGetValue(key, out v))
                return v;
            if (key.EndsWith("Brush") || key.EndsWith("Color"))
            {
                // Colors depend only on the key's name, whatever theme and accent the user picked;
                // on the phone these resources follow the user's light or dark theme and accent
                // color.
                var c = key.Contains("Background") || key.Contains("Chrome") ? Media.Color.FromArgb(255, 0, 0, 0)
                    : key.Contains("Accent") ? Media.Color.FromArgb(255, 0x1b, 0xa1, 0xe2)
                    : key.Contains("Subtle") || key.Contains("Disabled") ? Media.Color.FromArgb(0x99, 255, 255, 255)
                    : Media.Color.FromArgb(255, 255, 255, 255);
                v = key.EndsWith("Color") ? (object)c : new Media.SolidColorBrush(c);
            }
            else if (key.StartsWith("PhoneFontSize"))
            {
                var sizes = new Dictionary<string, double> { { "Small", 18.667 }, { "Normal", 20 }, { "Medium", 22.667 }, { "MediumLarge", 25.333 }, { "Large", 32 }, { "ExtraLarge", 42.667 }, { "ExtraExtraLarge", 72 }, { "Huge", 186.667 } };
                double d;
                v = sizes.TryGetValue(key.Substring("PhoneFontSize".Length), out d) ? d : 20.0;
            }
            else if (key.StartsWith("PhoneFontFamily"))
                v = new Media.FontFamily("Segoe WP " + key.Substring("PhoneFontFamily".Length));
            else if (key.EndsWith("Style"))
                v = new Style();
            else if (key.EndsWith("Margin"))
                v = new Thickness(12, 0, 12, 0);
            else if (key.EndsWith("Thickness"))
                v = new Thickness(3);
            else
                return null;
            made[key] = v;
            return v;
        }
    }

    public class FrameworkTemplate : DependencyObject
    {
        internal XElement content;
        internal XamlLoader.Context context;

        /// <summary>Makes a new element tree from the template's XAML (one per item).</summary>
        public DependencyObject LoadContent()
        {
            return content == null ? null : context.Instantiate(content);
        }
    }

    public class DataTemplate : FrameworkTemplate
    {
    }

    /// <summary>
    /// This Style has no Setters or TargetType, so it carries no property values; Silverlight's
    /// Style applies setters to elements of its target type.
    /// </summary>
    public sealed class Style : DependencyObject
    {
    }

    public sealed class PropertyPath : DependencyObject
    {
        public PropertyPath(string path, params object[] pathParameters)
        {
            Path = path;
        }

        public string Path { get; private set; }
    }

    /// <summary>Shows the message and waits for the user's answer (the host asks for ok/cancel).</summary>
    public static class MessageBox
    {
        /// <summary>Set by the phone host: shows the box and returns the user's answer.</summary>
        internal static Func<string, string, MessageBoxButton, MessageBoxResult> Ask;

        public static MessageBoxResult Show(string messageBoxText)
        {
            return Show(messageBoxText, "", MessageBoxButton.OK);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            if (Ask != null)
                return Ask(messageBoxText, caption, button);
            // With no host callback, the message is only printed and OK is returned at once;
            // Silverlight's MessageBox waits for the user to press a button.
            PhoneOutput.Print("message", (string.IsNullOrEmpty(caption) ? "" : caption + ": ") + messageBoxText);
            return MessageBoxResult.OK;
        }
    }

    public class Deployment : DependencyObject
    {
        static readonly Deployment current = new Deployment();

        public static Deployment Current { get { return current; } }
    }
}

namespace System.Windows.Interop
{
    public sealed class SilverlightHost
    {
        readonly Settings settings = new Settings();

        public Settings Settings { get { return settings; } }
    }

    public sealed class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }
}

namespace System.Windows.Markup
{
    /// <summary>Names the property that a XAML element's children or text go to.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}

namespace System.Windows.Ink
{
    // Imported by the app's files; none of its types is used.
    internal class Stroke
    {
    }
}

namespace System.Windows.Automation
{
    internal class AutomationProperties
    {
    }
}

namespace System.Windows.Documents
{
    internal class Run
    {
    }
}

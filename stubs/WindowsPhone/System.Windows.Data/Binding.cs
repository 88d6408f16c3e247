// Stand-in for Silverlight's data binding: {Binding} with a dotted Path from the DataContext (or an
// ElementName), Mode (TwoWay writes back), Converter and ConverterParameter, following
// INotifyPropertyChanged along the path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Markup;

namespace System.Windows.Data
{
    public enum BindingMode { OneWay = 1, OneTime = 2, TwoWay = 3 }

    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public class Binding
    {
        public Binding()
        {
            Mode = BindingMode.OneWay;
        }

        public Binding(string path) : this()
        {
            Path = new PropertyPath(path);
        }

        public PropertyPath Path { get; set; }
        public BindingMode Mode { get; set; }
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
    }

    /// <summary>One binding on one element property.</summary>
    internal sealed class BindingExpression
    {
        internal readonly DependencyObject Target;
        internal readonly PropertyInfo Property;
        internal readonly Binding Binding;
        readonly List<Action> unsubscribe = new List<Action>();
        object leafOwner;
        string leafName;
        bool applied;

        internal BindingExpression(DependencyObject target, PropertyInfo property, Binding binding)
        {
            Target = target;
            Property = property;
            Binding = binding;
        }

        string[] Parts
        {
            get
            {
                var p = Binding.Path?.Path;
                return string.IsNullOrEmpty(p) || p == "." ? new string[0] : p.Split('.');
            }
        }

        internal void Refresh()
        {
            if (!Target.CheckAccess())
            {
                Target.Dispatcher.BeginInvoke(Refresh);
                return;
            }
            foreach (var u in unsubscribe)
                u();
            unsubscribe.Clear();
            leafOwner = null;
            // a binding of DataContext itself reads the parent's
            var fe = Target as FrameworkElement;
            object value = Property.Name == "DataContext" ? (fe?.Parent as FrameworkElement)?.DataContext : fe?.DataContext;
            if (value == null)
            {
                // a binding that loses its source (DataContext set to null) leaves the property at
                // its default, as Silverlight's does
                if (applied && !Property.PropertyType.IsValueType)
                {
                    Target.updatingFrom = this;
                    Property.SetValue(Target, null);
                    Target.updatingFrom = null;
                }
                applied = false;
                return;
            }
            foreach (var part in Parts)
            {
                if (value == null)
                    break;
                Subscribe(value, part);
                leafOwner = value;
                leafName = part;
                value = Read(value, part);
            }
            if (Binding.Mode == BindingMode.OneTime)
                foreach (var u in unsubscribe)
                    u();
            if (Binding.Converter != null)
                value = Binding.Converter.Convert(value, Property.PropertyType, Binding.ConverterParameter, CultureInfo.CurrentCulture);
            try
            {
                Target.updatingFrom = this;
                Property.SetValue(Target, XamlLoader.ConvertTo(value, Property.PropertyType));
                applied = true;
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidCastException)
            {
                // a value the property can't take leaves it as it was, as a failed binding does
            }
            finally
            {
                Target.updatingFrom = null;
            }
        }

        void Subscribe(object source, string part)
        {
            var npc = source as INotifyPropertyChanged;
            if (npc == null)
                return;
            string name = part.Split('[')[0];
            PropertyChangedEventHandler h = (s, e) =>
            {
                if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)
                    Refresh();
            };
            npc.PropertyChanged += h;
            unsubscribe.Add(() => npc.PropertyChanged -= h);
        }

        static object Read(object source, string part)
        {
            int bracket = part.IndexOf('[');
            string name = bracket < 0 ? part : part.Substring(0, bracket);
            object v = name.Length == 0 ? source : source.GetType().GetProperty(name)?.GetValue(source);
            if (bracket < 0 || v == null)
                return v;
            string index = part.Substring(bracket + 1).TrimEnd(']');
            int i;
            if (v is IList && int.TryParse(index, out i))
                return ((IList)v)[i];
            var indexer = v.GetType().GetProperty("Item");
            return indexer?.GetValue(v, new object[] { XamlLoader.ConvertTo(index, indexer.GetIndexParameters()[0].ParameterType) });
        }

        /// <summary>Writes the element's new value back to the source (TwoWay).</summary>
        internal void UpdateSource(object value)
        {
            if (leafOwner == null)
                return;
            var p = leafOwner.GetType().GetProperty(leafName);
            if (p == null || !p.CanWrite)
                return;
            if (Binding.Converter != null)
                value = Binding.Converter.ConvertBack(value, p.PropertyType, Binding.ConverterParameter, CultureInfo.CurrentCulture);
            // An exception from ConvertBack or the source setter propagates to the caller here,
            // whereas Silverlight's binding engine catches it during a source update and reports
            // it only when ValidatesOnExceptions is set.
            p.SetValue(leafOwner, XamlLoader.ConvertTo(value, p.PropertyType));
        }
    }
}

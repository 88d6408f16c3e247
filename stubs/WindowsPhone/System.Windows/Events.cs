// Part of the Silverlight stand-in: raises an element's events by name (for the phone host's
// fingers), bubbling mouse and gesture events up the element tree as routed events do.
using System;
using System.Reflection;
using System.Windows.Input;

namespace System.Windows
{
    internal static class Events
    {
        /// <summary>Calls the handlers of the named event on target, with target as sender.</summary>
        internal static void RaiseEvent(this object target, string name, EventArgs e)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null && typeof(Delegate).IsAssignableFrom(f.FieldType))
                {
                    ((Delegate)f.GetValue(target))?.DynamicInvokeUnwrapped(target, e);
                    return;
                }
            }
        }

        static void DynamicInvokeUnwrapped(this Delegate d, params object[] args)
        {
            try
            {
                d.DynamicInvoke(args);
            }
            catch (TargetInvocationException ex)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
        }

        /// <summary>Raises a routed event from the element up through its parents until handled.</summary>
        internal static void Bubble(FrameworkElement from, string name, RoutedEventArgs e)
        {
            e.OriginalSource = from;
            for (var el = from; el != null; el = el.Parent as FrameworkElement)
            {
                el.RaiseEvent(name, e);
                if ((e as MouseButtonEventArgs)?.Handled == true || (e as GestureEventArgs)?.Handled == true)
                    return;
            }
        }
    }
}

// Stand-in for Silverlight's Application: the running app object, its root visual, resources and
// lifetime objects, and LoadComponent, which reads a page's embedded XAML at run time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Interop;
using System.Windows.Markup;

namespace System.Windows
{
    public partial class Application
    {
        static Application current;
        readonly SilverlightHost host = new SilverlightHost();
        readonly List<object> lifetimeObjects = new List<object>();

        public Application()
        {
            current = this;
            Resources = new ResourceDictionary { theme = true };
        }

        public static Application Current { get { return current; } }

        public UIElement RootVisual { get; set; }

        public ResourceDictionary Resources { get; set; }

        public IList ApplicationLifetimeObjects { get { return lifetimeObjects; } }

        public SilverlightHost Host { get { return host; } }

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.Load(component, resourceLocator);
        }

        /// <summary>Raises UnhandledException; true when a handler marked it handled.</summary>
        internal static bool RaiseUnhandled(Exception ex)
        {
            var e = new ApplicationUnhandledExceptionEventArgs(ex, false);
            current?.UnhandledException?.Invoke(current, e);
            return e.Handled;
        }
    }
}

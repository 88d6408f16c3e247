// Stand-in for Silverlight's XAML parser: reads a page's embedded .xaml at run time and builds its
// elements. Elements by xmlns (the presentation namespace, or clr-namespace:N;assembly=A, found
// among the loaded assemblies when A is a phone assembly that does not exist here); attributes
// converted to the property's type (unknown ones ignored); property elements; content properties;
// x:Name registered for FindName; x:Key resources; event attributes wired to the component's
// methods; {StaticResource}, {Binding}, {x:Null}; a sys:String element is its text. Templates keep
// their XAML and are made per item.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

namespace System.Windows.Markup
{
    internal static class XamlLoader
    {
        const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        const string X = "http://schemas.microsoft.com/winfx/2006/xaml";
        static readonly string[] PresentationNamespaces =
        {
            "System.Windows", "System.Windows.Controls", "System.Windows.Controls.Primitives", "System.Windows.Shapes",
            "System.Windows.Media", "System.Windows.Media.Animation", "System.Windows.Media.Imaging", "System.Windows.Data",
            "System.Windows.Navigation",
        };
        /// <summary>Element types by XML name; the phone forgets them when it starts an app instance.</summary>
        internal static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static void Load(object component, Uri uri)
        {
            var info = Application.GetResourceStream(uri);
            if (info == null)
                throw new InvalidOperationException("XAML resource not found: " + uri);
            XElement root;
            using (info.Stream)
                root = XElement.Load(info.Stream);
            var ctx = new Context { Component = component, File = uri.OriginalString, Scopes = new List<ResourceDictionary>() };
            var type = ResolveType(root.Name, ctx);
            if (!type.IsInstanceOfType(component))
                throw new InvalidOperationException(uri + ": the root " + type.Name + " is not a base of " + component.GetType());
            var names = new Dictionary<string, object>();
            ctx.Names = names;
            var fe = component as FrameworkElement;
            if (fe != null)
                fe.names = names;
            ctx.Fill(component, root);
        }

        /// <summary>Where one XAML file's elements are built: its component, namescope and resources.</summary>
        internal sealed class Context
        {
            internal object Component;
            internal string File;
            internal Dictionary<string, object> Names;
            internal List<ResourceDictionary> Scopes;

            /// <summary>A template's tree: a new namescope, the file's component and resources.</summary>
            internal DependencyObject Instantiate(XElement e)
            {
                var ctx = new Context { Component = Component, File = File, Names = new Dictionary<string, object>(), Scopes = new List<ResourceDictionary>(Scopes) };
                var made = ctx.Create(e);
                var fe = made as FrameworkElement;
                if (fe != null)
                    fe.names = ctx.Names;
                return made as DependencyObject;
            }

            internal object Create(XElement e)
            {
                var type = ResolveType(e.Name, this);
                if (typeof(FrameworkTemplate).IsAssignableFrom(type))
                {
                    var t = (FrameworkTemplate)Activator.CreateInstance(type);
                    t.content = e.Elements().FirstOrDefault(c => !c.Name.LocalName.Contains("."));
                    t.context = new Context { Component = Component, File = File, Scopes = new List<ResourceDictionary>(Scopes) };
                    return t;
                }
                if (type == typeof(string))
                    return e.Value;
                object o;
                try
                {
                    o = Activator.CreateInstance(type);
                }
                catch (TargetInvocationException ex)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                    throw;
                }
                Fill(o, e);
                return o;
            }

            /// <summary>Sets the attributes, property elements and content of o from e.</summary>
            internal void Fill(object o, XElement e)
            {
                var fe = o as FrameworkElement;
                if (fe != null)
                    Scopes.Insert(0, fe.Resources);
                if (o is Application)
                    Scopes.Insert(0, ((Application)o).Resources);
                try
                {
                    foreach (var a in e.Attributes())
                    {
                        try
                        {
                            SetAttribute(o, e, a);
                        }
                        catch (Exception ex) when (!(ex is InvalidOperationException) && !(ex is TargetInvocationException))
                        {
                            // Errors surface as InvalidOperationException naming the file, element
                            // and attribute, whereas Silverlight's parser raises
                            // XamlParseException with a line and position.
                            throw new InvalidOperationException(File + ": " + e.Name.LocalName + " " + a.Name.LocalName + "=\"" + a.Value + "\": " + ex.Message, ex);
                        }
                    }
                    var content = new List<object>();
                    foreach (var node in e.Nodes())
                    {
                        var c = node as XElement;
                        if (c == null)
                        {
                            var text = (node as XText)?.Value.Trim();
                            if (!string.IsNullOrEmpty(text))
                                content.Add(text);
                        }
                        else if (c.Name.LocalName.Contains("."))
                            SetPropertyElement(o, c);
                        else if (!Ignorable(c))
                            content.Add(Create(c));
                    }
                    if (content.Count > 0)
                        AddContent(o, ContentProperty(o.GetType()), content);
                }
                finally
                {
                    if (fe != null)
                        Scopes.Remove(fe.Resources);
                    if (o is Application)
                        Scopes.Remove(((Application)o).Resources);
                }
            }

            static bool Ignorable(XElement e)
            {
                var ns = e.Name.NamespaceName;
                // Only elements in these two fixed namespaces are skipped, whereas Silverlight
                // skips whichever namespaces the mc:Ignorable attribute lists.
                return ns == "http://schemas.microsoft.com/expression/blend/2008" || ns == "http://schemas.openxmlformats.org/markup-compatibility/2006";
            }

            void SetAttribute(object o, XElement e, XAttribute a)
            {
                if (a.IsNamespaceDeclaration)
                    return;
                string ns = a.Name.NamespaceName, name = a.Name.LocalName;
                if (ns == X)
                {
                    if (name == "Name")
                        Register(o, a.Value);
                    return;
                }
                if (ns.Length > 0 && !ns.StartsWith("clr-namespace:") && ns != Presentation)
                    return;
                if (name.Contains("."))
                {
                    SetAttached(o, XName.Get(name.Substring(0, name.IndexOf('.')), ns.Length > 0 ? ns : e.GetDefaultNamespace().NamespaceName), name.Substring(name.IndexOf('.') + 1), Value(a.Value));
                    return;
                }
                var ev = o.GetType().GetEvent(name);
                if (ev != null)
                {
                    ev.AddEventHandler(o, Handler(ev.EventHandlerType, a.Value));
                    return;
                }
                if (name == "Name" && o is FrameworkElement)
                    Register(o, a.Value);
                var p = o.GetType().GetProperty(name);
                // An attribute naming no property or event is silently ignored, like attributes in
                // unknown namespaces above, whereas Silverlight's parser throws for an unknown
                // member.
                if (p == null)
                    return;
                object v = Value(a.Value);
                if (v is Binding)
                {
                    if (o is DependencyObject)
                        ((DependencyObject)o).AddBinding(new BindingExpression((DependencyObject)o, p, (Binding)v));
                    return;
                }
                Assign(o, p, v);
            }

            void Register(object o, string name)
            {
                Names[name] = o;
                var fe = o as FrameworkElement;
                if (fe != null)
                    fe.Name = name;
            }

            Delegate Handler(Type delegateType, string method)
            {
                for (var t = Component?.GetType(); t != null; t = t.BaseType)
                {
                    var m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                    if (m != null)
                        return m.IsStatic ? Delegate.CreateDelegate(delegateType, m) : Delegate.CreateDelegate(delegateType, Component, m);
                }
                throw new InvalidOperationException(File + ": no handler " + method + " on " + Component?.GetType());
            }

            void SetAttached(object o, XName owner, string prop, object v)
            {
                Type ownerType = TryResolveType(owner, this);
                // An owner type that cannot be resolved is silently skipped, whereas Silverlight's
                // parser fails on an unknown attached property owner.
                if (ownerType == null)
                    return;
                if (ownerType.IsInstanceOfType(o) && ownerType.GetProperty(prop) != null)
                {
                    var p = ownerType.GetProperty(prop);
                    if (v is Binding && o is DependencyObject)
                        ((DependencyObject)o).AddBinding(new BindingExpression((DependencyObject)o, p, (Binding)v));
                    else
                        Assign(o, p, v);
                    return;
                }
                var set = ownerType.GetMethod("Set" + prop, BindingFlags.Public | BindingFlags.Static);
                if (set != null)
                    set.Invoke(null, new[] { o, ConvertTo(v, set.GetParameters()[1].ParameterType) });
                else if (o is DependencyObject)
                    ((DependencyObject)o).values[ownerType.Name + "." + prop] = v;
            }

            void SetPropertyElement(object o, XElement c)
            {
                string local = c.Name.LocalName;
                var owner = TryResolveType(XName.Get(local.Substring(0, local.IndexOf('.')), c.Name.NamespaceName), this);
                string prop = local.Substring(local.IndexOf('.') + 1);
                // A property element whose owner type cannot be resolved is dropped with its
                // children, whereas Silverlight fails on it.
                if (owner == null)
                    return;
                var own = owner.IsInstanceOfType(o) ? owner.GetProperty(prop) : null;
                var dict = own?.GetValue(o) as ResourceDictionary;
                var children = new List<object>();
                foreach (var x in c.Elements().Where(x => !Ignorable(x)))
                {
                    var made = Create(x);
                    if (dict == null)
                        children.Add(made);
                    else
                        dict[(x.Attribute(XName.Get("Key", X)) ?? x.Attribute(XName.Get("Name", X)))?.Value ?? (object)made.GetType()] = made;
                }
                if (own != null && dict == null)
                    AddContent(o, own, children);
                else if (own == null && children.Count > 0)
                    SetAttached(o, XName.Get(owner.Name, c.Name.NamespaceName), prop, children[0]);
            }

            /// <summary>Children go into a collection property, or set it (one child, or the text).</summary>
            void AddContent(object o, PropertyInfo p, List<object> children)
            {
                if (p == null)
                    throw new InvalidOperationException(File + ": " + o.GetType().Name + " takes no content");
                var current = p.GetValue(o);
                if (current is IList && !(children.Count == 1 && p.CanWrite && p.PropertyType.IsInstanceOfType(children[0])))
                {
                    foreach (var child in children)
                        ((IList)current).Add(child);
                }
                else
                    Assign(o, p, children.Count == 1 ? children[0] : string.Concat(children));
            }

            static void Assign(object o, PropertyInfo p, object v)
            {
                if (p.CanWrite)
                    p.SetValue(o, ConvertTo(v, p.PropertyType));
            }

            /// <summary>An attribute's value: a markup extension's result, or the text itself.</summary>
            object Value(string text)
            {
                if (!text.StartsWith("{"))
                    return text;
                if (text.StartsWith("{}"))
                    return text.Substring(2);
                string body = text.Substring(1, text.Length - 2).Trim();
                int sp = body.IndexOfAny(new[] { ' ', ',' });
                string kind = sp < 0 ? body : body.Substring(0, sp);
                var args = Split(sp < 0 ? "" : body.Substring(sp + 1));
                switch (kind)
                {
                    case "StaticResource":
                        return Resource(args[0].Value);
                    case "x:Null":
                        return null;
                    case "Binding":
                        var b = new Binding();
                        foreach (var arg in args)
                        {
                            // Only Path, Mode, Converter and ConverterParameter are read; other
                            // keys such as ElementName, Source or StringFormat are dropped without
                            // error, whereas Silverlight applies them.
                            switch (arg.Key ?? "Path")
                            {
                                case "Path": b.Path = new PropertyPath(arg.Value); break;
                                case "Mode": b.Mode = (BindingMode)Enum.Parse(typeof(BindingMode), arg.Value); break;
                                case "Converter": b.Converter = (IValueConverter)Value(arg.Value); break;
                                case "ConverterParameter": b.ConverterParameter = Value(arg.Value); break;
                            }
                        }
                        return b;
                    // Any other markup extension, such as {TemplateBinding} or {RelativeSource},
                    // gives null here, whereas Silverlight's parser evaluates the extensions it
                    // knows and fails on the rest.
                    default:
                        return null;
                }
            }

            static List<KeyValuePair<string, string>> Split(string s)
            {
                var list = new List<KeyValuePair<string, string>>();
                int depth = 0, start = 0;
                for (int i = 0; i <= s.Length; i++)
                {
                    if (i < s.Length && s[i] == '{') depth++;
                    else if (i < s.Length && s[i] == '}') depth--;
                    else if (i == s.Length || (s[i] == ',' && depth == 0))
                    {
                        var part = s.Substring(start, i - start).Trim();
                        start = i + 1;
                        if (part.Length == 0)
                            continue;
                        int eq = part.IndexOf('=');
                        bool named = eq > 0 && !part.Substring(0, eq).Contains("{");
                        list.Add(new KeyValuePair<string, string>(named ? part.Substring(0, eq).Trim() : null, (named ? part.Substring(eq + 1) : part).Trim().Trim('\'')));
                    }
                }
                return list;
            }

            object Resource(string key)
            {
                foreach (var d in Scopes)
                    if (d.Contains(key))
                        return d[key];
                var app = Application.Current?.Resources;
                if (app != null && app.Contains(key))
                    return app[key];
                var theme = Theme.Find(key);
                if (theme == null)
                    throw new InvalidOperationException(File + ": no resource " + key);
                return theme;
            }
        }

        static PropertyInfo ContentProperty(Type t)
        {
            var a = t.GetCustomAttributes(typeof(ContentPropertyAttribute), true).FirstOrDefault() as ContentPropertyAttribute;
            return a == null ? null : t.GetProperty(a.Name);
        }

        static Type ResolveType(XName name, Context ctx)
        {
            var t = TryResolveType(name, ctx);
            if (t == null)
                throw new InvalidOperationException(ctx.File + ": unknown element " + name);
            return t;
        }

        static Type TryResolveType(XName name, Context ctx)
        {
            string key = name.ToString();
            Type t;
            lock (types)
                if (types.TryGetValue(key, out t))
                    return t;
            string ns = name.NamespaceName, local = name.LocalName;
            IEnumerable<string> fullNames;
            string assemblyName = null;
            if (ns == Presentation)
                fullNames = PresentationNamespaces.Select(n => n + "." + local);
            else if (ns.StartsWith("clr-namespace:"))
            {
                var parts = ns.Substring("clr-namespace:".Length).Split(';');
                fullNames = new[] { parts[0] + "." + local };
                var asm = parts.FirstOrDefault(p => p.StartsWith("assembly="));
                assemblyName = asm?.Substring("assembly=".Length);
            }
            else
                return null;
            var candidates = new List<Assembly>();
            if (assemblyName != null)
            {
                var named = Application.FindAssembly(assemblyName);
                if (named != null)
                    candidates.Add(named);
            }
            if (ns == Presentation)
                candidates.Add(typeof(XamlLoader).Assembly);
            var home = ctx.Component?.GetType().Assembly;
            if (home != null)
            {
                candidates.Add(home);
                foreach (var r in home.GetReferencedAssemblies())
                {
                    var a = Application.FindAssembly(r.Name);
                    if (a != null)
                        candidates.Add(a);
                }
            }
            candidates.AddRange(AppDomain.CurrentDomain.GetAssemblies());
            t = candidates.SelectMany(a => fullNames.Select(a.GetType)).FirstOrDefault(x => x != null && x.IsPublic);
            if (t != null)
                lock (types)
                    types[key] = t;
            return t;
        }

        /// <summary>Converts a XAML text or bound value to a property's type.</summary>
        internal static object ConvertTo(object v, Type type)
        {
            var u = Nullable.GetUnderlyingType(type);
            if (u != null)
            {
                if (v == null || (v as string) == "")
                    return null;
                type = u;
            }
            if (v == null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(v))
                return v;
            var s = v as string;
            if (type == typeof(string))
                return v.ToString();
            if (s == null)
            {
                if (v is IConvertible && typeof(IConvertible).IsAssignableFrom(type) && !type.IsEnum)
                    return System.Convert.ChangeType(v, type, CultureInfo.InvariantCulture);
                if (v is Uri && type.IsAssignableFrom(typeof(BitmapImage)))
                    return new BitmapImage((Uri)v);
                s = v.ToString();
            }
            s = s.Trim();
            if (type.IsEnum)
                return Enum.Parse(type, s, true);
            if (type == typeof(double))
                return s == "Auto" ? double.NaN : double.Parse(s, CultureInfo.InvariantCulture);
            if (type == typeof(Thickness))
            {
                var n = Numbers(s);
                return n.Length == 1 ? new Thickness(n[0]) : n.Length == 2 ? new Thickness(n[0], n[1], n[0], n[1]) : new Thickness(n[0], n[1], n[2], n[3]);
            }
            if (type == typeof(Color))
                return Color.Parse(s);
            if (type.IsAssignableFrom(typeof(SolidColorBrush)))
                return new SolidColorBrush(Color.Parse(s));
            if (type == typeof(GridLength))
            {
                if (s == "Auto")
                    return GridLength.Auto;
                if (s.EndsWith("*"))
                    return new GridLength(s == "*" ? 1 : double.Parse(s.TrimEnd('*'), CultureInfo.InvariantCulture), GridUnitType.Star);
                return new GridLength(double.Parse(s, CultureInfo.InvariantCulture));
            }
            if (type == typeof(Uri))
                return new Uri(s, UriKind.RelativeOrAbsolute);
            if (type.IsAssignableFrom(typeof(BitmapImage)))
                return s.Length == 0 ? null : new BitmapImage(new Uri(s, UriKind.RelativeOrAbsolute));
            if (type == typeof(PropertyPath))
                return new PropertyPath(s);
            if (type == typeof(FontFamily))
                return new FontFamily(s);
            if (type == typeof(PointCollection))
            {
                var n = Numbers(s);
                var pc = new PointCollection();
                for (int i = 0; i + 1 < n.Length; i += 2)
                    pc.Add(new Point(n[i], n[i + 1]));
                return pc;
            }
            if (type == typeof(Duration))
                return s == "Automatic" ? Duration.Automatic : new Duration(TimeSpan.Parse(s, CultureInfo.InvariantCulture));
            return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(s);
        }

        static double[] Numbers(string s)
        {
            return s.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray();
        }
    }
}

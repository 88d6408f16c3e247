// Stand-in for the phone that runs the app: loads the app's assembly (resolving its dependencies
// from the same folder), reads its WMAppManifest.xml, makes the App, raises Launching, navigates
// to the manifest's start page and runs the UI queue; then takes the user's commands. Tests drive
// it in-process: new Phone(writer, answers).Start(path), then Run(reader) or Execute(line).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Navigation;
using System.Windows.Threading;
using System.Xml.Linq;
using Microsoft.Phone;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Scheduler;
using Microsoft.Phone.Shell;
using Windows.Phone.Speech.VoiceCommands;

namespace PhoneHost
{
    /// <summary>
    /// The phone. Commands: show; tap, hold &lt;name | shown text | list[i]&gt;; type &lt;name&gt;
    /// &lt;text&gt;; select &lt;name&gt; &lt;index&gt;; back; ok, cancel (a message box); nav &lt;uri&gt;
    /// (a tile tap); say &lt;words&gt; (a voice command), both a new start of a closed or background
    /// app; wait &lt;seconds&gt;; tiles; agent; deactivate; activate [tombstoned]; close; quit.
    /// </summary>
    public sealed class Phone
    {
        /// <summary>The app's build output, looked for from the working folder and this program's.</summary>
        public const string DefaultApp = "Weather.Mobile/bin/Debug/net10.0/Weather.Mobile.dll";
        /// <summary>
        /// Static so that the Resolving handler, which is hooked only on the first Start, and every
        /// AppInstance look in the folder of the latest app started.
        /// </summary>
        static string resolveFrom;
        readonly TextWriter output;
        string appPath;
        TextReader input;
        Assembly app;
        XElement manifest;
        string message;
        bool background;

        /// <summary>input: where the user's answers come from while the app starts (a message box
        /// on its first page); Run reads on from the reader it is given.</summary>
        public Phone(TextWriter output, TextReader input = null)
        {
            this.output = output;
            this.input = input;
            PhoneOutput.Write = output.WriteLine;
            IdleTimeout = TimeSpan.FromSeconds(15);
        }

        /// <summary>How long a command may wait for the app's queued and async work to finish.</summary>
        public TimeSpan IdleTimeout { get; set; }

        /// <summary>Print each command read (for scripts).</summary>
        public bool Echo { get; set; }

        /// <summary>The app is started and has neither closed nor crashed.</summary>
        public bool Running { get; private set; }

        static PhoneApplicationFrame Frame { get { return PhoneApplicationFrame.root; } }

        string Manifest(string element, string attribute)
        {
            return (string)manifest?.Descendants().FirstOrDefault(e => e.Name.LocalName == element)?.Attribute(attribute);
        }

        /// <summary>Loads the app at appPath (null: the default build output) and launches it.</summary>
        public bool Start(string appPath = null)
        {
            // With no path given, tries the default build output from the working folder and then
            // from this program's folder, each with zero to six "../" steps, and takes the first
            // that exists.
            appPath = appPath ?? new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory }
                .SelectMany(d => Enumerable.Range(0, 7).Select(up => Path.Combine(new[] { d }.Concat(Enumerable.Repeat("..", up)).Concat(new[] { DefaultApp }).ToArray())))
                .FirstOrDefault(File.Exists);
            if (appPath == null || !File.Exists(appPath))
            {
                PhoneOutput.Print("phone", "no app at " + (appPath ?? DefaultApp) + ": build it first");
                return false;
            }
            appPath = Path.GetFullPath(appPath);
            if (resolveFrom == null)
                AssemblyLoadContext.Default.Resolving += (context, name) =>
                {
                    var p = Path.Combine(resolveFrom, name.Name + ".dll");
                    return File.Exists(p) ? context.LoadFromAssemblyPath(p) : null;
                };
            resolveFrom = Path.GetDirectoryName(appPath);
            // the app's install folder, where it reads its package files (WMAppManifest.xml)
            Directory.SetCurrentDirectory(resolveFrom);
            var assemblyName = AssemblyName.GetAssemblyName(appPath).Name;
            // An assembly of the same name already in the default context is reused, so a second
            // Start in one process does not load the app a second time.
            app = AssemblyLoadContext.Default.Assemblies.FirstOrDefault(a => a.GetName().Name == assemblyName)
                ?? AssemblyLoadContext.Default.LoadFromAssemblyPath(appPath);
            this.appPath = appPath;
            var resource = app.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith("WMAppManifest.xml", StringComparison.OrdinalIgnoreCase));
            var file = new[] { "WMAppManifest.xml", "Properties/WMAppManifest.xml" }.Select(f => Path.Combine(resolveFrom, f)).FirstOrDefault(File.Exists);
            if (resource != null)
                using (var s = app.GetManifestResourceStream(resource))
                    manifest = XElement.Load(s);
            else if (file != null)
                manifest = XElement.Load(file);
            else
            {
                PhoneOutput.Print("phone", "no WMAppManifest.xml in " + assemblyName + " (embedded) or beside it");
                return false;
            }
            return Launch(null);
        }

        /// <summary>Starts the app afresh: App, Launching, then the start page (or the given link).</summary>
        bool Launch(string uri)
        {
            // Clears the platform's static state (UI queue, frame, popups, context menu, focus,
            // tiles, notification channels, XAML types), so that each launch begins on an empty
            // phone; the message box and agent hooks are pointed at this Phone each time.
            Dispatcher.Ui.Reset();
            PhoneApplicationFrame.root = null;
            Popup.open.Clear();
            ContextMenu.open = null;
            Control.focused = null;
            ShellTile.Forget();
            Microsoft.Phone.Notification.HttpNotificationChannel.channels.Clear();
            XamlLoader.types.Clear();
            MessageBox.Ask = Ask;
            ScheduledActionService.RunAgent = RunAgent;
            background = false;
            var type = app.GetTypes().FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && !t.IsAbstract);
            var page = uri ?? "/" + (Manifest("DefaultTask", "NavigationPage") ?? "MainPage.xaml").TrimStart('/');
            Running = OnUi(() =>
            {
                try
                {
                    Activator.CreateInstance(type);
                }
                catch (TargetInvocationException e)
                {
                    // Rethrows the constructor's own exception, so the crash that Pump prints
                    // shows it rather than the reflection wrapper.
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                PhoneApplicationService.Current?.RaiseLaunching();
                if (Frame == null)
                    throw new InvalidOperationException("the app made no PhoneApplicationFrame");
                Frame.Navigate(new Uri(page, UriKind.RelativeOrAbsolute));
            });
            if (Running)
                PhoneOutput.Print("phone", Manifest("App", "Title") + " " + Manifest("App", "Version") + " started: " + Frame.CurrentSource);
            return Running;
        }

        /// <summary>A new instance of the app: its assemblies and libraries loaded afresh from its
        /// folder, so that nothing but what is stored is kept; the phone's platform stays.</summary>
        sealed class AppInstance : AssemblyLoadContext
        {
            protected override Assembly Load(AssemblyName name)
            {
                var path = Path.Combine(resolveFrom, name.Name + ".dll");
                return name.Name == typeof(Application).Assembly.GetName().Name || !File.Exists(path) ? null : LoadFromAssemblyPath(path);
            }
        }

        /// <summary>Runs an action on the UI queue, then the queue until idle; false if the app crashed.</summary>
        bool OnUi(Action action)
        {
            Dispatcher.Ui.Post(action);
            return Pump(IdleTimeout, null);
        }

        bool Pump(TimeSpan max, Func<bool> done)
        {
            try
            {
                Dispatcher.Ui.Run(max, done);
                return true;
            }
            catch (Exception e)
            {
                Running = false;
                PhoneOutput.Print("crash", e.ToString());
                return false;
            }
        }

        /// <summary>Reads and runs commands until the input ends or says quit.</summary>
        public void Run(TextReader reader)
        {
            input = reader;
            string line;
            while ((line = input.ReadLine()) != null)
            {
                if (Echo)
                    output.WriteLine("> " + line);
                if (!Execute(line))
                    break;
            }
        }

        /// <summary>Runs one command, then the UI queue until idle; false after quit.</summary>
        public bool Execute(string line)
        {
            var parts = line.Trim().Split(new[] { ' ' }, 2);
            string verb = parts[0].ToLowerInvariant(), arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (verb)
            {
                case "":
                    return true;
                case "quit":
                    Running = false;
                    return false;
                case "wait":
                    // The done check never returns true, so the queue runs for the full number of
                    // seconds and lets timers and async work due in that time run.
                    Pump(TimeSpan.FromSeconds(double.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)), () => false);
                    return true;
                case "tiles":
                    int i = 0;
                    foreach (var tile in ShellTile.ActiveTiles)
                        output.WriteLine("[" + i++ + "] " + tile);
                    return true;
                case "agent":
                    var task = ScheduledActionService.Actions.OfType<ScheduledTask>().FirstOrDefault();
                    if (task == null)
                        PhoneOutput.Print("agent", "no task is scheduled, so the phone runs no agent");
                    else
                        RunAgent(task);
                    return true;
                // These come here only when no box is open, since Ask reads the answer itself
                // while a message box holds the UI queue.
                case "ok":
                case "cancel":
                    PhoneOutput.Print("phone", "no message box is open");
                    return true;
                case "nav":
                case "say":
                    var uri = verb == "nav" ? arg : VoiceCommandService.Match(arg, Manifest("DefaultTask", "NavigationPage") ?? "MainPage.xaml");
                    if (uri == null)
                        PhoneOutput.Print("voice", "no voice command of the app matches: " + arg);
                    else if (!Running || background)
                    {
                        // a tile or voice command starts a closed or background app anew
                        app = new AppInstance().LoadFromAssemblyPath(appPath);
                        // Launch resets the platform's statics, and the AppInstance loaded just
                        // above gives the app fresh statics of its own.
                        Launch(uri);
                    }
                    else
                        OnUi(() => Frame.Navigate(new Uri(uri, UriKind.RelativeOrAbsolute)));
                    return true;
            }
            if (!Running)
            {
                PhoneOutput.Print("phone", "the app is not running (nav <uri> starts it)");
                return true;
            }
            switch (verb)
            {
                case "show":
                    Show();
                    break;
                case "tap":
                case "hold":
                case "type":
                case "select":
                    var target = verb == "type" || verb == "select" ? arg.Split(' ')[0] : arg;
                    var found = Find(target);
                    if (found == null)
                        PhoneOutput.Print("phone", "nothing on the screen called " + target);
                    else
                        OnUi(() => Act(verb, found, arg.Substring(target.Length).Trim()));
                    break;
                case "back":
                    OnUi(() =>
                    {
                        if (ContextMenu.open != null)
                            ContextMenu.open.IsOpen = false;
                        else if (Frame.CanGoBack)
                            Frame.GoBack();
                        else
                            Close();
                    });
                    break;
                case "deactivate":
                    background = true;
                    OnUi(() =>
                    {
                        Frame.Leave(NavigationMode.New);
                        PhoneApplicationService.Current?.RaiseDeactivated();
                        IsolatedStorageSettings.ApplicationSettings.Save();
                    });
                    break;
                case "activate":
                    if (!background)
                        PhoneOutput.Print("phone", "the app is not in the background");
                    else
                        OnUi(() =>
                        {
                            background = false;
                            // The instance is reported as preserved unless the command says
                            // tombstoned: the user chooses this, not the phone's memory.
                            PhoneApplicationService.Current?.RaiseActivated(arg != "tombstoned");
                            Frame.Return();
                        });
                    break;
                case "close":
                    OnUi(Close);
                    break;
                default:
                    PhoneOutput.Print("phone", "unknown command " + verb + "; commands: show tap hold type select back ok cancel nav say wait tiles agent deactivate activate close quit");
                    break;
            }
            return true;
        }

        void Close()
        {
            Frame.Leave(NavigationMode.Back);
            PhoneApplicationService.Current?.RaiseClosing();
            IsolatedStorageSettings.ApplicationSettings.Save();
            Running = false;
            PhoneOutput.Print("phone", "the app closed");
        }

        /// <summary>What a finger does to the element (or application bar entry) found.</summary>
        static void Act(string verb, object found, string rest)
        {
            var bar = found as ApplicationBarMenuItem;
            var e = found as FrameworkElement;
            if (bar != null)
            {
                bar.OnClick();
            }
            else if (verb == "type")
            {
                var box = (TextBox)e;
                box.Focus();
                box.Text = rest;
            }
            else if (verb == "select")
            {
                var host = (IItemsHost)e;
                int index = int.Parse(rest);
                if (e is Selector)
                    ((Selector)e).SelectedIndex = index;
                else
                    host.Choose(host.Containers[index]);
            }
            else if (verb == "hold")
            {
                for (var x = e; x != null; x = x.Parent as FrameworkElement)
                    if (ContextMenuService.GetContextMenu(x) != null)
                    {
                        ContextMenuService.GetContextMenu(x).IsOpen = true;
                        break;
                    }
            }
            else
            {
                Events.Bubble(e, "MouseEnter", new MouseEventArgs());
                Events.Bubble(e, "MouseLeftButtonUp", new MouseButtonEventArgs());
                for (var x = e; x != null; x = x.Parent as FrameworkElement)
                {
                    if (x is ButtonBase || x is TextBox)
                    {
                        ((Control)x).Focus();
                        (x as ButtonBase)?.OnClick();
                        break;
                    }
                    if (x is MenuItem)
                    {
                        ((MenuItem)x).OnClick();
                        break;
                    }
                    if (x is ToggleSwitch)
                    {
                        ((ToggleSwitch)x).Toggle();
                        break;
                    }
                    var host = x.Parent as IItemsHost;
                    if (host != null && host.Containers.Contains(x))
                    {
                        host.Choose(x);
                        break;
                    }
                }
                Events.Bubble(e, "Tap", new GestureEventArgs());
            }
        }

        /// <summary>Runs the manifest's background agent for a scheduled task (25 s at most, as on the phone).</summary>
        void RunAgent(ScheduledTask task)
        {
            var declared = manifest?.Descendants().FirstOrDefault(e => e.Name.LocalName == "BackgroundServiceAgent" && (string)e.Attribute("Specifier") == "ScheduledTaskAgent");
            var type = declared == null ? null : Application.FindAssembly((string)declared.Attribute("Source"))?.GetType((string)declared.Attribute("Type"));
            if (type == null)
            {
                PhoneOutput.Print("agent", "the manifest names no ScheduledTaskAgent that can be found");
                return;
            }
            if (Application.Current == null)
                new Application();
            var agent = (ScheduledTaskAgent)Activator.CreateInstance(type);
            PhoneOutput.Print("agent", type.Name + " runs for " + task.Name);
            Dispatcher.Ui.Post(() => agent.Invoke(task));
            // Running is saved and restored around the agent, because a crash in the agent sets it
            // to false through Pump although the app's UI did not crash.
            bool running = Running;
            if (Pump(TimeSpan.FromSeconds(25), () => agent.done))
                PhoneOutput.Print("agent", agent.done ? "completed" : "stopped after 25 s without NotifyComplete");
            Running = running;
        }

        /// <summary>Shows the message box and waits for the user's answer from the input.</summary>
        MessageBoxResult Ask(string text, string caption, MessageBoxButton button)
        {
            message = (string.IsNullOrEmpty(caption) ? "" : caption + ": ") + text + (button == MessageBoxButton.OKCancel ? " [ok/cancel]" : " [ok]");
            PhoneOutput.Print("message", message);
            try
            {
                string line;
                while ((line = input?.ReadLine()) != null)
                {
                    if (Echo)
                        output.WriteLine("> " + line);
                    var answer = line.Trim().ToLowerInvariant();
                    if (answer == "ok")
                        return MessageBoxResult.OK;
                    if (answer == "cancel" || answer == "back")
                        return button == MessageBoxButton.OKCancel ? MessageBoxResult.Cancel : MessageBoxResult.None;
                    if (answer == "show")
                        Show();
                    else
                        PhoneOutput.Print("phone", "a message box is open: answer ok or cancel");
                }
                // When the input runs out while a box is open, the box answers None.
                return MessageBoxResult.None;
            }
            finally
            {
                message = null;
            }
        }

        /// <summary>Prints the screen: the page's elements with their names and texts, numbered list
        /// items, the application bar, open popups, an open context menu and message box.</summary>
        void Show()
        {
            var page = Frame.Content as PhoneApplicationPage;
            output.WriteLine("screen " + Frame.CurrentSource + (background ? " (the app is in the background)" : ""));
            if (page != null)
                Print(page, 1);
            var bar = page?.ApplicationBar;
            if (bar != null && bar.IsVisible)
                output.WriteLine("  app bar: " + string.Join(" ", bar.Buttons.Cast<ApplicationBarMenuItem>().Select(b => "[" + b.Text + "]"))
                    + (bar.IsMenuEnabled && bar.MenuItems.Count > 0 ? " menu: " + string.Join(", ", bar.MenuItems.Cast<ApplicationBarMenuItem>().Select(b => b.Text)) : ""));
            foreach (var popup in Popup.open)
            {
                output.WriteLine("  popup:");
                Print(popup, 2);
            }
            if (ContextMenu.open != null)
            {
                output.WriteLine("  context menu:");
                Print(ContextMenu.open, 2);
            }
            if (message != null)
                output.WriteLine("  message: " + message);
        }

        void Print(FrameworkElement e, int depth)
        {
            if (e.Visibility == Visibility.Collapsed)
                return;
            var text = Text(e);
            var host = e as IItemsHost;
            string indent = new string(' ', depth * 2);
            if (!string.IsNullOrEmpty(e.Name) || text != null || host != null)
            {
                output.WriteLine(indent + e.GetType().Name + (string.IsNullOrEmpty(e.Name) ? "" : " " + e.Name) + (text == null ? "" : ": " + text));
                indent += "  ";
                depth++;
            }
            var pivot = e as Pivot;
            if (pivot != null)
            {
                output.WriteLine(indent + string.Join(" | ", pivot.Items.Select((p, i) => (i == pivot.SelectedIndex ? "*" : "") + Text((FrameworkElement)p))));
                foreach (var k in Kids(e))
                    foreach (var c in k.kids)
                        Print(c, depth);
                return;
            }
            if (host != null && !(e is ContextMenu))
            {
                // A list prints at most 30 items, starting at a LongListSelector's top, with
                // counts of the items above and below that window.
                int top = Math.Min((e as LongListSelector)?.top ?? 0, host.Containers.Count);
                if (top > 0)
                    output.WriteLine(indent + "... " + top + " above");
                for (int i = top; i < host.Containers.Count && i < top + 30; i++)
                    output.WriteLine(indent + ((e as Selector)?.SelectedIndex == i ? "*[" : "[") + i + "] " + Summary(host.Containers[i]));
                if (host.Containers.Count > top + 30)
                    output.WriteLine(indent + "... " + (host.Containers.Count - top - 30) + " more");
                return;
            }
            foreach (var k in Kids(e))
                Print(k, depth);
        }

        /// <summary>The children a finger can reach: the selected pivot item only.</summary>
        static IEnumerable<FrameworkElement> Kids(FrameworkElement e)
        {
            var pivot = e as Pivot;
            return pivot == null ? e.kids.ToList() : e.kids.Where(k => k == pivot.SelectedItem).ToList();
        }

        static string Summary(FrameworkElement c)
        {
            var texts = Visible(c).Select(Text).Where(t => t != null).ToList();
            var s = texts.Count == 0 ? c.GetType().Name : string.Join(" | ", texts);
            return s.Length > 150 ? s.Substring(0, 150) + "..." : s;
        }

        /// <summary>The text an element shows, or null.</summary>
        static string Text(FrameworkElement e)
        {
            if (e is TextBlock)
                return ((TextBlock)e).Text == "" ? null : ((TextBlock)e).Text;
            if (e is TextBox)
                return "\"" + ((TextBox)e).Text + "\"";
            if (e is ToggleSwitch)
                return ((ToggleSwitch)e).Header + " " + (((ToggleSwitch)e).IsChecked == true ? "on" : "off");
            if (e is RadioButton)
                return ((RadioButton)e).Content + " " + (((RadioButton)e).IsChecked == true ? "on" : "off");
            var picker = e as ListPicker;
            if (picker != null)
                return picker.Header + " " + (picker.SelectedIndex < 0 ? picker.SelectedItem : Summary(picker.Containers[picker.SelectedIndex]));
            if (e is PivotItem)
                return ((PivotItem)e).Header?.ToString();
            if (e is MenuItem)
                return ((MenuItem)e).Header?.ToString();
            if (e is ProgressBar)
                return ((ProgressBar)e).IsIndeterminate ? "busy" : null;
            var source = e.GetType().GetProperty("Source");
            if (source != null)
                return source.GetValue(e)?.ToString();
            var content = (e as ContentControl)?.Content;
            return content is IConvertible ? content.ToString() : null;
        }

        /// <summary>What is on the screen, a context menu and popups over the page.</summary>
        static IEnumerable<FrameworkElement> Visible(FrameworkElement root)
        {
            if (root.Visibility == Visibility.Collapsed)
                yield break;
            yield return root;
            if (root is Pivot)
                foreach (var header in root.kids.Where(k => k != ((Pivot)root).SelectedItem))
                    yield return header;
            foreach (var k in Kids(root))
                foreach (var e in Visible(k))
                    yield return e;
        }

        IEnumerable<object> OnScreen()
        {
            var roots = new List<FrameworkElement>();
            if (ContextMenu.open != null)
                roots.Add(ContextMenu.open);
            roots.AddRange(Popup.open.AsEnumerable().Reverse());
            if (Frame.Content is FrameworkElement)
                roots.Add((FrameworkElement)Frame.Content);
            var bar = (Frame.Content as PhoneApplicationPage)?.ApplicationBar;
            var items = bar == null || !bar.IsVisible ? new object[0] : bar.Buttons.Cast<object>().Concat(bar.IsMenuEnabled ? bar.MenuItems.Cast<object>() : new object[0]);
            return roots.SelectMany(Visible).Cast<object>().Concat(items);
        }

        /// <summary>A tap's target: list[i], then a name, then the text shown (exactly, then part of it).</summary>
        object Find(string target)
        {
            var all = OnScreen().ToList();
            Func<object, string> name = o => (o as FrameworkElement)?.Name;
            Func<object, string> text = o => o is FrameworkElement ? Text((FrameworkElement)o) : ((ApplicationBarMenuItem)o).Text;
            // "list[3]" picks container 3 of the element named list; a name that is not a list, or
            // an index past the end, falls through to the name and text searches.
            var m = Regex.Match(target, @"^(.+)\[(\d+)\]$");
            if (m.Success)
            {
                var host = all.FirstOrDefault(o => name(o) == m.Groups[1].Value) as IItemsHost;
                int i = int.Parse(m.Groups[2].Value);
                if (host != null && i < host.Containers.Count)
                    return host.Containers[i];
            }
            return all.FirstOrDefault(o => name(o) == target) ?? all.FirstOrDefault(o => text(o) == target)
                ?? all.FirstOrDefault(o => text(o)?.Contains(target) == true);
        }
    }
}

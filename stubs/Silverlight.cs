// Stand-in for the Silverlight 4 plug-in, a host with no renderer: the members that src/ calls,
// a loader for the embedded .xaml files, and mouse input read from standard input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace System.Windows
{
    /// <summary>
    /// Plugin.Run raises Startup, then reads input lines of a button word, an element name and
    /// optional down and up points. For each line it presses the named element of RootVisual and
    /// runs the dispatcher queue. An exception goes to UnhandledException and is rethrown unless a
    /// handler sets Handled. Once input ends, it runs timers until none is left and raises Exit.
    /// LoadComponent builds the page from its embedded .xaml by reflection, recording names and
    /// hooking event handlers.
    /// </summary>
    public class Application
    {
        public UIElement RootVisual { get; set; }
        public event EventHandler<StartupEventArgs> Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string name = resourceLocator.OriginalString.Split("component/")[1];
            using (Stream s = component.GetType().Assembly.GetManifestResourceStream(name))
                Load(component, XElement.Load(s), component);
        }

        // Property elements and attributes other than names and events only change the drawing.
        static void Load(object component, XElement x, object element)
        {
            foreach (XAttribute a in x.Attributes())
            {
                EventInfo ev = element.GetType().GetEvent(a.Name.LocalName);
                if (a.Name.LocalName == "Name")
                    ((FrameworkElement)component).names[a.Value] = element;
                else if (ev != null)
                    ev.AddEventHandler(element, component.GetType()
                        .GetMethod(a.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .CreateDelegate(ev.EventHandlerType, component));
            }
            foreach (XElement c in x.Elements().Where(c => !c.Name.LocalName.Contains('.')))
            {
                string ns = c.Name.NamespaceName;
                ns = ns.StartsWith("clr-namespace:") ? ns.Substring(14).Split(';')[0] : "System.Windows.Controls";
                object child = Activator.CreateInstance(component.GetType().Assembly.GetType(ns + "." + c.Name.LocalName, true));
                Load(component, c, child);
                if (element is Panel p)
                    p.Children.Add((UIElement)child);
                else
                    ((ContentControl)element).Content = child;
            }
        }

        internal void Start() => Startup?.Invoke(this, new StartupEventArgs());

        internal bool Handle(Exception e)
        {
            var args = new ApplicationUnhandledExceptionEventArgs { ExceptionObject = e };
            UnhandledException?.Invoke(this, args);
            return args.Handled;
        }

        internal void End() => Exit?.Invoke(this, EventArgs.Empty);
    }

    public static class Plugin
    {
        public static void Main() => Run(new ApiTesterSL4.App(), Console.In);

        public static void Run(Application app, TextReader input)
        {
            app.Start();
            for (string line; (line = input.ReadLine()) != null;)
            {
                string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (w.Length < 2)
                    continue;
                double[] p = w.Skip(2).Select(v => double.Parse(v, Globalization.CultureInfo.InvariantCulture)).ToArray();
                Point down = p.Length >= 2 ? new Point(p[0], p[1]) : new Point();
                try
                {
                    var target = (UIElement)((FrameworkElement)app.RootVisual).FindName(w[1]);
                    target?.Press(w[0] == "right", down, p.Length >= 4 ? new Point(p[2], p[3]) : down);
                }
                catch (Exception e) when (app.Handle(e))
                {
                }
                Deployment.Current.Dispatcher.RunQueue(false);
            }
            Deployment.Current.Dispatcher.RunQueue(true);
            app.End();
        }
    }

    public class StartupEventArgs : EventArgs { }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public Exception ExceptionObject;
        public bool Handled;
    }

    public class UIElement
    {
        public event MouseButtonEventHandler MouseRightButtonDown;

        internal virtual void Press(bool right, Point down, Point up)
        {
            if (right)
                MouseRightButtonDown?.Invoke(this, new MouseButtonEventArgs());
        }
    }

    public class FrameworkElement : UIElement
    {
        internal Dictionary<string, object> names = new Dictionary<string, object>();
        public Cursor Cursor { get; set; }
        public object FindName(string name) => names.TryGetValue(name, out object e) ? e : null;
    }

    public class RoutedEventArgs : EventArgs { }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public struct Point
    {
        public Point(double x, double y) { X = x; Y = y; }
        public double X, Y;
        public override string ToString() => FormattableString.Invariant($"{X},{Y}");
    }

    public struct Rect
    {
        public Rect(double x, double y, double width, double height) { X = x; Y = y; Width = width; Height = height; }
        public double X, Y, Width, Height;
        public bool Contains(Point p) => p.X >= X && p.X <= X + Width && p.Y >= Y && p.Y <= Y + Height;
        public override string ToString() => FormattableString.Invariant($"{X},{Y},{Width},{Height}");
    }

    public struct Thickness
    {
        /// <summary>
        /// The length is ignored here, while in Silverlight it sets all four sides.
        /// </summary>
        public Thickness(double uniformLength) { }
    }

    public static class MessageBox
    {
        /// <summary>
        /// Writes the text to standard output and returns at once, where Silverlight shows a modal
        /// message box.
        /// </summary>
        public static void Show(string messageBoxText) => Console.WriteLine(messageBoxText);
    }

    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();
        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }
}

namespace System.Windows.Controls
{
    public class Control : FrameworkElement { }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class UserControl : ContentControl { }

    public class ScrollViewer : ContentControl { }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        internal override void Press(bool right, Point down, Point up)
        {
            base.Press(right, down, up);
            if (!right)
                Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class ProgressBar : Control { }

    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class Grid : Panel { }

    public class StackPanel : Panel { }

    public class Border : FrameworkElement
    {
        public Media.Brush BorderBrush { get; set; }
        public Thickness BorderThickness { get; set; }
        public UIElement Child { get; set; }
        public override string ToString() => "[" + Child + "]";
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
        public override string ToString() => Text;
    }
}

namespace System.Windows.Input
{
    public class Cursor { }

    public static class Cursors
    {
        public static readonly Cursor Wait = new Cursor(), Arrow = new Cursor();
    }

    public class MouseButtonEventArgs : RoutedEventArgs { }

    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
}

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A, R, G, B;
        public static Color FromArgb(byte a, byte r, byte g, byte b) => new Color { A = a, R = r, G = g, B = b };
    }

    public class Brush { }

    public class SolidColorBrush : Brush
    {
        /// <summary>
        /// The color is dropped here, while Silverlight keeps it in the brush's Color property.
        /// </summary>
        public SolidColorBrush(Color color) { }
    }
}

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        readonly Queue<Action> queue = new Queue<Action>();

        public void BeginInvoke(Action a) => queue.Enqueue(a);

        internal readonly List<DispatcherTimer> timers = new List<DispatcherTimer>();

        // Runs what is queued and the timers that are due; with wait, until no timer runs.
        internal void RunQueue(bool wait)
        {
            for (;;)
            {
                while (queue.Count > 0)
                    queue.Dequeue()();
                DispatcherTimer next = timers.OrderBy(t => t.due).FirstOrDefault();
                if (next == null || !wait && next.due > DateTime.UtcNow)
                    return;
                System.Threading.Thread.Sleep(next.due > DateTime.UtcNow ? next.due - DateTime.UtcNow : TimeSpan.Zero);
                next.Fire();
            }
        }
    }

    public class DispatcherTimer
    {
        internal DateTime due;
        public TimeSpan Interval { get; set; }
        public event EventHandler Tick;

        public void Start()
        {
            Stop();
            due = DateTime.UtcNow + Interval;
            Deployment.Current.Dispatcher.timers.Add(this);
        }

        public void Stop() => Deployment.Current.Dispatcher.timers.Remove(this);

        internal void Fire()
        {
            due += Interval;
            Tick?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }

    public class HtmlWindow
    {
        /// <summary>
        /// Writes the script to standard error instead of running it as JavaScript in the page, as
        /// Silverlight does.
        /// </summary>
        public void Eval(string code) => Console.Error.WriteLine(code);
    }
}

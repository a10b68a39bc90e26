// Stand-in for Silverlight 4's System.Windows library (core, input, threading and browser parts):
// only the members that src/ uses, nothing drawn. Plugin.cs plays the browser plug-in's part.
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Threading;

namespace System.Windows
{
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public class RoutedEventArgs : EventArgs { }
    public class StartupEventArgs : EventArgs { }

    /// <summary>
    /// These arguments have no Handled property, unlike Silverlight's, and Plugin carries on after
    /// the handlers whatever they do.
    /// </summary>
    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        internal ApplicationUnhandledExceptionEventArgs(Exception exception) { ExceptionObject = exception; }
        public Exception ExceptionObject { get; private set; }
    }

    public class Application
    {
        private UIElement _rootVisual;

        public Application() { Current = this; }

        public static Application Current { get; private set; }

        public event StartupEventHandler Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        /// <summary>
        /// Set once; the tree under it is live, so setting it raises Loaded through that tree.
        /// </summary>
        public UIElement RootVisual
        {
            get { return _rootVisual; }
            set
            {
                if (_rootVisual != null) throw new InvalidOperationException("RootVisual is already set.");
                _rootVisual = value;
                value.RaiseLoaded();
            }
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.Load(component, resourceLocator);
        }

        internal void OnStartup() { Startup?.Invoke(this, new StartupEventArgs()); }

        internal void OnExit() { Exit?.Invoke(this, EventArgs.Empty); }

        internal void OnUnhandledException(Exception exception)
        {
            UnhandledException?.Invoke(this, new ApplicationUnhandledExceptionEventArgs(exception));
        }
    }

    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();
        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    public enum Visibility { Visible, Collapsed }
    public enum HorizontalAlignment { Left, Center, Right, Stretch }
    public enum VerticalAlignment { Top, Center, Bottom, Stretch }

    public struct Point
    {
        public Point(double x, double y) : this() { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
    }

    public struct Rect
    {
        /// <summary>
        /// There is no size check here; Silverlight's constructor throws ArgumentException for a
        /// negative width or height.
        /// </summary>
        public Rect(double x, double y, double width, double height) : this()
        {
            X = x; Y = y; Width = width; Height = height;
        }
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }

    public struct Thickness
    {
        public Thickness(double uniform) : this(uniform, uniform, uniform, uniform) { }
        public Thickness(double left, double top, double right, double bottom) : this()
        {
            Left = left; Top = top; Right = right; Bottom = bottom;
        }
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }

    public abstract class UIElement
    {
        internal UIElement VisualParent;
        private bool _loaded;

        public Visibility Visibility { get; set; }
        public Transform RenderTransform { get; set; }
        public Projection Projection { get; set; }
        public Effect Effect { get; set; }
        public Geometry Clip { get; set; }
        public bool IsHitTestVisible { get; set; } = true;

        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;
        public event MouseButtonEventHandler MouseLeftButtonDown;
        public event MouseButtonEventHandler MouseLeftButtonUp;
        public event MouseEventHandler MouseEnter;
        public event MouseEventHandler MouseLeave;

        internal virtual IEnumerable<UIElement> VisualChildren { get { yield break; } }

        /// <summary>
        /// An element is live while its chain of parents reaches Application.RootVisual.
        /// </summary>
        internal bool IsLive
        {
            get
            {
                var top = this;
                while (top.VisualParent != null) top = top.VisualParent;
                return Application.Current != null && top == Application.Current.RootVisual;
            }
        }

        /// <summary>
        /// Makes child this element's own, stores it with store, and raises Loaded through it when
        /// this element is live.
        /// </summary>
        internal void Attach(UIElement child, Action store)
        {
            if (child.VisualParent != null)
                throw new InvalidOperationException("Element is already the child of another element.");
            child.VisualParent = this;
            store();
            if (IsLive) child.RaiseLoaded();
        }

        internal void Detach(UIElement child, Action forget)
        {
            bool wasLive = child.IsLive;
            forget();
            child.VisualParent = null;
            if (wasLive) child.RaiseUnloaded();
        }

        /// <summary>
        /// Once for each time the element joins the live tree, parents first; a handler may change
        /// the tree, so only children still attached to a live parent are loaded.
        /// </summary>
        internal void RaiseLoaded()
        {
            if (_loaded) return;
            _loaded = true;
            OnLoaded();
            foreach (var child in new List<UIElement>(VisualChildren))
                if (child.VisualParent == this && IsLive) child.RaiseLoaded();
        }

        internal void RaiseUnloaded()
        {
            _loaded = false;
            OnUnloaded();
            foreach (var child in new List<UIElement>(VisualChildren))
                if (child.VisualParent == this) child.RaiseUnloaded();
        }

        internal virtual void OnLoaded() { }
        internal virtual void OnUnloaded() { }

        /// <summary>
        /// The key event goes only to the element it is raised on, here the root visual.
        /// Silverlight raises it on the focused element and bubbles it up through its parents.
        /// </summary>
        internal void RaiseKey(Key key, bool down)
        {
            (down ? KeyDown : KeyUp)?.Invoke(this, new KeyEventArgs(key));
        }

        /// <summary>
        /// action is click (left button down, then up), enter or leave.
        /// </summary>
        internal void RaiseMouse(string action)
        {
            // Mouse events reach only the named element, whatever its IsHitTestVisible, and do not
            // bubble to its parents as Silverlight's routed mouse events do.
            switch (action)
            {
                case "click":
                    MouseLeftButtonDown?.Invoke(this, new MouseButtonEventArgs());
                    MouseLeftButtonUp?.Invoke(this, new MouseButtonEventArgs());
                    break;
                case "enter":
                    MouseEnter?.Invoke(this, new MouseEventArgs());
                    break;
                case "leave":
                    MouseLeave?.Invoke(this, new MouseEventArgs());
                    break;
                default:
                    throw new ArgumentException("Unknown mouse action " + action);
            }
        }
    }

    public class FrameworkElement : UIElement
    {
        /// <summary>
        /// The x:Names that LoadComponent recorded for this component.
        /// </summary>
        internal Dictionary<string, object> NameScope;

        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        public string Name { get; set; }
        public Thickness Margin { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }

        public event RoutedEventHandler Loaded;
        public event RoutedEventHandler Unloaded;

        public object FindName(string name)
        {
            object found = null;
            if (NameScope != null) NameScope.TryGetValue(name, out found);
            return found;
        }

        internal override void OnLoaded() { Loaded?.Invoke(this, new RoutedEventArgs()); }
        internal override void OnUnloaded() { Unloaded?.Invoke(this, new RoutedEventArgs()); }
    }
}

namespace System.Windows.Input
{
    /// <summary>
    /// Only these eight keys exist, numbered from 0. Silverlight's Key enum has many more members,
    /// with other values.
    /// </summary>
    public enum Key { A, D, E, F, Q, S, W, Escape }

    public delegate void KeyEventHandler(object sender, KeyEventArgs e);
    public delegate void MouseEventHandler(object sender, MouseEventArgs e);
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    public class KeyEventArgs : RoutedEventArgs
    {
        internal KeyEventArgs(Key key) { Key = key; }
        public Key Key { get; private set; }
    }

    public class MouseEventArgs : RoutedEventArgs { }
    public class MouseButtonEventArgs : MouseEventArgs { }
}

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        private readonly Queue<Action> _queue = new Queue<Action>();

        /// <summary>
        /// Queued; the plug-in runs the queue after it has raised an event.
        /// </summary>
        public void BeginInvoke(Action action) { _queue.Enqueue(action); }

        internal bool TryDequeue(out Action action) { return _queue.TryDequeue(out action); }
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
        /// The browser's part: the script is handed to the host, which shows it.
        /// </summary>
        public object Eval(string code)
        {
            // The script is recorded, not run, and Eval always returns null, unlike Silverlight,
            // which evaluates it in the page and returns its result.
            Silverlight.Plugin.Scripts.Add(code);
            return null;
        }
    }
}

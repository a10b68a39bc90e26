// Stand-in for the Silverlight browser plug-in that hosts the application: it raises Startup, runs
// frames, passes keys and mouse actions in, routes an exception thrown out of a handler to
// Application.UnhandledException and then runs what was queued on the Dispatcher. The browser's
// part is Scripts: what the page was given to evaluate.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Silverlight
{
    public static class Plugin
    {
        /// <summary>
        /// Scripts given to HtmlPage.Window.Eval, oldest first.
        /// </summary>
        public static readonly List<string> Scripts = new List<string>();

        public static void Start(Application application) { Run(application.OnStartup); }

        public static void Stop() { Run(Application.Current.OnExit); }

        /// <summary>
        /// One frame: media that has played to its end ends, then Rendering is raised.
        /// </summary>
        public static void Frame()
        {
            foreach (var media in Tree(Application.Current.RootVisual, true).OfType<MediaElement>().ToList())
                Run(media.Tick);
            Run(CompositionTarget.OnRendering);
        }

        /// <summary>
        /// KeyDown, then KeyUp, on the root visual.
        /// </summary>
        public static void Key(Key key)
        {
            var root = Application.Current.RootVisual;
            Run(() => root.RaiseKey(key, true));
            Run(() => root.RaiseKey(key, false));
        }

        /// <summary>
        /// action is click, enter or leave, on the visible element of that name; false when there
        /// is none.
        /// </summary>
        public static bool Mouse(string action, string name)
        {
            var element = Visible().OfType<FrameworkElement>().FirstOrDefault(e => e.Name == name);
            if (element == null) return false;
            Run(() => element.RaiseMouse(action));
            return true;
        }

        /// <summary>
        /// The live elements that are not collapsed, parents before children.
        /// </summary>
        public static IEnumerable<UIElement> Visible() { return Tree(Application.Current.RootVisual, false); }

        public static bool IsPlaying(MediaElement media) { return media.IsPlaying; }

        /// <summary>
        /// The page's site is the program's folder: "../Music/a.mp3", seen from the package, is the
        /// folder's Music/a.mp3.
        /// </summary>
        public static string SiteFile(Uri uri)
        {
            return Path.Combine(AppContext.BaseDirectory, uri.OriginalString.Replace("../", "").TrimStart('/'));
        }

        private static IEnumerable<UIElement> Tree(UIElement element, bool collapsedToo)
        {
            if (element == null || (!collapsedToo && element.Visibility == Visibility.Collapsed)) yield break;
            yield return element;
            foreach (var child in element.VisualChildren)
                foreach (var inner in Tree(child, collapsedToo)) yield return inner;
        }

        private static void Run(Action action)
        {
            do
            {
                try { action(); }
                catch (Exception exception) { Application.Current.OnUnhandledException(exception); }
            } while (Deployment.Current.Dispatcher.TryDequeue(out action));
        }
    }
}

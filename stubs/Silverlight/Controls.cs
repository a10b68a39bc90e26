// Stand-in for Silverlight 4's controls (System.Windows.Controls, the sdk Label, and shapes): only the
// members that src/ uses, nothing drawn. A MediaElement plays no sound; it keeps the state that a
// player would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class UIElementCollection
    {
        private readonly UIElement _owner;
        internal readonly List<UIElement> Items = new List<UIElement>();

        internal UIElementCollection(UIElement owner) { _owner = owner; }

        public void Add(UIElement element) { _owner.Attach(element, () => Items.Add(element)); }

        public bool Contains(UIElement element) { return Items.Contains(element); }

        public void Clear()
        {
            foreach (var element in Items.ToArray())
                _owner.Detach(element, () => Items.Remove(element));
        }
    }

    public abstract class Panel : FrameworkElement
    {
        protected Panel() { Children = new UIElementCollection(this); }

        public Brush Background { get; set; }
        public UIElementCollection Children { get; private set; }

        internal override IEnumerable<UIElement> VisualChildren { get { return Children.Items; } }
    }

    public class Grid : Panel { }
    public class Canvas : Panel { }
    public class StackPanel : Panel { }

    public class Control : FrameworkElement
    {
        public Brush Foreground { get; set; }
        public Brush Background { get; set; }
        public FontFamily FontFamily { get; set; }
        public double FontSize { get; set; }
        public HorizontalAlignment HorizontalContentAlignment { get; set; }
        public VerticalAlignment VerticalContentAlignment { get; set; }
        public bool IsTabStop { get; set; }
    }

    public class UserControl : Control
    {
        private UIElement _content;

        /// <summary>
        /// Content is public here; in Silverlight, UserControl.Content is protected, so only the
        /// control itself can set or read it.
        /// </summary>
        public UIElement Content
        {
            get { return _content; }
            set
            {
                if (_content != null) Detach(_content, () => _content = null);
                if (value != null) Attach(value, () => _content = value);
            }
        }

        internal override IEnumerable<UIElement> VisualChildren
        {
            get { if (_content != null) yield return _content; }
        }
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class Label : ContentControl { }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = string.Empty;
        /// <summary>
        /// Foreground starts null here, so the text has no colour until one is set. In Silverlight
        /// it defaults to a black SolidColorBrush.
        /// </summary>
        public Brush Foreground { get; set; }
        public FontFamily FontFamily { get; set; }
        public double FontSize { get; set; }
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
    }

    public class MediaElement : FrameworkElement
    {
        private TimeSpan _position;
        private DateTime _started;
        internal bool IsOpen, IsPlaying;
        internal TimeSpan Length;

        public Uri Source { get; set; }
        public bool AutoPlay { get; set; } = true;

        public event RoutedEventHandler MediaOpened;
        public event RoutedEventHandler MediaEnded;

        /// <summary>
        /// Runs on with the clock while playing.
        /// </summary>
        public TimeSpan Position
        {
            get { return IsPlaying ? _position + (DateTime.Now - _started) : _position; }
            set { _position = value; _started = DateTime.Now; }
        }

        public void Play()
        {
            if (!IsOpen || IsPlaying) return;
            IsPlaying = true;
            _started = DateTime.Now;
        }

        public void Stop()
        {
            IsPlaying = false;
            _position = TimeSpan.Zero;
        }

        /// <summary>
        /// Media opens once the element is live with a Source, after the event that put it there.
        /// </summary>
        internal override void OnLoaded()
        {
            base.OnLoaded();
            if (Source != null && !IsOpen) Deployment.Current.Dispatcher.BeginInvoke(Open);
        }

        private void Open()
        {
            string file = Silverlight.Plugin.SiteFile(Source);
            // A Source with no file behind it leaves the element closed and silent here.
            // Silverlight raises MediaFailed instead, and this stub has no such event.
            if (IsOpen || !IsLive || !File.Exists(file)) return;
            Length = Mp3Length(File.ReadAllBytes(file));
            IsOpen = true;
            MediaOpened?.Invoke(this, new RoutedEventArgs());
            if (AutoPlay) Play();
        }

        /// <summary>
        /// Called each frame: playing past the end stops the media and raises MediaEnded.
        /// </summary>
        internal void Tick()
        {
            if (!IsPlaying || Position < Length) return;
            IsPlaying = false;
            _position = Length;
            MediaEnded?.Invoke(this, new RoutedEventArgs());
        }

        /// <summary>
        /// Constant bit rate MPEG-1 Layer III: the first frame header gives the bit rate, and so
        /// the length.
        /// </summary>
        private static TimeSpan Mp3Length(byte[] data)
        {
            int[] kbps = { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320, 0 };
            for (int i = 0; i + 2 < data.Length; i++)
            {
                if (data[i] == 0xFF && (data[i + 1] & 0xFE) == 0xFA && kbps[data[i + 2] >> 4] > 0)
                    return TimeSpan.FromSeconds((data.Length - i) * 8.0 / (kbps[data[i + 2] >> 4] * 1000));
            }
            return TimeSpan.Zero;
        }
    }
}

namespace System.Windows.Controls.Primitives
{
    /// <summary>
    /// Popup here has no Child or IsOpen and shows nothing, unlike Silverlight's, which displays
    /// its Child while IsOpen is true.
    /// </summary>
    public class Popup : FrameworkElement { }
}

namespace System.Windows.Shapes
{
    public class Rectangle : FrameworkElement
    {
        public Brush Stroke { get; set; }
        public double StrokeThickness { get; set; }
        public Brush Fill { get; set; }
    }
}

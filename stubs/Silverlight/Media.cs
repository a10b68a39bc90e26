// Stand-in for Silverlight 4's System.Windows.Media namespaces: brushes, transforms, projections,
// effects, images and the frame clock, holding their values; nothing is drawn.
using System;
using System.Collections.ObjectModel;

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }

        public override string ToString() { return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B); }
    }

    public abstract class Brush { }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; set; }
    }

    public enum Stretch { None, Fill, Uniform, UniformToFill }

    public class ImageBrush : Brush
    {
        public ImageSource ImageSource { get; set; }
        public Stretch Stretch { get; set; }
    }

    public class FontFamily
    {
        public FontFamily(string familyName) { Source = familyName; }
        public string Source { get; set; }
    }

    public abstract class ImageSource { }

    public abstract class Transform { }

    public class TranslateTransform : Transform
    {
        public double X { get; set; }
        public double Y { get; set; }
    }

    public class RotateTransform : Transform
    {
        public double Angle { get; set; }
        public double CenterX { get; set; }
        public double CenterY { get; set; }
    }

    public class TransformCollection : Collection<Transform> { }

    public class TransformGroup : Transform
    {
        public TransformCollection Children { get; } = new TransformCollection();
    }

    public abstract class Projection { }

    public class PlaneProjection : Projection
    {
        public double RotationY { get; set; }
        public double CenterOfRotationX { get; set; } = 0.5;
        public double CenterOfRotationY { get; set; } = 0.5;
    }

    public abstract class Geometry { }

    public class RectangleGeometry : Geometry
    {
        public Rect Rect { get; set; }
    }

    public static class CompositionTarget
    {
        /// <summary>
        /// Raised by the plug-in once for each frame.
        /// </summary>
        public static event EventHandler Rendering;

        internal static void OnRendering() { Rendering?.Invoke(null, EventArgs.Empty); }
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        public BitmapImage(Uri uriSource) { UriSource = uriSource; }
        public Uri UriSource { get; set; }
    }
}

namespace System.Windows.Media.Effects
{
    public abstract class Effect { }

    public class DropShadowEffect : Effect
    {
        /// <summary>
        /// All three start at zero here, unlike Silverlight, where BlurRadius and ShadowDepth
        /// default to 5 and Direction to 315.
        /// </summary>
        public double BlurRadius { get; set; }
        public double ShadowDepth { get; set; }
        public double Direction { get; set; }
    }
}

namespace System.Windows.Media.Animation
{
    /// <summary>
    /// Storyboard has no members here, so nothing animates, unlike Silverlight's, which runs its
    /// child animations when begun.
    /// </summary>
    public class Storyboard { }
}

namespace System.Windows.Ink
{
    public class Stroke { }
}

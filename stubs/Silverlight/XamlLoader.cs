// Stand-in for Silverlight 4's XAML reader behind Application.LoadComponent: it builds the elements
// of a .xaml that the build embedded (Silverlight.targets) onto the component.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlLoader
    {
        const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        const string Sdk = Presentation + "/sdk";
        const string Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";
        // Design-time only: Blend and markup compatibility.
        static readonly string[] Ignored = {
            "http://schemas.microsoft.com/expression/blend/2008",
            "http://schemas.openxmlformats.org/markup-compatibility/2006" };
        static readonly string[] ClrNamespaces = {
            "System.Windows", "System.Windows.Controls", "System.Windows.Shapes", "System.Windows.Media",
            "System.Windows.Media.Effects", "System.Windows.Media.Imaging" };
        static readonly Dictionary<string, Color> NamedColors = new Dictionary<string, Color> {
            { "Transparent", Color.FromArgb(0, 255, 255, 255) },
            { "Black", Color.FromArgb(255, 0, 0, 0) },
            { "White", Color.FromArgb(255, 255, 255, 255) },
            { "Yellow", Color.FromArgb(255, 255, 255, 0) },
            { "Teal", Color.FromArgb(255, 0, 128, 128) } };

        /// <summary>
        /// The uri is /Assembly;component/path, path being the embedded resource's name.
        /// </summary>
        internal static void Load(object component, Uri uri)
        {
            string path = uri.OriginalString;
            int at = path.IndexOf(";component/", StringComparison.Ordinal);
            string name = at < 0 ? path.TrimStart('/') : path.Substring(at + ";component/".Length);
            var names = new Dictionary<string, object>();
            using (var stream = component.GetType().Assembly.GetManifestResourceStream(name))
            {
                if (stream == null) throw new ArgumentException("No XAML is embedded at " + uri);
                Fill(component, XDocument.Load(stream).Root, component, names);
            }
            if (component is FrameworkElement element) element.NameScope = names;
        }

        private static object Create(XElement xml, object component, Dictionary<string, object> names)
        {
            Type type = null;
            // Only elements in the presentation and sdk namespaces are known. A clr-namespace
            // prefix, which Silverlight accepts, ends in the exception below.
            if (xml.Name.NamespaceName == Presentation || xml.Name.NamespaceName == Sdk)
                type = ClrNamespaces.Select(ns => typeof(XamlLoader).Assembly.GetType(ns + "." + xml.Name.LocalName))
                    .FirstOrDefault(t => t != null);
            if (type == null) throw new InvalidOperationException("Unknown XAML element " + xml.Name);
            object created = Activator.CreateInstance(type);
            Fill(created, xml, component, names);
            return created;
        }

        private static void Fill(object target, XElement xml, object component, Dictionary<string, object> names)
        {
            foreach (var attribute in xml.Attributes())
            {
                string ns = attribute.Name.NamespaceName;
                if (attribute.IsNamespaceDeclaration || Ignored.Contains(ns)) continue;
                if (ns == Xaml)
                {
                    // x:Class is the build's; x:Name goes into the component's name scope.
                    if (attribute.Name.LocalName == "Name")
                    {
                        names[attribute.Value] = target;
                        ((FrameworkElement)target).Name = attribute.Value;
                    }
                }
                else if (ns == "") Set(target, attribute.Name.LocalName, attribute.Value, component);
                else throw new InvalidOperationException("Unknown XAML attribute " + attribute.Name);
            }
            // Only panels and UserControl take child content. A Label or other ContentControl with
            // a child element throws here, where Silverlight sets its Content.
            foreach (var child in xml.Elements())
            {
                string local = child.Name.LocalName;
                int dot = local.IndexOf('.');
                if (dot > 0)
                {
                    PropertyInfo property = Member(target, local.Substring(dot + 1));
                    property.SetValue(target, Create(child.Elements().Single(), component, names));
                }
                else if (target is Panel panel) panel.Children.Add((UIElement)Create(child, component, names));
                else if (target is UserControl control) control.Content = (UIElement)Create(child, component, names);
                else throw new InvalidOperationException(target.GetType().Name + " takes no content");
            }
        }

        private static PropertyInfo Member(object target, string name)
        {
            return target.GetType().GetProperty(name) ??
                throw new InvalidOperationException("Unknown member " + name + " of " + target.GetType().Name);
        }

        /// <summary>
        /// An event attribute names a method of the component, private ones included.
        /// </summary>
        private static void Set(object target, string name, string value, object component)
        {
            EventInfo handled = target.GetType().GetEvent(name);
            if (handled != null)
            {
                MethodInfo handler = component.GetType().GetMethod(value,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) ??
                    throw new InvalidOperationException("No handler " + value + " on " + component.GetType().Name);
                handled.AddEventHandler(target, Delegate.CreateDelegate(handled.EventHandlerType, component, handler));
                return;
            }
            // An attached property such as Grid.Row is looked up as a member of the target and
            // throws, unlike in Silverlight. A value in braces is not read as a markup extension.
            PropertyInfo property = Member(target, name);
            property.SetValue(target, Convert(value, property.PropertyType));
        }

        private static object Convert(string text, Type type)
        {
            if (type == typeof(string) || type == typeof(object)) return text;
            if (type == typeof(double)) return double.Parse(text, CultureInfo.InvariantCulture);
            if (type == typeof(bool)) return bool.Parse(text);
            if (type.IsEnum) return Enum.Parse(type, text);
            if (type == typeof(FontFamily)) return new FontFamily(text);
            if (type == typeof(ImageSource)) return new BitmapImage(new Uri(text, UriKind.Relative));
            if (type == typeof(Brush))
            {
                // Only these five names are known, so another name such as Red throws in the hex
                // parse, unlike in Silverlight. Six digits give alpha 0: #FF0000 becomes 00FF0000,
                // a transparent red, where Silverlight makes it opaque.
                if (NamedColors.TryGetValue(text, out Color named)) return new SolidColorBrush(named);
                uint argb = uint.Parse(text.TrimStart('#'), NumberStyles.HexNumber);
                return new SolidColorBrush(Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb));
            }
            if (type == typeof(Thickness))
            {
                double[] sides = text.Split(',').Select(side => double.Parse(side, CultureInfo.InvariantCulture)).ToArray();
                return sides.Length == 1 ? new Thickness(sides[0]) : new Thickness(sides[0], sides[1], sides[2], sides[3]);
            }
            throw new InvalidOperationException("Cannot read \"" + text + "\" as " + type.Name);
        }
    }
}

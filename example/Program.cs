// The example plays the Silverlight plug-in's part (with the stand-in in stubs/Silverlight): it starts
// App, then reads lines from standard input: a key (W, A, S, D, Q, E, F, Escape), or "click NAME",
// "enter NAME" or "leave NAME" for the element of that name. After each line it runs one frame and
// prints what a person would see and hear.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Silverlight;

// The plug-in has no console: what the game writes to it goes nowhere.
TextWriter screen = Console.Out;
Console.SetOut(TextWriter.Null);

Plugin.Start(new SilverPuzzle.App());
Show("start");
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    // The frames the plug-in ran while the player was reading.
    Plugin.Frame();
    if (words.Length == 2 && new[] { "click", "enter", "leave" }.Contains(words[0]))
    {
        if (!Plugin.Mouse(words[0], words[1]))
        {
            screen.WriteLine("(nothing named " + words[1] + " is shown)");
            continue;
        }
    }
    else if (words.Length == 1 && Enum.TryParse(words[0], true, out Key key) && Enum.IsDefined(key)) Plugin.Key(key);
    else
    {
        screen.WriteLine("(a key W, A, S, D, Q, E, F or Escape, or click, enter or leave NAME)");
        continue;
    }
    Show(line.Trim());
}
Plugin.Stop();

// Texts with their colour, named elements by name; pieces by where their top points (^ > v <),
// f when flipped; the media playing; each script error that the page has shown.
void Show(string after)
{
    Plugin.Frame();
    screen.WriteLine("== after " + after + " ==");
    var rows = new SortedDictionary<double, SortedDictionary<double, string>>();
    foreach (UIElement element in Plugin.Visible())
    {
        string name = (element as FrameworkElement)?.Name;
        string prefix = string.IsNullOrEmpty(name) ? "" : name + ": ";
        if (element is TextBlock text && text.Text != "")
            screen.WriteLine(prefix + text.Text + Colour(text.Foreground));
        else if (element is Label label && label.Content != null && label.Content.ToString() != "")
            screen.WriteLine(prefix + label.Content + Colour(label.Foreground));
        else if (element is MediaElement media && Plugin.IsPlaying(media))
            screen.WriteLine("playing " + media.Source);
        else if (element is UserControl { Content.Clip: RectangleGeometry clip } piece)
        {
            double angle = (piece.RenderTransform as TransformGroup)?.Children.OfType<RotateTransform>().First().Angle ?? 0;
            bool flipped = (piece.Projection as PlaneProjection)?.RotationY != 0;
            if (!rows.ContainsKey(clip.Rect.Y)) rows[clip.Rect.Y] = new SortedDictionary<double, string>();
            rows[clip.Rect.Y][clip.Rect.X] = "^>v<"[(int)(((angle % 360) + 360) % 360) / 90] + (flipped ? "f" : " ");
        }
    }
    foreach (var row in rows.Values) screen.WriteLine("  " + string.Join(" ", row.Values));
    foreach (string script in Plugin.Scripts)
        screen.WriteLine("page: Uncaught " + Regex.Unescape(Regex.Match(script, "throw new (.*)\\(\"(.*)\"\\);", RegexOptions.Singleline).Result("$1: $2")));
    Plugin.Scripts.Clear();
}

static string Colour(Brush brush) { return brush is SolidColorBrush solid ? "  (" + solid.Color + ")" : ""; }

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Silverlight;
using SilverPuzzle;
using SilverPuzzle.Manager;
using SilverPuzzle.Model;
using Xunit;

// The game keeps static state (EntityManager, SoundManager, MainPage), so one App serves the whole
// run and the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SilverPuzzle.Tests
{
    /// <summary>
    /// Drives the game as the example does: App started on the stand-in plug-in, keys and clicks sent
    /// in, a frame before and after each, results read from what is shown.
    /// </summary>
    static class Game
    {
        /// <summary>
        /// What was shown after the first frame: each shown name with its text, and the media
        /// playing.
        /// </summary>
        public static readonly Dictionary<string, string> StartTexts;
        public static readonly List<string> StartMedia;

        static Game()
        {
            Plugin.Start(new App());
            Plugin.Frame();
            StartTexts = Plugin.Visible().OfType<FrameworkElement>().Where(e => !string.IsNullOrEmpty(e.Name))
                .DistinctBy(e => e.Name).ToDictionary(e => e.Name, e => Text(e.Name));
            StartMedia = Plugin.Visible().OfType<MediaElement>().Where(Plugin.IsPlaying).Select(m => m.Source.OriginalString).ToList();
        }

        /// <summary>
        /// Back to the main menu through the scoreboard's Menu label, unless it is shown already.
        /// </summary>
        public static void AtMenu()
        {
            if (Text("StartGameTextBlock") == null) Click("MenuTitleLabel");
        }

        public static void Press(params Key[] keys)
        {
            foreach (Key key in keys)
            {
                Plugin.Frame();
                Plugin.Key(key);
                Plugin.Frame();
            }
        }

        public static void Mouse(string action, string name)
        {
            Plugin.Frame();
            Assert.True(Plugin.Mouse(action, name), name + " is not shown");
            Plugin.Frame();
        }

        public static void Click(string name) { Mouse("click", name); }

        /// <summary>
        /// The text of the shown element of that name, or null when none is shown.
        /// </summary>
        public static string Text(string name)
        {
            switch (Shown(name))
            {
                case TextBlock text: return text.Text;
                case Label label: return label.Content == null ? "" : label.Content.ToString();
                default: return null;
            }
        }

        public static FrameworkElement Shown(string name)
        {
            return Plugin.Visible().OfType<FrameworkElement>().FirstOrDefault(e => e.Name == name);
        }

        public static string Bubble { get { return Text("ProfessorSpeechBubbleText"); } }

        public static bool Playing(string file)
        {
            return Plugin.Visible().OfType<MediaElement>().Any(m => m.Source.OriginalString.EndsWith(file) && Plugin.IsPlaying(m));
        }

        public static IEnumerable<T> Entities<T>() { return EntityManager.Entities.Values.OfType<T>(); }

        /// <summary>
        /// Walks the cursor over the grid row by row, turning with E and flipping with F each piece
        /// that is not right.
        /// </summary>
        public static void SolveWithKeys(int columns, int rows)
        {
            for (int y = 0; y < rows; y++)
            {
                for (int x = 0; x < columns; x++)
                {
                    var cursor = Entities<TileCursorModel>().Single();
                    var tile = Entities<TileModel>().Single(t => t.GridPos.Equals(cursor.GridPos));
                    if (tile.Projection.RotationY != 0) Press(Key.F);
                    for (int turns = 0; turns < 4 && tile.Rotation.Angle % 360 != 0; turns++) Press(Key.E);
                    if (x < columns - 1) Press(y % 2 == 0 ? Key.D : Key.A);
                }
                Press(Key.S);
            }
        }
    }
}

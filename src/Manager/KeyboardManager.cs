/*
 * Holds the static handlers MainPage attaches to its KeyUp and KeyDown events; both bodies are
 * empty, so they take no action on any key.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

using SilverPuzzle.Model;
using SilverPuzzle.Screens;

namespace SilverPuzzle.Manager
{
    public static class KeyboardManager
    {
        internal static void MainPage_KeyUp(object sender, KeyEventArgs e)
        {
        }

        internal static void MainPage_KeyDown(object sender, KeyEventArgs e)
        {
        }
    }
}

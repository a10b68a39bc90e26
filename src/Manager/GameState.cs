/*
 * Declares the game states, which currently hold only PLAY.
 */
using System.Windows;
using System.Windows.Media.Effects;

using SilverPuzzle.Model;
using SilverPuzzle.View;

namespace SilverPuzzle.Manager
{
    public enum GameState { PLAY }
}

/*
 * Displays a ScoreboardModel's moves and elapsed time, and also serves as a link back to the main
 * menu. Draw reads the model on each call, so the labels show whatever the model holds at that
 * moment. GetModel returns the same model the view was built with.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

using SilverPuzzle.Screens;
using SilverPuzzle.Model;

namespace SilverPuzzle.View
{
    public partial class ScoreboardView : UserControl, IView
    {
        private ScoreboardModel _model;

        public ScoreboardView(ScoreboardModel model)
        {
            InitializeComponent();

            _model = model;
        }

        public void Draw(TimeSpan _frameTime)
        {
            if (_model.IsOn == true)
            {
                this.MovesLabel.Content = this._model.Moves;
                // Formats the time as hh:mm:ss from the TimeSpan components; Hours leaves out
                // whole days, so 25 hours 3 minutes 7 seconds shows as 01:03:07.
                this.TimeLabel.Content = _model.TimePlayed.Hours.ToString("00") + ":" + _model.TimePlayed.Minutes.ToString("00") + ":" + _model.TimePlayed.Seconds.ToString("00");
            }
            else
            {
                // While the scoreboard is off, both labels are blanked, as on the main menu before
                // a level starts.
                this.MovesLabel.Content = string.Empty;
                this.TimeLabel.Content = string.Empty;
            }
        }

        public GameEntity GetModel()
        {
            return _model;
        }

        /// <summary>
        /// Loading the menu this way also unloads the current level, and Level1's Unloaded handler
        /// resets the scoreboard.
        /// </summary>
        private void MenuTitleLabel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MainPage.GetGameScreen().LoadScreen(new MainMenu());
        }

        private void MenuTitleLabel_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as Label).Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 192, 192));
        }

        private void MenuTitleLabel_MouseLeave(object sender, MouseEventArgs e)
        {
            (sender as Label).Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 128, 128));
        }
    }
}

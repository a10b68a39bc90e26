/*
 * Hosts the game's shell: a projected canvas that shows one screen at a time, a scoreboard panel,
 * a speech bubble and the sound elements. The constructor registers a MediaElement for each music
 * and sound Uri with SoundManager, and other screens name a sound by passing the same Uri fields
 * to Play and Stop. On load it shows the main menu and registers the scoreboard with
 * EntityManager, whose Update and Draw MainPage calls every frame. It also hides the speech bubble
 * on load. Screens switch through LoadScreen, and a finished puzzle stops the scoreboard clock and
 * shows a message.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

using SilverPuzzle.Manager;
using SilverPuzzle.Model;
using SilverPuzzle.View;

namespace SilverPuzzle.Screens
{
    public partial class GameScreen : UserControl
    {
        /// <summary>
        /// Created lazily on first read, off and stopped, so every caller shares one instance
        /// unless the setter replaces it.
        /// </summary>
        public ScoreboardModel Scoreboard
        {
            get
            {
                if (_scoreboard == null)
                {
                    _scoreboard = new ScoreboardModel();
                    _scoreboard.IsOn = false;
                    _scoreboard.IsStopped = true;
                }
                return _scoreboard;
            }
            set
            {
                _scoreboard = value;
            }
        }

        /// <summary>
        /// These Uri objects are given to the MediaElements below and are also what other screens
        /// pass to SoundManager.Play and Stop.
        /// </summary>
        internal Uri _menuMusicSource = new Uri("../Music/DST-3rdBallad.mp3", UriKind.Relative);
        internal Uri _gameMusicSource = new Uri("../Music/DST-FallenRobot.mp3", UriKind.Relative);
        internal Uri _tutorialMusicSource = new Uri("../Music/DST-Azum.mp3", UriKind.Relative);
        internal Uri _creditsMusicSource = new Uri("../Music/DST-BlueChill.mp3", UriKind.Relative);
        internal Uri _moveSoundSource = new Uri("../Sounds/Move.mp3", UriKind.Relative);
        internal Uri _actionSoundSource = new Uri("../Sounds/Action.mp3", UriKind.Relative);

        private ScoreboardModel _scoreboard;

        public GameScreen()
        {
            InitializeComponent();

            Loaded += new RoutedEventHandler(GameScreen_Loaded);

            // set up the parallax part of the layout
            PlaneProjection projection = new PlaneProjection();
            // Rotates canvas1 24 degrees about the Y axis, which gives the screen area its angled
            // look.
            projection.RotationY = 24.0;
            canvas1.Projection = projection;

            // add the menu music to the music manager
            MediaElement soundElement = new MediaElement();
            soundElement.Source = this._menuMusicSource;
            SoundManager.Add(soundElement);

            // add the game music to the music manager
            soundElement = new MediaElement();
            soundElement.Source = this._gameMusicSource;
            SoundManager.Add(soundElement);

            // add the tutorial music to the music manager
            soundElement = new MediaElement();
            soundElement.Source = this._tutorialMusicSource;
            SoundManager.Add(soundElement);

            // add the credits music to the music manager
            soundElement = new MediaElement();
            soundElement.Source = this._creditsMusicSource;
            SoundManager.Add(soundElement);

            // add the move sound to the sound manager
            soundElement = new MediaElement();
            soundElement.Source = this._moveSoundSource;
            SoundManager.Add(soundElement);

            // add the action sound to the sound manager
            soundElement = new MediaElement();
            soundElement.Source = this._actionSoundSource;
            SoundManager.Add(soundElement);

            LayoutRoot.Children.Add(SoundManager.SoundCanvas);
        }

        private void GameScreen_Loaded(object sender, RoutedEventArgs e)
        {
            // Shows the main menu first; its Loaded handler starts the menu music.
            LoadScreen(new MainMenu());

            // The scoreboard stays off until Level1 turns it on, so its labels stay blank on the
            // menu.
            LoadScoreboard();

            SetSpeechBubbleText(string.Empty);
        }

        private void LoadScoreboard()
        {
            EntityManager.Add(Scoreboard);

            // Casts the IView back to ScoreboardView so it can be added as a UI child; the
            // ScoreboardModel constructor creates a ScoreboardView for it.
            ScoreboardPanel.Children.Add(Scoreboard._uiElement as ScoreboardView);
        }

        public void LoadScreen(UserControl screen)
        {
            // Clears the bubble on every screen change, so a completion message does not carry
            // over to the next screen.
            SetSpeechBubbleText(string.Empty);

            // Clearing first keeps a single screen on canvas1. Removing the old screen raises its
            // Unloaded event, and Level1 uses that event to release its entities and keyboard
            // handlers.
            canvas1.Children.Clear();
            canvas1.Children.Add(screen);
        }

        /// <summary>
        /// Sets IsStopped but leaves IsOn true, so the scoreboard keeps showing the final moves and
        /// time while the clock stops advancing.
        /// </summary>
        public void PuzzleComplete()
        {
            // stop the scoreboard
            _scoreboard.IsStopped = true;

            // handle puzzle complete here
            SetSpeechBubbleText("Congratulations! You have completed the puzzle.");
        }

        public void SetSpeechBubbleText(string bubbleText)
        {
            // Null or empty text hides the whole bubble panel instead of showing it blank; any
            // other text makes the panel visible.
            if (string.IsNullOrEmpty(bubbleText))
            {
                ProfessorSpeechBubblePanel.Visibility = Visibility.Collapsed;
            }
            else
            {
                ProfessorSpeechBubblePanel.Visibility = Visibility.Visible;
                ProfessorSpeechBubbleText.Text = bubbleText;
            }
        }
    }
}

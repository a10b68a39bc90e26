/*
 * Root page that runs the frame loop and hosts the GameScreen. On each Rendering callback it
 * measures the time since the previous frame and passes that time to EntityManager.Update and then
 * to EntityManager.Draw. A static reference to the constructed instance lets other code reach the
 * page and, through its Content, the GameScreen.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

using SilverPuzzle.Screens;
using SilverPuzzle.Manager;

namespace SilverPuzzle
{
    public partial class MainPage : UserControl
    {
        private TimeSpan _frameTime = TimeSpan.Zero;
        private TimeSpan _gameTime = TimeSpan.Zero;

        private DateTime _startTime = DateTime.Now;
        private DateTime _lastFrameTime = DateTime.Now;

        private static MainPage _mainPage = null;

        public MainPage()
        {
            InitializeComponent();

            _mainPage = this;

            CompositionTarget.Rendering += GameLoop;

            KeyUp += new KeyEventHandler(KeyboardManager.MainPage_KeyUp);
            KeyDown += new KeyEventHandler(KeyboardManager.MainPage_KeyDown);
        }

        /// <summary>
        /// Returns the instance the constructor stored, and builds a new page only if none exists
        /// yet.
        /// </summary>
        public static MainPage GetInstance()
        {
            if (_mainPage == null)
            {
                _mainPage = new MainPage();
            }

            return _mainPage;
        }

        private void GameLoop(object sender, EventArgs e)
        {
            // On the first frame this covers the time since the page was constructed, because
            // _lastFrameTime starts at construction time.
            _frameTime = DateTime.Now - _lastFrameTime;
            _gameTime = DateTime.Now - _startTime;

            EntityManager.Update(_frameTime);
            EntityManager.Draw(_frameTime);

            // Advanced to the time this frame was measured at, so the time spent in Update and
            // Draw is counted in the next frame's time.
            _lastFrameTime += _frameTime;
        }

        private void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {
            Content = new GameScreen();
        }

        internal static GameScreen GetGameScreen()
        {
            // Returns null until LayoutRoot_Loaded has replaced Content with a GameScreen, and
            // also whenever Content holds anything else.
            return GetInstance().Content as GameScreen;
        }
    }
}

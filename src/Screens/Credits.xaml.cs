/*
 * Credits screen. When it loads, it gives the title text a soft glow and starts the credits music
 * through SoundManager. The Back label brightens on hover. Clicking it stops that same music
 * source and replaces this screen with the main menu.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

using System.Windows.Media.Effects;

using SilverPuzzle.Manager;

namespace SilverPuzzle.Screens
{
    public partial class Credits : UserControl
    {
        public Credits()
        {
            InitializeComponent();

            this.Loaded += new RoutedEventHandler(Credits_Loaded);
        }

        void Credits_Loaded(object sender, RoutedEventArgs e)
        {
            var dropShadow = new DropShadowEffect();
            dropShadow.BlurRadius = 20.0;
            // Zero depth centres the shadow under the text, so with a 20 blur it shows as a halo
            // on every side rather than an offset shadow.
            dropShadow.ShadowDepth = 0.0;
            dropShadow.Direction = 0;
            this.textBlock1.Effect = dropShadow;

            SoundManager.Play(MainPage.GetGameScreen()._creditsMusicSource, true);
        }

        /// <summary>
        /// On hover the teal label brightens from (0,128,128) to (0,192,192), and MouseLeave puts
        /// back the darker shade.
        /// </summary>
        private void BackLabel_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as Label).Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 192, 192));
        }

        private void BackLabel_MouseLeave(object sender, MouseEventArgs e)
        {
            (sender as Label).Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 128, 128));
        }

        private void BackLabel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The music is stopped before the screen changes because it was started in
            // Credits_Loaded on the same source.
            SoundManager.Stop(MainPage.GetGameScreen()._creditsMusicSource);
            MainPage.GetGameScreen().LoadScreen(new MainMenu());
        }
    }
}

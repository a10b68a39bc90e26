/*
 * Main menu screen: on load it gives the title text a glow and loops the menu music. Each of the
 * three menu items stops that music and then asks GameScreen to load its target screen: the level,
 * the tutorial or the credits. Hovering over any item brightens its colour, and leaving the item
 * restores it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

using SilverPuzzle.Levels;
using SilverPuzzle.Manager;

namespace SilverPuzzle.Screens
{
    public partial class MainMenu : UserControl
    {
        public MainMenu()
        {
            InitializeComponent();
            
            Loaded += new RoutedEventHandler(MainMenu_Loaded);
        }

        private void MainMenu_Loaded(object sender, RoutedEventArgs e)
        {
            // With zero depth and direction and a blur radius of 20, the shadow sits centred under
            // the text, so it reads as a glow and not as an offset shadow.
            System.Windows.Media.Effects.DropShadowEffect ds = new System.Windows.Media.Effects.DropShadowEffect();
            ds.BlurRadius = 20;
            ds.ShadowDepth = 0;
            ds.Direction = 0;

            textBlock1.Effect = ds;

            SoundManager.Play(MainPage.GetGameScreen()._menuMusicSource, true);
        }

        private void StartGameTextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The menu music is stopped here because the next screen's Loaded handler may start
            // its own track; Level1 plays the game music.
            SoundManager.Stop(MainPage.GetGameScreen()._menuMusicSource);

            MainPage.GetGameScreen().LoadScreen(new Level1());
        }

        private void HowToPlayTextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SoundManager.Stop(MainPage.GetGameScreen()._menuMusicSource);

            MainPage.GetGameScreen().LoadScreen(new Tutorial());
        }

        private void CreditsTextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SoundManager.Stop(MainPage.GetGameScreen()._menuMusicSource);

            MainPage.GetGameScreen().LoadScreen(new Credits());
        }

        /// <summary>
        /// The enter and leave handlers toggle the same item between a brighter and a darker teal;
        /// the cast assumes these handlers are attached only to TextBlocks.
        /// </summary>
        private void MenuItem_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as TextBlock).Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 192, 192));
        }

        private void MenuItem_MouseLeave(object sender, MouseEventArgs e)
        {
            (sender as TextBlock).Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 128, 128));
        }
    }
}

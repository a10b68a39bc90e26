/*
 * Runs each job a player can do from start to end, through the static Game driver. Each test
 * starts from the main menu and sends keys and clicks with a frame around each. It then reads the
 * outcome from the shown elements, the playing media and the game's entity set. The App and its
 * managers live for the whole run, so any test that adds a handler or clears Plugin.Scripts scopes
 * that change itself.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Silverlight;
using SilverPuzzle.Model;
using Xunit;

namespace SilverPuzzle.Tests
{
    /// <summary>
    /// Each job run as a player runs it, through the example's inputs.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts at the main menu even
        /// when the one before left a level, the tutorial or the credits open.
        /// </summary>
        public JobTests() { Game.AtMenu(); }

        [Fact]
        public void StartShowsTheMainMenuWithABlankScoreboardAndTheMenuMusic()
        {
            // StartTexts was captured once, after the first frame, so these checks hold whatever
            // earlier tests did. The scoreboard labels are shown but blank, while the speech
            // bubble is not shown at all.
            Assert.Equal("Start Game", Game.StartTexts["StartGameTextBlock"]);
            Assert.Equal("How to Play", Game.StartTexts["HowToPlayTextBlock"]);
            Assert.Equal("Credits", Game.StartTexts["CreditsTextBlock"]);
            Assert.Equal("", Game.StartTexts["MovesLabel"]);
            Assert.Equal("", Game.StartTexts["TimeLabel"]);
            Assert.False(Game.StartTexts.ContainsKey("ProfessorSpeechBubbleText"));
            Assert.Equal(new[] { "../Music/DST-3rdBallad.mp3" }, Game.StartMedia);
        }

        [Fact]
        public void MainMenuEntriesLightUpUnderTheMouseAndOpenTheirScreen()
        {
            Game.Mouse("enter", "StartGameTextBlock");
            // Foreground gives the brush colour as its #AARRGGBB string: entering changes it and
            // leaving restores the first value.
            Assert.Equal("#FF00C0C0", Foreground("StartGameTextBlock"));
            Game.Mouse("leave", "StartGameTextBlock");
            Assert.Equal("#FF008080", Foreground("StartGameTextBlock"));

            Game.Click("StartGameTextBlock");
            // Opening a level shows the cursor position at the top-left cell, hides the menu entry
            // and stops the menu music.
            Assert.Equal("[0, 0]", Game.Text("PosText"));
            Assert.Null(Game.Text("StartGameTextBlock"));
            Assert.False(Game.Playing("DST-3rdBallad.mp3"));
        }

        [Fact]
        public void Level1IsSolvedWithTheKeysAndEscapeClearsIt()
        {
            Game.Click("StartGameTextBlock");
            // 48 pieces match the 8 by 6 grid that SolveWithKeys walks below.
            Assert.Equal(48, Game.Entities<TileModel>().Count());
            // From [0, 0], W and A are refused by the grid bounds. D then S reach [1, 1], and Q
            // turns that piece and counts one move. A and W bring the cursor back to [0, 0], where
            // the snake walk of SolveWithKeys must begin.
            Game.Press(Key.W, Key.A);
            Assert.Equal("[0, 0]", Game.Text("PosText"));
            Game.Press(Key.D, Key.S);
            Assert.Equal("[1, 1]", Game.Text("PosText"));
            Game.Press(Key.Q);
            Assert.Equal("1", Game.Text("MovesLabel"));
            Game.Press(Key.A, Key.W);

            Game.SolveWithKeys(8, 6);
            // Once solved, the clock stops and the cursor text goes. Q and F then change neither
            // the move count nor any piece, so input after completion is ignored.
            Assert.Equal("Congratulations! You have completed the puzzle.", Game.Bubble);
            Assert.True(MainPage.GetGameScreen().Scoreboard.IsStopped);
            Assert.Null(Game.Text("PosText"));
            string moves = Game.Text("MovesLabel");
            Game.Press(Key.Q, Key.F);
            Assert.Equal(moves, Game.Text("MovesLabel"));
            Assert.True(Game.Entities<TileModel>().All(t => t.IsSolved));

            Game.Press(Key.Escape);
            Assert.Equal("Start Game", Game.Text("StartGameTextBlock"));
            // Escape clears the level, leaving a single GameEntity, a blank scoreboard and no
            // speech bubble.
            Assert.Single(Game.Entities<GameEntity>());
            Assert.Equal("", Game.Text("MovesLabel"));
            Assert.Null(Game.Bubble);
        }

        [Fact]
        public void TutorialLeadsThroughItsStepsToTheSolvedPuzzle()
        {
            Game.Click("HowToPlayTextBlock");
            // The first step ends only after all four movement keys: W, A and S leave it showing
            // and D moves on. Q and E lead to the flip step, and F leads to the free solve.
            Assert.Equal("Use the WASD keys to MOVE the cursor", Game.Bubble);
            Game.Press(Key.W, Key.A, Key.S);
            Assert.Equal("Use the WASD keys to MOVE the cursor", Game.Bubble);
            Game.Press(Key.D);
            Assert.Equal("Use the Q and E keys to ROTATE the piece under the cursor", Game.Bubble);
            Game.Press(Key.Q, Key.E);
            Assert.Equal("Use the F key to FLIP the piece under the cursor", Game.Bubble);
            Game.Press(Key.F);
            Assert.Equal("Now using what you've learned, try and solve the puzzle!", Game.Bubble);

            // W and A return the cursor to the top-left of the 2 by 2 tutorial grid before
            // SolveWithKeys walks it.
            Game.Press(Key.W, Key.A);
            Game.SolveWithKeys(2, 2);
            Assert.Equal("Congratulations! You have completed the puzzle.", Game.Bubble);
            Game.Press(Key.Escape);
            Assert.Equal("Start Game", Game.Text("StartGameTextBlock"));
        }

        [Fact]
        public void TutorialSolvedByTheKeyThatEndsStepTwoStaysSolved()
        {
            Game.Click("HowToPlayTextBlock");
            // A jumble that happens to leave every piece right.
            foreach (var tile in Game.Entities<TileModel>()) tile.Solve();
            // Every piece is already right, so E, the key that ends the rotate step, finishes the
            // puzzle at once. The F after it must not undo that.
            Game.Press(Key.W, Key.A, Key.S, Key.D, Key.Q, Key.E);
            Assert.Equal("Congratulations! You have completed the puzzle.", Game.Bubble);
            Game.Press(Key.F);
            Assert.True(Game.Entities<TileModel>().All(t => t.IsSolved));
        }

        [Fact]
        public void CreditsPlayTheirMusicUntilBack()
        {
            Game.Click("CreditsTextBlock");
            // The credits swap the menu music for their own track, and Back swaps it back on the
            // way to the menu.
            Assert.True(Game.Playing("DST-BlueChill.mp3"));
            Assert.False(Game.Playing("DST-3rdBallad.mp3"));
            Game.Click("BackLabel");
            Assert.False(Game.Playing("DST-BlueChill.mp3"));
            Assert.True(Game.Playing("DST-3rdBallad.mp3"));
            Assert.Equal("Start Game", Game.Text("StartGameTextBlock"));
        }

        [Fact]
        public void ScoreboardShowsMovesAndTimeWhileALevelIsOnAndItsMenuLabelLeaves()
        {
            Game.Click("StartGameTextBlock");
            // Moves start at 0. After the 1.1-second sleep the clock shows one or two seconds,
            // because the frames add a little time.
            Assert.Equal("0", Game.Text("MovesLabel"));
            Thread.Sleep(1100);
            Game.Press(Key.F);
            Assert.Equal("1", Game.Text("MovesLabel"));
            Assert.Matches("^00:00:0[12]$", Game.Text("TimeLabel"));

            Game.Click("MenuTitleLabel");
            Assert.Equal("Start Game", Game.Text("StartGameTextBlock"));
            Assert.Equal("", Game.Text("MovesLabel"));
            Assert.Equal("", Game.Text("TimeLabel"));
        }

        [Fact]
        public void MusicLoopsAndMovesAndActionsPlayTheirSounds()
        {
            Game.Click("HowToPlayTextBlock");
            // The tutorial starts its own music. A cursor move plays Move.mp3, and the rotate key
            // E plays Action.mp3.
            Assert.True(Game.Playing("DST-Azum.mp3"));
            Game.Press(Key.D);
            Assert.True(Game.Playing("Move.mp3"));
            Game.Press(Key.A, Key.W, Key.S, Key.E);
            Assert.True(Game.Playing("Action.mp3"));

            // The placeholder music lasts about a second.
            Thread.Sleep(1100);
            // After the track has run out, one frame is enough for the music to be playing again
            // with its position back under half a second. The one-shot action sound has stopped.
            Plugin.Frame();
            var music = Plugin.Visible().OfType<MediaElement>().Single(m => m.Source.OriginalString == "../Music/DST-Azum.mp3");
            Assert.True(Plugin.IsPlaying(music));
            Assert.True(music.Position < TimeSpan.FromSeconds(0.5));
            Assert.False(Game.Playing("Action.mp3"));
        }

        [Fact]
        public void AnUnhandledErrorReachesThePageAsOneScriptError()
        {
            // The message holds a backslash, double quotes, a CRLF and a lone CR. The expected
            // script shows the backslash doubled, the quotes turned into single quotes and each
            // line break written as \n, so the script has no raw newline.
            KeyEventHandler fault = (sender, e) => throw new InvalidOperationException("C:\\x \"y\"\r\nz\rw");
            MainPage.GetInstance().KeyUp += fault;
            // Clearing Scripts lets Assert.Single count only what this key press produced. The
            // finally block removes the handler so that later key presses do not throw.
            Plugin.Scripts.Clear();
            try { Game.Press(Key.W); }
            finally { MainPage.GetInstance().KeyUp -= fault; }

            string script = Assert.Single(Plugin.Scripts);
            Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight Application C:\\\\x 'y'\\nz\\nw", script);
            Assert.EndsWith("\");", script);
            Assert.DoesNotContain("\n", script);
        }

        /// <summary>
        /// Casts to TextBlock and SolidColorBrush, so a named element of another kind fails the
        /// test with a cast exception.
        /// </summary>
        private static string Foreground(string name)
        {
            return ((SolidColorBrush)((TextBlock)Game.Shown(name)).Foreground).Color.ToString();
        }
    }
}

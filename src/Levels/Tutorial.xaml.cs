/*
 * Runs a three-step keyboard tutorial on a 2 by 2 tile puzzle. The constructor registers a tile
 * grid and a cursor with EntityManager and keeps only their ids. On load, each step sets the
 * speech bubble, adds its keys to a shared progress dictionary and subscribes one more KeyUp
 * handler, so earlier controls stay live. A step starts the next once all its keys are seen while
 * its own flag is set. Solving leaves only Escape, and unloading removes the entities and every
 * handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using SilverPuzzle.Manager;
using SilverPuzzle.Model;
using System.Windows.Media.Imaging;
using System.Windows.Controls.Primitives;
using SilverPuzzle.View;
using SilverPuzzle.Screens;


namespace SilverPuzzle.Levels {
    public partial class Tutorial : UserControl {

        /// <summary>
        /// Returns null when no id is stored yet or the entity is no longer registered, as after
        /// Tutorial_Unloaded removes it; the id string is the registry key.
        /// </summary>
        public TileCursorModel TileCursor {
            get {
                if (_tileCursorId != Guid.Empty &&
                     EntityManager.Entities.Keys.Contains(_tileCursorId.ToString())) {
                    return (TileCursorModel)EntityManager.Entities[_tileCursorId.ToString()];
                }
                return null;
            }
        }
        public TileGridModel TileGrid {
            get {
                if (_tileGridId != Guid.Empty &&
                     EntityManager.Entities.Keys.Contains(_tileGridId.ToString())) {
                    return (TileGridModel)EntityManager.Entities[_tileGridId.ToString()];
                }
                return null;
            }
        }
        private Image _puzzleImage = new Image();
        /// <summary>
        /// Columns and rows of the puzzle; X also divides the width to size the cursor.
        /// </summary>
        private Point _tileCount = new Point(2, 2);
        /// <summary>
        /// Only ids are kept; the models live in EntityManager.Entities, keyed by the id string.
        /// </summary>
        private Guid _tileCursorId = Guid.Empty;
        private Guid _tileGridId = Guid.Empty;

        // To activate multi-step tutorials
        private Boolean _isTutorial1Complete { get; set; }
        private Boolean _isTutorial2Complete { get; set; }
        private Boolean _isTutorial3Complete { get; set; }
        /// <summary>
        /// Holds two kinds of flags: "Tutorial1" to "Tutorial3" mark the step now active, and
        /// single-key entries such as "W" or "Q" are added by each step and set true once pressed.
        /// </summary>
        private Dictionary<string, Boolean> _tutorialProgress { get; set; }

        public Tutorial() {
            InitializeComponent();
            Loaded += Tutorial_Loaded;
            Unloaded += Tutorial_Unloaded;

            _puzzleImage.Source = new BitmapImage(new Uri("../Images/Tutorial.jpg",
                UriKind.Relative));

            // Registered before its id is stored, so the TileGrid property can find it.
            var tileGrid = new TileGridModel((int)_tileCount.X, (int)_tileCount.Y,
                (int)LayoutRoot.Width, (int)LayoutRoot.Height);
            EntityManager.Add(tileGrid);
            _tileGridId = tileGrid.Id;

            tileGrid.CreateTiles(_puzzleImage);

            // This call enables the grid view children, so that we can access
            // certain properties from the view.
            (tileGrid._uiElement as TileGridView).DisplayTiles();
            LayoutRoot.Children.Add(tileGrid._uiElement as TileGridView);

            // Cell width: a LayoutRoot 480 wide over 2 columns gives a 240-pixel cursor.
            var widthOfImage = LayoutRoot.Width / _tileCount.X;

            // The cursor is square and sized from the width only.
            var tileCursor = new TileCursorModel((int)widthOfImage);
            // The cursor's view goes into the grid view's LayoutRoot, not this control's, so it
            // sits among the tiles.
            EntityManager.Add(tileCursor);
            (tileGrid._uiElement as TileGridView).LayoutRoot.Children.Add(
                tileCursor._uiElement as TileCursorView);
            _tileCursorId = tileCursor.Id;
            MainPage.GetGameScreen().Scoreboard.IsOn = true;
            MainPage.GetGameScreen().Scoreboard.IsStopped = false;

            _isTutorial1Complete = false;
            _isTutorial2Complete = false;
            _isTutorial3Complete = false;
            _tutorialProgress = new Dictionary<string, bool>();
            _tutorialProgress.Add("Tutorial1", false);
            _tutorialProgress.Add("Tutorial2", false);
            _tutorialProgress.Add("Tutorial3", false);
        }

        private void Tutorial_Loaded(object sender, RoutedEventArgs e) {
            SoundManager.Play(MainPage.GetGameScreen()._tutorialMusicSource, true);
            GoToTutorialStep1();            
        }

        private void GoToTutorialStep1() {

            MainPage.GetGameScreen().SetSpeechBubbleText("Use the WASD keys to MOVE the cursor");

            // Set some new dictionary items for each step

            // Tutorial step 1: using WASD to move the cursor
            _tutorialProgress.Add("W", false);
            _tutorialProgress.Add("A", false);
            _tutorialProgress.Add("S", false);
            _tutorialProgress.Add("D", false);
            // Marks step 1 active; MainPage_KeyUp1 moves on to step 2 only while this is true.
            _tutorialProgress["Tutorial1"] = true;

            // Handlers are only added here and in later steps, never swapped, so WASD movement
            // stays live through steps 2 and 3.
            MainPage.GetInstance().KeyUp += MainPage_KeyUp1;
        }

        private void GoToTutorialStep2() {
            MainPage.GetGameScreen().SetSpeechBubbleText("Use the Q and E keys to ROTATE the piece under the cursor");
            
            _tutorialProgress.Add("Q", false);
            _tutorialProgress.Add("E", false);
            // Clearing Tutorial1 matters because MainPage_KeyUp1 stays subscribed: a later W, A, S
            // or D would otherwise call this method again, and Dictionary.Add would throw on the
            // existing "Q" key.
            _tutorialProgress["Tutorial1"] = false;
            _tutorialProgress["Tutorial2"] = true;

            MainPage.GetInstance().KeyUp += MainPage_KeyUp2;
        }

        private void GoToTutorialStep3() {
            MainPage.GetGameScreen().SetSpeechBubbleText("Use the F key to FLIP the piece under the cursor");
            
            _tutorialProgress.Add("F", false);
            // Likewise keeps MainPage_KeyUp2, still subscribed, from entering step 3 again on a
            // later Q or E.
            _tutorialProgress["Tutorial2"] = false;
            _tutorialProgress["Tutorial3"] = true;

            MainPage.GetInstance().KeyUp += MainPage_KeyUp3;
        }

        /// <summary>
        /// All four handlers are detached whichever were attached; removing an unattached handler
        /// has no effect.
        /// </summary>
        private void Tutorial_Unloaded(object sender, RoutedEventArgs e) {
            SoundManager.Stop(MainPage.GetGameScreen()._tutorialMusicSource);
            _puzzleImage.Source = null;
            // Tiles go before the grid because the TileGrid lookup needs the grid still registered
            // to reach TileList.
            foreach (var tile in TileGrid.TileList.Values) {
                EntityManager.Remove(tile);
            }
            EntityManager.Remove(TileGrid);
            EntityManager.Remove(TileCursor);
            MainPage.GetGameScreen().Scoreboard.Reset();

            MainPage.GetInstance().KeyUp -= MainPage_KeyUp1;
            MainPage.GetInstance().KeyUp -= MainPage_KeyUp2;
            MainPage.GetInstance().KeyUp -= MainPage_KeyUp3;
            MainPage.GetInstance().KeyUp -= MainPage_KeyUpPuzzleSolved;
        }
        
        /// <summary>
        /// Step 1 handler, subscribed until the puzzle is solved or the control unloads: moves the
        /// cursor with WASD and records which of these keys were pressed.
        /// </summary>
        private void MainPage_KeyUp1(object sender, KeyEventArgs e) {

            Console.Write(_tutorialProgress["Tutorial2"]);

            switch (e.Key) {
                case Key.Escape:
                    MainPage.GetGameScreen().LoadScreen(new MainMenu());
                    break;
                case Key.S:
                    // A move that CheckNewMoveAction rejects is skipped with no sound.
                    if (TileCursor.CheckNewMoveAction(
                        TileCursorModel.MoveAction.DOWN,
                        EntityManager.Entities[_tileGridId.ToString()] as TileGridModel)) {
                        TileCursor.Move(
                            TileCursorModel.MoveAction.DOWN);
                        SoundManager.Play(MainPage.GetGameScreen()._moveSoundSource, false);
                    }
                    break;
                case Key.D:
                    if (TileCursor.CheckNewMoveAction(
                        TileCursorModel.MoveAction.RIGHT,
                        EntityManager.Entities[_tileGridId.ToString()] as TileGridModel)) {
                        TileCursor.Move(
                            TileCursorModel.MoveAction.RIGHT);
                        SoundManager.Play(MainPage.GetGameScreen()._moveSoundSource, false);
                    }
                    break;
                case Key.W:
                    if (TileCursor.CheckNewMoveAction(
                        TileCursorModel.MoveAction.UP,
                        EntityManager.Entities[_tileGridId.ToString()] as TileGridModel)) {
                        TileCursor.Move(
                            TileCursorModel.MoveAction.UP);
                        SoundManager.Play(MainPage.GetGameScreen()._moveSoundSource, false);
                    }
                    break;
                case Key.A:
                    if (TileCursor.CheckNewMoveAction(
                        TileCursorModel.MoveAction.LEFT,
                        EntityManager.Entities[_tileGridId.ToString()] as TileGridModel)) {
                        TileCursor.Move(
                            TileCursorModel.MoveAction.LEFT);
                        SoundManager.Play(MainPage.GetGameScreen()._moveSoundSource, false);
                    }
                    break;
                default:
                    break;
            }

            // Outside the switch, so a WASD press counts even when its move was rejected; Escape
            // has no entry. Keys added by later steps, such as Q, also match, which only sets
            // their flag and recomputes step 1.
            if (_tutorialProgress.ContainsKey(e.Key.ToString())) {
                _tutorialProgress[e.Key.ToString()] = true;
                _isTutorial1Complete = _tutorialProgress["W"] &&
                                       _tutorialProgress["A"] &&
                                       _tutorialProgress["S"] &&
                                       _tutorialProgress["D"];
                // Example: after W, D and S, pressing A completes all four while Tutorial1 is
                // true, so step 2 starts once.
                if (_isTutorial1Complete && _tutorialProgress["Tutorial1"]) {
                    GoToTutorialStep2();
                }
            }
        }

        /// <summary>
        /// Step 2 handler: Q and E turn the tile under the cursor 90 degrees left or right, count a
        /// move and check the puzzle; it runs alongside MainPage_KeyUp1.
        /// </summary>
        private void MainPage_KeyUp2(object sender, KeyEventArgs e) {
            switch (e.Key) {
                case Key.Escape:
                    MainPage.GetGameScreen().LoadScreen(new MainMenu());
                    break;
                case Key.E:
                    TileGrid.GetTile(TileCursor.GridPos).Rotate(
                        TileModel.RotateAction.RIGHT);
                    MainPage.GetGameScreen().Scoreboard.Moves++;
                    SoundManager.Play(MainPage.GetGameScreen()._actionSoundSource, false);
                    // Runs before the progress check below, so solving here clears Tutorial2 and
                    // keeps step 3 from starting.
                    DoPuzzleCheck();
                    break;
                case Key.Q:
                    TileGrid.GetTile(TileCursor.GridPos).Rotate(
                        TileModel.RotateAction.LEFT);
                    MainPage.GetGameScreen().Scoreboard.Moves++;
                    SoundManager.Play(MainPage.GetGameScreen()._actionSoundSource, false);
                    DoPuzzleCheck();
                    break;
                default:
                    break;
            }

            // Counter-intuitive, but this 'if' resides outside the above switch 
            // statement because I can test for the Key (like Key.Q)
            if (_tutorialProgress.ContainsKey(e.Key.ToString())) {
                _tutorialProgress[e.Key.ToString()] = true;
                _isTutorial2Complete = _tutorialProgress["Q"] &&
                                       _tutorialProgress["E"];
                if (_isTutorial2Complete && _tutorialProgress["Tutorial2"]) {
                    GoToTutorialStep3();
                }
            }
        }

        /// <summary>
        /// Step 3 handler: F flips the tile under the cursor, counts a move and checks the puzzle.
        /// </summary>
        private void MainPage_KeyUp3(object sender, KeyEventArgs e) {
            switch (e.Key) {

                // The Escape key
                case Key.Escape:
                    MainPage.GetGameScreen().LoadScreen(new MainMenu());
                    break;

                // The F key to flip a piece
                case Key.F:
                    TileGrid.GetTile(TileCursor.GridPos).Flip();
                    MainPage.GetGameScreen().Scoreboard.Moves++;
                    SoundManager.Play(MainPage.GetGameScreen()._actionSoundSource, false);
                    DoPuzzleCheck();
                    break;

                default:
                    break;
            }
            
            if (_tutorialProgress.ContainsKey(e.Key.ToString())) {
                _tutorialProgress[e.Key.ToString()] = true;
                _isTutorial3Complete = _tutorialProgress["F"];
                // Tutorial3 is cleared after the final message so later F presses do not show it
                // again; the handler stays subscribed for play.
                if (_isTutorial3Complete && _tutorialProgress["Tutorial3"]) {
                    MainPage.GetGameScreen().SetSpeechBubbleText("Now using what you've learned, try and solve the puzzle!");
                    _tutorialProgress["Tutorial3"] = false;
                }
            }
        }

        /// <summary>
        /// Installed by DoPuzzleCheck once solved.
        /// </summary>
        private void MainPage_KeyUpPuzzleSolved(object sender, KeyEventArgs e) {
            switch (e.Key) {
                case Key.Escape:
                    MainPage.GetGameScreen().LoadScreen(new MainMenu());
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Once solved, no step is active, only the Escape handler remains, and the cursor is
        /// hidden.
        /// </summary>
        private void DoPuzzleCheck() {
            if (TileGrid.CheckIsPuzzleSolved()) {
                MainPage.GetGameScreen().PuzzleComplete();
                // The calling handler continues after this returns; without clearing these, the
                // same key press could still start step 3 or show the final message.
                _tutorialProgress["Tutorial2"] = false;
                _tutorialProgress["Tutorial3"] = false;
                MainPage.GetInstance().KeyUp -= MainPage_KeyUp1;
                MainPage.GetInstance().KeyUp -= MainPage_KeyUp2;
                MainPage.GetInstance().KeyUp -= MainPage_KeyUp3;
                // Subscribed only once, since the rotate and flip handlers that call this are
                // removed just above.
                MainPage.GetInstance().KeyUp += MainPage_KeyUpPuzzleSolved;
                TileCursor.IsVisible = false;
            }
        }
    }
}

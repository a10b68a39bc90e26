using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

using SilverPuzzle.Model;
using SilverPuzzle.Screens;
using SilverPuzzle.View;
using SilverPuzzle.Manager;

namespace SilverPuzzle.Levels
{
    public partial class Level1 : UserControl
    {
        /// <summary>
        /// Looks the cursor up by id each time; yields null before construction registers it or
        /// after unload removes it.
        /// </summary>
        public TileCursorModel TileCursor
        {
            get
            {
                // get the tile cursor model from the entity manager
                if (_tileCursorId != Guid.Empty)
                {
                    // Entities are keyed by the Guid's string form.
                    if (EntityManager.Entities.Keys.Contains(_tileCursorId.ToString()))
                    {
                        return EntityManager.Entities[_tileCursorId.ToString()] as TileCursorModel;
                    }
                }
                return null;
            }
        }

        public TileGridModel TileGrid
        {
            get
            {
                // get the tile grid model from the entity manager
                if (_tileGridId != Guid.Empty)
                {
                    if (EntityManager.Entities.Keys.Contains(_tileGridId.ToString()))
                    {
                        return EntityManager.Entities[_tileGridId.ToString()] as TileGridModel;
                    }
                }
                return null;
            }
        }

        private Image _puzzleImage = new Image();      // this Image control is to ensure that the Level knows about the puzzle image
        /// <summary>
        /// Eight columns by six rows, giving 48 tiles.
        /// </summary>
        private Point _tileCount = new Point(8, 6);
        private Guid _tileCursorId = Guid.Empty;
        private Guid _tileGridId = Guid.Empty;

        public Level1()
        {
            InitializeComponent();

            Loaded += new RoutedEventHandler(Level1_Loaded);
            Unloaded += new RoutedEventHandler(Level1_Unloaded);

            //  we are explicitly referencing the puzzle image here so any conversion of the puzzle image to tiles should go through us
            _puzzleImage.Source = new BitmapImage(new Uri("../Images/HimejiCastle.jpg", UriKind.Relative));

            // create a tile grid
            TileGridModel grid = new TileGridModel((int)_tileCount.X, (int)_tileCount.Y, 
                (int)LayoutRoot.Width, (int)LayoutRoot.Height);

            // The grid is registered before its tiles are created.
            EntityManager.Add(grid);
            _tileGridId = grid.Id;

            grid.CreateTiles(_puzzleImage);
            ((TileGridView)grid._uiElement).DisplayTiles();

            // add the tile grid to the level
            LayoutRoot.Children.Add(((TileGridView)grid._uiElement));

            // create a tile cursor
            int cursor_width = (int)LayoutRoot.Width / (int)_tileCount.X;
            
            TileCursorModel cursor = new TileCursorModel(cursor_width);
            EntityManager.Add(cursor);

            // add the cursor to the cursor grid
            ((TileGridView)grid._uiElement).LayoutRoot.Children.Add(((TileCursorView)cursor._uiElement));
            _tileCursorId = cursor.Id;

            // set the scoreboard on
            MainPage.GetGameScreen().Scoreboard.IsOn = true;
            MainPage.GetGameScreen().Scoreboard.IsStopped = false;
        }

        private void Level1_Loaded(object sender, RoutedEventArgs e)
        {
            SoundManager.Play(MainPage.GetGameScreen()._gameMusicSource, true);

            // subscribe to keyboard events 
            MainPage.GetInstance().KeyUp += new KeyEventHandler(MainPage_KeyUp);
        }

        private void Level1_Unloaded(object sender, RoutedEventArgs e)
        {
            SoundManager.Stop(MainPage.GetGameScreen()._gameMusicSource);

            // remove the puzzle image so that when switching between levels the same UI controls can be reused without resource contention
            _puzzleImage.Source = null;

            // remove the tiles from the entity manager
            TileGridModel tileGridModel = TileGrid;

            // Tiles are removed one by one before the grid, as the grid's list is read first.
            foreach (TileModel tile in tileGridModel.TileList.Values)
            {
                EntityManager.Remove(tile);
            }

            // remove the tile grid from the entity manager
            EntityManager.Remove(TileGrid);

            // remove the tile cursor from the entity manager
            EntityManager.Remove(TileCursor);

            // reset the scoreboard
            MainPage.GetGameScreen().Scoreboard.Reset();

            // unsubscribe to keyboard events 
            MainPage.GetInstance().KeyUp -= new KeyEventHandler(MainPage_KeyUp);
            // Both handlers are removed, as either may be attached depending on whether the puzzle
            // was solved.
            MainPage.GetInstance().KeyUp -= new KeyEventHandler(MainPage_KeyUpPuzzleSolved);
        }

        private void MainPage_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Escape:
                    // Replacing the screen unloads this level, which removes its entities and
                    // resets the scoreboard.
                    MainPage.GetGameScreen().LoadScreen(new MainMenu());
                    break;

                #region Game_Keys
                // The cursor only moves when the check against the grid allows it; the move sound
                // only plays then.
                case Key.W:
                    if (TileCursor.CheckNewMoveAction(TileCursorModel.MoveAction.UP, EntityManager.Entities[_tileGridId.ToString()] as TileGridModel))
                    {
                        TileCursor.Move(TileCursorModel.MoveAction.UP);
                        SoundManager.Play(MainPage.GetGameScreen()._moveSoundSource, false);
                    }
                    break;
                case Key.S:
                    if (TileCursor.CheckNewMoveAction(TileCursorModel.MoveAction.DOWN, EntityManager.Entities[_tileGridId.ToString()] as TileGridModel))
                    {
                        TileCursor.Move(TileCursorModel.MoveAction.DOWN);
                        SoundManager.Play(MainPage.GetGameScreen()._moveSoundSource, false);
                    }
                    break;
                case Key.A:
                    if (TileCursor.CheckNewMoveAction(TileCursorModel.MoveAction.LEFT, EntityManager.Entities[_tileGridId.ToString()] as TileGridModel))
                    {
                        TileCursor.Move(TileCursorModel.MoveAction.LEFT);
                        SoundManager.Play(MainPage.GetGameScreen()._moveSoundSource, false);
                    }
                    break;
                case Key.D:
                    if (TileCursor.CheckNewMoveAction(TileCursorModel.MoveAction.RIGHT, EntityManager.Entities[_tileGridId.ToString()] as TileGridModel))
                    {
                        TileCursor.Move(TileCursorModel.MoveAction.RIGHT);
                        SoundManager.Play(MainPage.GetGameScreen()._moveSoundSource, false);
                    }
                    break;
                case Key.Q:
                    // rotate the current tile to the left and do a puzzle check
                    TileGrid.GetTile(TileCursor.GridPos).Rotate(TileModel.RotateAction.LEFT);
                    // Every rotate or flip counts as one move, even if it does not bring the tile
                    // closer to correct.
                    MainPage.GetGameScreen().Scoreboard.Moves++;
                    SoundManager.Play(MainPage.GetGameScreen()._actionSoundSource, false);

                    DoPuzzleCheck();
                    break;

                case Key.E:
                    // rotate the current tile to right and do a puzzle check
                    TileGrid.GetTile(TileCursor.GridPos).Rotate(TileModel.RotateAction.RIGHT);
                    MainPage.GetGameScreen().Scoreboard.Moves++;
                    SoundManager.Play(MainPage.GetGameScreen()._actionSoundSource, false);

                    DoPuzzleCheck();
                    break;

                case Key.F:
                    // flip the current tile and do a puzzle check
                    TileGrid.GetTile(TileCursor.GridPos).Flip();
                    MainPage.GetGameScreen().Scoreboard.Moves++;
                    SoundManager.Play(MainPage.GetGameScreen()._actionSoundSource, false);

                    DoPuzzleCheck();
                    break;
                #endregion Game_Keys
            }
        }

        /// <summary>
        /// After solving, only Escape is handled, so tiles can no longer be changed.
        /// </summary>
        private void MainPage_KeyUpPuzzleSolved(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Escape:
                    // return to the main menu
                    MainPage.GetGameScreen().LoadScreen(new MainMenu());
                    break;
            }
        }

        private void DoPuzzleCheck()
        {
            // Checked after every tile action, so the puzzle is finished as soon as the last tile
            // is right.
            if (TileGrid.CheckIsPuzzleSolved())
            {
                MainPage.GetGameScreen().PuzzleComplete();

                // switch keyboard handlers
                MainPage.GetInstance().KeyUp -= new KeyEventHandler(MainPage_KeyUp);
                MainPage.GetInstance().KeyUp += new KeyEventHandler(MainPage_KeyUpPuzzleSolved);

                // Hiding the cursor shows the whole picture without the cursor over it.
                TileCursor.IsVisible = false;
            };
        }
    }
}

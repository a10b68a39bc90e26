/*
 * Models the square selection cursor that steps one tile at a time across a tile grid. Its
 * position is tracked twice: as grid coordinates in GridPos and as a pixel offset in Translation.
 * Move changes both together by one tile. CheckNewMoveAction tests a step against a grid's tile
 * counts, while Move applies a step without any bounds check. Each Update puts Translation back on
 * the view's RenderTransform so the offset shows on screen.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;

using SilverPuzzle.View;

namespace SilverPuzzle.Model
{
    public class TileCursorModel : GameEntity
    {
        /// <summary>
        /// Column X and row Y are stored in a Point and start at (0, 0), the top-left tile.
        /// </summary>
        public Point GridPos { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        /// <summary>
        /// Effects that will be applied to the cursor.
        /// </summary>
        public TranslateTransform Translation { get; set; }
        public RotateTransform Rotation { get; set; }
        public PlaneProjection Projection { get; set; }        

        public bool IsVisible { get; set; }        

        /// <summary>
        /// Both sides are set from width, so the cursor is always square. The view is created after
        /// every property is set and receives this model.
        /// </summary>
        public TileCursorModel(int width)
        {
            this.Width = width;
            this.Height = width;

            GridPos = new Point(0, 0);
            Translation = new TranslateTransform();
            Rotation = new RotateTransform();
            Projection = new PlaneProjection();
            IsVisible = true;

            _uiElement = new TileCursorView(this);          
        }

        internal override void Update(TimeSpan _frameTime)
        {
            // The same Translation object is assigned each frame, so offsets changed by Move reach
            // the view on the next Update.
            base.Update(_frameTime);
            (_uiElement as TileCursorView).RenderTransform = this.Translation;
        }

        /// <summary>
        /// Passed in a MoveAction to determine what translation effects we want to apply to the cursor.
        /// </summary>
        /// <param name="action"></param>
        internal void Move(MoveAction action)
        {
            switch (action)
            {
                case MoveAction.UP:
                    // With Height 50, moving UP from row 2 at offset 100 gives offset 50 and row
                    // 1.
                    this.Translation.Y -= this.Height;
                    this.GridPos = new Point(this.GridPos.X, this.GridPos.Y - 1);
                    break;
                case MoveAction.DOWN:
                    this.Translation.Y += this.Height;
                    this.GridPos = new Point(this.GridPos.X, this.GridPos.Y + 1);
                    break;
                case MoveAction.LEFT:
                    this.Translation.X -= this.Width;
                    this.GridPos = new Point(this.GridPos.X - 1, this.GridPos.Y);
                    break;
                case MoveAction.RIGHT:
                    this.Translation.X += this.Width;
                    this.GridPos = new Point(this.GridPos.X + 1 , this.GridPos.Y);
                    break;
                // Any other value leaves both the offset and GridPos unchanged.
                default:
                    break;
            }
        }

        /// <summary>
        /// Before allowing the cursor to move, we check to see if the attempted move is inside our Tile Grid bounds.
        /// </summary>
        /// <param name="action"></param>
        /// <param name="tileGrid"></param>
        /// <returns></returns>
        internal bool CheckNewMoveAction(MoveAction action, TileGridModel tileGrid)
        {
            bool canMove = false;

            switch (action)
            {
                case MoveAction.UP:
                    // The check uses the position before the move, and valid rows run from 0 to
                    // YTilesMax - 1.
                    if (this.GridPos.Y > 0)
                        canMove = true;
                    break;
                case MoveAction.DOWN:
                    // With YTilesMax 4, DOWN is allowed from row 2 (2 < 3) but refused from row 3.
                    if (this.GridPos.Y < tileGrid.YTilesMax - 1)
                    canMove = true;
                    break;
                case MoveAction.LEFT:
                    if (this.GridPos.X > 0)
                        canMove = true;
                    break;
                case MoveAction.RIGHT:
                    // RIGHT works like DOWN on columns: with XTilesMax 5 the cursor can step right
                    // only while X is below 4.
                    if (this.GridPos.X < tileGrid.XTilesMax - 1)
                        canMove = true;
                    break;
            }

            return canMove;
        }

        /// <summary>
        /// The enum is nested, so outside code names it TileCursorModel.MoveAction.
        /// </summary>
        public enum MoveAction
        {
            UP = 0,
            DOWN = 1,
            LEFT = 2,
            RIGHT = 3
        }
    }
}
